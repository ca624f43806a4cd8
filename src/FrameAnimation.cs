/*
 * Serializable holder for an animation's sprite frames, set in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class FrameAnimation
{
    public Sprite[] frames;
}
