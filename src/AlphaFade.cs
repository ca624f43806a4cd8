/*
 * Fades a UI Image's alpha up to finalAlpha or back down to 0, with easing, each frame.
 * TurnOnAlpha and TurnOffAlpha flip the target and restart the clock, and Update rewrites the
 * colour until the alpha reaches that target. It can also toggle the image's raycast target along
 * with the fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaFade : MonoBehaviour {

    [Range(0,1)]
    public float finalAlpha;
    public float speed;

    public bool activeRaycast;
    public bool startInitialized;

    bool active;
    float startTime;
    float distCovered;
    float fracJourney;

    Image image;

    private void Start()
    {
        image = GetComponent<Image>();
        if (startInitialized)
        {
            TurnOnAlpha();
        }
    }

    private void Update()
    {

        // The progress is elapsed time times speed, divided by finalAlpha, so a fade lasts
        // finalAlpha / speed seconds. For example, speed 2 and finalAlpha 0.5 give 0.4 after 0.1 s
        // and reach 1 at 0.25 s.
        distCovered = (Time.time - startTime) * speed;
        fracJourney = Mathf.Clamp01(distCovered / finalAlpha);

        // Alpha is rewritten every frame until it exactly equals the target, using finalAlpha as
        // the start and 0 as the end of a fade-out.
        if (active == true && image.color.a != finalAlpha)
        {
            float alpha = EasingFunction.EaseInOutQuad(0, finalAlpha, fracJourney);
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            if (activeRaycast) image.raycastTarget = true;
        }
        if (active == false && image.color.a != 0)
        {
            float alpha = EasingFunction.EaseInOutQuad(finalAlpha, 0, fracJourney);
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            if (activeRaycast) image.raycastTarget = false;
        }
    }

    [ContextMenu("TurnOn")]
    public void TurnOnAlpha()
    {
        // The clock restarts only on a real state change, so repeated calls do not restart a
        // running fade.
        if (!active)
        {
            active = true;
            startTime = Time.time;
        }
    }

    [ContextMenu("TurnOff")]
    public void TurnOffAlpha()
    {
        if (active)
        {
            active = false;
            startTime = Time.time;
        }
    }
}
