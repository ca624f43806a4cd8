/*
 * Pairs an icon name with an integer index in a small serializable value type filled by its
 * constructor.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct iconElement
{
    public string iconName;
    public int iconIndex;

    public iconElement(string _name, int _index)
    {
        this.iconName = _name;
        this.iconIndex = _index;
    }
}
