/*
 * Slides a RectTransform between hiddenPosition and showingPosition. It starts hidden, setting
 * Show picks the target, and Update eases toward that target every frame.
 */
using UnityEngine;

public class HideableCanvas : MonoBehaviour
{
    public Vector2 showingPosition;
    public Vector2 hiddenPosition;
    public float speed = 15;
    private bool showing = false;
    private RectTransform rect;

    public bool Show
    {
        get
        {
            return showing;
        }
        set
        {
            showing = value;
        }
    }

    private void Start()
    {
        rect = GetComponent<RectTransform>();
        rect.anchoredPosition = hiddenPosition;
    }

    private void Update()
    {
        if(showing)
        {
            // The Lerp factor is speed times deltaTime: at 60 fps and speed 15, each frame covers
            // a quarter of the remaining distance, and Lerp clamps the factor to 1 on slow frames.
            rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, showingPosition, speed * Time.deltaTime);
        }
        else
        {
            rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, hiddenPosition, speed * Time.deltaTime);
        }
    }
}
