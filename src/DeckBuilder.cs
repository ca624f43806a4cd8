using UnityEngine;
using UnityEngine.UI;

// The deck editor the DeckBuilderCards talk to (highlight and dragged-card art, adding and removing cards). Behaviour: the deck-builder issue.
public class DeckBuilder : MonoBehaviour
{
    public bool showingHighlightCollection;
    public bool showingHighlightDeck;

    public void ShowHighLightDeck(Sprite art)
    {
    }

    public void HideHighLightDeck()
    {
    }

    public void UpdateHighLightDeckArt(Sprite art)
    {
    }

    public void ShowHighLightCollection(Image image, Vector3 position)
    {
    }

    public void UpdateDraggeableCardArt(Sprite art)
    {
    }

    public void UpdateDraggeableCardPos(Vector2 position)
    {
    }

    public void DropDraggeableCard()
    {
    }

    public void AddCardToDeck(DeckBuilderCard card)
    {
    }

    public void RemoveCardFromDeck(DeckBuilderCard card)
    {
    }
}
