/*
 * Shows a modal alert listing a faction's card art, with a dimming backdrop. On start it slides
 * the alert in and fades the backdrop in. Close reverses both and may run a stored callback. The
 * ObjectScaling position event destroys the alert once it is back at point 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MowTutorialFactionConfirmAlert : MonoBehaviour
{
    public ObjectScaling alert;
    public AlphaFade black;
    public Text title;
    public Transform pivot;
    public GameObject cardPrefab;

    /// <summary>
    /// Set through SetCallBack; Close runs it only when asked to and only if it is set.
    /// </summary>
    private MowCallback callBack;

    /// <summary>
    /// The subscription is paired with OnDisable so a disabled or destroyed alert stops getting
    /// position events.
    /// </summary>
    private void OnEnable()
    {
        alert.OnFinalPosition += FinalPosition;
    }

    private void OnDisable()
    {
        alert.OnFinalPosition -= FinalPosition;
    }

    public void Start()
    {
        alert.MoveToPoint(1);
        black.TurnOnAlpha();
    }

    /// <summary>
    /// Adds one card image under pivot per id. Each sprite path is built from the card's faction,
    /// rarity and name with spaces removed, for example "FactionCardsArt/F/F_R_BigGun" for faction
    /// F, rarity R and card "Big Gun".
    /// </summary>
    public void SetTexts(string _title, List<string> cards)
    {
        title.text = _title;

        for (int i = 0; i < cards.Count; i++)
        {
            GameObject card = Instantiate(cardPrefab, pivot);

            FactionCard cardxd = PlayerData.instance.GetFactionCardFromID(cards[i]);

            string faction = cardxd.faction.ToString();

            string rarity = cardxd.rarity.ToString() + "_";
            string cardName = cardxd.cardName.Replace(" ", string.Empty);
            card.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("FactionCardsArt/" + faction + "/" + faction + "_" + rarity + cardName);
        }
    }

    public void SetCallBack(MowCallback _callBack)
    {
        callBack = _callBack;
    }

    public void Close(bool usingCallBack)
    {
        alert.MoveToPoint(0);
        black.TurnOffAlpha();
        // The callback runs right away, while the alert is still sliding out.
        if (callBack != null && usingCallBack)
            callBack();
    }

    /// <summary>
    /// Point 0 is the hidden position that Close moves to, so reaching it ends the alert's life.
    /// </summary>
    public void FinalPosition(int position)
    {
        if (position == 0)
        {
            Destroy(gameObject);
        }
    }
}
