/*
 * Represents one card tile in the deck builder and sorts pointer gestures between scrolling its
 * ScrollRect and lifting a copy of the card onto the DeckBuilder. Pointer down starts the scroll
 * drag and a hold counter, and FixedUpdate uses that counter to open the deck highlight for a deck
 * card held long enough. OnDrag picks a gesture from the offset between the card and the pointer:
 * vertical motion scrolls, and long horizontal motion lifts the card. Pointer up drops the lifted
 * card, adds or removes it depending on where the pointer ends up, and resets the gesture flags.
 * Input is ignored whenever the DeckBuilder shows its collection highlight.
 */
using UnityEngine;
using Boomlagoon.JSON;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DeckBuilderCard : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler
{
    public bool showing = true;

    Button button;
    RectTransform parent;
    static Camera camara;

    /// <summary>
    /// dragging means the gesture became a scroll, draggingRight means the card was lifted, and
    /// hasDragged records any drag movement since pointer down; OnPointerUp clears all three.
    /// </summary>
    bool dragging, draggingRight, hasDragged;

    Vector3 startingPos;
    Transform localPivot;

    DeckBuilder deckBuilder;
    public ScrollRect scrollRect;

    Vector3 startDragPos;

    public bool isInDeck;
    public string cardID;
    public int cardPos;
    /// <summary>
    /// Counts FixedUpdate ticks while countingHighlight is set; it is zeroed by
    /// StopShowingHighlightCard and OnPointerUp.
    /// </summary>
    int counter = 0;
    bool countingHighlight = false;
    bool changedHighlightedCard = false;

    bool showingCardSprite = false;

    float xDrag, yDrag;

    void Awake()
    {
        button = GetComponent<Button>();
        parent = GetComponent<RectTransform>();
    }

    // Start is called before the first frame update
    void Start()
    {
        deckBuilder = GameObject.Find("DeckBuilder").GetComponent<DeckBuilder>();

        // Falls back to the great-grandparent's ScrollRect, so the hierarchy must have at least
        // three ancestors above this card.
        if (scrollRect == null)
        {
            scrollRect = transform.parent.parent.parent.GetComponent<ScrollRect>();
        }

        startingPos = transform.position;
        localPivot = transform.parent;

        // Collection cards replace that choice with the nearest ScrollRect among their parents.
        if (!isInDeck)
        {
            scrollRect = GetComponentInParent<ScrollRect>();
        }
    }

    void FixedUpdate()
    {
        if (countingHighlight)
        {
            counter++;
            // Uses == so the highlight opens once, on the 20th tick of a hold; the counter keeps
            // rising afterwards without firing again.
            if (counter == 20 && isInDeck)
            {
                FactionCard card = PlayerData.instance.GetFactionCardFromID(cardID);
                string faction = card.faction.ToString();
                string rarity = card.rarity.ToString() + '_';
                // Full art lives at FactionCardsArt/<faction>/<faction>_<rarity>_<name with spaces
                // removed>; for example the name "Iron Golem" becomes "IronGolem".
                string name = card.cardName.Replace(" ", string.Empty);
                deckBuilder.ShowHighLightDeck(Resources.Load<Sprite>("FactionCardsArt/" + card.faction + "/" + faction + "_" + rarity + name));
                deckBuilder.showingHighlightDeck = true;

            }
        }
    }

    public void ResetCard()
    {
        cardID = string.Empty;
        cardPos = 0;
        gameObject.SetActive(false);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!deckBuilder.showingHighlightCollection)
        {
            // Both offsets are card position minus pointer position, so a positive xDrag means the
            // pointer is to the left of the card.
            yDrag = transform.position.y - eventData.position.y;
            xDrag = transform.position.x - eventData.position.x;

            hasDragged = true;

            if (isInDeck)
            {
                // Deck cards start scrolling once the vertical offset passes 15 units, and are
                // lifted when the pointer goes more than 200 units to the left and the horizontal
                // offset outweighs the vertical one.
                if (!dragging && !draggingRight && Mathf.Abs(yDrag) > 15 && !deckBuilder.showingHighlightDeck)
                {
                    dragging = true;
                }
                else if (!draggingRight && xDrag > 200 && Mathf.Abs(xDrag) > Mathf.Abs(yDrag) && !deckBuilder.showingHighlightDeck)
                {
                    draggingRight = true;
                    // Making the tile fully transparent leaves a gap while the DeckBuilder's
                    // draggable copy follows the pointer.
                    GetComponent<Image>().color = new Color(1, 1, 1, 0);

                    FactionCard card = PlayerData.instance.GetFactionCardFromID(cardID);
                    string faction = card.faction.ToString();
                    string rarity = card.rarity.ToString() + '_';
                    string name = card.cardName.Replace(" ", string.Empty);
                    deckBuilder.UpdateDraggeableCardArt(Resources.Load<Sprite>("FactionCardsArt/" + card.faction + "/" + faction + "_" + rarity + name));
                }
            }
            else if (!dragging && !draggingRight && Mathf.Abs(yDrag) > 15 && !deckBuilder.showingHighlightDeck)
            { 
                dragging = true;
            }
            else if (!draggingRight && xDrag < -200 && Mathf.Abs(xDrag) > Mathf.Abs(yDrag) && !deckBuilder.showingHighlightDeck)
            {
                draggingRight = true;
                GetComponent<Image>().color = new Color(1, 1, 1, 0);

                deckBuilder.UpdateDraggeableCardArt(GetComponent<Image>().sprite);
            }

            // After it starts, a scroll gesture is passed to the ScrollRect, and it cancels any
            // pending or visible deck highlight.
            if (dragging && !draggingRight && !deckBuilder.showingHighlightDeck)
            {
                scrollRect.OnDrag(eventData);
                StopShowingHighlightCard();
            }
            else if (draggingRight && !deckBuilder.showingHighlightDeck)
            {
                deckBuilder.UpdateDraggeableCardPos(eventData.position);


                // The viewport x runs from 0 at the left screen edge to 1 at the right, so 0.8
                // marks the right-hand fifth of the screen.
                float mouseXPos = Camera.main.ScreenToViewportPoint(Input.mousePosition).x;

                // Past 0.8 the dragged copy changes to a miniature, and it changes back to the
                // full art when the pointer returns. showingCardSprite starts false, so the first
                // switch happens only once the pointer is below 0.8. At exactly 0.8 neither branch
                // runs.
                if (mouseXPos > 0.8f && showingCardSprite == true)
                {
                    showingCardSprite = false;

                    FactionCard card = PlayerData.instance.GetFactionCardFromID(cardID);
                    string faction = card.faction.ToString();
                    string rarity = card.rarity.ToString() + '_';
                    string name = card.cardName.Replace(" ", string.Empty);

                    // Neutral-rarity cards take their miniature from the shared neutrals folder
                    // and not from a faction folder.
                    if (card.rarity != Rarities.neutral)
                    {
                        deckBuilder.UpdateDraggeableCardArt(Resources.Load<Sprite>("MiniaturesDeckBuilder/" + faction + "/mini_" + faction + "_" + name));
                    }
                    else
                    {
                        deckBuilder.UpdateDraggeableCardArt(Resources.Load<Sprite>("MiniaturesDeckBuilder/neutrals/mini_neutral_" + name));
                    }

                }
                else if (mouseXPos < 0.8f && showingCardSprite == false)
                {
                    showingCardSprite = true;

                    FactionCard card = PlayerData.instance.GetFactionCardFromID(cardID);
                    string faction = card.faction.ToString();
                    string rarity = card.rarity.ToString() + '_';
                    string name = card.cardName.Replace(" ", string.Empty);

                    deckBuilder.UpdateDraggeableCardArt(Resources.Load<Sprite>("FactionCardsArt/" + card.faction + "/" + faction + "_" + rarity + name));
                }

                StopShowingHighlightCard();
            

            }
            else if (!deckBuilder.showingHighlightDeck)
            {
                scrollRect.OnEndDrag(eventData);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // While the deck highlight is open, hovering over another deck card loads that card's art
        // into the highlight.
        if (isInDeck && deckBuilder.showingHighlightDeck)
        {
            FactionCard card = PlayerData.instance.GetFactionCardFromID(cardID);
            string faction = card.faction.ToString();
            string rarity = card.rarity.ToString() + '_';
            string name = card.cardName.Replace(" ", string.Empty);

            deckBuilder.UpdateHighLightDeckArt(Resources.Load<Sprite>("FactionCardsArt/" + card.faction + "/" + faction + "_" + rarity + name));
            changedHighlightedCard = true;
        }
    }

    /// <summary>
    /// Stops the hold counter and hides the deck highlight, so a highlight cannot open in the
    /// middle of a scroll or a lift.
    /// </summary>
    public void StopShowingHighlightCard()
    {
        countingHighlight = false;
        counter = 0;
        deckBuilder.showingHighlightDeck = false;
        deckBuilder.HideHighLightDeck();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!deckBuilder.showingHighlightCollection)
        {
            if (isInDeck)
            {
                // OnBeginDrag is called here so the later OnDrag calls that are passed to the
                // ScrollRect continue a drag it already knows about.
                scrollRect.OnBeginDrag(eventData);
                startDragPos = eventData.position;
            }
            else
            {
                scrollRect.OnBeginDrag(eventData);
                startDragPos = eventData.position;
            }

            // The hold timer starts only when no gesture is already in progress.
            if (!dragging && !draggingRight)
            {
                countingHighlight = true;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!deckBuilder.showingHighlightCollection)
        {
            // The draggable copy is dropped on every release, before the add or remove decision
            // below.
            deckBuilder.DropDraggeableCard();

            if (!deckBuilder.showingHighlightDeck)
            {
                // Restores the opacity that was cleared when the card was lifted.
                GetComponent<Image>().color = new Color(1, 1, 1, 1);

                scrollRect.OnEndDrag(eventData);

                if (draggingRight)
                {
                    if (isInDeck)
                    {
                        float mouseXPos = Camera.main.ScreenToViewportPoint(Input.mousePosition).x;

                        // A deck card is removed when it is released left of the 0.8 mark, but
                        // only if it still has an ID; ResetCard clears that ID.
                        if (mouseXPos < 0.8f && cardID != string.Empty)
                        {
                            deckBuilder.RemoveCardFromDeck(this);
                        }
                    }
                    else
                    {
                        float mouseXPos = Camera.main.ScreenToViewportPoint(Input.mousePosition).x;

                        // A collection card is added to the deck only when it is released inside
                        // the right-hand fifth of the screen.
                        if (mouseXPos > 0.8f)
                        {
                            deckBuilder.AddCardToDeck(this);
                        }
                    }    
                }
            }
            else
            {
                StopShowingHighlightCard();
            }

            // A plain tap on a collection card, with no drag movement, opens the collection
            // highlight for it.
            if (!isInDeck && !hasDragged)
            {
                deckBuilder.ShowHighLightCollection(GetComponent<Image>(), transform.position);
            }

            // These resets must run on every release, or the next press would start with a stale
            // gesture state.
            dragging = false;
            draggingRight = false;
            hasDragged = false;
            countingHighlight = false;
            counter = 0;
        }
    }

    public void UpdateArtStyle(Sprite newSprite)
    {
        GetComponent<Image>().sprite = newSprite;
    }

    public void UpdateID(string newID)
    {
        cardID = newID;
    }
}
