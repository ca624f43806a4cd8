/*
 * Fills one achievement row with its icon, name and description, plus a family position text when
 * one is given. Achievements with a saved counter get a progress bar scaled to counter over
 * target; the others have the bar hidden and the description shifted down.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanel : MonoBehaviour
{
    public Image icon;
    public Text achievementName;
    public Text description;
    public Text barTxt;
    public Text achievementCounter;
    public RectTransform fill;
    public GameObject experienceBar;

    public void UpdatePanel(Sprite _icon, string _name, string _description, bool saveCounter, int counter, int targetCounter, int achievementCounterNow, int achievementCounterMax)
    {
        icon.sprite = _icon;
        achievementName.text = _name;
        description.text = _description;

        if(achievementCounterNow != -1)
        {
            achievementCounter.text = achievementCounterNow + "/" + achievementCounterMax;
        }

        if (saveCounter)
        {
            // The bar is rescaled from its current width, so with a width of 200, counter 3 and
            // target 4 it becomes 150. This relies on each panel being a fresh instance, as
            // OpenPanel provides.
            barTxt.text = counter + "/" + targetCounter;
            //El tamaño de la imagen de la progress bar
            float fillWidth = fill.sizeDelta.x;

            //Esto calcula el tamaño que deberia tener la barra
            float widthFill = (counter * fillWidth) / targetCounter;

            //Aplica el nuevo tamaño a la barra
            fill.sizeDelta = new Vector3(widthFill, fill.sizeDelta.y);
        }
        else
        {
            experienceBar.SetActive(false);
            description.rectTransform.anchoredPosition3D = description.rectTransform.anchoredPosition3D + new Vector3(0, -5f, 0);
        }
    }
}
