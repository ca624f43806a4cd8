using UnityEngine;
using UnityEngine.UI;

// A card shown when a pack is opened (OpenPackManager.cardObj).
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
    }

    public void DarkerCard()
    {
    }

    public void RotateCard()
    {
    }
}
