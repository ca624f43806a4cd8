/*
 * Defines turn actions as MoWAction subclasses whose CustomUpdate works as a per-call step. The
 * first call, seen through inProcess being false, does setup and ID lookups. Later calls either
 * count processTicks down and act at fixed tick values, or wait on a flag or counter owned by a
 * manager. Request classes send a slash-separated message through NetworkManager and wait until
 * PlayerData.isWaitingForServer turns false, while the Action classes animate and apply board
 * changes. CommDrag.AddActionsAndRemove feeds follow-up actions into GameManager.pendingActions or
 * the first pending faction card's list, and actions end by removing themselves from the list
 * chosen by origin or through RemoveActionFromList.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Adds valueToAdd to a community card's value through an AddToValueStatus credited to the father
/// faction card, showing the card enlarged meanwhile. IDs are resolved to card objects only on the
/// first update, so the cards must exist by then rather than at construction.
/// </summary>
public class CommValueAddAction : MoWAction
{
    public string cardToAffectID;
    public string fatherCardID;
    public string fatherCardOwner;
    public CommunityCard cardToAffect;
    public FactionCard fatherCard;
    /// <summary>
    /// Passed unchanged to AddToValueStatus, sign included.
    /// </summary>
    private int valueToAdd;

    public CommValueAddAction(string _cardToAffectID, string _fatherCardID, string _fatherCardOwner, int _valueToAdd)
    {
        cardToAffectID = _cardToAffectID;
        fatherCardID = _fatherCardID;
        fatherCardOwner = _fatherCardOwner;
        valueToAdd = _valueToAdd;
        // Counted down by one per update after setup, so from 550 the status lands on the 50th
        // decrement (tick 500), the size resets at 450 and removal comes at 420.
        processTicks = 550;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            fatherCard = FactionManager.instance.GetFactionCardByID(fatherCardOwner, fatherCardID);
            cardToAffect = CardManager.instance.GetCommunityCardFromID(cardToAffectID);
            // The enlarged display stays until tick 450 sets it back to normal.
            cardToAffect.DisplSize = DisplaySize.show;
        }
        else
        {
            processTicks--;
            if (processTicks == 500)
            {
                // ModifyCardValue runs after the Add so the new status is counted, and the score
                // UI is refreshed only after the value has changed.
                cardToAffect.statusManager.statusList.Add(new AddToValueStatus(fatherCard, valueToAdd));
                cardToAffect.statusManager.ModifyCardValue();
                CardManager.instance.UpdateScoreUI();
            }
            else if (processTicks == 450)
            {
                // Also closes the selection backdrop; the score is refreshed again once the card
                // is back at normal size.
                cardToAffect.DisplSize = DisplaySize.normal;
                UIManager.instance.selectingCardBackground = false;
                CardManager.instance.UpdateScoreUI();
            }
            else if (processTicks == (550 - 50) - 80)
            {

                // (550 - 50) - 80 is 420, thirty updates after the size reset; only faction-origin
                // instances remove themselves here, from the first pending faction card.
                if (origin == ActionOrigins.faction)
                {
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                }
            }
        }
    }
}
/// <summary>
/// Puts a ProtectedStatus credited to the father faction card on a community card after a short
/// delay, with no resizing or face change.
/// </summary>
public class CommProtectAction : MoWAction
{
    public string cardToAffectID;
    public string fatherCardID;
    public string fatherCardOwner;
    public CommunityCard cardToAffect;
    public FactionCard fatherCard;

    public CommProtectAction(string _cardToAffectID, string _fatherCardID, string _fatherCardOwner)
    {
        cardToAffectID = _cardToAffectID;
        fatherCardID = _fatherCardID;
        fatherCardOwner = _fatherCardOwner;
        // Starting at 530 puts the status at tick 520, the 10th decrement, and removal at 500.
        processTicks = 530;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            fatherCard = FactionManager.instance.GetFactionCardByID(fatherCardOwner, fatherCardID);
            cardToAffect = CardManager.instance.GetCommunityCardFromID(cardToAffectID);
        }
        else
        {
            processTicks--;
            if (processTicks == 520)
            {
                cardToAffect.statusManager.statusList.Add(new ProtectedStatus(fatherCard));
                // UpdateStatus, not ModifyCardValue, is what runs after this status is added.
                cardToAffect.statusManager.UpdateStatus();
            }
            else if (processTicks == 500)
            {
                if (origin == ActionOrigins.faction)
                {
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                }
            }
        }
    }
}

/// <summary>
/// Asks the server for a color change on a community card and waits for the reply. The message
/// names ChangeColorAction, whose constructor takes the card, father and color fields of this
/// message in the same order.
/// </summary>
public class ChangeColorRequest : MoWAction
{
    public string cardToAffectID;
    public string fatherCardID;
    public string fatherCardOwner;
    /// <summary>
    /// Held as the int value of CardColors so it goes into the message as a number;
    /// ChangeColorAction casts it back.
    /// </summary>
    public int newColor;

    public ChangeColorRequest(CardColors _newColor, CommunityCard _cardToAffect, FactionCard _effectFatherCard)
    {
        // A missing father card is sent as the literal text null in both fields, so the message
        // keeps the same number of fields either way.
        if (_effectFatherCard == null)
        {
            fatherCardID = "null";
            fatherCardOwner = "null";
        }
        else
        {
            fatherCardID = _effectFatherCard.cardID;
            fatherCardOwner = _effectFatherCard.owner;
        }
        cardToAffectID = _cardToAffect.cardID;
        newColor = (int)_newColor;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            Debug.Log("Mandando accion de change color con el color " + newColor);
            // Fields in order: player name, action name, card ID, father ID, father owner, origin,
            // color; for example newColor 2 makes the message end in /2.
            string msg = PlayerData.instance.localPlayer.playerName + "/ChangeColorAction/" + cardToAffectID + "/" + fatherCardID + "/" + fatherCardOwner + "/" + origin + "/" + newColor;
            NetworkManager.instance.SendAction(msg);
            // Set right after sending; later updates poll it and call RemoveActionFromList once it
            // is false again.
            PlayerData.instance.isWaitingForServer = true;
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            RemoveActionFromList();
        }
    }
}
/// <summary>
/// Applies a color change to a community card on a tick timeline: a dust particle at 506, the
/// status change at 500, and removal at 480.
/// </summary>
public class ChangeColorAction : MoWAction
{
    private string cardToAffectID;
    private string fatherCardID;
    private string fatherCardOwner;
    private CommunityCard cardToAffect;
    private FactionCard fatherCard;
    private CardColors newColor;

    public ChangeColorAction(string _cardToAffectID, string _fatherCardID, string _fatherCardOwner, int _newColor)
    {
        cardToAffectID = _cardToAffectID;
        fatherCardID = _fatherCardID;
        fatherCardOwner = _fatherCardOwner;
        newColor = (CardColors)_newColor;
        Debug.Log("Creando accion de change color con el color " + newColor);
        // Starting at 510 leaves four decrements before the particle and ten before the status
        // change.
        processTicks = 510;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            // Particles are cleared and the selection backdrop closed on the first update, before
            // any of the change is shown.
            CardManager.instance.DisableAllCardParticles();
            UIManager.instance.selectingCardBackground = false;
            inProcess = true;
            AssignOrigin();
            fatherCard = FactionManager.instance.GetFactionCardByID(fatherCardOwner, fatherCardID);
            cardToAffect = CardManager.instance.GetCommunityCardFromID(cardToAffectID);
        }
        else
        {
            processTicks--;
            if (processTicks == 506)
            {
                ParticleManager.instance.CastKillDustParticle(cardToAffect.transform.position);
            }
            else if (processTicks == 500)
            {
                cardToAffect.statusManager.statusList.Add(new ColorChangeStatus(fatherCard, newColor));
                // Order matters: the ColorChangeStatus is added first, RemoveValueChangeLECStatus
                // runs next, and UpdateStatus then recomputes with both changes in place.
                cardToAffect.statusManager.RemoveValueChangeLECStatus();
                cardToAffect.statusManager.UpdateStatus();
            }
            else if (processTicks == (550 - 50) - 20)
            {

                RemoveActionFromList();
            }
        }
    }
}

/// <summary>
/// Sends a request to swap two community cards, carrying both IDs and both slots, then waits for
/// the server flag to clear.
/// </summary>
public class SwapCommCardsRequest : MoWAction
{
    public string cardToSwap1;
    public string cardToSwap2;
    private int position1;
    private int position2;

    public SwapCommCardsRequest(CommunityCard _card1, CommunityCard _card2)
    {
        cardToSwap1 = _card1.cardID;
        cardToSwap2 = _card2.cardID;
        // Slots are read when the request is built, not when it is sent, so they describe the
        // board at construction time.
        position1 = CardManager.instance.FindCurrentPosition(_card1);
        position2 = CardManager.instance.FindCurrentPosition(_card2);
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            // Card1, card2, position1, position2 come in the same order as SwapCommCardsAction's
            // constructor parameters, with origin last.
            string msg = PlayerData.instance.localPlayer.playerName + "/SwapCommCardsAction/" + cardToSwap1 + "/" + cardToSwap2 + "/" + position1 + "/" + position2 + "/" + origin;
            NetworkManager.instance.SendAction(msg);
            PlayerData.instance.isWaitingForServer = true;
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            if (origin == ActionOrigins.faction)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
        }
    }
}

/// <summary>
/// Replaces a board card with one from CardManager.afterlifeCards at a given slot. The revived card
/// is placed first, face down, and then the old card flips to its back and is killed. After that
/// the revived card turns face up, and at either end slot it gets protection.
/// </summary>
public class SwapWithAfterlifeAction : MoWAction
{
    private string cardToKillID;
    private string cardToReviveID;
    private CommunityCard cardToKill;
    private CommunityCard cardToRevive;
    private int position;

    public SwapWithAfterlifeAction(string _cardToKill, string _cardToRevive, int _position)
    {
        processTicks = 550;
        playerControlled = false;
        cardToKillID = _cardToKill;
        cardToReviveID = _cardToRevive;
        // Clamped to 0–6, so -2 becomes 0 and 9 becomes 6; the two ends of this range later
        // receive a ProtectedStatus.
        position = Mathf.Clamp(_position, 0, 6);
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            UIManager.instance.selectingCardBackground = true;
            cardToKill = CardManager.instance.GetCommunityCardFromID(cardToKillID);
            // Linear search by cardID through afterlifeCards; the first match is taken.
            foreach (GameObject card in CardManager.instance.afterlifeCards)
            {
                CommunityCard _card = card.GetComponent<CommunityCard>();
                if (_card.cardID == cardToReviveID)
                {
                    cardToRevive = _card;
                    break;
                }
            }
            AssignOrigin();
            CardManager.instance.DisableAllCardParticles();
            // All children of the revived card stay hidden until tick 480, so it is placed and
            // shown from the back without its child objects.
            foreach (Transform child in cardToRevive.transform)
            {
                child.gameObject.SetActive(false);
            }
            cardToKill.DisplSize = DisplaySize.big;
        }
        else
        {
            processTicks--;
            // 540 is the 10th decrement: the card is revived into the slot face down, big and
            // upright before the old card starts to turn.
            if (processTicks == 540)
            {
                CardManager.instance.ReviveCard(cardToRevive.gameObject, position);
                cardToRevive.displayFace = DisplayFace.back;
                cardToRevive.DisplSize = DisplaySize.big;
                cardToRevive.displayRotation = DisplayRotation.straight;
            }
            else if (processTicks == (550 - 50))
            {
                // At 500 and then 495 the card being removed turns half, then fully, to its back.
                cardToKill.displayFace = DisplayFace.halfBack;
            }
            else if (processTicks == (550 - 50) - 5)
            {
                cardToKill.displayFace = DisplayFace.back;
            }
            else if (processTicks == (550 - 50) - 20)
            {
                // At 480 the removed card's children are hidden before KillCard. The revived
                // card's children come back, except children 2, 3, 9 and 10, which are set off
                // again.
                foreach (Transform child in cardToKill.transform)
                {
                    child.gameObject.SetActive(false);
                }
                CardManager.instance.KillCard(cardToKill.gameObject);
                CardManager.instance.UpdateScoreUI();
                cardToRevive.displayFace = DisplayFace.halfFront;
                foreach (Transform child in cardToRevive.transform)
                {
                    child.gameObject.SetActive(true);
                }
                cardToRevive.transform.GetChild(2).gameObject.SetActive(false);
                cardToRevive.transform.GetChild(3).gameObject.SetActive(false);
                cardToRevive.transform.GetChild(9).gameObject.SetActive(false);
                cardToRevive.transform.GetChild(10).gameObject.SetActive(false);
            }
            else if (processTicks == (550 - 50) - 25)
            {
                // At 475, five updates after halfFront, the revived card faces front.
                cardToRevive.displayFace = DisplayFace.front;

            }
            else if (processTicks == (550 - 50) - 100)
            {
                // At 400: normal size, backdrop off, score refreshed, and a card revived into slot
                // 0 or 6 gets a ProtectedStatus with no father card.
                cardToRevive.DisplSize = DisplaySize.normal;
                UIManager.instance.selectingCardBackground = false;
                CardManager.instance.UpdateScoreUI();
                if (position == 0 || position == 6)
                {
                    cardToRevive.statusManager.statusList.Add(new ProtectedStatus(null));
                    cardToRevive.statusManager.UpdateStatus();
                }

            }
            else if (processTicks == (550 - 50) - 120)
            {
                // At 380 the action removes itself.
                RemoveActionFromList();
            }
        }
    }
}
/// <summary>
/// Exchanges the slots of two community cards with an animation. Both cards enlarge and flip to
/// their backs, trade slots and transforms at tick 480, flip front again, and return to normal size
/// at 400.
/// </summary>
public class SwapCommCardsAction : MoWAction
{
    private string cardID1;
    private string cardID2;
    private CommunityCard card1;
    private CommunityCard card2;
    private int position1;
    private int position2;

    public SwapCommCardsAction(string _card1, string _card2, int _position1, int _position2)
    {
        processTicks = 550;
        playerControlled = false;
        cardID1 = _card1;
        cardID2 = _card2;
        // Both slots are clamped to 0–6 like the afterlife swap.
        position1 = Mathf.Clamp(_position1, 0, 6);
        position2 = Mathf.Clamp(_position2, 0, 6);
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            UIManager.instance.selectingCardBackground = true;
            card1 = CardManager.instance.GetCommunityCardFromID(cardID1);
            card2 = CardManager.instance.GetCommunityCardFromID(cardID2);
            AssignOrigin();
            CardManager.instance.DisableAllCardParticles();
            // The card in the lower slot is shown big and the one in the higher slot bigRight;
            // equal slots take the first branch, card1 big.
            if (position1 <= position2)
            {
                card1.DisplSize = DisplaySize.big;
                card2.DisplSize = DisplaySize.bigRight;
            }
            else
            {

                card1.DisplSize = DisplaySize.bigRight;
                card2.DisplSize = DisplaySize.big;
            }
        }
        else
        {
            processTicks--;
            if (processTicks == (550 - 50))
            {
                card1.displayFace = DisplayFace.halfBack;
                card2.displayFace = DisplayFace.halfBack;
            }
            else if (processTicks == (550 - 50) - 5)
            {
                card1.displayFace = DisplayFace.back;
                card2.displayFace = DisplayFace.back;
            }
            else if (processTicks == (550 - 50) - 20)
            {
                // Each card goes to the other's slot; the transforms are also exchanged, so both
                // stand at their new spots on this update while face down.
                CardManager.instance.MoveCard(card1.gameObject, position2);
                CardManager.instance.MoveCard(card2.gameObject, position1);
                var positionCache = card1.transform.position;
                card1.transform.position = card2.transform.position;
                card2.transform.position = positionCache;
                // Sizes flip to follow the new slots: with positions 2 and 5, card1 starts big at
                // 2 and becomes bigRight after moving to 5, card2 the reverse.
                if (position1 <= position2)
                {
                    card1.DisplSize = DisplaySize.bigRight;
                    card2.DisplSize = DisplaySize.big;
                }
                else
                {

                    card1.DisplSize = DisplaySize.big;
                    card2.DisplSize = DisplaySize.bigRight;
                }
                CardManager.instance.UpdateScoreUI();
                card1.displayFace = DisplayFace.halfFront;
                card2.displayFace = DisplayFace.halfFront;
            }
            else if (processTicks == (550 - 50) - 25)
            {
                card1.displayFace = DisplayFace.front;
                card2.displayFace = DisplayFace.front;
            }
            else if (processTicks == (550 - 50) - 100)
            {
                card1.DisplSize = DisplaySize.normal;
                card2.DisplSize = DisplaySize.normal;
                UIManager.instance.selectingCardBackground = false;
                CardManager.instance.UpdateScoreUI();
            }
            else if (processTicks == (550 - 50) - 120)
            {
                if (origin == ActionOrigins.faction)
                {
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                }
            }

        }
    }
}

/// <summary>
/// Closes a move phase in a single update. It runs the round-effect and community-draw bookkeeping,
/// then feeds the change in score gap to the Pt Move achievement.
/// </summary>
public class EndMoveDetectAction : MoWAction
{
    public EndMoveDetectAction()
    {
    }

    public override void CustomUpdate()
    {
        RoundEffectManager.instance.EndMovePhase(1);
        CommDrawManager.instance.AddDraws();
        CommDrawManager.instance.RecordCards();
        int pointDifference = CardManager.instance.Player1Score() - CardManager.instance.Player2Score();
        // Score gap minus the achievement manager's auxValue: scores 14 and 9 with auxValue 3 give
        // 5 - 3 = 2.
        int difference = pointDifference - PlayerData.instance.GetComponent<AchievementManager>().auxValue;

        PlayerData.instance.GetComponent<AchievementManager>().UpdateAchievement("Pt Move", difference);
        // There is no inProcess stage, so everything above runs on the first update and the action
        // leaves the queue at once.
        GameManager.instance.pendingActions.Remove(this);
    }
}

/// <summary>
/// Pauses the timer on the server in one update and removes itself from GameManager.pendingActions.
/// </summary>
public class StopTimerAction : MoWAction
{
    public StopTimerAction()
    {
    }

    public override void CustomUpdate()
    {
        TimerManager.instance.PauseTimerOnServer();
        GameManager.instance.pendingActions.Remove(this);
    }
}

/// <summary>
/// Lets the player drag one card from possibleDrags, timing out through the owning manager's
/// counter. AddActionsAndRemove then queues the follow-up moves and draws carried by the chosen
/// card.
/// </summary>
public class CommDrag : MoWAction
{
    /// <summary>
    /// Holds the caller's list itself, not a copy, and the same list is handed to
    /// GameManager.possiblePicks; the action ends when it becomes empty.
    /// </summary>
    public List<CommunityCard> possibleDrags;

    public CommDrag(List<CommunityCard> _possibleDrags)
    {
        possibleDrags = _possibleDrags;
        processTicks = 1850;
        playerControlled = true;
        // Counted when the action is built, not when it runs.
        CardManager.instance.TotalCardMovementsP1++;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            // processTicks seeds the counter of whichever manager owns the action; this class
            // never decrements it and only watches for it to drop below zero.
            if (origin == ActionOrigins.gameManager)
            {
                GameManager.instance.timeCounter = processTicks;
            }
            else if (origin == ActionOrigins.faction)
            {
                FactionManager.instance.counter = processTicks;
                FactionManager.instance.possiblePicks = possibleDrags;
            }
            else if (origin == ActionOrigins.roundEffect)
            {
                RoundEffectManager.instance.counter = processTicks;
            }

            GameManager.instance.possiblePicks = possibleDrags;
            // Candidate highlight: white on turn 1, red on turn 2; any other turn value leaves the
            // particles unchanged.
            if (GameManager.instance.turn == 1)
            {
                foreach (CommunityCard card in possibleDrags)
                {
                    card.transform.GetChild(1).GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.white;
                }
            }
            else if (GameManager.instance.turn == 2)
            {
                foreach (CommunityCard card in possibleDrags)
                {
                    card.transform.GetChild(1).GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.red;
                }
            }
        }
        else if (origin == ActionOrigins.gameManager)
        {
            // Ends on timeout or when no candidates remain, and clears the particles; the faction
            // branch below removes the action without clearing them.
            if (GameManager.instance.timeCounter < 0 || possibleDrags.Count == 0)
            {
                GameManager.instance.pendingActions.Remove(this);
                CardManager.instance.DisableAllCardParticles();
            }
        }
        else if (origin == ActionOrigins.faction)
        {
            if (FactionManager.instance.counter < 0 || possibleDrags.Count == 0)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
        }
    }
    /// <summary>
    /// Builds the follow-up queue once _cardPicked is chosen. movements holds eight entries,
    /// scanned from index 7 down to 0. Each nonzero entry becomes a CommDragConsequence over the
    /// cards of that index's color, plus a next-movement UI item when such cards exist, so queue
    /// order follows descending index.
    /// </summary>
    public void AddActionsAndRemove(CommunityCard _cardPicked)
    {
        if (origin == ActionOrigins.gameManager)
        {
            for (int i = 7; i >= 0; i--)
            {
                if (_cardPicked.properties.movements[i] != 0)
                {
                    CardColors color = CardManager.instance.GetCardColors(i);
                    // In tutorial mode no drag consequence is queued, but the movement UI is still
                    // created.
                    if (!GameManager.instance.tutorial)
                    {
                        GameManager.instance.pendingActions.Add(new CommDragConsequence(CardManager.instance.GetCardsFromColor(color, _cardPicked), _cardPicked.properties.movements[i]));
                    }
                    if (CardManager.instance.GetCardsFromColor(color, _cardPicked).Count > 0)
                    {
                        UIManager.instance.CreateNextMovementUI(color, _cardPicked.properties.movements[i]);
                    }
                }
            }

            // These are added after every consequence, so the move-triggered check and
            // EndMoveDetectAction run after all the drags.
            GameManager.instance.pendingActions.Add(new CheckForMoveTriggeredLECRequest());
            GameManager.instance.pendingActions.Add(new EndMoveDetectAction());

            // With no faction draws the timer is stopped. Otherwise each draw adds a draw request
            // and a move-triggered check, so factionDraws 2 queues four actions.
            if (_cardPicked.properties.factionDraws == 0)
            {
                GameManager.instance.pendingActions.Add(new StopTimerAction());
            }
            for (int i = 0; i < _cardPicked.properties.factionDraws; i++)
            {
                FactionManager.instance.canPlayFaction = true;
                GameManager.instance.pendingActions.Add(new FactDrawRequest(PlayerData.instance.localPlayer.playerName, PlayerData.instance.localPlayer.playerName));
                GameManager.instance.pendingActions.Add(new CheckForMoveTriggeredLECRequest());
            }

        }
        else if (origin == ActionOrigins.faction)
        {

            // Faction origin queues into the first pending faction card's list, with no tutorial
            // check.
            for (int i = 7; i >= 0; i--)
            {
                if (_cardPicked.properties.movements[i] != 0)
                {
                    CardColors color = CardManager.instance.GetCardColors(i);
                    FactionManager.instance.pendingFactionCards[0].actions.Add(new CommDragConsequence(CardManager.instance.GetCardsFromColor(color, _cardPicked), _cardPicked.properties.movements[i]));
                    if (CardManager.instance.GetCardsFromColor(color, _cardPicked).Count > 0)
                    {
                        UIManager.instance.CreateNextMovementUI(color, _cardPicked.properties.movements[i]);
                    }
                }
            }

            FactionManager.instance.pendingFactionCards[0].actions.Add(new CheckForMoveTriggeredLECRequest());

            // Each community draw adds one CommDrawRequestAction(3, "null").
            for (int i = 0; i < _cardPicked.properties.communityDraws; i++)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Add(new CommDrawRequestAction(3, "null"));
            }
            for (int i = 0; i < _cardPicked.properties.factionDraws; i++)
            {
                // The draw request goes to GameManager.pendingActions, while the GMAction and the
                // check go to the faction card's list.
                GameManager.instance.pendingActions.Add(new FactDrawRequest(PlayerData.instance.localPlayer.playerName, PlayerData.instance.localPlayer.playerName));
                FactionManager.instance.pendingFactionCards[0].actions.Add(new GMAction());
                FactionManager.instance.pendingFactionCards[0].actions.Add(new CheckForMoveTriggeredLECRequest());
            }

        }
        else if (origin == ActionOrigins.roundEffect)
        {
            // Round-effect origin only creates the movement UI; nothing is queued.
            for (int i = 7; i >= 0; i--)
            {
                if (_cardPicked.properties.movements[i] != 0)
                {
                    CardColors color = CardManager.instance.GetCardColors(i);
                    if (CardManager.instance.GetCardsFromColor(color, _cardPicked).Count > 0)
                    {
                        UIManager.instance.CreateNextMovementUI(color, _cardPicked.properties.movements[i]);
                    }
                }
            }
        }

    }
}

/// <summary>
/// Replays another player's move of a card to an absolute slot: the card lifts, moves at tick 55,
/// sets down at 25, and then the action is removed.
/// </summary>
public class OtherPlayerMovedFromPlateau : MoWAction
{
    public CommunityCard selectedCard;
    private string cardID;
    public int newPosition = -1;
    public OtherPlayerMovedFromPlateau(string _cardID, int _newPosition)
    {
        cardID = _cardID;
        newPosition = _newPosition;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            selectedCard = CardManager.instance.GetCommunityCardFromID(cardID);
            // Set here rather than in the constructor. The count then runs down from 109; at 0
            // neither branch acts, so removal comes at -1, on the 111th update after setup.
            processTicks = 110;
            selectedCard.DisplSize = DisplaySize.iaDrag;
            MoWSoundManager.instance.PlayCardUpLightSound();

        }
        else
        {
            processTicks--;
            if (processTicks > 0)
            {
                if (processTicks == 55)
                {
                    // The slower speed is set just before MoveCard starts the move.
                    selectedCard.speed = 0.2f;
                    CardManager.instance.MoveCard(selectedCard.gameObject, newPosition);
                    MoWSoundManager.instance.PlayCardMove2Sound();

                }
                else if (processTicks == 25)
                {
                    selectedCard.DisplSize = DisplaySize.normal;
                    MoWSoundManager.instance.PlayCardSitLightSound();
                }
            }
            else if (processTicks < 0)
            {
                if (origin == ActionOrigins.gameManager)
                {
                    GameManager.instance.pendingActions.Remove(this);
                }
                else if (origin == ActionOrigins.faction)
                {
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                }
            }
        }
    }
}

/// <summary>
/// Follows the same timeline as OtherPlayerMovedFromPlateau, but the target is relative: movement
/// is added to the card's current slot.
/// </summary>
public class OtherPlayerMovedCard : MoWAction
{
    public CommunityCard selectedCard;
    public int movement;
    private string cardID;

    public OtherPlayerMovedCard(string _cardID, int _movement)
    {
        cardID = _cardID;
        movement = _movement;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            selectedCard = CardManager.instance.GetCommunityCardFromID(cardID);
            int position = CardManager.instance.GetCurrentPosition(selectedCard.gameObject);
            processTicks = 110;
            selectedCard.DisplSize = DisplaySize.iaDrag;
            MoWSoundManager.instance.PlayCardUpLightSound();

        }
        else
        {
            processTicks--;
            if (processTicks > 0)
            {
                if (processTicks == 55)
                {
                    // The slot is read at tick 55, so a card at 3 with movement -2 goes to 1.
                    int cardPosition = CardManager.instance.GetCurrentPosition(selectedCard.gameObject);
                    selectedCard.speed = 0.2f;
                    CardManager.instance.MoveCard(selectedCard.gameObject, cardPosition + movement);
                    MoWSoundManager.instance.PlayCardMove2Sound();

                }
                else if (processTicks == 25)
                {
                    selectedCard.DisplSize = DisplaySize.normal;
                    MoWSoundManager.instance.PlayCardSitLightSound();
                }
            }
            else if (processTicks < 0)
            {
                if (origin == ActionOrigins.gameManager)
                {
                    GameManager.instance.pendingActions.Remove(this);
                }
                else if (origin == ActionOrigins.faction)
                {
                    FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                }
            }
        }
    }
}

/// <summary>
/// A player-driven follow-up drag over possibleDrags, either with a move count (first constructor)
/// or a set of allowed positions (second). FinishMove sets a flag that makes the next update close
/// the skip button and remove the action. Otherwise the action ends when the origin's counter drops
/// below zero or possibleDrags empties, resetting the highlights and trimming the movement UI.
/// </summary>
public class CommDragConsequence : MoWAction
{
    public List<CommunityCard> possibleDrags;
    public int totalMovements;
    public int remainingMovements;
    public bool assymmetrical = false;
    /// <summary>
    /// True only for a positive count; zero or negative leaves it false.
    /// </summary>
    bool positiveMovs;
    /// <summary>
    /// Set only by the second constructor.
    /// </summary>
    public int[] possiblePositions;
    public bool ambivalentMovement;
    public bool oneCardOnly;
    private bool moveFinished = false;
    public CommDragConsequence(List<CommunityCard> _possibleDrags, int movements, bool ambivalent = false, bool _oneCardOnly = false, bool skippable = false)
    {
        processTicks = 1850;
        playerControlled = true;
        possibleDrags = _possibleDrags;
        totalMovements = movements;
        // Starts equal to totalMovements; the end checks compare the two to tell whether only part
        // of the move was made.
        remainingMovements = totalMovements;
        oneCardOnly = _oneCardOnly;
        if (possibleDrags.Count > 0)
        {
            // Counted only when there is at least one candidate.
            CardManager.instance.TotalCardMovementsP1++;
        }
        if (totalMovements > 0)
        {
            positiveMovs = true;
        }
        // Preset to faction before the first update runs AssignOrigin.
        origin = ActionOrigins.faction;
        ambivalentMovement = ambivalent;
        if (skippable) { MakeSkippable(); }
    }

    public CommDragConsequence(List<CommunityCard> _possibleDrags, int[] _possiblePositions, bool skippable = false)
    {
        possibleDrags = _possibleDrags;
        if (possibleDrags.Count > 0)
        {
            CardManager.instance.TotalCardMovementsP1++;
        }
        processTicks = 1850;
        playerControlled = true;
        // Second form: a single move to one of _possiblePositions, marked assymmetrical.
        totalMovements = 1;
        remainingMovements = 1;
        assymmetrical = true;
        possiblePositions = _possiblePositions;
        origin = ActionOrigins.faction;
        ambivalentMovement = false;
        if (skippable) { MakeSkippable(); }
    }

    public void FinishMove()
    {
        moveFinished = true;
    }

    public void ShowPossibleMoves()
    {
        foreach (CommunityCard card in possibleDrags)
        {
            card.possibleSelect = true;
            card.DisplSize = DisplaySize.iaDrag;
        }

    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            CardManager.instance.DisableAllCardParticles();

            // Seeds GameManager.timeCounter with 1850 whatever the origin.
            GameManager.instance.timeCounter = processTicks;

            // A copy, so changes to possiblePicks leave possibleDrags unchanged.
            GameManager.instance.possiblePicks = new List<CommunityCard>(possibleDrags);
            UIManager.instance.selectingCardBackground = true;
            ShowPossibleMoves();
            if (Skippable) SkipButton.instance.OpenButton();
        }
        else if (moveFinished)
        {
            if (Skippable) SkipButton.instance.CloseButton();
            RemoveActionFromList();
        }
        else if (origin == ActionOrigins.gameManager)
        {
            if (GameManager.instance.timeCounter < 0 || possibleDrags.Count == 0)
            {
                UIManager.instance.selectingCardBackground = false;
                foreach (CommunityCard card in possibleDrags)
                {
                    card.possibleSelect = false;
                    card.DisplSize = DisplaySize.normal;
                }
                GameManager.instance.pendingActions.Remove(this);
                // Trims the UI only after a partial move: total 3 with 1 remaining qualifies, but
                // 3 remaining (untouched) or 0 (complete) does not. int.Parse throws if the first
                // item's text is not an integer.
                if (remainingMovements != 0 && remainingMovements != totalMovements)
                {
                    if (int.Parse(UIManager.instance.nextMovesItemArray[0].txtMovements.text) != 0)
                    {
                        //El chequeo de texto arriba es para evitar que quede "duplicado" el siguiente valor mostrado(lo crea el movimiento
                        //para su creacion, pero el siguiente tambien se crea, entonces hay que eliminar el viejo)
                        UIManager.instance.RemoveLastMovementUI();
                    }
                }
            }
        }
        else if (origin == ActionOrigins.faction)
        {
            if (FactionManager.instance.counter < 0 || possibleDrags.Count == 0)
            {
                UIManager.instance.selectingCardBackground = false;
                foreach (CommunityCard card in possibleDrags)
                {
                    card.possibleSelect = false;
                    card.DisplSize = DisplaySize.normal;
                }
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
                if (remainingMovements != 0 && remainingMovements != totalMovements)
                {
                    if (int.Parse(UIManager.instance.nextMovesItemArray[0].txtMovements.text) != 0)
                    {
                        //El chequeo de texto arriba es para evitar que quede "duplicado" el siguiente valor mostrado(lo crea el movimiento
                        //para su creacion, pero el siguiente tambien se crea, entonces hay que eliminar el viejo)
                        UIManager.instance.RemoveLastMovementUI();
                    }
                }
            }
        }
    }

}

/// <summary>
/// Collects the row effects triggered by commDraw into rowEffectsPlaying after a community draw. It
/// then calls RowEffectDraw with the drawn card's ID on the first of them each update until the
/// list is empty.
/// </summary>
public class CheckForDrawTriggeredLECAction : MoWAction
{
    public CommunityCard drawnCard;
    private string drawnCardID;
    public CheckForDrawTriggeredLECAction(string _drawnCardID)
    {
        playerControlled = false;
        inProcess = false;
        drawnCardID = _drawnCardID;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            drawnCard = CardManager.instance.GetCommunityCardFromID(drawnCardID);
            // With no row effects at all the action is removed in its first update. With row
            // effects but none on commDraw, the list stays empty and removal comes on the next
            // update.
            if (FactionManager.instance.rowEffects.Count > 0)
            {
                FactionManager.instance.rowEffectsPlaying = new List<LastingEffectCard>();
                for (int i = 0; i < FactionManager.instance.rowEffects.Count; i++)
                {
                    if (FactionManager.instance.rowEffects[i].trigger == LastingEffectCard.Trigger.commDraw)
                    {
                        FactionManager.instance.playingRowEffects = true;
                        FactionManager.instance.rowEffectsPlaying.Add(FactionManager.instance.rowEffects[i]);
                    }
                }
            }
            else if (origin == ActionOrigins.gameManager)
            {
                GameManager.instance.pendingActions.Remove(this);
            }
            else if (origin == ActionOrigins.faction)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
        }
        else
        {
            // Only the head entry is driven, and this class never removes entries, so it stays
            // until rowEffectsPlaying shrinks to zero elsewhere.
            if (FactionManager.instance.rowEffectsPlaying.Count > 0)
            {
                FactionManager.instance.rowEffectsPlaying[0].RowEffectDraw(drawnCardID);
            }
            else if (origin == ActionOrigins.gameManager)
            {
                GameManager.instance.pendingActions.Remove(this);
            }
            else if (origin == ActionOrigins.faction)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
        }
    }
}

/// <summary>
/// Does the same for moves: selects the row effects triggered by commMove and drives them, after
/// any queued AIActions.
/// </summary>
public class CheckForMoveTriggeredLECAction : MoWAction
{
    public List<AIAction> AIActions;

    public CheckForMoveTriggeredLECAction()
    {
        inProcess = false;
        AIActions = new List<AIAction>();

    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            // timeCounter is saved before AssignOrigin and written back after it, so that call
            // leaves it as it was.
            int tcache = GameManager.instance.timeCounter;
            AssignOrigin();
            GameManager.instance.timeCounter = tcache;
            if (FactionManager.instance.rowEffects.Count > 0)
            {
                FactionManager.instance.rowEffectsPlaying = new List<LastingEffectCard>();
                for (int i = 0; i < FactionManager.instance.rowEffects.Count; i++)
                {
                    if (FactionManager.instance.rowEffects[i].trigger == LastingEffectCard.Trigger.commMove)
                    {
                        FactionManager.instance.playingRowEffects = true;
                        FactionManager.instance.rowEffectsPlaying.Add(FactionManager.instance.rowEffects[i]);
                    }
                }
            }
            else if (origin == ActionOrigins.gameManager)
            {
                GameManager.instance.pendingActions.Remove(this);
            }
            else if (origin == ActionOrigins.faction)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
        }
        else if (AIActions.Count > 0)
        {
            AIActions[0].CustomUpdate();
            AIActions[0].CustomFixedUpdate();
        }
        else if (FactionManager.instance.rowEffectsPlaying.Count > 0)
        {
            FactionManager.instance.rowEffectsPlaying[0].RowEffectMove();
        }
        else
        {
            RemoveActionFromList();
        }
    }
}

/// <summary>
/// Sends a kill request for one card ID and waits for the server flag to clear.
/// </summary>
public class CardKillRequest : MoWAction
{
    public string cardToKill;

    public CardKillRequest(string _cardToKill)
    {
        cardToKill = _cardToKill;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            // Fields: player name, CardKillAction, card ID, origin.
            string msg = PlayerData.instance.localPlayer.playerName + "/CardKillAction/" + cardToKill + "/" + origin;
            NetworkManager.instance.SendAction(msg);
            PlayerData.instance.isWaitingForServer = true;
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            if (origin == ActionOrigins.faction)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
        }
    }
}

/// <summary>
/// Sends a CommPlaceOnTopDeck message for one card ID and waits for the server flag the same way as
/// the other requests.
/// </summary>
public class CommPlaceOnTopDeckRequest : MoWAction
{
    public string cardID;
    public CommPlaceOnTopDeckRequest(string _cardID)
    {
        cardID = _cardID;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            // Fields: player name, CommPlaceOnTopDeck, card ID, origin.
            string msg = PlayerData.instance.localPlayer.playerName + "/CommPlaceOnTopDeck/" + cardID + "/" + origin;
            NetworkManager.instance.SendAction(msg);
            PlayerData.instance.isWaitingForServer = true;
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            if (origin == ActionOrigins.faction)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
        }
    }
}
