/*
 * Plays the menu clash sound together with a camera shake in one public call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;


public class StarterPicker : MonoBehaviour
{
    public void PlayClashSound()
    {
        MoWSoundManager.instance.PlayMenuClashSound();

        CameraShake.instance.Shake(15, 0.8f);
    }
}
