/*
 * Fades the sprite out when its ObjectMovement finishes at position 0 and fades it in at position
 * 1; other positions are ignored.
 */
using UnityEngine;

public class ShadowcellLight : MonoBehaviour
{
    private void OnEnable()
    {
        // Unsubscribing in OnDisable keeps exactly one handler attached while enabled.
        GetComponent<ObjectMovement>().OnFinalPosition += FinalPosition;
    }

    private void OnDisable()
    {
        GetComponent<ObjectMovement>().OnFinalPosition -= FinalPosition;
    }

    void FinalPosition(int position)
    {
        if (position == 0)
        {
            GetComponent<AlphaFadeSpriteRend>().TurnOffAlpha();
        }
        else if (position == 1)
        {
            GetComponent<AlphaFadeSpriteRend>().TurnOnAlpha();
        }
    }
}
