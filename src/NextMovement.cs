/*
 * Drives a UI tag that eases vertically to the anchored y in position and shows a colour and a
 * signed movement count. Update moves and scales it by state much like NextActions, but in the end
 * state it drifts right and is destroyed past x 200. UpdateInfo sets the background from a
 * CardColors value and writes the movement text.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextMovement : MonoBehaviour
{
    public Image backgroundColor;
    public Text txtMovements;
    public float position;
    public int state; // 1 = start 2 = active 3 = end
    public RectTransform rect;

    public void Update()
    {
        if (state != 3)
            rect.anchoredPosition3D = Vector3.Lerp(rect.anchoredPosition3D, new Vector3(0, position, 0), 6f * Time.deltaTime);
        else if (state == 3)
        {
            // Targeting 60 beyond the current x keeps the tag sliding right every frame instead of
            // settling, until the x check removes it.
            rect.anchoredPosition3D = Vector3.Lerp(rect.anchoredPosition3D, new Vector3(rect.anchoredPosition3D.x + 60, position, 0), 7f * Time.deltaTime);

            if (rect.anchoredPosition3D.x > 200)
                Destroy(gameObject);
        }

        if (state == 2)
            gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, new Vector3(0.8f, 0.8f, 0.8f), 6f * Time.deltaTime);
        else if (state == 1)
            gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, new Vector3(0.9f, 0.9f, 0.9f), 6f * Time.deltaTime);
    }

    public void UpdateInfo(CardColors color, int movements)
    {
        // A colour without a case leaves the background as it was.
        switch (color)
        {
            case CardColors.black:
                backgroundColor.color = new Color(0, 0, 0);
                break;
            case CardColors.blue:
                backgroundColor.color = new Color(0.3f, 0.5f, 0.95f);
                break;
            case CardColors.brown:
                backgroundColor.color = new Color(0.35f, 0.2f, 0.05f);
                break;
            case CardColors.gray:
                backgroundColor.color = new Color(0.6f, 0.6f, 0.6f);
                break;
            case CardColors.green:
                backgroundColor.color = new Color(0.4f, 0.7f, 0.25f);
                break;
            case CardColors.orange:
                backgroundColor.color = new Color(0.9f, 0.5f, 0.1f);
                break;
            case CardColors.purple:
                backgroundColor.color = new Color(0.35f, 0, 0.75f);
                break;
            case CardColors.red:
                backgroundColor.color = new Color(0.7f, 0, 0);
                break;
        }

        // Zero falls to the else branch and shows "-0"; for example, 3 shows "+3" and -2 shows
        // "-2".
        if (movements > 0)
            txtMovements.text = ("+" + Mathf.Abs(movements));
        else
            txtMovements.text = ("-" + Mathf.Abs(movements));
    }
}
