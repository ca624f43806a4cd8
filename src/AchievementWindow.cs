/*
 * Exposes the transform under which OpenPanel parents each achievement panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementWindow : MonoBehaviour
{
    public Transform pivot;
}
