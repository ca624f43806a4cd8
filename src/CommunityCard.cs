/*
 * Implements a board card's behaviour: its start-up display state, its artwork, its per-update
 * feedback, and how it is dragged and dropped across the seven board columns. Start snapshots the
 * card's starting value and colour. CustomUpdateAsync ticks a dust-particle countdown and shows or
 * hides the pick button. The mouse handlers read the head pending action, which comes from the
 * first pending faction card unless that card's first action is an in-process GMAction, and
 * otherwise from GameManager. OnMouseDown records the press point, OnMouseDrag moves the card and
 * highlights the allowed columns, and OnMouseUp maps the drop x-position onto
 * CardManager.xDivisions, moves the card and sends a slash-separated action string through
 * NetworkManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Holds the actions that belong to a faction card; a new instance starts with an empty list and
/// inProcess false.
/// </summary>
public class ListOfActions
{
    public List<MoWAction> actions;
    public int stuffLeft;
    public bool inProcess;
    public ListOfActions()
	{
        actions = new List<MoWAction>();
        inProcess = false;
	}
    /// <summary>
    /// IsSubclassOf is strict, so a card whose runtime type is exactly RoundEffectCard adds
    /// nothing; only derived types qualify. A qualifying card gets a RemoveRECRequest, carrying the
    /// card and the given mode, appended after whatever actions are already in the list.
    /// </summary>
    public void FinishActions(FactionCard fatherCard, RoundEffectManager.Mode REModeList)
	{
        if (fatherCard.GetType().IsSubclassOf(typeof(RoundEffectCard)))
		{ 
            RoundEffectCard recCard = (RoundEffectCard)fatherCard;
            actions.Add(new RemoveRECRequest(recCard, REModeList));
        }
    }
}
public class CommunityCard : Card
{
    [Header("Community Card fields")]
    public SpriteRenderer artwork;
    public CommunityCardValues properties;
    /// <summary>
    /// Becomes true once the landing dust burst has played, which stops CustomUpdateAsync from
    /// firing it again; it only becomes false again when the countdown started by RechargeDust
    /// reaches zero.
    /// </summary>
    public bool castedDustParticles = false;
    public CommCardStatusManager statusManager;
    public CommCardDesigner designer;
    /// <summary>
    /// When true, a click opens the row view through ShowRowCard with factionRelated, instead of
    /// the plain ShowCard used for loose board cards.
    /// </summary>
    public bool isInRow = false;
    public FactionCard factionRelated;
    /// <summary>
    /// World-space point captured on mouse press. OnMouseDrag compares its distance from the origin
    /// with the current pointer's to decide when a CommDrag drag really starts.
    /// </summary>
    [HideInInspector] public Vector3 startingMousePos;

    /// <summary>
    /// Filled in Start from the transform's second child (index 1), so the prefab's child order
    /// must keep the particle object in that slot.
    /// </summary>
    CardParticleGeneric cardParticleGeneric;

    [Header("Debug Text")]
    public TextMesh debugText;
    public TextMeshProUGUI debugList;

    /// <summary>
    /// Start marks the attached CardComp as a community card and caches the status manager. It
    /// copies value and colour into their starting fields so they can be restored later, and puts
    /// the card face down, turned and at normal size.
    /// </summary>
    void Start()
    {
        GetComponent<CardComp>().cardType = CardType.community;
        statusManager = GetComponent<CommCardStatusManager>();

        properties.StoreMovements();
        properties.startingValue = properties.value;
        properties.startingCardColor = properties.cardColor;
        DisplSize = DisplaySize.normal;
        displayRotation = DisplayRotation.turned;
        displayFace = DisplayFace.back;
        // Assumes that child index 1 exists and carries a CardParticleGeneric; the drop branches
        // of OnMouseUp look up the same child again.
        cardParticleGeneric = myTransform.GetChild(1).GetComponent<CardParticleGeneric>();
    }
    /// <summary>
    /// Builds a Resources path from a colour prefix plus the card name with its spaces removed. For
    /// example, a blue card named "Old Town" loads "CommCardsArt/LawEnforcer_OldTown". A colour
    /// outside the eight listed leaves the prefix empty, giving "CommCardsArt/OldTown".
    /// </summary>
    public void UpdateArtWork()
    {
        string Style = string.Empty;

        if (properties.cardColor == CardColors.black)
        {
            Style = "Underground_";
        }
        else if (properties.cardColor == CardColors.blue)
        {
            Style = "LawEnforcer_";
        }
        else if (properties.cardColor == CardColors.brown)
        {
            Style = "Religion_";
        }
        else if (properties.cardColor == CardColors.gray)
        {
            Style = "Corporation_";
        }
        else if (properties.cardColor == CardColors.green)
        {
            Style = "Union_";
        }
        else if (properties.cardColor == CardColors.orange)
        {
            Style = "Entertainer_";
        }
        else if (properties.cardColor == CardColors.purple)
        {
            Style = "Activist_";
        }
        else if (properties.cardColor == CardColors.red)
        {
            Style = "Government_";
        }

        string cardName = properties.cardName.Replace(" ", string.Empty);
        // Resources.Load returns null when no sprite exists at the path, so a missing asset leaves
        // both the renderer and properties.artwork without a sprite rather than throwing.
        artwork.sprite = Resources.Load<Sprite>("CommCardsArt/" + Style + cardName);
        properties.artwork = artwork.sprite;
    }

    /// <summary>
    /// Dust countdown: -1 means idle, a positive value counts down one per CustomUpdateAsync call,
    /// and 0 means expire on the next call. After RechargeDust sets 30, the 31st call clears
    /// castedDustParticles and returns the timer to -1.
    /// </summary>
    int timerDustParticles = -1;

    /// <summary>
    /// Each call refreshes the debug texts, advances the dust countdown, and then either manages
    /// the pick button (card at show size) or tries to play the landing dust (any other size).
    /// </summary>
    public override void CustomUpdateAsync()
    {
        debugText.text = DisplSize.ToString();

        // The status dump is rebuilt only when a debug list is assigned and visible in the
        // hierarchy; it writes one line group per status, in statusList order.
        if (debugList != null) {
            if (debugList.gameObject.activeInHierarchy)
            {
                string text = string.Empty;
                foreach (CommCardStatus status in statusManager.statusList)
                {
                    text += status.GetDebugLines() + Environment.NewLine;
                }
                debugList.text = text;
            }
        }

        // The decrement and the reset are in separate branches, so reaching 0 takes one call and
        // clearing the flag takes another; a timer of -1 is left alone.
        if(timerDustParticles > 0)
        {
            timerDustParticles = timerDustParticles - 1;
        }
        else if(timerDustParticles == 0)
        {
            castedDustParticles = false;
            timerDustParticles = -1;
        }

        // Pick-button logic applies only while the card is enlarged to show size.
        if (DisplSize == DisplaySize.show)
        {
            if (CardManager.instance.cardButtonOn)
            {
                // isAnyFaction is true here when no faction card is pending, which is the opposite
                // sense of anyFaction in the mouse handlers.
                bool isAnyFaction = false;
                bool isGMAction = false;

                if (FactionManager.instance.pendingFactionCards.Count == 0)
                {
                    isAnyFaction = true;
                }
                else if (FactionManager.instance.pendingFactionCards[0].actions.Count > 0)
                {
                    // The exact-type comparison means subclasses of GMAction are not treated as GM
                    // actions.
                    if (FactionManager.instance.pendingFactionCards[0].actions[0].GetType() == typeof(GMAction))
                    {
                        if (FactionManager.instance.pendingFactionCards[0].actions[0].inProcess)
                        {
                            isGMAction = true;
                        }
                    }
                }

                // The button is switched on only when a faction card is pending, its head action
                // is not an in-process GMAction, and this card is among
                // FactionManager.possiblePicks. If cardButtonOn is true but these fail, the button
                // keeps whatever state it already had; it is only hidden when cardButtonOn is
                // false.
                if ((!isAnyFaction && !isGMAction) && FactionManager.instance.possiblePicks.Contains(this))
                {
                    txtButtonChild.text = CardManager.instance.cardButtonText;
                    sprButtonChild.gameObject.SetActive(true);
                    txtButtonChild.gameObject.SetActive(true);
                }
            }
            else
            {
                sprButtonChild.gameObject.SetActive(false);
                txtButtonChild.gameObject.SetActive(false);
            }
        }
        else
        {
            // Dust plays once per landing, only for cards outside the afterlife and deck lists,
            // and only once the card has returned to unit scale and is face up.
            if (!castedDustParticles && !CardManager.instance.afterlifeCards.Contains(gameObject) && !CardManager.instance.deckCards.Contains(gameObject))
            {
                // Compares lengths, not components: Vector3.one has length √3 ≈ 1.732, so a scale
                // of (1,1,1) passes while any resize that changes the length, such as 1.2 on all
                // axes, waits.
                if (myTransform.localScale.magnitude == Vector3.one.magnitude && displayFace == DisplayFace.front)
                {
                    castedDustParticles = true;
                    // The burst spawns at the card's x and y, offset 0.5 along z from the card.
                    ParticleManager.instance.CastDustParticle(new Vector3(myTransform.position.x, myTransform.position.y, myTransform.position.z + 0.5f));
                }
            }
        }
    }
    //Card logic:
    private void OnEndOfTurn()
    {

    }

    /// <summary>
    /// Unity calls this when the press and release happen over the same collider. It opens the card
    /// view, but only for a card that is not being dragged and whose x scale is at most 1.2, so
    /// clicks on an already enlarged card do nothing.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        // From round 1 on, any click qualifies. In round 0 (the branch at the else), a click only
        // counts while a TurnOrderPickAction heads GameManager.pendingActions.
        if (GameManager.instance.round != 0)
        {
            if (!isBeingDragged)
            {
                bool onBoard = false;

                // Scans all seven board columns. A card in a row goes to ShowRowCard even when the
                // scan finds nothing, while a loose card must be found on the board to reach
                // ShowCard.
                for (int i = 0; i < 7; i++)
                {
                    if (CardManager.instance.cardsOnBoard[i].Contains(gameObject))
                    {
                        onBoard = true;
                    }
                }
                if (myTransform.localScale.x <= 1.2)
                {
                    if (onBoard && !isInRow)
                    {
                        CardManager.instance.ShowCard(gameObject);
                    }
                    else if (isInRow)
                    {
                        CardManager.instance.ShowRowCard(this, factionRelated);
                    }
                }
            }
        }
        else
        {
            if (!isBeingDragged && GameManager.instance.pendingActions.Count > 0 && 
                GameManager.instance.pendingActions[0].GetType() == typeof(TurnOrderPickAction))
            {
                bool onBoard = false;

                for (int i = 0; i < 7; i++)
                {
                    if (CardManager.instance.cardsOnBoard[i].Contains(gameObject))
                    {
                        onBoard = true;
                    }
                }
                if (myTransform.localScale.x <= 1.2)
                {
                    if (onBoard && !isInRow)
                    {
                        CardManager.instance.ShowCard(gameObject);
                    }
                    else if (isInRow)
                    {
                        CardManager.instance.ShowRowCard(this, factionRelated);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles the drop at the end of a drag; a release without a prior drag skips straight to the
    /// shared clean-up at the bottom. The action comes from the same source choice as in
    /// OnMouseDrag. possibleCards is the matching possiblePicks list, so clearing it later empties
    /// that manager's list.
    /// </summary>
    void OnMouseUp()
    {
        if (isBeingDragged)
        {
            MoWAction action = null;
            List<CommunityCard> possibleCards = null;
            bool anyFaction = false;
            bool isGMAction = false;

            if (FactionManager.instance.pendingFactionCards.Count > 0)
            {
                anyFaction = true;

                if (FactionManager.instance.pendingFactionCards[0].actions.Count > 0)
                {
                    if (FactionManager.instance.pendingFactionCards[0].actions[0].GetType() == typeof(GMAction))
                    {
                        if (FactionManager.instance.pendingFactionCards[0].actions[0].inProcess)
                        {
                            isGMAction = true;
                        }
                    }
                }
            }

            if (anyFaction && !isGMAction)
            {
                if (FactionManager.instance.pendingFactionCards[0].actions.Count != 0)
                {
                    action = FactionManager.instance.pendingFactionCards[0].actions[0];
                    possibleCards = FactionManager.instance.possiblePicks;
                }
            }else if (GameManager.instance.pendingActions.Count > 0)
            {
                action = GameManager.instance.pendingActions[0];
                possibleCards = GameManager.instance.possiblePicks;
            }

            // Zeroes the card's Y rotation before the position checks.
            myTransform.rotation = Quaternion.Euler(myTransform.localRotation.x, 0, myTransform.localRotation.z);

            if (action != null)
            {
                // Initial placement on turn 1. The card lands only inside the band that matches
                // its startingPosition: recruits between xDivisions[2] and [3] go to column 2,
                // loyalists between [1] and [2] go to column 1, and allies between [0] and [1] go
                // to column 0. Any other drop leaves the card where AlignAllCards or later layout
                // puts it.
                if (action.GetType() == typeof(CommDrag) && action.inProcess)
                {
                    if (GameManager.instance.turn == 1)
                    {
                        if (myTransform.position.x < CardManager.instance.xDivisions[3])
                        {
                            if (myTransform.position.x > CardManager.instance.xDivisions[2] && properties.startingPosition == StartingPosition.recruits)
                            {
                                CardManager.instance.MoveCard(gameObject, 2);
                                // The message has the form "player/CommDrag/cardID/column", and
                                // the column text matches the index given to MoveCard.
                                FinishPickGM(PlayerData.instance.localPlayer.playerName + "/" + "CommDrag" + "/" + cardID + "/2");
                            }
                        }

                        if (myTransform.position.x < CardManager.instance.xDivisions[2])
                        {
                            if (myTransform.position.x > CardManager.instance.xDivisions[1] && properties.startingPosition == StartingPosition.loyalists)
                            {
                                CardManager.instance.MoveCard(gameObject, 1);
                                FinishPickGM(PlayerData.instance.localPlayer.playerName + "/" + "CommDrag" + "/" + cardID + "/1");
                            }
                        }

                        if (myTransform.position.x < CardManager.instance.xDivisions[1])
                        {
                            if (myTransform.position.x > CardManager.instance.xDivisions[0] && properties.startingPosition == StartingPosition.allies)
                            {
                                CardManager.instance.MoveCard(gameObject, 0);
                                FinishPickGM(PlayerData.instance.localPlayer.playerName + "/" + "CommDrag" + "/" + cardID + "/0");
                            }
                        }
                    }
                }
                else if(action.GetType() == typeof(CommDragConsequence) && action.inProcess)
                {
                    CommDragConsequence cDC = (CommDragConsequence)action;

                    // Asymmetrical mode allows only the listed columns. An entry p accepts a drop
                    // strictly between xDivisions[p] and xDivisions[p+1], so each entry needs a
                    // p+1 boundary. The loop does not stop early, so a later matching entry
                    // overwrites an earlier one.
                    if (cDC.assymmetrical)
                    {
                        UIManager.instance.selectingCardBackground = true;

                        foreach (CommunityCard card in GameManager.instance.possiblePicks)
                        {
                            card.possibleSelect = true;
                            card.DisplSize = DisplaySize.iaDrag;
                        }
                        int cardWasDroppedAt = -1;
                        for (int posXIndex = 0; posXIndex < cDC.possiblePositions.Length; posXIndex++)
                        {
                            int possiblePos = cDC.possiblePositions[posXIndex];
                            float upperNumber = CardManager.instance.xDivisions[possiblePos];
                            float lowerNumber = CardManager.instance.xDivisions[possiblePos + 1];

                            if (myTransform.position.x > upperNumber)
                            {
                                if (myTransform.position.x < lowerNumber)
                                {
                                    cardWasDroppedAt = possiblePos;
                                }
                            }
                        }
                        // Any column 0 through 6 is accepted. For example, with possiblePositions
                        // {1, 4} and a drop between xDivisions[4] and [5], the card moves to
                        // column 4 and the message carries the old and new columns followed by
                        // cDC.origin.
                        if (cardWasDroppedAt > -1 & cardWasDroppedAt < 7)
                        {
                            basicCardParticles.GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.none;
                            possibleCards.Clear();

                            string select = PlayerData.instance.localPlayer.playerName + "/" + "CommDragConsequence" + "/" + cardID + "/" +
                            CardManager.instance.FindCurrentPosition(this) + "/" + cardWasDroppedAt.ToString() + "/" + cDC.origin;
                            NetworkManager.instance.SendAction(select);
                            CardManager.instance.MoveCard(gameObject, cardWasDroppedAt);
                            cDC.FinishMove();
                            UIManager.instance.selectingCardBackground = false;
                            foreach (CommunityCard card in GameManager.instance.possiblePicks)
                            {
                                card.possibleSelect = false;
                                if (card.cardID != this.cardID)
                                {
                                    card.DisplSize = DisplaySize.normal;
                                }
                            }
                            // The dropped card keeps droppedInRow size, while every other pick
                            // returns to normal size.
                            DisplSize = DisplaySize.droppedInRow;
                        }
                        // Plateau alignment runs whether or not the drop matched a column, so an
                        // unmatched card snaps back into the plateau layout.
                        CardManager.instance.AlignPlateauCards();
                    }
                    else if(cDC.ambivalentMovement)
                    {
                        if (GameManager.instance.turn == 1)
                        {
                            if (cDC.possibleDrags.Contains(this))
                            {
                                UIManager.instance.selectingCardBackground = true;
                                foreach (CommunityCard card in cDC.possibleDrags)
                                {
                                    card.possibleSelect = true;
                                    card.DisplSize = DisplaySize.iaDrag;
                                }
                            }
                            if(cDC.remainingMovements != 0)
                            {
                                int originalPosition = CardManager.instance.FindCurrentPosition(this);

                                float upperNumber;
                                float lowerNumber;
                                int posToCheck = originalPosition - cDC.remainingMovements;
                                posToCheck = Mathf.Clamp(posToCheck, 0, 7);
                                upperNumber = CardManager.instance.xDivisions[posToCheck + 1];
                                lowerNumber = CardManager.instance.xDivisions[posToCheck];

                                posToCheck = 1 + originalPosition + cDC.remainingMovements;
                                posToCheck = Mathf.Clamp(posToCheck, 0, 7);
                                float upperNumber2 = CardManager.instance.xDivisions[posToCheck];
                                float lowerNumber2 = CardManager.instance.xDivisions[posToCheck - 1];

                                bool cond1 = (myTransform.position.x < upperNumber && myTransform.position.x > lowerNumber);
                                bool cond2 = (myTransform.position.x < upperNumber2 && myTransform.position.x > lowerNumber2);

                                if (cond1 || cond2)
                                {
                                    int possibleCard = -1;

                                    // Finds the column i with xDivisions[i] < x ≤ xDivisions[i+1],
                                    // and keeps -1 if the drop falls outside every column.
                                    for (int i = 0; i < 7; i++)
                                    {
                                        if (myTransform.position.x > CardManager.instance.xDivisions[i])
                                        {
                                            if (myTransform.position.x <= CardManager.instance.xDivisions[i + 1])
                                            {
                                                possibleCard = i;
                                            }
                                        }
                                    }
                                    // Columns 0 and 6 are the outer ends. A card that reaches one
                                    // stops glowing and leaves possibleDrags, so OnMouseDrag will
                                    // no longer pick it up for this consequence.
                                    if (possibleCard == 0 || possibleCard == 6)
                                    {
                                        myTransform.GetChild(1).GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.none;
                                        cDC.possibleDrags.Remove(this);
                                    }

                                    // In ambivalent mode the whole remaining count is spent by one
                                    // move, and the UI counter is lowered by the same amount so
                                    // that it stays equal to cDC.remainingMovements.
                                    int movementStored = 0;

                                    movementStored = cDC.remainingMovements;

                                    UIManager.instance.ChangeRemainingMovements(-movementStored);
                                    cDC.remainingMovements -= movementStored;
                                    CardManager.instance.MoveCard(gameObject, possibleCard);

                                    string select = PlayerData.instance.localPlayer.playerName + "/" + "CommDragConsequence" + "/" + cardID + "/" +
                                    originalPosition + "/" + possibleCard + "/" + cDC.origin;
                                    NetworkManager.instance.SendAction(select);

                                    CardManager.instance.AlignAllCards();
                                    // Checked after AlignAllCards so that the card's final column
                                    // decides whether it is marked as dropped.
                                    if (CardManager.instance.cardsOnBoard[6].Contains(gameObject) || CardManager.instance.cardsOnBoard[0].Contains(gameObject))
                                    {
                                        possibleSelect = false;
                                        DisplSize = DisplaySize.droppedInRow;
                                    }

                                    // When no movements are left, the selection background and
                                    // highlights are cleared for every pick except this card, and
                                    // then FinishMove closes the consequence.
                                    if (cDC.remainingMovements == 0)
                                    {
                                        UIManager.instance.selectingCardBackground = false;
                                        foreach (CommunityCard card in possibleCards)
                                        {
                                            card.possibleSelect = false;
                                            if (card.cardID != this.cardID)
                                            {
                                                card.DisplSize = DisplaySize.normal;
                                            }
                                        }
                                        DisplSize = DisplaySize.droppedInRow;
                                        cDC.FinishMove();
                                        basicCardParticles.GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.none;
                                    }
                                }
                            }
                        }
                    }
                    else 
                    {
                        if (GameManager.instance.turn == 1)
                        {
                            if (cDC.possibleDrags.Contains(this))
                            {
                                UIManager.instance.selectingCardBackground = true;
                                foreach (CommunityCard card in cDC.possibleDrags)
                                {
                                    card.possibleSelect = true;
                                    card.DisplSize = DisplaySize.iaDrag;
                                }
                            }
                            if (cDC.remainingMovements != 0)
                            {
                                int originalPosition = CardManager.instance.FindCurrentPosition(this);
                                float upperNumber;
                                float lowerNumber;

                                // Worked example, positive direction: from column 5 with 2
                                // movements, the band is xDivisions[3] to [5], so columns 3 or 4.
                                // With oneCardOnly, the upper bound drops to xDivisions[4],
                                // leaving only column 3.
                                if (cDC.remainingMovements > 0)
                                {
                                    upperNumber = CardManager.instance.xDivisions[originalPosition];
                                    int posToCheck = originalPosition - cDC.remainingMovements;
                                    posToCheck = Mathf.Clamp(posToCheck, 0, 7);
                                    lowerNumber = CardManager.instance.xDivisions[posToCheck];
                                    if (cDC.oneCardOnly)
                                    {
                                        upperNumber = CardManager.instance.xDivisions[posToCheck + 1];
                                    }
                                }
                                else
                                {
                                    // Worked example, negative direction: from column 2 with -2
                                    // movements, posToCheck is 5, so the upper bound is
                                    // xDivisions[5]. The lower bound is xDivisions[3] normally
                                    // (columns 3 or 4), or xDivisions[4] with oneCardOnly (column
                                    // 4 only).
                                    int posToCheck = 1 + originalPosition - cDC.remainingMovements;
                                    posToCheck = Mathf.Clamp(posToCheck, 0, 7);
                                    upperNumber = CardManager.instance.xDivisions[posToCheck];
                                    if (cDC.oneCardOnly)
                                    {
                                        lowerNumber = CardManager.instance.xDivisions[posToCheck - 1];
                                    }
                                    else
                                    {
                                        lowerNumber = CardManager.instance.xDivisions[1 + originalPosition];
                                    }
                                }
                                if (myTransform.position.x < upperNumber)
                                {
                                    if (myTransform.position.x > lowerNumber)
                                    {
                                        int possibleCard = -1;

                                        for (int i = 0; i < 7; i++)
                                        {
                                            if (myTransform.position.x > CardManager.instance.xDivisions[i])
                                            {
                                                if (myTransform.position.x <= CardManager.instance.xDivisions[i + 1])
                                                {
                                                    possibleCard = i;
                                                }
                                            }
                                        }
                                        if (possibleCard == 0 || possibleCard == 6)
                                        {
                                            myTransform.GetChild(1).GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.none;
                                            cDC.possibleDrags.Remove(this);
                                        }

                                        int movementStored = 0;

                                        // With oneCardOnly, the whole count is consumed. Otherwise
                                        // the cost is the signed distance: moving from 5 to 4
                                        // costs 1 and leaves 1, and moving from 2 to 3 costs -1,
                                        // taking -2 to -1.
                                        if (cDC.oneCardOnly) { movementStored = cDC.remainingMovements; }
                                        else { movementStored = originalPosition - possibleCard; }

                                        UIManager.instance.ChangeRemainingMovements(-movementStored);
                                        cDC.remainingMovements -= movementStored;
                                        CardManager.instance.MoveCard(gameObject, possibleCard);

                                        string select = PlayerData.instance.localPlayer.playerName + "/" + "CommDragConsequence" + "/" + cardID + "/" +
                                        originalPosition + "/" + possibleCard + "/" + cDC.origin;
                                        NetworkManager.instance.SendAction(select);

                                        CardManager.instance.AlignAllCards();
                                        if (CardManager.instance.cardsOnBoard[6].Contains(gameObject) || CardManager.instance.cardsOnBoard[0].Contains(gameObject))
                                        {
                                            possibleSelect = false;
                                            DisplSize = DisplaySize.droppedInRow;
                                        }

                                        if (cDC.remainingMovements == 0)
                                        {
                                            UIManager.instance.selectingCardBackground = false;
                                            foreach (CommunityCard card in possibleCards)
                                            {
                                                card.possibleSelect = false;
                                                if (card.cardID != this.cardID)
                                                {
                                                    card.DisplSize = DisplaySize.normal;
                                                }
                                            }
                                            DisplSize = DisplaySize.droppedInRow;
                                            cDC.FinishMove();
                                            basicCardParticles.GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.none;
                                        }
                                        else
                                        {
                                            // Movements remain, so the possible moves are shown
                                            // again for the next drag.
                                            cDC.ShowPossibleMoves();
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        // Clean-up that runs after every release, whatever the outcome: the drag flag is cleared,
        // the settle sound plays, the card's particles are re-enabled and the area highlights are
        // removed.
        isBeingDragged = false;
        MoWSoundManager.instance.PlayCardSitLightSound();
        basicCardParticles.gameObject.SetActive(true);
        ParticleManager.instance.clearAreaParticles();
    }

    /// <summary>
    /// Completes a CommDrag placement. It sends the move string, marks the card as dropped,
    /// realigns the board, ends the current GameManager action and resets FactionManager.counter to
    /// -1. GetCurrentAction is read after EndCurrentAction, and the cast requires it to return a
    /// CommDrag at that point, or it throws InvalidCastException.
    /// </summary>
    void FinishPickGM(string endPos)
    {
        NetworkManager.instance.SendAction(endPos);
        DisplSize = DisplaySize.droppedInRow;
        CardManager.instance.AlignAllCards();
        GameManager.instance.EndCurrentAction();
        FactionManager.instance.counter = -1;
        basicCardParticles.GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.none;
        ((CommDrag)GameManager.instance.GetCurrentAction()).AddActionsAndRemove(this);
    }

    void OnMouseDown()
    {
        // A z of 10 gives the depth from the camera at which the screen point is projected into
        // world space; the drag and drop code uses the same depth.
        startingMousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
    }

    /// <summary>
    /// Dragging is ignored in round 0 and while any menu is open. The action source is chosen
    /// exactly as in OnMouseUp, so drag and drop always work on the same pending action.
    /// </summary>
    void OnMouseDrag()
    {
        if (GameManager.instance.round != 0 && !MoWButton.menuOpen && !MenuManager.instance.isAnyMenuOpen())
        {
            MoWAction action = null;
            List<CommunityCard> possibleCards = null;
            bool anyFaction = false;
            bool isGMAction = false;

            if (FactionManager.instance.pendingFactionCards.Count > 0)
            {
                anyFaction = true;

                if (FactionManager.instance.pendingFactionCards[0].actions.Count > 0)
                {
                    if (FactionManager.instance.pendingFactionCards[0].actions[0].GetType() == typeof(GMAction))
                    {
                        if (FactionManager.instance.pendingFactionCards[0].actions[0].inProcess)
                        {
                            isGMAction = true;
                        }
                    }
                }
            }
            
            if (anyFaction && !isGMAction)
            {
                if (FactionManager.instance.pendingFactionCards[0].actions.Count != 0)
                {
                    action = FactionManager.instance.pendingFactionCards[0].actions[0];
                    possibleCards = FactionManager.instance.possiblePicks;
                }
            }
            else if (GameManager.instance.pendingActions.Count > 0)
            {
                action = GameManager.instance.pendingActions[0];
                possibleCards = GameManager.instance.possiblePicks;
            }
            if (action != null)
            {
                if (action.GetType() == typeof(CommDrag) && action.inProcess)
                {
                    // CommDrag dragging only happens on turn 1 and only for cards in the current
                    // possiblePicks list.
                    if (possibleCards.Contains(this) && GameManager.instance.turn == 1)
                    {
                        Vector3 mousePosLeft = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
                        // Measures the change in the pointer's distance from the world origin, not
                        // the distance between the two points. The drag starts once that change
                        // exceeds one unit.
                        if (possibleCards.Contains(this) && Mathf.Abs(mousePosLeft.magnitude - startingMousePos.magnitude) > 1f)
                        {
                            UIManager.instance.selectingCardBackground = false;
                            foreach (CommunityCard card in possibleCards)
                            {
                                if (card != this)
                                {
                                    card.possibleSelect = false;
                                }
                                else
                                {
                                    card.DisplSize = DisplaySize.drag;
                                }
                            }

                            float x = 0;
                            float y = 0;
                            if (action.GetType() == typeof(CommDrag) && action.inProcess)
                            {
                                // The highlighted band matches what OnMouseUp accepts: recruits
                                // light columns 2 to 3, loyalists 1 to 2, and allies 0 to 1. Any
                                // other starting position leaves both bounds at 0.
                                if (properties.startingPosition == StartingPosition.recruits)
                                {
                                    y = 2;
                                    x = 3;

                                }
                                else if (properties.startingPosition == StartingPosition.loyalists)
                                {
                                    y = 1;
                                    x = 2;
                                }
                                else if (properties.startingPosition == StartingPosition.allies)
                                {
                                    y = 0;
                                    x = 1;
                                }
                                ParticleManager.instance.showAreaParticles((int)y, (int)x, CardParticleState.blue);
                            }

                            // The pick-up sound plays only on the first drag frame, before
                            // isBeingDragged is set.
                            if (!isBeingDragged)
                            {
                                MoWSoundManager.instance.PlayCardUpLightSound();
                            }
                            isBeingDragged = true;
                            basicCardParticles.gameObject.SetActive(false);
                            Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
                            // The card follows the pointer scaled by dragPercent on x and y, and
                            // takes the pointer's z. xDragVelocity records the x gap between the
                            // card's old position and its new target.
                            xDragVelocity = myTransform.position.x - mousePos.x * dragPercent;
                            myTransform.position = new Vector3(mousePos.x * dragPercent, mousePos.y * dragPercent, mousePos.z);
                        }
                    }
                }else if(action.GetType() == typeof(CommDragConsequence))
                {
                    CommDragConsequence cDC = (CommDragConsequence)action;

                    // Only cards listed in possibleDrags can be dragged for a consequence.
                    if (cDC.possibleDrags.Contains(this))
                    {
                        if (!cDC.assymmetrical)
                        {
                            if (cDC.ambivalentMovement)
                            {
                                float x = 0;
                                float y = 0;
                                float lowerNumber;
                                float upperNumber;
                                int cardPosition = -1;

                                for (int i = 0; i < 7; i++)
                                {
                                    if (CardManager.instance.cardsOnBoard[i].Contains(gameObject))
                                    {
                                        cardPosition = i;
                                    }
                                }

                                // The two ambivalent bands mirror the drop check. From column 3
                                // with 2 movements, columns 1 to 2 and 5 to 6 are lit, matching
                                // the landing columns 1 and 5.
                                y = cardPosition - cDC.remainingMovements;
                                y = Mathf.Clamp(y, 0, 6);
                                x = y + 1;
                                ParticleManager.instance.showAreaParticles((int)y, (int)x, CardParticleState.blue);

                                upperNumber = 1 + cardPosition + cDC.remainingMovements;
                                lowerNumber = upperNumber - 1;
                                ParticleManager.instance.showAreaParticles((int)lowerNumber, (int)upperNumber, CardParticleState.blue);
                            }
                            else
                            {
                                float x = 0;
                                float y = 0;
                                int cardPosition = -1;

                                for (int i = 0; i < 7; i++)
                                {
                                    if (CardManager.instance.cardsOnBoard[i].Contains(gameObject))
                                    {
                                        cardPosition = i;
                                    }
                                }

                                // Directional highlights reuse the drop bounds. From column 5 with
                                // +2, columns 3 to 5 are lit, or 3 to 4 with oneCardOnly. From
                                // column 2 with -2, columns 3 to 5 are lit, or 4 to 5 with
                                // oneCardOnly. When remainingMovements is 0, nothing is lit.
                                if (cDC.remainingMovements > 0)
                                {
                                    y = cardPosition - cDC.remainingMovements;
                                    if (cDC.oneCardOnly)
                                    {
                                        y = Mathf.Clamp(y, 0, 6);
                                        x = y + 1;
                                    }
                                    else
                                    {
                                        x = cardPosition;
                                    }

                                    ParticleManager.instance.showAreaParticles((int)y, (int)x, CardParticleState.blue);
                                }
                                else if (cDC.remainingMovements < 0)
                                {
                                    x = 1 + cardPosition - cDC.remainingMovements;
                                    if (cDC.oneCardOnly)
                                    {
                                        y = x - 1;
                                    }
                                    else
                                    {
                                        y = 1 + cardPosition;
                                    }

                                    ParticleManager.instance.showAreaParticles((int)y, (int)x, CardParticleState.blue);
                                }
                            }
                        }

                        UIManager.instance.selectingCardBackground = false;
                        foreach (CommunityCard card in GameManager.instance.possiblePicks)
                        {
                            if (card != this)
                            {
                                card.possibleSelect = false;
                            }
                            else
                            {
                                card.DisplSize = DisplaySize.drag;
                            }
                        }
                        // Every plateau card except this one is moved 50 units below
                        // plateauPosition, which keeps it out of the way while this card is
                        // dragged.
                        foreach (GameObject card in CardManager.instance.plateauCards)
                        {
                            CommunityCard comm = card.GetComponent<CommunityCard>();
                            if (comm != this)
                            {
                                comm.position = CardManager.instance.plateauPosition + new Vector3(0, -50, 0);
                            }
                        }

                        isBeingDragged = true;
                        Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
                        // Unlike the CommDrag branch, a consequence drag moves the card on the
                        // first drag frame, with no distance threshold.
                        myTransform.position = new Vector3(mousePos.x * dragPercent, mousePos.y * dragPercent, mousePos.z);


                        // Each allowed asymmetrical column is lit, with its index clamped to 0..6.
                        if (cDC.assymmetrical)
                        {
                            for (int i = 0; i < cDC.possiblePositions.Length; i++)
                            {
                                ParticleManager.instance.showAreaParticles(Mathf.Clamp(cDC.possiblePositions[i], 0, 6), CardParticleState.blue);
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Strips every status whose type derives from ValueChangeStatus and then recomputes. Statuses
    /// are collected first and removed afterwards because removing from a List during foreach
    /// throws InvalidOperationException.
    /// </summary>
    public void RestartCardValue()
    {
        List<CommCardStatus> statusToRemove = new List<CommCardStatus>();
        foreach (CommCardStatus status in statusManager.statusList)
        {
            Type IType = status.GetType();
            if (IType.IsSubclassOf(typeof(ValueChangeStatus)))
            {
                statusToRemove.Add(status);
            }
        }
        foreach (CommCardStatus status in statusToRemove)
        {
            statusManager.statusList.Remove(status);
        }
        // UpdateStatus runs before ModifyCardValue, so the value is recomputed from the already
        // trimmed status list.
        statusManager.UpdateStatus();
        statusManager.ModifyCardValue();
    }

    /// <summary>
    /// Removes statuses whose fatherCard derives from LastingEffectCard, using the same
    /// collect-then-remove pattern; statuses without a father card are kept.
    /// </summary>
    public void RemoveLastingEffectStatus()
    {
        List<CommCardStatus> statusToRemove = new List<CommCardStatus>();
        foreach (CommCardStatus status in statusManager.statusList)
        {
            if (status.fatherCard != null)
            {
                if (status.fatherCard.GetType().IsSubclassOf(typeof(LastingEffectCard)))
                {
                    statusToRemove.Add(status);
                }
            }

        }
        foreach (CommCardStatus status in statusToRemove)
        {
            statusManager.statusList.Remove(status);
        }
        statusManager.UpdateStatus();
        statusManager.ModifyCardValue();
    }

    /// <summary>
    /// Selects this card for an in-process CommSelectAction at the head of the first pending
    /// faction card, if the card is among FactionManager.possiblePicks. The menu sound plays
    /// whenever no menu is open, even when nothing ends up selected.
    /// </summary>
    public void OnGenericButtonPressed()
    {
        if (!MoWButton.menuOpen && !MenuManager.instance.isAnyMenuOpen())
        {
            MoWSoundManager.instance.PlayMenuSelectSound();
            bool isAnyFaction = false;
            bool isGMAction = false;

            if (FactionManager.instance.pendingFactionCards.Count == 0)
            {
                isAnyFaction = true;
            }
            else if (FactionManager.instance.pendingFactionCards[0].actions.Count > 0)
            {
                if (FactionManager.instance.pendingFactionCards[0].actions[0].GetType() == typeof(GMAction))
                {
                    if (FactionManager.instance.pendingFactionCards[0].actions[0].inProcess)
                    {
                        isGMAction = true;
                    }
                }
            }

            // The CommSelectAction check also rules out a GMAction, and short-circuiting skips the
            // pendingFactionCards[0] reads when no faction card is pending.
            if ((!isAnyFaction && !isGMAction) && FactionManager.instance.pendingFactionCards[0].actions.Count > 0
                && FactionManager.instance.pendingFactionCards[0].actions[0].GetType() == typeof(CommSelectAction)
                && FactionManager.instance.pendingFactionCards[0].actions[0].inProcess)
            {
                if (FactionManager.instance.possiblePicks.Contains(this))
                {
                    CardManager.instance.selectedCard = this;
                    CardManager.instance.AlignAllCards();
                }
            }
        }
    }

    //Control particles:
    public void RechargeDust()
    {
        // Restarts the countdown in CustomUpdateAsync. castedDustParticles stays true for 30 more
        // calls and is cleared on the one after, letting the next landing play dust again.
        timerDustParticles = 30;
    }
}
