/*
 * Slides a side panel between an x of 138 and -150 by easing toward a target position each frame,
 * playing menu sounds on every toggle. It also keeps a text in sync with the afterlife card count.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PanelDisplayButton : MonoBehaviour {

    public RectTransform sidePanel;
    public Text afterlifeCount;
    public Text afterlifeCountPanel;
    bool showingPanel = false;
    Vector3 position;

    // Use this for initialization
    void Awake()
    {
        // Looked up by name at Awake, which replaces any inspector value. A scene object called
        // SidePanel must exist.
        sidePanel = GameObject.Find("SidePanel").GetComponent<RectTransform>();
        position = sidePanel.anchoredPosition;
    }

    void Update()
    {
        // Each frame covers 5 * deltaTime of the remaining gap. At 60 fps that is about 8%, giving
        // an ease-out toward the target.
        sidePanel.anchoredPosition = Vector3.Lerp(sidePanel.anchoredPosition, position, 5 * Time.deltaTime);

        // The text is parsed every frame and must hold a whole number.
        if (Int32.Parse(afterlifeCount.text) != CardManager.instance.afterlifeCards.Count)
            afterlifeCount.text = CardManager.instance.afterlifeCards.Count.ToString();
    }

    public void ShowSidePanel()
    {
        position = new Vector3(138, position.y, position.z);
        showingPanel = true;
        MoWSoundManager.instance.PlayMenuSound();
        MoWSoundManager.instance.PlayMenuSelectSound();
    }

    public void HideSidePanel()
    {
        position = new Vector3(-150f, position.y, position.z);
        showingPanel = false;
        MoWSoundManager.instance.PlayMenuSound();
        MoWSoundManager.instance.PlayMenuSelectSound();
    }
}
