/*
 * Places a RectTransform either back at its anchors or at a given world position.
 */
using UnityEngine;

public class ParticlesDisplayer : MonoBehaviour
{
    public RectTransform imageTransform;

    public void ResetPosition()
    {
        imageTransform.anchoredPosition = Vector2.zero;
    }

    public void MoveToPosition(Vector3 pos)
    {
        imageTransform.position = pos;
    }
}
