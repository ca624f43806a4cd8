/*
 * Keeps the board state of a two-player card game as lists of card GameObjects: a community deck,
 * seven rows, a middle row split into two halves, a plateau and an afterlife pile. It moves cards
 * between these lists. Drawing, moving, killing and reviving a card each change list membership
 * first and then call AlignAllCards, which turns list order into the target position each card
 * reads from its own position field. Hover display runs through ShowCard, ShowRowCard and
 * StopShowingCard, which remember the last shown card so the next call can shrink it back. A
 * family of finder methods scans inclusive row ranges by colour or value, skipping protected,
 * frozen or excluded cards. Awake must run before the other members are used, since it builds the
 * row lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Colour of a community card. GetCardColors maps the integers 0 to 7 onto the first eight members
/// in declaration order; none has no integer mapping there.
/// </summary>
public enum CardColors
{
    blue,
    black,
    brown,
    green,
    red,
    orange,
    gray,
    purple,
    none,
}

//the computer side of the card manager, with references to the cards, the manipulation, position and functions of the cards, and the setup of the game, such as randomizing community cards, faction cards,
//and filling initial decks

public class CardManager : MonoBehaviour {
    [HideInInspector]
    public int FactionCardsPlayedP1;
    [HideInInspector]
    public int FactionCardsPlayedP2;
    [HideInInspector]
    public int TotalCardMovementsP1;
    [HideInInspector]
    public int TotalCardMovementsP2;

    /// <summary>
    /// DisableAllCardParticles leaves this one card's selection flag and size as they are while
    /// resetting every other board card.
    /// </summary>
    [HideInInspector]
    public CommunityCard selectedCard; //the card selected
    [HideInInspector]
    public CommunityCard deadSelectedCard; //the dead card selected
    [HideInInspector]
    public bool cardButtonOn;
    [HideInInspector]
    public string cardButtonText;
    /// <summary>
    /// Set by ShowCard. StopShowingCard resizes this card but does not set it back to null, so each
    /// later StopShowingCard call resizes the same card again until ShowCard replaces it.
    /// </summary>
    private Card cardShowing; //the card showing (with a green title) when the mouse is above it
    /// <summary>
    /// cardRowShowing and factRowShowing are set by the two ShowRowCard overloads. StopShowingCard
    /// shrinks them and then clears them to null, so at most one of each is enlarged at a time.
    /// </summary>
    private CommunityCard cardRowShowing; //the card showing (with a green title) when the mouse is above it
    private FactionCard factRowShowing;

    /// <summary>
    /// Assigned in Awake. Methods in this class also reach their own lists through it, for example
    /// instance.plateauCards.
    /// </summary>
    public static CardManager instance; //a static instance to be referenced from other scripts

    [NotReorderable]
    public CommunityCardValues[] communityCards; //an array with all the community cards. Searched and instantiated with info about the abilities etc.

    /// <summary>
    /// FillCommunityDeck clones this prefab once per deck entry, rotated by Euler angles (0, 180,
    /// 90).
    /// </summary>
    [Space(10f)]
    public GameObject pf_communityCard; //the prefab of a Community Card, which has the values to instantiate a new card taken from this prefab

    /// <summary>
    /// Index 0 is the top card. DrawForLeader, DrawCommunity and DrawCommunityInRowEffect take from
    /// there, and RemoveTopDeckCard cycles it to the end. Unlike the other lists, Awake does not
    /// create this one; it comes from the serialized field.
    /// </summary>
    public List<GameObject> deckCards; //a list of all the instantiated card in the deck
    /// <summary>
    /// Rows are indexed 0 to 6, with 3 in the middle. Rows 0 to 2 score for player one, rows 4 to 6
    /// for player two, and row 3 for neither. FindCurrentPosition, MoveCard and ReviveCard use 7 to
    /// mean plateauCards, which is not a slot in this array.
    /// </summary>
    public List<GameObject>[] cardsOnBoard; //a list of the cards (gameObjects) that each row contains. 7 rows in 7 lists of gameObjects.
    public List<GameObject> afterlifeCards; //a list of the cards (gameObjects) that are dead
    /// <summary>
    /// DrawCommunity, MoveCard and ReviveCard also add each row-3 card to one of these two halves:
    /// the left one unless it already holds more cards. AlignAllCards lays out row 3 from these
    /// halves, not from cardsOnBoard[3].
    /// </summary>
    public List<GameObject> commLeftCards; //list form both commendant lists (left and right)
    public List<GameObject> commRightCards;
    /// <summary>
    /// AlignPlateauCards lays these out in fixed patterns for up to 8 cards. FindCurrentPosition
    /// and GetCurrentPosition report membership here as 7.
    /// </summary>
    public List<GameObject> plateauCards; //rest of cards with no row.
    /// <summary>
    /// Every Most/Less value finder skips cards in this list. Awake creates it empty, and this
    /// class only reads it afterwards.
    /// </summary>
    public List<CommunityCard> excepList;

    /// <summary>
    /// Base of the deck stack. Each deck slot is offset along z by 0.05, as traced in
    /// RemoveTopDeckCard.
    /// </summary>
    [Header("Positions")]
    public Vector3 deckPosition; //where the deck is (computer side)
    public Vector3 frontPosition; //where the front cards are (computer side)
    public Vector3 showPosition; //where is positioned the card that is beeing shown
    public Vector3 P1Draw;
    public Vector3 P2Draw;
    /// <summary>
    /// Dead cards stack here, with z lowered by 0.05 for each card in afterlifeCards (see
    /// KillCard).
    /// </summary>
    public Vector3 afterlifePosition; //where is positioned the afterlife deck
    /// <summary>
    /// Centre point around which AlignPlateauCards arranges the plateau.
    /// </summary>
    public Vector3 plateauPosition;

    //variables that tell the computer the range of the row to be able to apply AlignCards
    public float[] minLimits;
    /// <summary>
    /// minLimits and maxLimits are indexed by a row's distance from row 3 (0 to 3), so each needs
    /// four entries. AlignCards spreads a row's cards along y from the max toward the min.
    /// </summary>
    public float[] maxLimits;
    /// <summary>
    /// xPositions and zPositions are indexed by row 0 to 6, so each needs seven entries. They give
    /// the x and z anchor of each row's column.
    /// </summary>
    public float[] xPositions;
    public float[] zPositions;
    /// <summary>
    /// Shifts commLeftCards left and commRightCards right of row 3's x. It also scales the plateau
    /// grid: 0.85 times this horizontally and 1.4 times this vertically.
    /// </summary>
    public float commSeparation;
    public float[] xDivisions;

    //Community drag effect cards
    [HideInInspector]
    public CommunityCard commForLeader1, commForLeader2;

    [HideInInspector]
    public CommunityCard cardToHandle; //the card affected to the status manager message
    [HideInInspector]
    public CommunityCard drawnCard; //used in commendant leaders to manage the draws in between the long process.

    /// <summary>
    /// Only ShowCard checks this flag; the ShowRowCard overloads ignore it.
    /// </summary>
    public bool canShowCard = true;

    /// <summary>
    /// Builds the seven row lists and the other list fields. Any method that touches them before
    /// Awake has run would hit null lists.
    /// </summary>
    void Awake() {
        instance = this;
        cardsOnBoard = new List<GameObject>[7]; //Number of rows.
        excepList = new List<CommunityCard>();
        afterlifeCards = new List<GameObject>();
        commLeftCards = new List<GameObject>();
        commRightCards = new List<GameObject>();
        plateauCards = new List<GameObject>();
        for (int i = 0; i<7; i++) {
            cardsOnBoard[i] = new List<GameObject>();

        }
    }

    /// <summary>
    /// Runs every frame, but acts only on the frame the left mouse button goes down.
    /// </summary>
    void Update() {

        if (Input.GetMouseButtonDown(0)) {
            // Probes for a 2D collider within 0.2 units of the cursor's world point. The probe is
            // run once for the test and again for the result, so only objects with a Collider2D
            // can be hit.
            GameObject Boton = (Physics2D.OverlapCircle(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.2f)) ? Physics2D.OverlapCircle(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.2f).gameObject : null;
            if ((Boton != null)) {
                // A click on a CardButton-tagged object runs that button's action and leaves the
                // shown card alone. A click on any other collider, or on empty space, hides the
                // shown card.
                if (Boton.CompareTag("CardButton")) {
                    Boton.GetComponent<GenericCardButton>().GenericButtonPressed();
                }
                else {
                    instance.StopShowingCard();

                }
            }
            else {
                instance.StopShowingCard();

            }
        }

    }

    /// <summary>
    /// Returns the first row, 0 to 6, that holds the card; -1 if no row holds it; 7 if it is on the
    /// plateau, which overrides any row found. cardToFind must not be null, because its gameObject
    /// is read.
    /// </summary>
    public int FindCurrentPosition(CommunityCard cardToFind) { //finding a card in the rows lists
        int r = -1;
        for (int i = 0; i < 7; i++) {
            if (cardsOnBoard[i].Contains(cardToFind.gameObject)) {
                r = i;
                break;
            }
        }
        if (instance.plateauCards.Contains(cardToFind.gameObject))
            r = 7; //just to know that is in the Plateau
        return r; //finding a card in the row lists

    }

    /// <summary>
    /// Gives the same result codes as FindCurrentPosition but takes the GameObject. Without a break
    /// it would report the last matching row if the card sat in several.
    /// </summary>
    public int GetCurrentPosition(GameObject cardToSearch) { //old function finding card position in the lists
        int output = -1;
        for (int i = 0; i < 7; i++) {
            if (cardsOnBoard[i].Contains(cardToSearch))
                output = i;
        }
        if (instance.plateauCards.Contains(cardToSearch))
            output = 7;
        return output;
    }

    /// <summary>
    /// Shrinks whatever ShowCard or ShowRowCard enlarged. The hover card goes to iaDrag if it is
    /// flagged possibleSelect and is in GameManager's possiblePicks, and to normal otherwise. The
    /// row hovers go to their small sizes and are forgotten.
    /// </summary>
    public void StopShowingCard() { //when mouse no longer over card, we handle some features for card mesh display size
        if ((cardShowing != null) && (cardShowing.gameObject.GetComponent<CardComp>().cardType == CardType.community)) { // we need to assure that card is a CommunityCard, as this is a generic square
            if (cardShowing.possibleSelect && GameManager.instance.possiblePicks.Contains(((CommunityCard)cardShowing))) {
                //desired DisplaySize when the card is enlarged and selectable
                ((CommunityCard)cardShowing).DisplSize = DisplaySize.iaDrag;
            }
            else {
                // When a CommDrag is at the head of the pending actions, a card in possiblePicks
                // that is not flagged possibleSelect also gets its particle on child 1 reset to
                // white. Every other path only sets the normal size.
                if (GameManager.instance.pendingActions.Count > 0) { //if there is a pending action
                    if (GameManager.instance.pendingActions[0].GetType() == typeof(CommDrag)) { //and if it is The drag effect

                        if (GameManager.instance.possiblePicks.Contains(((CommunityCard)cardShowing))) { //if instead is selectable

                            cardShowing.transform.GetChild(1).GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.white;
                            //desired DisplaySize when the card is enlarged and not selectable
                            ((CommunityCard)cardShowing).DisplSize = DisplaySize.normal;

                        }
                        else {
                            //desired DisplaySize when the card is enlarged
                            ((CommunityCard)cardShowing).DisplSize = DisplaySize.normal;

                        }
                    }
                    else {
                        //desired DisplaySize when the card is enlarged
                        ((CommunityCard)cardShowing).DisplSize = DisplaySize.normal;
                    }
                }
                else {
                    //desired DisplaySize when the card is enlarged
                    ((CommunityCard)cardShowing).DisplSize = DisplaySize.normal;
                }
            }
        }
        // The remembered community card shrinks to smallSlow together with its own factionRelated
        // card. This is not necessarily the faction card that ShowRowCard was given.
        if (cardRowShowing != null) {
            cardRowShowing.DisplSize = DisplaySize.smallSlow;
            cardRowShowing.factionRelated.DisplSize = DisplaySize.smallSlow;
            cardRowShowing = null;
        }
        // A faction card hovered alone returns to the size used in the row (smallCommRow), not to
        // normal.
        if (factRowShowing != null) {
            factRowShowing.DisplSize = DisplaySize.smallCommRow;
            factRowShowing = null;
        }
    }

    /// <summary>
    /// Calls StopShowingCard first, so only one card is enlarged at a time. It then enlarges a
    /// community card unless a menu is open or canShowCard is false. A non-community card is only
    /// the trigger for the shrink.
    /// </summary>
    public void ShowCard(GameObject cardToShow) { //function to make show the card mesh (display)
        StopShowingCard();
        if (!MoWButton.menuOpen && !MenuManager.instance.isAnyMenuOpen() && canShowCard && cardToShow.GetComponent<CardComp>().cardType == CardType.community) { //not in a menu, showing allowed, and is a community card

            cardShowing = cardToShow.GetComponent<CommunityCard>();
            //desired DisplaySize when the card is enlarged
            ((CommunityCard)cardShowing).DisplSize = DisplaySize.show;

        }
    }

    /// <summary>
    /// Enlarges a faction card in a row and plays the light-up sound. Both are skipped while any
    /// menu is open.
    /// </summary>
    public void ShowRowCard(FactionCard cardToShow) {
        StopShowingCard();
        if (!MoWButton.menuOpen && !MenuManager.instance.isAnyMenuOpen()) {

            MoWSoundManager.instance.PlayCardUpLightSound();
            factRowShowing = (FactionCard)cardToShow;
            factRowShowing.DisplSize = DisplaySize.show;
        }
    }

    /// <summary>
    /// Shows a row's community card at showTop and the given faction card at showBot. Only the
    /// community card is remembered; StopShowingCard later shrinks it along with its factionRelated
    /// card.
    /// </summary>
    public void ShowRowCard(CommunityCard cardToShow, FactionCard factionToShow) {
        StopShowingCard();
        if (!MoWButton.menuOpen && !MenuManager.instance.isAnyMenuOpen()) {

            MoWSoundManager.instance.PlayCardUpLightSound();
            cardRowShowing = cardToShow;
            cardToShow.DisplSize = DisplaySize.showTop;
            factionToShow.DisplSize = DisplaySize.showBot;
        }
    }

    /// <summary>
    /// Takes the top deck card, sets GameManager's alreadyDrawn, and turns the card face up,
    /// straight and big. It does not add the card to any row or realign; the caller places it. An
    /// empty deck makes deckCards[0] throw.
    /// </summary>
    public CommunityCard DrawForLeader() {
        GameManager.instance.alreadyDrawn = true;
        GameObject cardDrawn = deckCards[0];
        // Remove drops the first occurrence of the GameObject, which is index 0 here.
        deckCards.Remove(cardDrawn);
        CommunityCard cardCommScript = cardDrawn.GetComponent<CommunityCard>();
        cardCommScript.isInDeck = false;
        cardCommScript.DisplSize = DisplaySize.big;
        cardCommScript.displayRotation = DisplayRotation.straight;
        cardCommScript.displayFace = DisplayFace.front;
        cardCommScript.UpdateArtWork();
        return cardCommScript;
    }


    /// <summary>
    /// Cycles the card at index 0 to the end of the list, then re-stacks every deck card's
    /// transform.
    /// </summary>
    public void RemoveTopDeckCard() { //moves the top card to the bottom of the deck
        GameObject cardDrawn = deckCards[0];
        deckCards.RemoveAt(0);
        deckCards.Add(cardDrawn);
        for (int i = 0; i < deckCards.Count; i++) {
            // Example: with 40 entries in PlayerData's communityDeck, slot 0 sits at
            // deckPosition.z minus 2.0 and slot 39 at minus 0.05. The base offset uses that
            // array's length, not deckCards.Count, so a smaller deck keeps each slot's z counted
            // from index 0.
            Vector3 posToMove = new Vector3(deckPosition.x, deckPosition.y, deckPosition.z - PlayerData.instance.communityDeck.Length * 0.05f + i * 0.05f);
            deckCards[i].transform.position = posToMove;
        }
    }

    /// <summary>
    /// Clones the prefab once per entry of PlayerData's communityDeck, in order, so the first entry
    /// becomes deckCards[0]. Transforms use the same z stacking as RemoveTopDeckCard.
    /// </summary>
    public void FillCommunityDeck() { //new function that will get the values from the player data community cards. It checks the ID string for every card
        for (int i = 0; i < PlayerData.instance.communityDeck.Length; i++) {
            Vector3 posToMove = new Vector3(deckPosition.x, deckPosition.y, deckPosition.z - PlayerData.instance.communityDeck.Length * 0.05f + i * 0.05f);
            GameObject newCardGO = Instantiate(pf_communityCard, posToMove, Quaternion.Euler(0f, 180f, 90f));
            CommunityCard cardComp = newCardGO.GetComponent<CommunityCard>();

            for (int j = 0; j < PlayerData.instance.communityCards.Length; j++) {
                // The deck entry without its last character is the catalog ID, so a 5-character
                // entry is matched on its first 4. An empty entry makes Substring throw. If no
                // catalog card matches, properties keep whatever the prefab had.
                string newID = PlayerData.instance.communityDeck[i].Substring(0, PlayerData.instance.communityDeck[i].Length - 1);
                if (PlayerData.instance.communityCards[j].cardID == newID) {
                    cardComp.properties = new CommunityCardValues(PlayerData.instance.communityCards[j]);
                    break;
                }
            }
            // The full entry, including its last character, becomes the card's cardID. This is the
            // ID that GetCommunityCardFromID and DrawCommunity search by.
            cardComp.cardID = PlayerData.instance.communityDeck[i];

            // The target position is the plain deckPosition; only the transform carries the
            // per-slot z offset.
            cardComp.position = deckPosition;
            deckCards.Add(newCardGO);
        }
    }

    public void ShuffleCommunityCardsTutorial() {

    }

    public void ShuffleCommunityCards() {

    }

    public void ShuffleFactionsCards() {

    }

    /// <summary>
    /// Clears possibleSelect on every board card except selectedCard and sets its size to normal,
    /// keeping droppedInRow sizes as they are. The particle on child 1 is turned off for all cards,
    /// selectedCard included. Plateau cards are not touched.
    /// </summary>
    public void DisableAllCardParticles() { //resets the selection and the particles of every card on the board
        for (int i = 0; i < 7; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardScript = card.GetComponent<CommunityCard>();
                if (cardScript != selectedCard) {
                    cardScript.possibleSelect = false;
                    if (cardScript.DisplSize != DisplaySize.droppedInRow)
                        cardScript.DisplSize = DisplaySize.normal;
                }
                card.transform.GetChild(1).GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.none;
            }
        }
    }

    /// <summary>
    /// Turns the card face up and rotated and takes it out of its row, the row-3 half and every
    /// pick list. It then pushes the card onto the afterlife pile, runs the status Kill and
    /// realigns the board.
    /// </summary>
    public void KillCard(GameObject cardToKill) {

        CommunityCard cardCommScript = cardToKill.GetComponent<CommunityCard>();
        cardCommScript.displayFace = DisplayFace.front;
        cardCommScript.displayRotation = DisplayRotation.turned;

        cardCommScript.DisplSize = DisplaySize.normal;
        cardToKill.transform.GetChild(1).GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.none;

        for (int i = 0; i < 7; i++) {
            if (cardsOnBoard[i].Contains(cardToKill)) {
                // A row-3 card is also listed in one of the two halves, so it must leave that half
                // too, or AlignAllCards would keep positioning it in the middle row.
                if (i == 3) {
                    if (commLeftCards.Contains(cardToKill))
                        commLeftCards.Remove(cardToKill);
                    else if (commRightCards.Contains(cardToKill))
                        commRightCards.Remove(cardToKill);
                }
                cardsOnBoard[i].Remove(cardToKill);
                break;
            }
        }
        if (GameManager.instance.possiblePicks.Contains(cardCommScript))
            GameManager.instance.possiblePicks.Remove(cardCommScript);

        if (FactionManager.instance.possiblePicks.Contains(cardCommScript))
            FactionManager.instance.possiblePicks.Remove(cardCommScript);

        if (CommDrawManager.instance.recNeutralCards.Contains(cardCommScript))
            CommDrawManager.instance.recNeutralCards.Remove(cardCommScript);

        // The card is added before z is computed, so each new dead card sits 0.05 lower: the first
        // at afterlifePosition.z minus 0.05, the third at minus 0.15.
        afterlifeCards.Add(cardToKill);
        cardCommScript.position = afterlifePosition;
        cardCommScript.position.z = afterlifePosition.z - afterlifeCards.Count * .05f;
        // The status Kill runs before AlignAllCards, so the row closes its gap only after the
        // status manager has handled the death.
        cardCommScript.statusManager.Kill();
        AlignAllCards();

        UIManager.instance.UpdateAfterlifeCount();
        // The afterlife counter is refreshed before RechargeDust runs on the dead card.
        cardCommScript.RechargeDust();
    }

    /// <summary>
    /// Sends a faction card to its owner's discard: an owner equal to the local player's name goes
    /// to p1Discard, anything else to p2Discard. The card is placed over the afterlife pile, with z
    /// taken from the community afterlife count. Hands and row effects are not changed here;
    /// RemoveFactionCardFromAllLists does that.
    /// </summary>
    public void KillFactCard(GameObject cardToKill) {
        FactionCard cardFactionScript = cardToKill.GetComponent<FactionCard>();
        cardFactionScript.displayFace = DisplayFace.front;
        cardFactionScript.displayRotation = DisplayRotation.turned;

        cardFactionScript.DisplSize = DisplaySize.normal;

        if (cardFactionScript.owner == PlayerData.instance.localPlayer.playerName)
            FactionManager.instance.p1Discard.Add(cardFactionScript);
        else
            FactionManager.instance.p2Discard.Add(cardFactionScript);

        cardFactionScript.position = afterlifePosition;
        cardFactionScript.position.z = afterlifePosition.z - afterlifeCards.Count * .05f;

    }

    /// <summary>
    /// Strips the lasting-effect status first, then takes the card off the rows, the row-3 halves,
    /// the plateau and every pick list. It adds the card nowhere and does not realign, so the
    /// caller decides where it goes next.
    /// </summary>
    public void RemoveCardFromAllLists(GameObject cardToRemove) {
        CommunityCard cardCommScript = cardToRemove.GetComponent<CommunityCard>();
        cardCommScript.RemoveLastingEffectStatus();
        for (int i = 0; i < 7; i++) {
            if (cardsOnBoard[i].Contains(cardToRemove)) {
                if (i == 3) {
                    if (commLeftCards.Contains(cardToRemove))
                        commLeftCards.Remove(cardToRemove);
                    else if (commRightCards.Contains(cardToRemove))
                        commRightCards.Remove(cardToRemove);
                }
                cardsOnBoard[i].Remove(cardToRemove);
                break;
            }
        }

        if (plateauCards.Contains(cardToRemove))
            plateauCards.Remove(cardToRemove);

        if (CommDrawManager.instance.recNeutralCards.Contains(cardCommScript))
            CommDrawManager.instance.recNeutralCards.Remove(cardCommScript);

        if (GameManager.instance.possiblePicks.Contains(cardCommScript))
            GameManager.instance.possiblePicks.Remove(cardCommScript);

        if (FactionManager.instance.possiblePicks.Contains(cardCommScript))
            FactionManager.instance.possiblePicks.Remove(cardCommScript);
    }

    public void RemoveFactionCardFromAllLists(FactionCard cardToRemove) {
        // The card is removed from each hand that contains it, so being listed in both is handled
        // too.
        if (FactionManager.instance.P1Hand.Contains(cardToRemove))
            FactionManager.instance.P1Hand.Remove(cardToRemove);
        if (FactionManager.instance.P2Hand.Contains(cardToRemove))
            FactionManager.instance.P2Hand.Remove(cardToRemove);

        // IsSubclassOf is false for the exact LastingEffectCard type, so only derived card types
        // reach this branch.
        if (cardToRemove.GetType().IsSubclassOf(typeof(LastingEffectCard))) {
            LastingEffectCard lastingCard = (LastingEffectCard)cardToRemove;
            if (FactionManager.instance.rowEffects.Contains(lastingCard)) {

                // i is fixed to currentRow while j walks that row, so every community card in the
                // effect's row gets RestartCardValue before the effect leaves rowEffects.
                // currentRow must lie in 0 to 6.
                for (int i = lastingCard.currentRow, j = 0; j < cardsOnBoard[i].Count; j++) {
                    cardsOnBoard[i][j].GetComponent<CommunityCard>().RestartCardValue();

                }
                FactionManager.instance.rowEffects.Remove(lastingCard);
            }
        }

        // Four slots are checked here, and any slot holding this card is emptied.
        for (int i = 0; i < 4; i++) {
            if (FactionManager.instance.rowEffectsCards[i] == cardToRemove) {
                FactionManager.instance.rowEffectsCards[i] = null;
            }
        }
    }


    /// <summary>
    /// Draws the top card, or the deck card whose cardID equals cardID when one is given. The card
    /// goes to the plateau or to rowToAdd clamped to 0 to 6. The string "null" is the default and
    /// means no ID was given.
    /// </summary>
    public CommunityCard DrawCommunity(bool plateau = false, int rowToAdd = 3, string cardID = "null") {

        CommunityCard cardComp = deckCards[0].GetComponent<CommunityCard>();

        if (cardID != "null") {
            string currentID = "null";
            int j = 0;
            // Searches from index 0. The ID must be in deckCards; otherwise j runs past the end
            // and the indexer throws.
            while (currentID != cardID) {
                cardComp = deckCards[j].GetComponent<CommunityCard>();
                currentID = cardComp.cardID;
                j++;
            }

        }
        cardComp.UpdateArtWork();

        cardComp.transform.GetChild(4).gameObject.SetActive(true); //little chain

        deckCards.Remove(cardComp.gameObject);

        cardComp.isInDeck = false;
        if (!plateau) {
            cardsOnBoard[Mathf.Clamp(rowToAdd, 0, 6)].Add(cardComp.gameObject);
            // Cards entering row 0 or 6 get a fresh ProtectedStatus, and the status manager
            // re-evaluates.
            if (rowToAdd == 0 || rowToAdd == 6) {
                CommunityCard commScript = cardComp;
                commScript.statusManager.statusList.Add(new ProtectedStatus(null));
                commScript.statusManager.UpdateStatus();
            }
            else if (rowToAdd == 3) {
                // Example: with 2 cards on the left and 2 on the right the card goes left; with 3
                // and 2 it goes right.
                if (commLeftCards.Count > commRightCards.Count) {
                    commRightCards.Add(cardComp.gameObject);
                }
                else {
                    commLeftCards.Add(cardComp.gameObject);
                }
            }
        }
        else {
            plateauCards.Add(cardComp.gameObject);
        }
        // Realigns every row and the plateau, so the drawn card moves to its slot.
        AlignAllCards();

        return cardComp;
    }

    /// <summary>
    /// Removes the top card from the deck and sets a fixed target position for rows 1, 2, 4 or 5.
    /// It adds the card to no row list and does not realign. For any other row the position is left
    /// as it was. Rows 1 and 5 mirror each other in x, as do rows 2 and 4.
    /// </summary>
    public CommunityCard DrawCommunityInRowEffect(int _row) {

        CommunityCard cardComp = deckCards[0].GetComponent<CommunityCard>();
        cardComp.UpdateArtWork();

        cardComp.transform.GetChild(4).gameObject.SetActive(true); //little chain

        deckCards.Remove(deckCards[0]);
        switch (_row) {
            case 1:
                cardComp.position = new Vector3(-30.21f, -28.27f, 2.03f);
                break;
            case 2:
                cardComp.position = new Vector3(-16.1f, -33.94f, -0.01f);
                break;
            case 4:
                cardComp.position = new Vector3(16.1f, -33.94f, -0.01f);
                break;
            case 5:
                cardComp.position = new Vector3(30.21f, -28.27f, 2.03f);
                break;
        }

        cardComp.isInDeck = false;
        return cardComp;
    }

    /// <summary>
    /// Lays out the plateau, then every row. Row 3 is laid out as two columns from commLeftCards
    /// and commRightCards; cardsOnBoard[3] itself is never passed.
    /// </summary>
    public void AlignAllCards() {
        AlignPlateauCards(); //only the plateau no range
        for (int i = 0; i < 7; i++) {
            if (i != 3) {
                AlignCards(cardsOnBoard[i], i);
            }
            else {

                AlignCards(commLeftCards, i);
                AlignCards(commRightCards, i);

            }

        }
    }

    /// <summary>
    /// newRow 0 to 6 is a row and 7 is the plateau; other values are clamped into that range. The
    /// card is taken out of every row, the plateau and both halves before it is added back, so it
    /// ends up in one place.
    /// </summary>
    public void MoveCard(GameObject cardToMove, int newRow) {
        newRow = Mathf.Clamp(newRow, 0, 7);
        int oldRow = -1;
        for (int i = 0; i < 7; i++) {
            // There is no break, so a card listed in several rows leaves all of them and oldRow is
            // the last one. A card coming from the plateau or from nowhere keeps oldRow at -1, so
            // the lasting-effect check below always runs for it.
            if (cardsOnBoard[i].Contains(cardToMove)) {
                cardsOnBoard[i].Remove(cardToMove);
                oldRow = i;
            }
        }

        if (plateauCards.Contains(cardToMove)) {
            plateauCards.Remove(cardToMove);
        }

        if (commLeftCards.Contains(cardToMove))
            commLeftCards.Remove(cardToMove);
        if (commRightCards.Contains(cardToMove))
            commRightCards.Remove(cardToMove);

        if (newRow != 7)
            cardsOnBoard[newRow].Add(cardToMove);
        else
            plateauCards.Add(cardToMove);

        // A ProtectedStatus is added on every move into row 0 or 6, including a move within the
        // same row.
        if (newRow == 0 || newRow == 6) {
            CommCardStatusManager statusManager = cardToMove.GetComponent<CommunityCard>().statusManager;
            statusManager.statusList.Add(new ProtectedStatus(null));
            statusManager.UpdateStatus();
        }


        if (newRow == 3) {
            if (commLeftCards.Count > commRightCards.Count) {
                commRightCards.Add(cardToMove);
            }
            else {
                commLeftCards.Add(cardToMove);
            }
        }


        // A card that changes row drops any lasting-effect status it carried.
        if (newRow != oldRow) {
            cardToMove.GetComponent<CommunityCard>().RemoveLastingEffectStatus();
        }

        AlignAllCards();
        // The score is refreshed because row membership, and so the per-player sums, may have
        // changed.
        UpdateScoreUI();
    }

    /// <summary>
    /// Only a card in afterlifeCards is revived; any other card is left untouched, but the
    /// afterlife counter is refreshed either way. Unlike DrawCommunity and MoveCard, this method
    /// adds no ProtectedStatus for rows 0 and 6, and it resets only the rotation.
    /// </summary>
    public void ReviveCard(GameObject cardToRevive, int newRow) {

        newRow = Mathf.Clamp(newRow, 0, 7);

        if (afterlifeCards.Contains(cardToRevive)) {
            afterlifeCards.Remove(cardToRevive);
            if (newRow != 7) {
                newRow = Mathf.Clamp(newRow, 0, 6);
                cardsOnBoard[newRow].Add(cardToRevive);
            }
            else

                plateauCards.Add(cardToRevive);

            CommunityCard cardRevivedComm = cardToRevive.GetComponent<CommunityCard>();
            cardRevivedComm.displayRotation = DisplayRotation.straight;

            if (newRow == 3) {
                if (commLeftCards.Count > commRightCards.Count) {
                    commRightCards.Add(cardToRevive);
                }
                else {
                    commLeftCards.Add(cardToRevive);
                }
            }
            AlignAllCards();
        }
        UIManager.instance.UpdateAfterlifeCount();
    }

    /// <summary>
    /// Gives each card in rowList a target position in one vertical column: x and z come from the
    /// row, and y steps down from maxY.
    /// </summary>
    private void AlignCards(List<GameObject> rowList, int rowNumber) {

        // modifier is the row's distance from the middle row: rows 0 and 6 give 3, rows 1 and 5
        // give 2, rows 2 and 4 give 1, and row 3 gives 0. Mirrored rows therefore share y limits.
        int modifier = 0;

        if (rowNumber == 0)
            modifier = 3;
        if (rowNumber == 1)
            modifier = 2;
        if (rowNumber == 2)
            modifier = 1;
        if (rowNumber == 3)
            modifier = 0;
        if (rowNumber == 4)
            modifier = 1;
        if (rowNumber == 5)
            modifier = 2;
        if (rowNumber == 6)
            modifier = 3;

        float minY = minLimits[modifier];
        float maxY = maxLimits[modifier];

        float distY = maxY - minY;
        float pointX = xPositions[rowNumber];
        float pointZ = zPositions[rowNumber];

        // The lists are compared by reference to decide which half of row 3 is being laid out, and
        // the column is shifted by commSeparation.
        if (rowList == commLeftCards) {
            pointX -= commSeparation;
        }
        else if (rowList == commRightCards) {
            pointX += commSeparation;
        }

        // An empty list positions nothing.
        if (rowList.Count == 1) { //one card

            CommunityCard card1 = rowList[0].GetComponent<CommunityCard>();
            card1.position = new Vector3(pointX, maxY, pointZ);

        }
        else if (rowList.Count == 2) {//two cards

            // With 2 or 3 cards the step is a third of the range, so the cards do not reach minY.
            // For maxY 10 and minY 4, two cards sit at 10 and 8, and three at 10, 8 and 6. Each
            // later card is 0.1 lower in z.
            CommunityCard card1 = rowList[0].GetComponent<CommunityCard>();
            CommunityCard card2 = rowList[1].GetComponent<CommunityCard>();
            card1.position = new Vector3(pointX, maxY - distY * 0 / 3, pointZ);
            card2.position = new Vector3(pointX, maxY - distY * 1 / 3, pointZ - 0.1f);


        }
        else if (rowList.Count == 3) {//three cards

            CommunityCard card1 = rowList[0].GetComponent<CommunityCard>();
            CommunityCard card2 = rowList[1].GetComponent<CommunityCard>();
            CommunityCard card3 = rowList[2].GetComponent<CommunityCard>();
            card1.position = new Vector3(pointX, maxY - distY * 0 / 3, pointZ);
            card2.position = new Vector3(pointX, maxY - distY * 1 / 3, pointZ - 0.1f);
            card3.position = new Vector3(pointX, maxY - distY * 2 / 3, pointZ - 0.2f);


        }
        else if (rowList.Count > 3) { //more than three cards
            // With more than 3 cards they spread over the whole range: four cards over 10 to 4 sit
            // at 10, 8, 6 and 4, with z stepping down 0.1 per card.
            for (int i = 0; i < rowList.Count; i++) {
                CommunityCard card1 = rowList[i].GetComponent<CommunityCard>();
                card1.position = new Vector3(pointX, maxY - (distY * i) / (rowList.Count - 1), pointZ - 0.1f * i);

            }
        }
    }

    /// <summary>
    /// Uses fixed patterns around plateauPosition for 1 to 8 cards: up to 4 cards in one line, 5 to
    /// 8 in two lines with the upper line listed first. With no cards, or more than 8, no position
    /// changes.
    /// </summary>
    public void AlignPlateauCards() {
        // Example with commSeparation 2: the horizontal step is 1.7 and the vertical step 2.8, so
        // four cards sit at x offsets -5.1, -1.7, 1.7 and 5.1.
        Vector3 separation = new Vector3(0.85f * commSeparation, 0, 0);
        Vector3 sepY = new Vector3(0, 1.4f * commSeparation, 0);

        if (plateauCards.Count == 1) {

            plateauCards[0].GetComponent<CommunityCard>().position = plateauPosition;

        }
        else if (plateauCards.Count == 2) {

            plateauCards[0].GetComponent<CommunityCard>().position = plateauPosition - separation;
            plateauCards[1].GetComponent<CommunityCard>().position = plateauPosition + separation;

        }
        else if (plateauCards.Count == 3) {

            plateauCards[0].GetComponent<CommunityCard>().position = plateauPosition - separation * 2;
            plateauCards[1].GetComponent<CommunityCard>().position = plateauPosition;
            plateauCards[2].GetComponent<CommunityCard>().position = plateauPosition + separation * 2;

        }
        else if (plateauCards.Count == 4) {

            plateauCards[0].GetComponent<CommunityCard>().position = plateauPosition - separation * 3;
            plateauCards[1].GetComponent<CommunityCard>().position = plateauPosition - separation;
            plateauCards[2].GetComponent<CommunityCard>().position = plateauPosition + separation;
            plateauCards[3].GetComponent<CommunityCard>().position = plateauPosition + separation * 3;

        }


        else if (plateauCards.Count == 5) {

            // With 5 cards, three go on the upper line at -2, 0 and +2 steps, and two on the lower
            // line at -1 and +1, under the gaps.
            plateauCards[0].GetComponent<CommunityCard>().position = plateauPosition + sepY - separation * 2;
            plateauCards[1].GetComponent<CommunityCard>().position = plateauPosition + sepY;
            plateauCards[2].GetComponent<CommunityCard>().position = plateauPosition + sepY + separation * 2;
            plateauCards[3].GetComponent<CommunityCard>().position = plateauPosition - sepY - separation;
            plateauCards[4].GetComponent<CommunityCard>().position = plateauPosition - sepY + separation;

        }
        else if (plateauCards.Count == 6) {

            plateauCards[0].GetComponent<CommunityCard>().position = plateauPosition + sepY - separation * 2;
            plateauCards[1].GetComponent<CommunityCard>().position = plateauPosition + sepY;
            plateauCards[2].GetComponent<CommunityCard>().position = plateauPosition + sepY + separation * 2;
            plateauCards[3].GetComponent<CommunityCard>().position = plateauPosition - sepY - separation * 2;
            plateauCards[4].GetComponent<CommunityCard>().position = plateauPosition - sepY;
            plateauCards[5].GetComponent<CommunityCard>().position = plateauPosition - sepY + separation * 2;

        }
        else if (plateauCards.Count == 7) {
            // With 7 cards, the upper line holds four at odd step offsets and the lower line three
            // at even ones. With 8, both lines use odd offsets.
            plateauCards[0].GetComponent<CommunityCard>().position = plateauPosition + sepY - separation * 3;
            plateauCards[1].GetComponent<CommunityCard>().position = plateauPosition + sepY - separation;
            plateauCards[2].GetComponent<CommunityCard>().position = plateauPosition + sepY + separation;
            plateauCards[3].GetComponent<CommunityCard>().position = plateauPosition + sepY + separation * 3;
            plateauCards[4].GetComponent<CommunityCard>().position = plateauPosition - sepY - separation * 2;
            plateauCards[5].GetComponent<CommunityCard>().position = plateauPosition - sepY;
            plateauCards[6].GetComponent<CommunityCard>().position = plateauPosition - sepY + separation * 2;
        }
        else if (plateauCards.Count == 8) {
            plateauCards[0].GetComponent<CommunityCard>().position = plateauPosition + sepY - separation * 3;
            plateauCards[1].GetComponent<CommunityCard>().position = plateauPosition + sepY - separation;
            plateauCards[2].GetComponent<CommunityCard>().position = plateauPosition + sepY + separation;
            plateauCards[3].GetComponent<CommunityCard>().position = plateauPosition + sepY + separation * 3;
            plateauCards[4].GetComponent<CommunityCard>().position = plateauPosition - sepY - separation * 3;
            plateauCards[5].GetComponent<CommunityCard>().position = plateauPosition - sepY - separation;
            plateauCards[6].GetComponent<CommunityCard>().position = plateauPosition - sepY + separation;
            plateauCards[7].GetComponent<CommunityCard>().position = plateauPosition - sepY + separation * 3;
        }
    }

    /// <summary>
    /// Sums properties.value over rows 0 to 2 for player one and rows 4 to 6 for player two, then
    /// passes both to UIManager. Row 3, the plateau and the afterlife count for neither. For
    /// example, values 3 and 5 in row 0 and 2 in row 2 give player one 10.
    /// </summary>
    public void UpdateScoreUI() {
        int p1Score = 0, p2Score = 0;
        for (int i = 0; i < 3; i++) {
            for (int j = 0; j < cardsOnBoard[i].Count; j++) {
                p1Score += cardsOnBoard[i][j].GetComponent<CommunityCard>().properties.value;
            }
        }
        for (int i = 4; i < 7; i++) {
            for (int j = 0; j < cardsOnBoard[i].Count; j++) {
                p2Score += cardsOnBoard[i][j].GetComponent<CommunityCard>().properties.value;
            }
        }
        UIManager.instance.UpdateScoreUI(p1Score, p2Score);
    }

    /// <summary>
    /// Same total as the first sum in UpdateScoreUI, without touching the UI.
    /// </summary>
    public int Player1Score() {
        int p1Score = 0;
        for (int i = 0; i < 3; i++) {
            for (int j = 0; j < cardsOnBoard[i].Count; j++) {
                p1Score += cardsOnBoard[i][j].GetComponent<CommunityCard>().properties.value;
            }
        }
        return p1Score;
    }

    /// <summary>
    /// Same total as the second sum in UpdateScoreUI, without touching the UI.
    /// </summary>
    public int Player2Score() {
        int p2Score = 0;
        for (int i = 4; i < 7; i++) {
            for (int j = 0; j < cardsOnBoard[i].Count; j++) {
                p2Score += cardsOnBoard[i][j].GetComponent<CommunityCard>().properties.value;
            }
        }
        return p2Score;
    }

    /// <summary>
    /// Maps 0 to 7 to colours in enum order. Any other integer, including negatives and 8, falls
    /// through to black, the initial value.
    /// </summary>
    public CardColors GetCardColors(int colorToReturn) {
        CardColors newColor = CardColors.black;
        switch (colorToReturn) {
            case 0:
                newColor = CardColors.blue;
                break;
            case 1:
                newColor = CardColors.black;
                break;
            case 2:
                newColor = CardColors.brown;
                break;
            case 3:
                newColor = CardColors.green;
                break;
            case 4:
                newColor = CardColors.red;
                break;
            case 5:
                newColor = CardColors.orange;
                break;
            case 6:
                newColor = CardColors.gray;
                break;
            case 7:
                newColor = CardColors.purple;
                break;

        }
        return newColor;
    }

    /// <summary>
    /// Searches rows 0 to 6 in order and then the plateau, returning the first card whose full
    /// cardID matches. Deck and afterlife cards are not searched, so asking for one gives null.
    /// </summary>
    public CommunityCard GetCommunityCardFromID(string _id) {
        for (int i = 0; i < 7; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (cardComp.cardID == _id) {
                    return cardComp;
                }
            }
        }
        foreach (GameObject card in plateauCards) {
            CommunityCard cardComp = card.GetComponent<CommunityCard>();
            if (cardComp.cardID == _id) {
                return cardComp;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns every card of the colour in rows 0 to 6 that is not allyProtected, in row order and
    /// then list order. The list is empty when nothing matches.
    /// </summary>
    public List<CommunityCard> GetCardsFromColor(CardColors colorToGetCards) {
        List<CommunityCard> allCardsFromColorList = new List<CommunityCard>();
        for (int i = 0; i < 7; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (cardComp.properties.cardColor == colorToGetCards && (!cardComp.statusManager.allyProtected)) {
                    allCardsFromColorList.Add(card.GetComponent<CommunityCard>());
                }
            }
        }
        return allCardsFromColorList;
    }
    /// <summary>
    /// Looks only at rows 1 to 5, and also skips frozen cards and the card passed as except.
    /// </summary>
    public List<CommunityCard> GetCardsFromColor(CardColors colorToGetCards, CommunityCard except) {
        List<CommunityCard> allCardsFromColorList = new List<CommunityCard>();
        for (int i = 1; i < 6; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (cardComp.properties.cardColor == colorToGetCards && (!cardComp.statusManager.frozen) && (!cardComp.statusManager.allyProtected) && cardComp != except) {
                    allCardsFromColorList.Add(card.GetComponent<CommunityCard>());
                }
            }
        }
        return allCardsFromColorList;
    }

    /// <summary>
    /// Both bounds are inclusive and must lie in 0 to 6; the plateau index 7 is out of range here.
    /// A min above max gives an empty list.
    /// </summary>
    public List<CommunityCard> GetCardsFromColorInRange(int _minRow, int _maxRow, CardColors colorToGetCards) {
        List<CommunityCard> allCardsFromColorList = new List<CommunityCard>();
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (cardComp.properties.cardColor == colorToGetCards && (!cardComp.statusManager.allyProtected)) {
                    allCardsFromColorList.Add(card.GetComponent<CommunityCard>());
                }
            }
        }
        return allCardsFromColorList;
    }
    /// <summary>
    /// Same scan as GetCardsFromColorInRange without the colour test: every card in the range that
    /// is not allyProtected.
    /// </summary>
    public List<CommunityCard> GetCardsInRange(int _minRow, int _maxRow) {
        List<CommunityCard> allCardsFromColorList = new List<CommunityCard>();
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (!cardComp.statusManager.allyProtected) {
                    allCardsFromColorList.Add(card.GetComponent<CommunityCard>());
                }
            }
        }
        return allCardsFromColorList;
    }

    /// <summary>
    /// Checks only rows 1 to 5 and returns the last matching row. A card in row 0 or 6, on the
    /// plateau or nowhere gives 0.
    /// </summary>
    public int GetCardPosition(GameObject cardToFindPosition) {
        int cardPosition = 0;
        for (int i = 1; i < 6; i++) {
            if (cardsOnBoard[i].Contains(cardToFindPosition)) {
                cardPosition = i;
            }
        }
        return cardPosition;
    }

    /// <summary>
    /// Returns the highest-valued card of the colour in the inclusive row range. It skips excep,
    /// cards in excepList, allyProtected cards and frozen cards, and returns null if none qualify.
    /// The first eligible card must exceed -100; after that a card replaces the pick only with a
    /// strictly higher value, so ties keep the earliest. For example, values 4, 7, 7 in scan order
    /// return the first 7.
    /// </summary>
    public CommunityCard GetMostValueCardFromColorInRangeMove(int _minRow, int _maxRow, CardColors colorToGetCar, CommunityCard excep) {
        bool founded = false;
        CommunityCard cardReturn = null;
        int highestValue = -100;
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (cardComp.properties.cardColor == colorToGetCar) {

                    // The first branch handles the case with no pick yet, testing against the
                    // start threshold. The second compares against the current pick's value.
                    if (((cardReturn == null) && (cardComp.properties.value > highestValue) && (excep != cardComp) && !excepList.Contains(cardComp)) && !cardComp.statusManager.allyProtected && !cardComp.statusManager.frozen) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                    else if ((cardReturn != null) && (cardComp.properties.value > cardReturn.properties.value) && (excep != cardComp) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected && !cardComp.statusManager.frozen) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                }
            }
        }
        // founded becomes true exactly when cardReturn is set, so both branches hand back
        // cardReturn, or null when nothing qualified.
        if (founded) {
            return cardReturn;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Same search as the overload above, without an excep card to skip.
    /// </summary>
    public CommunityCard GetMostValueCardFromColorInRangeMove(int _minRow, int _maxRow, CardColors colorToGetCar) {
        bool founded = false;
        CommunityCard cardReturn = null;
        int highestValue = -100;
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (cardComp.properties.cardColor == colorToGetCar) {

                    if (((cardReturn == null) && (cardComp.properties.value > highestValue) && !excepList.Contains(cardComp)) && !cardComp.statusManager.allyProtected && !cardComp.statusManager.frozen) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                    else if ((cardReturn != null) && (cardComp.properties.value > cardReturn.properties.value) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected && !cardComp.statusManager.frozen) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                }
            }
        }
        if (founded) {
            return cardReturn;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Returns the lowest-valued eligible card of the colour, with the same skips. The first
    /// eligible card must be below 100; after that only a strictly lower value replaces it, so ties
    /// keep the earliest. For example, values 5, 2, 2 return the first 2.
    /// </summary>
    public CommunityCard GetLessValueCardFromColorInRangeMove(int _minRow, int _maxRow, CardColors colorToGetCar, CommunityCard excep) {
        bool founded = false;
        CommunityCard cardReturn = null;
        int lessValue = 100;
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (cardComp.properties.cardColor == colorToGetCar) {
                    if (((cardReturn == null) && (cardComp.properties.value < lessValue) && (excep != cardComp) && !excepList.Contains(cardComp)) && !cardComp.statusManager.allyProtected && !cardComp.statusManager.frozen) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                    else if ((cardReturn != null) && (cardComp.properties.value < cardReturn.properties.value) && (excep != cardComp) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected && !cardComp.statusManager.frozen) {
                        cardReturn = cardComp;
                        founded = true;
                    }

                }
            }
        }
        if (founded) {
            return cardReturn;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Same search as the overload above, without an excep card to skip.
    /// </summary>
    public CommunityCard GetLessValueCardFromColorInRangeMove(int _minRow, int _maxRow, CardColors colorToGetCar) {
        bool founded = false;
        CommunityCard cardReturn = null;
        int lessValue = 100;
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (cardComp.properties.cardColor == colorToGetCar) {

                    if (((cardReturn == null) && (cardComp.properties.value < lessValue) && !excepList.Contains(cardComp)) && !cardComp.statusManager.allyProtected && !cardComp.statusManager.frozen) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                    else if ((cardReturn != null) && (cardComp.properties.value < cardReturn.properties.value) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected && !cardComp.statusManager.frozen) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                }
            }
        }
        if (founded) {
            return cardReturn;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Colour-free version of the highest-value search that skips frozen cards. It also passes over
    /// any card whose CommunityCard component is missing.
    /// </summary>
    public CommunityCard GetMostValueCardInRangeMove(int _minRow, int _maxRow) {
        bool founded = false;
        CommunityCard cardReturn = null;
        int highestValue = -100;
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if ((cardComp != null) && (cardReturn == null) && (cardComp.properties.value > highestValue) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected && !cardComp.statusManager.frozen) {
                    cardReturn = cardComp;
                    founded = true;
                }
                else if ((cardComp != null) && (cardReturn != null) && (cardComp.properties.value > cardReturn.properties.value) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected && !cardComp.statusManager.frozen) {
                    cardReturn = cardComp;
                    founded = true;
                }
            }
        }
        if (founded) {
            return cardReturn;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Colour-free version of the lowest-value search that skips frozen cards. Threshold and ties
    /// work as in the colour versions.
    /// </summary>
    public CommunityCard GetLessValueCardInRangeMove(int _minRow, int _maxRow) {
        bool founded = false;
        CommunityCard cardReturn = null;
        int lessValue = 100;
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if ((cardReturn == null) && (cardComp.properties.value < lessValue) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected && !cardComp.statusManager.frozen) {
                    cardReturn = cardComp;
                    founded = true;
                }
                else if ((cardReturn != null) && (cardComp.properties.value < cardReturn.properties.value) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected && !cardComp.statusManager.frozen) {
                    cardReturn = cardComp;
                    founded = true;
                }
            }
        }
        if (founded) {
            return cardReturn;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// The Kill searches match the Move searches above, except that frozen cards stay eligible;
    /// allyProtected cards and excluded cards are still skipped.
    /// </summary>
    public CommunityCard GetMostValueCardFromColorInRangeKill(int _minRow, int _maxRow, CardColors colorToGetCar, CommunityCard excep) {
        bool founded = false;
        CommunityCard cardReturn = null;
        int highestValue = -100;
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (cardComp.properties.cardColor == colorToGetCar) {

                    if (((cardReturn == null) && (cardComp.properties.value > highestValue) && (excep != cardComp) && !excepList.Contains(cardComp)) && !cardComp.statusManager.allyProtected) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                    else if ((cardReturn != null) && (cardComp.properties.value > cardReturn.properties.value) && (excep != cardComp) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                }
            }
        }
        if (founded) {
            return cardReturn;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Kill search for the highest value of a colour, without an excep card.
    /// </summary>
    public CommunityCard GetMostValueCardFromColorInRangeKill(int _minRow, int _maxRow, CardColors colorToGetCar) {
        bool founded = false;
        CommunityCard cardReturn = null;
        int highestValue = -100;
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (cardComp.properties.cardColor == colorToGetCar) {

                    if (((cardReturn == null) && (cardComp.properties.value > highestValue) && !excepList.Contains(cardComp)) && !cardComp.statusManager.allyProtected) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                    else if ((cardReturn != null) && (cardComp.properties.value > cardReturn.properties.value) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                }
            }
        }
        if (founded) {
            return cardReturn;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Kill search for the lowest value of a colour. The first eligible card must be below 100, and
    /// ties keep the earliest.
    /// </summary>
    public CommunityCard GetLessValueCardFromColorInRangeKill(int _minRow, int _maxRow, CardColors colorToGetCar, CommunityCard excep) {
        bool founded = false;
        CommunityCard cardReturn = null;
        int lessValue = 100;
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (cardComp.properties.cardColor == colorToGetCar) {
                    if (((cardReturn == null) && (cardComp.properties.value < lessValue) && (excep != cardComp) && !excepList.Contains(cardComp)) && !cardComp.statusManager.allyProtected) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                    else if ((cardReturn != null) && (cardComp.properties.value < cardReturn.properties.value) && (excep != cardComp) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected) {
                        cardReturn = cardComp;
                        founded = true;
                    }

                }
            }
        }
        if (founded) {
            return cardReturn;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Kill search for the lowest value of a colour, without an excep card.
    /// </summary>
    public CommunityCard GetLessValueCardFromColorInRangeKill(int _minRow, int _maxRow, CardColors colorToGetCar) {
        bool founded = false;
        CommunityCard cardReturn = null;
        int lessValue = 100;
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if (cardComp.properties.cardColor == colorToGetCar) {

                    if (((cardReturn == null) && (cardComp.properties.value < lessValue) && !excepList.Contains(cardComp)) && !cardComp.statusManager.allyProtected) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                    else if ((cardReturn != null) && (cardComp.properties.value < cardReturn.properties.value) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected) {
                        cardReturn = cardComp;
                        founded = true;
                    }
                }
            }
        }
        if (founded) {
            return cardReturn;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Colour-free Kill search for the highest value. Frozen cards count, and the first eligible
    /// card must exceed -100.
    /// </summary>
    public CommunityCard GetMostValueCardInRangeKill(int _minRow, int _maxRow) {
        bool founded = false;
        CommunityCard cardReturn = null;
        int highestValue = -100;
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if ((cardReturn == null) && (cardComp.properties.value > highestValue) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected) {
                    cardReturn = cardComp;
                    founded = true;
                }
                else if ((cardReturn != null) && (cardComp.properties.value > cardReturn.properties.value) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected) {
                    cardReturn = cardComp;
                    founded = true;
                }
            }
        }
        if (founded) {
            return cardReturn;
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Colour-free Kill search for the lowest value. Frozen cards count, and the first eligible
    /// card must be below 100.
    /// </summary>
    public CommunityCard GetLessValueCardInRangeKill(int _minRow, int _maxRow) {
        bool founded = false;
        CommunityCard cardReturn = null;
        int lessValue = 100;
        for (int i = _minRow; i <= _maxRow; i++) {
            foreach (GameObject card in cardsOnBoard[i]) {
                CommunityCard cardComp = card.GetComponent<CommunityCard>();
                if ((cardReturn == null) && (cardComp.properties.value < lessValue) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected) {
                    cardReturn = cardComp;
                    founded = true;
                }
                else if ((cardReturn != null) && (cardComp.properties.value < cardReturn.properties.value) && !excepList.Contains(cardComp) && !cardComp.statusManager.allyProtected) {
                    cardReturn = cardComp;
                    founded = true;
                }
            }
        }
        if (founded) {
            return cardReturn;
        }
        else {
            return null;
        }
    }
}
