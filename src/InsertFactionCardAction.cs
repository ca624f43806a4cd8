/*
 * Moves faction cards between the players' hands, the discard and
 * FactionManager.pendingFactionCards. Each request class builds a slash-separated message headed
 * by the local player's name, sends it through NetworkManager and sets
 * PlayerData.isWaitingForServer; on a later call, once that flag is false, it finishes by leaving
 * a queue. The action classes change local state either in one call or over a 250-tick countdown
 * that shows a screen chosen by rarity. Several use pendingFactionCards[0].actions, so that list
 * must hold a card while they run. InsertFactionCardAction appends the played card there, and the
 * opponent variants add an emptyCardPF placeholder when the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class InsertFactionCardRequest : MoWAction
{
    public string factioncardID;
    string handOwnerPlayerName;

    /// <summary>
    /// When _playFromOppHand is set, the opponent's name is sent as the hand owner, otherwise the
    /// local player's; the sender segment is the local player either way.
    /// </summary>
    public InsertFactionCardRequest(string _ID, bool _playFromOppHand = false)
    {
        factioncardID = _ID;
        if (_playFromOppHand)
            handOwnerPlayerName = PlayerData.instance.oponentPlayer.playerName;
        else
            handOwnerPlayerName = PlayerData.instance.localPlayer.playerName;
    }
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            string actionString = PlayerData.instance.localPlayer.playerName
                                  + "/InsertFactionCardAction"
                                  + "/" + factioncardID
                                  + "/" + handOwnerPlayerName;
            NetworkManager.instance.SendAction(actionString);
            PlayerData.instance.isWaitingForServer = true;
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            // This request finishes by leaving GameManager.pendingActions rather than a faction
            // card's action list.
            GameManager.instance.pendingActions.Remove(this);
        }
    }
}

public class RemoveRECRequest : MoWAction
{
    string cardID;
    string cardOwner;
    string REModeList;
    RoundEffectCard cardToRemove;

    public RemoveRECRequest(RoundEffectCard _cardToRemove, RoundEffectManager.Mode _REModeList)
    {
        cardToRemove = _cardToRemove;
        cardID = cardToRemove.cardID;
        cardOwner = cardToRemove.owner;
        // The mode is sent as its enum name. RemoveRECAction takes a mode string of the same kind
        // and resolves its list with pendingRECLists.GetListByName.
        REModeList = _REModeList.ToString();
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            string actionString = PlayerData.instance.localPlayer.playerName 
                                  + "/RemoveRECAction"
                                  +"/"+ cardID
                                  + "/" + cardOwner
                                  + "/" + REModeList;
            NetworkManager.instance.SendAction(actionString);
            PlayerData.instance.isWaitingForServer = true;
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            // Completion is handed to the card, which receives this request and the mode string.
            cardToRemove.RemoveActionFromList(this, REModeList);
        }
    }
}

public class RemoveRECAction : MoWAction
{
    List<RoundEffectCard> list;
    RoundEffectCard cardToRemove;
    string cardID;
    string cardOwner;
    string REModeList;

    public RemoveRECAction(string cardID, string cardOwner, string _REModeList)
    {
        this.cardID = cardID;
        this.cardOwner = cardOwner;
        REModeList = _REModeList;
        // The target list is looked up once, when the action is built, not on each update.
        list = RoundEffectManager.instance.pendingRECLists.GetListByName(REModeList);
    }

    /// <summary>
    /// There is no inProcess guard, so a single call finishes the work: each call looks up the card
    /// by owner and id, detaches this action from it and drops the card from the list. The cast
    /// throws InvalidCastException if the looked-up card is not a RoundEffectCard.
    /// </summary>
    public override void CustomUpdate()
    {
        cardToRemove = (RoundEffectCard)FactionManager.instance.GetFactionCardByID(cardOwner, cardID);
        cardToRemove.RemoveActionFromList(this, REModeList);
        list.Remove(cardToRemove);
    }
}

public class RemoveFactionCardRequest : MoWAction
{
    public RemoveFactionCardRequest() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            string actionString = PlayerData.instance.localPlayer.playerName
                                  + "/RemoveFactionCard";
            NetworkManager.instance.SendAction(actionString);
            // The faction card score is recorded with both players' scores as they stand when the
            // request is sent, before any server reply.
            PlayerData.instance.SetFactionCardScore(CardManager.instance.Player1Score(), CardManager.instance.Player2Score());
            PlayerData.instance.isWaitingForServer = true;
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            // Leaving the head card's action list comes before pausing the server timer; both run
            // on the first call that finds the wait flag cleared.
            FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            TimerManager.instance.PauseTimerOnServer();
        }
    }
}

public class RemoveFactionCard : MoWAction //solo corre local
{
    public RemoveFactionCard() { }

    public override void CustomUpdate()
    {
        // Works on whichever card heads pendingFactionCards, so the list must not be empty. The
        // action leaves that card's actions first, through the local reference, before the card
        // itself may be dropped.
        FactionCard card = FactionManager.instance.pendingFactionCards[0];
        card.actions.Remove(this);
        // This is an exact type check. A placeholder EmptyFactionCard is only deactivated and
        // stays at the head of the list. Any other card is popped, including subclasses of
        // EmptyFactionCard.
        if (card.GetType() == typeof(EmptyFactionCard))
        {
            EmptyFactionCard emptyCard = (EmptyFactionCard)card;
            emptyCard.active = false;
        }
        else
        {
            FactionManager.instance.pendingFactionCards.Remove(card);
        }
    }
}

public class RemoveCardFromHandRequest : MoWAction
{
    private string cardID;
    private string handOwner;

    public RemoveCardFromHandRequest(string _cardID, string _handOwner)
    {
        cardID = _cardID;
        handOwner = _handOwner;
    }
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            // The origin is assigned before the message is built so it goes out as the last
            // segment. Completion still leaves pendingFactionCards[0].actions whatever the origin
            // is.
            AssignOrigin();
            string actionString = PlayerData.instance.localPlayer.playerName
                                  + "/RemoveCardFromHandAction"
                                  + "/" + cardID
                                  + "/" + handOwner
                                  + "/" + origin.ToString();
            NetworkManager.instance.SendAction(actionString);
            PlayerData.instance.isWaitingForServer = true;
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
        }
    }
}
public class RemoveCardFromHandAction : MoWAction
{
    private string cardID;
    private string handOwner;
    private FactionCard cardToRemove;

    public RemoveCardFromHandAction(string _cardID, string _handOwner)
    {
        cardID = _cardID;
        handOwner = _handOwner;
    }
    public override void CustomUpdate()
    {
        // AssignOrigin runs on every call because this action finishes in one call and needs
        // origin for the final check below.
        AssignOrigin();
        // A hand owner equal to the local player's name selects P1Hand and discard slot 0; any
        // other name selects P2Hand and slot 1.
        if (handOwner == PlayerData.instance.localPlayer.playerName)
        {
            bool cardRemoved = false;
            for (int i = 0; i < FactionManager.instance.P1Hand.Count; i++)
            {
                FactionCard card = FactionManager.instance.P1Hand[i];
                if (card.cardID == cardID)
                {
                    if (!cardRemoved)
                    {
                        cardRemoved = true;
                        FactionManager.instance.P1Hand.Remove(card);
                        Debug.Log("Removiendo " + card.cardName + " de la mano");
                        // Only the first card with a matching id is taken, even when duplicates
                        // exist. Each of cardRemoved, pushing i to Count, and break stops the
                        // loop, which also keeps the index off the shortened list.
                        i = FactionManager.instance.P1Hand.Count;
                        FactionManager.instance.AddToDiscard(card, handOwner);
                        card.displayRotation = DisplayRotation.straight;
                        FactionManager.instance.AlignHands();
                        // The target position is written after the hands are realigned.
                        card.position = FactionManager.instance.factionDiscardPositions[0];
                        break;
                    }
                }
            }
        }
        else
        {
            bool cardRemoved = false;
            for (int i = 0; i < FactionManager.instance.P2Hand.Count; i++)
            {
                FactionCard card = FactionManager.instance.P2Hand[i];
                if (card.cardID == cardID)
                {
                    if (!cardRemoved)
                    {
                        cardRemoved = true;
                        FactionManager.instance.P2Hand.Remove(card);
                        i = FactionManager.instance.P2Hand.Count;
                        FactionManager.instance.AddToDiscard(card, handOwner);
                        card.displayRotation = DisplayRotation.straight;
                        FactionManager.instance.AlignHands();
                        card.position = FactionManager.instance.factionDiscardPositions[1];
                        break;
                    }
                }
            }
        }
        // Only faction-origin calls clear this action from the head card's list; with other
        // origins nothing here removes it.
        if (origin == ActionOrigins.faction)
        {
            FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
        }
    }

}
public class InsertFactionCardAction : MoWAction
{
    private string factionCardID = string.Empty;
    private bool addRemoveFromHandRequest;
    private bool insertFromOpponentHand;
    GameObject epicScreen;
    FactionCard factionCard;
    string cardOwner = string.Empty;

    /// <summary>
    /// Building this object has effects of its own. On turn 1 it bumps a faction achievement, and
    /// on every construction it records the round faction card with the current scores.
    /// </summary>
    public InsertFactionCardAction(string _ID, bool _insertFromOpponentHand = false, bool _addRemoveFromHandRequest = false)
    {
        if (GameManager.instance.turn == 1)
        {
            // The faction number is the text before the first '-' in the local player's first card
            // entry, even when the card comes from the opponent's hand. Convert.ToInt32 throws
            // FormatException if that text is not an integer.
            string[] info = PlayerData.instance.localPlayer.cards[0].Split('-');
            int factionNumber = Convert.ToInt32(info[0]);
            // Clamping to 1..4 means one of the four achievements always updates; for example, a
            // leading 7 counts as 4 and a leading 0 as 1.
            factionNumber = Mathf.Clamp(factionNumber, 1, 4);

            if (factionNumber == 1)
            {
                PlayerData.instance.GetComponent<AchievementManager>().UpdateAchievement("Played Alphaguard Card", 1);
            }
            else if (factionNumber == 2)
            {
                PlayerData.instance.GetComponent<AchievementManager>().UpdateAchievement("Played Razorcorp Card", 1);
            }
            else if (factionNumber == 3)
            {
                PlayerData.instance.GetComponent<AchievementManager>().UpdateAchievement("Played Shadowcell Card", 1);
            }
            else if (factionNumber == 4)
            {
                PlayerData.instance.GetComponent<AchievementManager>().UpdateAchievement("Played Dawnlight Card", 1);
            }
        }
        factionCardID = _ID;
        addRemoveFromHandRequest = _addRemoveFromHandRequest;
        insertFromOpponentHand = _insertFromOpponentHand;
        // This is only a first value. When CustomUpdate finds the card in a hand, it overwrites
        // cardOwner with that hand's owner.
        if (insertFromOpponentHand)
            cardOwner = PlayerData.instance.oponentPlayer.playerName;
        else
            cardOwner = PlayerData.instance.localPlayer.playerName;
        PlayerData.instance.SetRoundFactionCard(factionCardID, CardManager.instance.Player1Score(), CardManager.instance.Player2Score());
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            // The 250-tick countdown starts on the first call, and the screen stays up for the 250
            // calls that follow.
            processTicks = 250;
            factionCard = null;

            // The search covers only the hand named by insertFromOpponentHand. It keeps the last
            // matching card, since the loop does not stop at a hit.
            if (insertFromOpponentHand)
            {
                for (int i = 0; i < FactionManager.instance.P2Hand.Count; i++)
                {
                    if (FactionManager.instance.P2Hand[i].cardID == factionCardID)
                    {
                        factionCard = FactionManager.instance.P2Hand[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < FactionManager.instance.P1Hand.Count; i++)
                {
                    if (FactionManager.instance.P1Hand[i].cardID == factionCardID)
                    {
                        factionCard = FactionManager.instance.P1Hand[i];
                    }
                }
            }


            if (factionCard != null)
            {
                // The card is credited to the local player even when it was taken from the
                // opponent's hand.
                factionCard.currentOwner = PlayerData.instance.localPlayer.playerName;
                // P1Hand is checked first. Strict subclasses of RoundEffectCard leave the hand
                // without being discarded, while every other card, including one whose type is
                // exactly RoundEffectCard, goes to the discard under that hand's owner. cardOwner
                // is reset to match.
                if (FactionManager.instance.P1Hand.Contains(factionCard))
                {
                    FactionManager.instance.P1Hand.Remove(factionCard);

                    if (!factionCard.GetType().IsSubclassOf(typeof(RoundEffectCard)))
                        FactionManager.instance.AddToDiscard(factionCard, PlayerData.instance.localPlayer.playerName);

                    cardOwner = PlayerData.instance.localPlayer.playerName;
                }
                else if (FactionManager.instance.P2Hand.Contains(factionCard))
                {
                    FactionManager.instance.P2Hand.Remove(factionCard);

                    if (!factionCard.GetType().IsSubclassOf(typeof(RoundEffectCard)))
                        FactionManager.instance.AddToDiscard(factionCard, PlayerData.instance.oponentPlayer.playerName);

                    cardOwner = PlayerData.instance.oponentPlayer.playerName;
                }
                FactionManager.instance.AlignHands();
                // Position is set after the hands are realigned and always uses discard slot 0,
                // even for a card taken from the opponent's hand.
                factionCard.position = FactionManager.instance.factionDiscardPositions[0];
                if (addRemoveFromHandRequest)
                {
                    // The follow-up request is built after cardOwner has been corrected, so it
                    // names the hand the card actually left.
                    factionCard.actions.Add(new RemoveCardFromHandRequest(factionCardID, cardOwner));
                }
                // Further faction plays are blocked from here; nothing in this class sets
                // canPlayFaction back to true.
                FactionManager.instance.canPlayFaction = false;

                // EpicScreen
                if (factionCard.rarity == Rarities.legendary)
                {
                    // Each rarity has its own prefab, and the child indices for the card image and
                    // name (4 and 8, 3 and 7, 2 and 6) must match that prefab's hierarchy. Any
                    // rarity other than legendary or epic uses the common screen.
                    epicScreen = MonoBehaviour.Instantiate(Resources.Load<GameObject>("PlayedEpicScreen/PlayedLegendaryScreen_Razor_PFC"));
                    epicScreen.transform.GetChild(4).GetComponent<Image>().sprite = factionCard.rend.sprite;
                    epicScreen.transform.GetChild(8).GetComponent<TextMeshProUGUI>().text = factionCard.cardName;
                }
                else if (factionCard.rarity == Rarities.epic)
                {
                    epicScreen = MonoBehaviour.Instantiate(Resources.Load<GameObject>("PlayedEpicScreen/PlayedEpicScreen_Razor_PFC"));
                    epicScreen.transform.GetChild(3).GetComponent<Image>().sprite = factionCard.rend.sprite;
                    epicScreen.transform.GetChild(7).GetComponent<TextMeshProUGUI>().text = factionCard.cardName;
                }
                else
                {
                    epicScreen = MonoBehaviour.Instantiate(Resources.Load<GameObject>("PlayedEpicScreen/PlayedCommonScreen_Razor_PFC"));
                    epicScreen.transform.GetChild(2).GetComponent<Image>().sprite = factionCard.rend.sprite;
                    epicScreen.transform.GetChild(6).GetComponent<TextMeshProUGUI>().text = factionCard.cardName;
                }

            }
        }
        else
        {
            processTicks--;
            if (processTicks <= 0)
            {
                // On completion the action leaves GameManager.pendingActions, destroys the screen
                // and calls RemoveGMAction. It then appends the card to pendingFactionCards,
                // behind any card already queued there.
                GameManager.instance.pendingActions.Remove(this);
                GameObject.Destroy(epicScreen);
                FactionManager.instance.RemoveGMAction();
                FactionManager.instance.pendingFactionCards.Add(factionCard);
            }
        }
    }
}

public class OpponentPlayedFactionCard : MoWAction
{
    private string factionCardID = string.Empty;
    private bool playedFromLocalHand;
    GameObject epicScreen;
    /// <summary>
    /// Construction guarantees pendingFactionCards is not empty by adding a placeholder built from
    /// emptyCardPF. The completion step later relies on the head being an EmptyFactionCard.
    /// </summary>
    public OpponentPlayedFactionCard(string _ID, bool _playedFromLocalHand = false)
    {
        factionCardID = _ID;
        playedFromLocalHand = _playedFromLocalHand;

        inProcess = false;
        processTicks = 250;
        if (FactionManager.instance.pendingFactionCards.Count == 0)
            FactionManager.instance.pendingFactionCards.Add(MonoBehaviour.Instantiate(PlayerData.instance.emptyCardPF).GetComponent<FactionCard>());
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            // The countdown restarts at 250 on the first call. The card work happens on the fifth
            // decrement (245), and the remaining ticks are screen time.
            processTicks = 250;
        }
        else
        {
            processTicks--;
            if (processTicks == 245)
            {
                FactionCard card = null;
                // The card is looked up in P2Hand, or in the local hand when playedFromLocalHand
                // is set; as above, the last match wins.
                if (!playedFromLocalHand)
                {
                    for (int i = 0; i < FactionManager.instance.P2Hand.Count; i++)
                    {
                        if (FactionManager.instance.P2Hand[i].cardID == factionCardID)
                        {
                            card = FactionManager.instance.P2Hand[i];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < FactionManager.instance.P1Hand.Count; i++)
                    {
                        if (FactionManager.instance.P1Hand[i].cardID == factionCardID)
                        {
                            card = FactionManager.instance.P1Hand[i];
                        }
                    }
                }

                if (card != null)
                {
                    // Whichever hand it came from, the card is credited to the opponent, discarded
                    // under the owner of the hand it left, and sent to discard slot 1. Here the
                    // position is set before the hands are realigned.
                    card.currentOwner = PlayerData.instance.oponentPlayer.playerName;
                    if (!playedFromLocalHand)
                    {
                        FactionManager.instance.P2Hand.Remove(card);
                        FactionManager.instance.AddToDiscard(card, PlayerData.instance.oponentPlayer.playerName);
                    }
                    else
                    {
                        FactionManager.instance.P1Hand.Remove(card);
                        FactionManager.instance.AddToDiscard(card, PlayerData.instance.localPlayer.playerName);
                    }
                    card.position = FactionManager.instance.factionDiscardPositions[1];
                    FactionManager.instance.AlignHands();

                    // EpicScreen
                    if (card.rarity == Rarities.legendary)
                    {
                        epicScreen = MonoBehaviour.Instantiate(Resources.Load<GameObject>("PlayedEpicScreen/PlayedLegendaryScreen_Razor_PFC"));
                        epicScreen.transform.GetChild(4).GetComponent<Image>().sprite = card.rend.sprite;
                        epicScreen.transform.GetChild(8).GetComponent<TextMeshProUGUI>().text = card.cardName;
                    }
                    else if (card.rarity == Rarities.epic)
                    {
                        epicScreen = MonoBehaviour.Instantiate(Resources.Load<GameObject>("PlayedEpicScreen/PlayedEpicScreen_Razor_PFC"));
                        epicScreen.transform.GetChild(3).GetComponent<Image>().sprite = card.rend.sprite;
                        epicScreen.transform.GetChild(7).GetComponent<TextMeshProUGUI>().text = card.cardName;
                    }
                    else
                    {
                        epicScreen = MonoBehaviour.Instantiate(Resources.Load<GameObject>("PlayedEpicScreen/PlayedCommonScreen_Razor_PFC"));
                        epicScreen.transform.GetChild(2).GetComponent<Image>().sprite = card.rend.sprite;
                        epicScreen.transform.GetChild(6).GetComponent<TextMeshProUGUI>().text = card.cardName;
                    }
                }
                else
                {
                    // When the card is not in the searched hand, only a log line is written. The
                    // countdown still runs, and the placeholder is still handled at the end.
                    Debug.Log("LA FACTION CARD NO ESTA EN LA MANO");
                }
            }
            else if (processTicks <= 0)
            {
                GameManager.instance.pendingActions.Remove(this);
                GameObject.Destroy(epicScreen);
                // The head is cast to EmptyFactionCard, so the cast throws InvalidCastException if
                // a real card heads the list. The placeholder is then activated and, against an AI
                // opponent, removed at once.
                EmptyFactionCard card = (EmptyFactionCard)FactionManager.instance.pendingFactionCards[0];
                card.active = true;
                if (PlayerData.instance.oponentPlayer.isAI)
                {
                    FactionManager.instance.pendingFactionCards.Remove(FactionManager.instance.pendingFactionCards[0]);
                }
            }
        }
    }
}

public class OpponentAIPlayedFactionCard : MoWAction
{
    private string factionCardID = string.Empty;
    private bool playedFromLocalHand;
    GameObject epicScreen;
    /// <summary>
    /// Only the card's id is kept; the card is found again in a hand when the countdown reaches
    /// 245, and a placeholder is added when pendingFactionCards is empty.
    /// </summary>
    public OpponentAIPlayedFactionCard(FactionCard _card)
    {
        factionCardID = _card.cardID;
        inProcess = false;
        processTicks = 250;
        if (FactionManager.instance.pendingFactionCards.Count == 0)
            FactionManager.instance.pendingFactionCards.Add(MonoBehaviour.Instantiate(PlayerData.instance.emptyCardPF).GetComponent<FactionCard>());
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            processTicks = 250;
        }
        else
        {
            processTicks--;
            if (processTicks == 245)
            {
                FactionCard card = null;
                if (!playedFromLocalHand)
                {
                    for (int i = 0; i < FactionManager.instance.P2Hand.Count; i++)
                    {
                        if (FactionManager.instance.P2Hand[i].cardID == factionCardID)
                        {
                            card = FactionManager.instance.P2Hand[i];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < FactionManager.instance.P1Hand.Count; i++)
                    {
                        if (FactionManager.instance.P1Hand[i].cardID == factionCardID)
                        {
                            card = FactionManager.instance.P1Hand[i];
                        }
                    }
                }

                if (card != null)
                {
                    card.currentOwner = PlayerData.instance.oponentPlayer.playerName;
                    if (!playedFromLocalHand)
                    {
                        FactionManager.instance.P2Hand.Remove(card);
                        FactionManager.instance.AddToDiscard(card, PlayerData.instance.oponentPlayer.playerName);
                    }
                    else
                    {
                        FactionManager.instance.P1Hand.Remove(card);
                        FactionManager.instance.AddToDiscard(card, PlayerData.instance.localPlayer.playerName);
                    }
                    card.position = FactionManager.instance.factionDiscardPositions[1];
                    FactionManager.instance.AlignHands();

                    // EpicScreen
                    if (card.rarity == Rarities.legendary)
                    {
                        epicScreen = MonoBehaviour.Instantiate(Resources.Load<GameObject>("PlayedEpicScreen/PlayedLegendaryScreen_Razor_PFC"));
                        epicScreen.transform.GetChild(4).GetComponent<Image>().sprite = card.rend.sprite;
                        epicScreen.transform.GetChild(8).GetComponent<TextMeshProUGUI>().text = card.cardName;
                    }
                    else if (card.rarity == Rarities.epic)
                    {
                        epicScreen = MonoBehaviour.Instantiate(Resources.Load<GameObject>("PlayedEpicScreen/PlayedEpicScreen_Razor_PFC"));
                        epicScreen.transform.GetChild(3).GetComponent<Image>().sprite = card.rend.sprite;
                        epicScreen.transform.GetChild(7).GetComponent<TextMeshProUGUI>().text = card.cardName;
                    }
                    else
                    {
                        epicScreen = MonoBehaviour.Instantiate(Resources.Load<GameObject>("PlayedEpicScreen/PlayedCommonScreen_Razor_PFC"));
                        epicScreen.transform.GetChild(2).GetComponent<Image>().sprite = card.rend.sprite;
                        epicScreen.transform.GetChild(6).GetComponent<TextMeshProUGUI>().text = card.cardName;
                    }
                }
                else
                {
                    Debug.Log("LA FACTION CARD NO ESTA EN LA MANO");
                }
            }
            else if (processTicks <= 0)
            {
                GameManager.instance.pendingActions.Remove(this);
                GameObject.Destroy(epicScreen);
                
                // Unlike OpponentPlayedFactionCard, this cast and activation happen only against a
                // human opponent. Against an AI the head is removed without being cast, whatever
                // its type.
                if (!PlayerData.instance.oponentPlayer.isAI)
                {
                    EmptyFactionCard card = (EmptyFactionCard)FactionManager.instance.pendingFactionCards[0];
                    card.active = true;
                }
                else
                {
                    FactionManager.instance.pendingFactionCards.Remove(FactionManager.instance.pendingFactionCards[0]);
                }
            }
        }
    }
}
