using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// A card shown when a pack is opened (OpenPackManager.cardObj): its art, the highlight when picked, the DNA it gives
// when it is a duplicate. A click picks or unpicks it.
public class PackCard : MonoBehaviour
{
    public string ID;
    public bool selected;
    public Rarities rarity;
    public GameObject highlight;
    public GameObject duplicatedAnim;
    public Text dnaText;

    public void UpdateCardArt(FactionCard card)
    {
        ID = card.cardID;
        rarity = card.rarity;
        name = card.cardID;

        string faction = card.faction.ToString();
        GetComponent<Image>().sprite = Resources.Load<Sprite>("FactionCardsArt/" + faction + "/" + faction + "_" + card.rarity.ToString() + "_" + card.cardName.Replace(" ", string.Empty));
    }

    public void SelectCard()
    {
        FindObjectOfType<OpenPackManager>().SelectOrDeselectCard(this);
    }

    public void DarkerCard()
    {
        GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1f);
    }

    public void RotateCard()
    {
        StartCoroutine(RotateCardIE());
    }

    // One turn around the vertical axis.
    IEnumerator RotateCardIE()
    {
        float elapsedTime = 0.0f;
        float duration = 0.3f;

        while (elapsedTime < duration)
        {
            transform.localEulerAngles = new Vector3(0, Mathf.Lerp(0, 360, elapsedTime / duration), 0);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        transform.localEulerAngles = Vector3.zero;
    }
}
