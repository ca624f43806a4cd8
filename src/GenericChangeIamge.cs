/*
 * Sets target's sprite to the entry of images at the given index, which must lie within the array.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericChangeIamge : MonoBehaviour
{

    public Sprite[] images;
    public Image target;

    public void ChangeImage(int _index)
    {
        target.sprite = images[_index];
    }
}
