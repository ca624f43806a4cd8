/*
 * Tick-driven AI actions that play faction and lasting-effect cards and apply their effects to
 * community cards. Each class is an AIAction whose CustomFixedUpdate is called over and over. The
 * first call does the setup, and later calls count down a per-action counter, firing each
 * animation or game step when the counter reaches a set value. Results are written into shared
 * singletons such as CardManager, FactionManager, AIPlayer and UIManager rather than returned.
 * Several actions end by removing themselves from whichever list holds them, either
 * AIPlayer.bestActions or a playing row effect's or pending faction card's AIActions, and then
 * calling CheckIfTurnEnded.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a faction card from the AI hand. The first call enlarges the card, moves it from P2Hand to
/// p2Discard, registers it in pendingFactionCards and queues an AIRowEffectMove. After 200 further
/// calls it plays a move sound, and from the 201st call on it parks the card beside
/// afterlifePosition and runs its CustomAIUpdate.
/// </summary>
public class AIFactPlay : AIAction
{
    private bool inProcess;
    private FactionCard factionPlayed;
    private int processTicks = 200;

    //Constructor
    public AIFactPlay(FactionCard _factionPlayed)
    {
        inProcess = false;
        factionPlayed = _factionPlayed;
    }

    //Desarm El codigo de la accion
    public override void CustomFixedUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            GameManager.instance.playingFaction = true;
            factionPlayed.displayRotation = DisplayRotation.straight;
            factionPlayed.displayFace = DisplayFace.front;
            factionPlayed.transform.rotation = Quaternion.Euler(factionPlayed.transform.rotation.x, factionPlayed.transform.rotation.y, 0);
            factionPlayed.DisplSize = DisplaySize.big;
            MoWSoundManager.instance.PlayCardSitLightSound();
            // The card leaves the hand before AlignHands so the remaining hand cards close the
            // gap. Other actions such as AICardRevive then read it back as pendingFactionCards[0].
            FactionManager.instance.P2Hand.Remove(factionPlayed);
            FactionManager.instance.AlignHands();
            FactionManager.instance.p2Discard.Add(factionPlayed);
            AIPlayer.instance.pendingFactionCards.Add(factionPlayed);
            // Appended to the end of bestActions, while some other actions use Insert(0) to go
            // ahead of everything already queued.
            AIPlayer.instance.bestActions.Add(new AIRowEffectMove());
        }
        else
        {
            // processTicks starts at 200, so it reaches 0 on the 200th call after setup.
            processTicks--;
            if (processTicks == 0)
            {
                MoWSoundManager.instance.PlayCardMove2Sound();
            }
            // This stays true on every call once the counter passes zero, so the parking and
            // CustomAIUpdate repeat on each call for as long as this action keeps being called.
            if (processTicks < 0)
            {
                factionPlayed.DisplSize = DisplaySize.normal;
                factionPlayed.position = CardManager.instance.afterlifePosition + Vector3.left * 15;
                factionPlayed.CustomAIUpdate();
            }
        }
    }
}

/// <summary>
/// Plays a lasting-effect card from the AI hand. Cards with the commDraw trigger or the enum's zero
/// value go into a row-effect slot. Cards with the removeRowEffect trigger are discarded and their
/// removal effect runs. For any other trigger, each call does nothing.
/// </summary>
public class AIRowFactPlay : AIAction
{
    private bool inProcess;
    private LastingEffectCard factionPlayed;
    /// <summary>
    /// Board row index; only rows 1, 2, 4 and 5 have a slot in rowEffectsCards.
    /// </summary>
    private int row;
    private int processTicks = 200;

    //Constructor
    public AIRowFactPlay(LastingEffectCard _factionPlayed, int _row)
    {
        inProcess = false;
        factionPlayed = _factionPlayed;
        row = _row;
    }

    //Desarm El codigo de la accion
    public override void CustomFixedUpdate()
    {
        // Comparing trigger with 0 means a card whose trigger holds the enum's default value takes
        // the same path as commDraw.
        if (factionPlayed.trigger == LastingEffectCard.Trigger.commDraw || factionPlayed.trigger == 0)
        {
            if (!inProcess)
            {
                inProcess = true;
                GameManager.instance.playingFaction = true;
                factionPlayed.displayRotation = DisplayRotation.straight;
                factionPlayed.displayFace = DisplayFace.front;
                factionPlayed.transform.rotation = Quaternion.Euler(factionPlayed.transform.rotation.x, factionPlayed.transform.rotation.y, 0);
                factionPlayed.DisplSize = DisplaySize.big;
                MoWSoundManager.instance.PlayCardSitLightSound();
                FactionManager.instance.P2Hand.Remove(factionPlayed);
                FactionManager.instance.AlignHands();
                // Unlike AIFactPlay, the card goes to rowEffects rather than the discard pile and
                // is not added to pendingFactionCards.
                FactionManager.instance.rowEffects.Add(factionPlayed);
                AIPlayer.instance.bestActions.Add(new AIRowEffectMove());
            }
            else
            {
                processTicks--;
                // processTicks equals 0 exactly once, 200 calls after setup, so the placement,
                // draw insertion and card updates run a single time; later calls only keep
                // decrementing.
                if (processTicks == 0)
                {
                    factionPlayed.DisplSize = DisplaySize.smallFactRow;
                    // Rows map to slots 1→0, 2→1, 4→2 and 5→3. Any other row leaves position and
                    // rowEffectsCards untouched, while the rest of this block still runs.
                    switch (row)
                    {
                        case 1:
                            factionPlayed.position = new Vector3(-30.21f, -28.67f, 1.86f);
                            FactionManager.instance.rowEffectsCards[0] = factionPlayed;
                            break;

                        case 2:
                            factionPlayed.position = new Vector3(-16.16f, -34.34f, -0.03f);
                            FactionManager.instance.rowEffectsCards[1] = factionPlayed;
                            break;

                        case 4:
                            factionPlayed.position = new Vector3(16.16f, -34.34f, -0.03f);
                            FactionManager.instance.rowEffectsCards[2] = factionPlayed;
                            break;

                        case 5:
                            factionPlayed.position = new Vector3(30.21f, -28.67f, 1.86f);
                            FactionManager.instance.rowEffectsCards[3] = factionPlayed;
                            break;
                    }
                    if (factionPlayed.requiresDraw)
                    {
                        // Inserted at index 0, so the draw for this row effect sits ahead of every
                        // action already in bestActions.
                        AIPlayer.instance.bestActions.Insert(0, new AICommDrawActionInRowEffect(row));
                    }
                    factionPlayed.CustomAIUpdate();
                    factionPlayed.CustomUpdate();
                    // The action removes itself and checks for turn end only when the card
                    // produced no AIActions; otherwise it stays in bestActions.
                    if (factionPlayed.AIActions.Count == 0)
                    {
                        AIPlayer.instance.bestActions.Remove(this);
                        CheckIfTurnEnded();
                    }
                }
            }
        }
        else if (factionPlayed.trigger == LastingEffectCard.Trigger.removeRowEffect)
        {
            // Mirrors AIFactPlay, except that playingFaction is not set and no AIRowEffectMove is
            // queued. From the 201st call on, each call runs RowEffectRemoveEffect.
            if (!inProcess)
            {
                inProcess = true;
                factionPlayed.displayRotation = DisplayRotation.straight;
                factionPlayed.displayFace = DisplayFace.front;
                factionPlayed.transform.rotation = Quaternion.Euler(factionPlayed.transform.rotation.x, factionPlayed.transform.rotation.y, 0);
                factionPlayed.DisplSize = DisplaySize.big;
                MoWSoundManager.instance.PlayCardSitLightSound();
                FactionManager.instance.P2Hand.Remove(factionPlayed);
                FactionManager.instance.AlignHands();
                FactionManager.instance.p2Discard.Add(factionPlayed);
                AIPlayer.instance.pendingFactionCards.Add(factionPlayed);
            }
            else
            {
                processTicks--;
                if (processTicks == 0)
                {
                    MoWSoundManager.instance.PlayCardMove2Sound();
                }
                if (processTicks < 0)
                {
                    factionPlayed.DisplSize = DisplaySize.normal;
                    factionPlayed.position = CardManager.instance.afterlifePosition + Vector3.left * 15;
                    factionPlayed.RowEffectRemoveEffect();
                }
            }
        }
    }
}

/// <summary>
/// Brings a community card back from the afterlife onto row newRow. On a 600-step countdown it then
/// restores the card's visuals and advances the first pending faction card's AI action list.
/// </summary>
public class AICardRevive : AIAction
{
    public CommunityCard cardToRess;
    public int newRow;
    private bool inProcess;
    /// <summary>
    /// Steps fire at 500, 410 and 380, which is 100, 190 and 220 calls after setup; nothing happens
    /// after 380.
    /// </summary>
    public int counter = 600;

    //Constructor
    public AICardRevive(CommunityCard _cardToRess, int _newRow)
    {
        cardToRess = _cardToRess;
        newRow = _newRow;
    }

    //Desarm El codigo de la accion
    public override void CustomFixedUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            CardManager.instance.DisableAllCardParticles();

            // The revive only happens if the card is still in afterlifeCards. Otherwise setup does
            // nothing more, yet the countdown and the step at 380 still run.
            if (CardManager.instance.afterlifeCards.Contains(cardToRess.gameObject))
            {
                // Insert(1) requires pendingFactionCards to be non-empty and its first card to
                // hold at least one AIAction. The new AIRowEffectMove lands right after that first
                // action, which the step at 380 later removes.
                AIPlayer.instance.pendingFactionCards[0].AIActions.Insert(1, new AIRowEffectMove());
                CardManager.instance.afterlifeCards.Remove(cardToRess.gameObject);
                CardManager.instance.cardsOnBoard[newRow].Add(cardToRess.gameObject);
                // Children stay hidden during the resurrection particle and are turned back on at
                // 500, except the ones at indexes 2 and 3.
                foreach (Transform child in cardToRess.transform)
                {
                    child.gameObject.SetActive(false);
                }
                ParticleManager.instance.CastRessParticle(new Vector3(0, -2.5f, -35));
                cardToRess.displayRotation = DisplayRotation.straight;
                cardToRess.DisplSize = DisplaySize.big;
                // Rows 0 and 6 lock the revived card. Row 3 also adds it to whichever of
                // commLeftCards and commRightCards is smaller, with ties going left: left 3 and
                // right 2 puts it right, while 2 and 2 puts it left. Other rows only use
                // cardsOnBoard.
                if (newRow == 0 || newRow == 6)
                {
                    cardToRess.properties.isLocked = true;
                }
                else if (newRow == 3)
                {
                    if (CardManager.instance.commLeftCards.Count > CardManager.instance.commRightCards.Count)
                    {
                        CardManager.instance.commRightCards.Add(cardToRess.gameObject);
                    }
                    else
                    {
                        CardManager.instance.commLeftCards.Add(cardToRess.gameObject);
                    }
                }
                CardManager.instance.AlignAllCards();
            }
        }
        else
        {
            counter--;
            if (counter == 500)
            {
                foreach (Transform child in cardToRess.transform)
                {
                    child.gameObject.SetActive(true);
                }
                cardToRess.transform.GetChild(2).gameObject.SetActive(false);
                cardToRess.transform.GetChild(3).gameObject.SetActive(false);
            }
            else if (counter == 410)
            {
                CardManager.instance.UpdateScoreUI();
                cardToRess.DisplSize = DisplaySize.normal;
            }
            else if (counter == 380)
            {
                // At 380 the first AIAction of the first pending faction card is dropped. If that
                // empties its list, bestActions[0] and the pending card are removed and turn end
                // is checked. If the list was already empty, only turn end is checked. With no
                // pending faction card, nothing happens.
                if (AIPlayer.instance.pendingFactionCards.Count > 0)
                {
                    if (AIPlayer.instance.pendingFactionCards[0].AIActions.Count > 0)
                    {
                        AIPlayer.instance.pendingFactionCards[0].AIActions.Remove(AIPlayer.instance.pendingFactionCards[0].AIActions[0]);
                        if (AIPlayer.instance.pendingFactionCards[0].AIActions.Count == 0)
                        {
                            // The entry removed here is found by position, bestActions[0], not by
                            // reference to this action.
                            AIPlayer.instance.bestActions.Remove(AIPlayer.instance.bestActions[0]);
                            AIPlayer.instance.pendingFactionCards.Remove(AIPlayer.instance.pendingFactionCards[0]);
                            CheckIfTurnEnded();
                            CardManager.instance.UpdateScoreUI();
                        }
                    }
                    else
                    {
                        CheckIfTurnEnded();
                    }
                }
            }
        }
    }
}

/// <summary>
/// Finds the lowest-valued community card in a row that is not allyProtected. After a highlight, it
/// adds a ChangeValueStatus credited to fatherCard, worth modifier times that card's current value.
/// </summary>
public class AIMultiplySmallestInRow : AIAction
{
    public GameObject GOToMultiply;
    private int row;
    private int modifier;
    private bool inProcess;
    private CommunityCard commToMultiply;
    private FactionCard fatherCard;
    /// <summary>
    /// Counts down from 80: the highlight fires at 50, the status at 0 and cleanup at -30, which is
    /// 30, 80 and 110 calls after setup.
    /// </summary>
    public int counter = 80;
    /// <summary>
    /// When set, cards whose value is 0 or below cannot be picked.
    /// </summary>
    private bool positiveOnly;

    //Constructor
    public AIMultiplySmallestInRow(int _row, int _modifier, bool _positiveOnly, FactionCard _fatherCard = null)
    {
        row = _row;
        modifier = _modifier;
        fatherCard = _fatherCard;
        positiveOnly = _positiveOnly;
    }

    //Desarm El codigo de la accion
    public override void CustomFixedUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            // The search starts at 9999, so only cards valued below that can be picked, and the
            // strict < keeps the first of equally low cards. For example, values 4, 2, 2 pick the
            // first 2.
            int lowestScore = 9999;
            foreach (GameObject go in CardManager.instance.cardsOnBoard[row])
            {
                CommunityCard thisCard = go.GetComponent<CommunityCard>();
                if (!thisCard.statusManager.allyProtected && thisCard.properties.value < lowestScore)
                {
                    if (!positiveOnly || thisCard.properties.value > 0)
                    {
                        lowestScore = thisCard.properties.value;
                        commToMultiply = thisCard;
                    }
                }
            }

            if (commToMultiply == null)
            {
                // With no eligible card the counter jumps to -29, so the next call reaches -30 and
                // goes straight to cleanup without touching any card.
                counter = -29;
            }
            else
            {
                GOToMultiply = commToMultiply.gameObject;
            }
        }
        else
        {
            counter--;
            if (counter == 50)
            {
                commToMultiply.DisplSize = DisplaySize.big;
                UIManager.instance.selectingCardBackground = true;
            }
            else if (counter == 0)
            {
                // The amount uses the value at this moment: modifier 2 on a card worth 3 gives a
                // status of 6.
                commToMultiply.statusManager.statusList.Add(new ChangeValueStatus(fatherCard, modifier * commToMultiply.properties.value));
                CardManager.instance.UpdateScoreUI();
            }
            else if (counter == -30)
            {
                if (commToMultiply != null)
                    commToMultiply.DisplSize = DisplaySize.normal;
                UIManager.instance.selectingCardBackground = false;
                // Cleanup first tries bestActions. Failing that, it tries the first playing row
                // effect's AIActions, then the first AIPlayer pending faction card, then
                // FactionManager's first pending faction card, but only when that card's first AI
                // action is an AICommMove. The turn-end check runs in every case.
                if (AIPlayer.instance.bestActions.Contains(this))
                {
                    AIPlayer.instance.bestActions.Remove(this);
                }
                else
                {
                    // Once any row effect is playing, the later branches are not tried, even when
                    // this action is not in that effect's list.
                    if (FactionManager.instance.rowEffectsPlaying.Count > 0)
                    {
                        if (FactionManager.instance.rowEffectsPlaying[0].AIActions.Contains(this))
                        {
                            FactionManager.instance.rowEffectsPlaying[0].AIActions.Remove(this);
                        }
                    }
                    else if (AIPlayer.instance.pendingFactionCards.Count > 0)
                    {
                        AIPlayer.instance.pendingFactionCards[0].AIActions.Remove(this);
                    }
                    else
                    {
                        if (FactionManager.instance.pendingFactionCards.Count > 0 && FactionManager.instance.pendingFactionCards[0].AIActions.Count > 0 && FactionManager.instance.pendingFactionCards[0].AIActions[0].GetType() == typeof(AICommMove))
                        {
                            FactionManager.instance.pendingFactionCards[0].AIActions.Remove(this);
                        }
                    }
                }

                CheckIfTurnEnded();
            }
        }
    }
}

/// <summary>
/// Swaps a row card with an afterlife card. The two flags choose the highest or lowest unprotected
/// card in the row and the highest or lowest card in the afterlife. The afterlife card is revived
/// into the row, the row card is flipped and killed, and the action then cleans up like the others.
/// </summary>
public class AISwapAfterlife : AIAction
{
    private GameObject goToKill;
    private GameObject goToRevive;
    private CommunityCard cardToKill;
    private CommunityCard cardToRevive;
    private int row;
    private bool inProcess;
    private bool rowBiggest;
    private bool afterlifeBiggest;
    /// <summary>
    /// Starting at 171 puts the first countdown call on 170. Steps run at 170, 160, 120, 115, 100,
    /// 95 and 20, and cleanup runs on the call that reaches 0.
    /// </summary>
    private int counter = 171;

    //Constructor
    public AISwapAfterlife(int _row, bool _rowBiggest, bool _afterlifeBiggest)
    {
        rowBiggest = _rowBiggest;
        afterlifeBiggest = _afterlifeBiggest;
        row = _row;
    }

    //Desarm El codigo de la accion
    public override void CustomFixedUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            //Seteo las cosas
            if (rowBiggest)
            {
                // Searches start at -9999 or 9999 with strict comparisons, so the first card of
                // equal value is kept; only cards that are not allyProtected can be chosen for
                // killing.
                int higestScore = -9999;
                foreach (GameObject go in CardManager.instance.cardsOnBoard[row])
                {
                    CommunityCard thisCard = go.GetComponent<CommunityCard>();
                    if (!thisCard.statusManager.allyProtected && thisCard.properties.value > higestScore)
                    {
                        higestScore = thisCard.properties.value;
                        cardToKill = thisCard;
                    }
                }
            }
            else
            {
                int lowestScore = 9999;
                foreach (GameObject go in CardManager.instance.cardsOnBoard[row])
                {
                    CommunityCard thisCard = go.GetComponent<CommunityCard>();
                    if (!thisCard.statusManager.allyProtected && thisCard.properties.value < lowestScore)
                    {
                        lowestScore = thisCard.properties.value;
                        cardToKill = thisCard;
                    }
                }
            }

            // Afterlife candidates are not filtered by protection.
            if (afterlifeBiggest)
            {
                int higestScore = -9999;
                foreach (GameObject go in CardManager.instance.afterlifeCards)
                {
                    CommunityCard thisCard = go.GetComponent<CommunityCard>();
                    if (thisCard.properties.value > higestScore)
                    {
                        higestScore = thisCard.properties.value;
                        cardToRevive = thisCard;
                    }
                }
            }
            else
            {
                int lowestScore = 9999;
                foreach (GameObject go in CardManager.instance.afterlifeCards)
                {
                    CommunityCard thisCard = go.GetComponent<CommunityCard>();
                    if (thisCard.properties.value < lowestScore)
                    {
                        lowestScore = thisCard.properties.value;
                        cardToRevive = thisCard;
                    }
                }
            }

            if (cardToKill != null && cardToRevive != null)
            {
                goToKill = cardToKill.gameObject;
                goToRevive = cardToRevive.gameObject;
            }
            else
            {
                // If either card is missing, setting the counter to 1 makes the next call reach 0
                // and go straight to cleanup.
                counter = 1;
            }
        }
        else
        {
            counter--;
            if (counter > 0)
            {
                switch (counter)
                {
                    case 170:
                        {
                            // The revived card's children stay hidden until step 100, where they
                            // return except those at indexes 2, 3, 9 and 10.
                            foreach (Transform child in cardToRevive.transform)
                            {
                                child.gameObject.SetActive(false);
                            }
                            CardManager.instance.DisableAllCardParticles();
                            UIManager.instance.selectingCardBackground = true;
                            cardToKill.DisplSize = DisplaySize.big;
                            break;
                        }
                    case 160:
                        {
                            // The card is revived face-down, so steps 100 and 95 can turn it to
                            // halfFront and then front.
                            CardManager.instance.ReviveCard(cardToRevive.gameObject, row);
                            cardToRevive.displayFace = DisplayFace.back;
                            cardToRevive.DisplSize = DisplaySize.big;
                            cardToRevive.displayRotation = DisplayRotation.straight;
                            break;
                        }
                    case 120:
                        {
                            // Steps 120 and 115 turn the row card half and then fully face-down
                            // before it is killed at 100.
                            cardToKill.displayFace = DisplayFace.halfBack;
                            break;
                        }
                    case 115:
                        {
                            cardToKill.displayFace = DisplayFace.back;
                            break;
                        }
                    case 100:
                        {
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
                            break;
                        }
                    case 95:
                        {
                            cardToRevive.displayFace = DisplayFace.front;
                            break;
                        }
                    case 20:
                        {
                            cardToRevive.DisplSize = DisplaySize.normal;
                            UIManager.instance.selectingCardBackground = false;
                            CardManager.instance.UpdateScoreUI();
                            // A card revived into row 0 or 6 gets a ProtectedStatus with no
                            // source, and UpdateStatus is called right after adding it.
                            if (row == 0 || row == 6)
                            {
                                cardToRevive.statusManager.statusList.Add(new ProtectedStatus(null));
                                cardToRevive.statusManager.UpdateStatus();
                            }
                            break;
                        }
                }
            }
            else
            {
                // The null check guards only the loop that follows, because the loop is the single
                // statement under the if.
                UIManager.instance.selectingCardBackground = false;
                if (cardToKill != null)
                foreach (Transform child in cardToKill.transform)
                {
                    child.gameObject.SetActive(true);
                }

                // Same cleanup order as in AIMultiplySmallestInRow.
                if (AIPlayer.instance.bestActions.Contains(this))
                {
                    AIPlayer.instance.bestActions.Remove(this);
                }
                else
                {
                    if (FactionManager.instance.rowEffectsPlaying.Count > 0)
                    {
                        if (FactionManager.instance.rowEffectsPlaying[0].AIActions.Contains(this))
                        {
                            FactionManager.instance.rowEffectsPlaying[0].AIActions.Remove(this);
                        }
                    }
                    else if (AIPlayer.instance.pendingFactionCards.Count > 0)
                    {
                        AIPlayer.instance.pendingFactionCards[0].AIActions.Remove(this);
                    }
                    else
                    {
                        if (FactionManager.instance.pendingFactionCards.Count > 0 && FactionManager.instance.pendingFactionCards[0].AIActions.Count > 0 && FactionManager.instance.pendingFactionCards[0].AIActions[0].GetType() == typeof(AICommMove))
                        {
                            FactionManager.instance.pendingFactionCards[0].AIActions.Remove(this);
                        }
                    }
                }
                CheckIfTurnEnded();
            }
        }
    }
}

/// <summary>
/// Kills the highest-valued unprotected card in a row through a sequence of highlight, slash, dust
/// and camera shake, then cleans up.
/// </summary>
public class AIKillBiggestInRow : AIAction
{
    public GameObject cardToKill;
    private int row;
    private bool inProcess;
    private CommunityCard cCardToKill;
    /// <summary>
    /// Steps fire at 120, 55, 6, 0, -30 and -35, which is 30 to 185 calls after setup.
    /// </summary>
    public int counter = 150;

    //Constructor
    public AIKillBiggestInRow(int _row)
    {
        row = _row;
    }

    //Desarm El codigo de la accion
    public override void CustomFixedUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            // Starting at -1250 means a card must be valued above -1250 to be picked; ties keep
            // the first card found.
            int biggestScore = -1250;
            foreach (GameObject go in CardManager.instance.cardsOnBoard[row])
            {
                CommunityCard thisCard = go.GetComponent<CommunityCard>();
                if (!thisCard.statusManager.allyProtected && thisCard.properties.value > biggestScore)
                {
                    biggestScore = thisCard.properties.value;
                    cCardToKill = thisCard;
                }
            }

            if (cCardToKill == null)
            {
                // With no eligible card, -34 makes the next call land on -35, the cleanup step,
                // skipping every card step.
                counter = -34;
            }
            else
            {
                cardToKill = cCardToKill.gameObject;
            }
        }
        else
        {
            counter--;
            if (counter == 120)
            {
                cCardToKill.DisplSize = DisplaySize.big;
                UIManager.instance.selectingCardBackground = true;
            }
            else if (counter == 55)
            {
                // The card is taken out of CardManager's lists here, 55 calls before KillCard runs
                // at 0.
                CardManager.instance.RemoveCardFromAllLists(cardToKill);
                ParticleManager.instance.CastSlashParticle(cardToKill.transform.position - new Vector3(0, 0, 0));
            }
            else if (counter == 6)
            {
                ParticleManager.instance.CastKillDustParticle(cardToKill.transform.position);
                MoWSoundManager.instance.PlayBlackSmoreSound();
                CameraShake.instance.Shake(10, .5f);
            }
            else if (counter == 0)
            {
                // Children are hidden for the kill and turned back on at -30. After KillCard, the
                // particle component on child 1 is reset to none.
                foreach (Transform child in cardToKill.transform)
                {
                    child.gameObject.SetActive(false);
                }
                CardManager.instance.KillCard(cardToKill);
                CardManager.instance.UpdateScoreUI();
                cardToKill.transform.GetChild(1).GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.none;
            }
            else if (counter == -30)
            {
                UIManager.instance.selectingCardBackground = false;
                foreach (Transform child in cardToKill.transform)
                {
                    child.gameObject.SetActive(true);
                }
            }
            else if (counter == -35)
            {
                // Same cleanup order as in AIMultiplySmallestInRow.
                if (AIPlayer.instance.bestActions.Contains(this))
                {
                    AIPlayer.instance.bestActions.Remove(this);
                }
                else
                {
                    if (FactionManager.instance.rowEffectsPlaying.Count > 0)
                    {
                        if (FactionManager.instance.rowEffectsPlaying[0].AIActions.Contains(this))
                        {
                            FactionManager.instance.rowEffectsPlaying[0].AIActions.Remove(this);
                        }
                    }
                    else if (AIPlayer.instance.pendingFactionCards.Count > 0)
                    {
                        AIPlayer.instance.pendingFactionCards[0].AIActions.Remove(this);
                    }
                    else
                    {
                        if (FactionManager.instance.pendingFactionCards.Count > 0 && FactionManager.instance.pendingFactionCards[0].AIActions.Count > 0 && FactionManager.instance.pendingFactionCards[0].AIActions[0].GetType() == typeof(AICommMove))
                        {
                            FactionManager.instance.pendingFactionCards[0].AIActions.Remove(this);
                        }
                    }
                }
                CheckIfTurnEnded();
            }
        }
    }
}

/// <summary>
/// Runs the same kill sequence as AIKillBiggestInRow on a card chosen by the caller, with no
/// selection step. Cleanup runs at -30, together with restoring the card's children.
/// </summary>
public class AICardKill : AIAction
{
    public GameObject cardToKill;
    private bool inProcess;
    private CommunityCard cCardToKill;
    public int counter = 150;

    //Constructor
    public AICardKill(GameObject _cardToKill)
    {
        cardToKill = _cardToKill;
    }

    //Desarm El codigo de la accion
    public override void CustomFixedUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            // The CommunityCard component is fetched once, on the first call, so cardToKill must
            // carry one.
            cCardToKill = cardToKill.GetComponent<CommunityCard>();
        }
        else
        {
            counter--;
            if (counter == 120)
            {
                cCardToKill.DisplSize = DisplaySize.big;
                UIManager.instance.selectingCardBackground = true;
            }
            else if (counter == 55)
            {
                CardManager.instance.RemoveCardFromAllLists(cardToKill);
                ParticleManager.instance.CastSlashParticle(cardToKill.transform.position - new Vector3(0, 0, 0));
            }
            else if (counter == 6)
            {
                ParticleManager.instance.CastKillDustParticle(cardToKill.transform.position);
                MoWSoundManager.instance.PlayBlackSmoreSound();
                CameraShake.instance.Shake(10, .5f);
            }
            else if (counter == 0)
            {
                foreach (Transform child in cardToKill.transform)
                {
                    child.gameObject.SetActive(false);
                }
                CardManager.instance.KillCard(cardToKill);
                CardManager.instance.UpdateScoreUI();
                cardToKill.transform.GetChild(1).GetComponent<CardParticleGeneric>().cardParticleState = CardParticleState.none;
            }
            else if (counter == -30)
            {
                UIManager.instance.selectingCardBackground = false;
                foreach (Transform child in cardToKill.transform)
                {
                    child.gameObject.SetActive(true);
                }

                // Same cleanup order as in AIMultiplySmallestInRow.
                if (AIPlayer.instance.bestActions.Contains(this))
                {
                    AIPlayer.instance.bestActions.Remove(this);
                }
                else
                {
                    if (FactionManager.instance.rowEffectsPlaying.Count > 0)
                    {
                        if (FactionManager.instance.rowEffectsPlaying[0].AIActions.Contains(this))
                        {
                            FactionManager.instance.rowEffectsPlaying[0].AIActions.Remove(this);
                        }
                    }
                    else if (AIPlayer.instance.pendingFactionCards.Count > 0)
                    {
                        AIPlayer.instance.pendingFactionCards[0].AIActions.Remove(this);
                    }
                    else
                    {
                        if (FactionManager.instance.pendingFactionCards.Count > 0 && FactionManager.instance.pendingFactionCards[0].AIActions.Count > 0 && FactionManager.instance.pendingFactionCards[0].AIActions[0].GetType() == typeof(AICommMove))
                        {
                            FactionManager.instance.pendingFactionCards[0].AIActions.Remove(this);
                        }
                    }
                }
                CheckIfTurnEnded();
            }
        }
    }
}

/// <summary>
/// Drives its own small queue of MoWActions: two community draws into row, then a kill of the
/// lower-valued of the two drawn cards, then the shared cleanup.
/// </summary>
public class AIDrawTwoKillLowest : AIAction
{
    //Custom Variables
    int row;
    bool inProcess = false;
    /// <summary>
    /// Holds the MoWActions this action is driving. Each one is advanced here through CustomUpdate,
    /// not by GameManager.
    /// </summary>
    List<MoWAction> actions;
    /// <summary>
    /// Records the top deck card each time a draw is queued; the kill step compares its first two
    /// entries.
    /// </summary>
    List<CommunityCard> drawnCards;

    //Extra variables (if needed)
    int stuffLeft = 3;


    public AIDrawTwoKillLowest(int row)
    {
        this.row = row;
        actions = new List<MoWAction>();
        drawnCards = new List<CommunityCard>();
        Debug.Log("Creo una accion de Negotiator");
    }


    /// <summary>
    /// Creación de MoWActions
    /// </summary>
    public override void CustomFixedUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
        }
        else
        {
            // Only actions[0] is advanced, and it is dropped once its processTicks reads exactly
            // 0. A new step is created only when the queue is empty.
            if (actions.Count > 0)
            {
                //Turn the first action on the list
                actions[0].CustomUpdate();

                //If the action ended, remove it from the temp list
                if (actions[0].processTicks == 0)
                {
                    actions.RemoveAt(0);
                }
            }
            else
            {
                if (stuffLeft > 0)
                {
                    // stuffLeft counts down from 3: at 3 and 2 a draw is queued, at 1 the kill is
                    // queued, and at 0 the action cleans up. Because each step waits for an empty
                    // queue, the second read of deckCards[0] happens after the first draw action
                    // has finished.
                    switch (stuffLeft)
                    {

                        case 3:
                        case 2:
                            // deckCards must be non-empty, and its first entry must carry a
                            // CommunityCard, when the draw is queued.
                            drawnCards.Add(CardManager.instance.deckCards[0].GetComponent<CommunityCard>());
                            CommDrawAction tdeck = new CommDrawAction(row, "null");
                            tdeck.originAssigned = true;
                            tdeck.origin = ActionOrigins.other;
                            actions.Add(tdeck);
                            Debug.Log("Creo una accion de robar");


                            break;
                        case 1:
                            // The strict < means a tie kills the second card: values 2 and 5 kill
                            // the first, while 4 and 4 kill the second.
                            CommunityCard selected = drawnCards[0].properties.value < drawnCards[1].properties.value ? drawnCards[0] : drawnCards[1];
                            CardKillAction destroy = new CardKillAction(selected.cardID);
                            destroy.originAssigned = true;
                            destroy.origin = ActionOrigins.other;
                            actions.Add(destroy);
                            Debug.Log("Creo una accion de matar");

                            break;
                    }
                    stuffLeft--;
                }
                else
                {
                    // Same cleanup order as in AIMultiplySmallestInRow.
                    if (AIPlayer.instance.bestActions.Contains(this))
                    {
                        AIPlayer.instance.bestActions.Remove(this);
                    }
                    else
                    {
                        if (FactionManager.instance.rowEffectsPlaying.Count > 0)
                        {
                            if (FactionManager.instance.rowEffectsPlaying[0].AIActions.Contains(this))
                            {
                                FactionManager.instance.rowEffectsPlaying[0].AIActions.Remove(this);
                            }
                        }
                        else if (AIPlayer.instance.pendingFactionCards.Count > 0)
                        {
                            AIPlayer.instance.pendingFactionCards[0].AIActions.Remove(this);
                        }
                        else
                        {
                            if (FactionManager.instance.pendingFactionCards.Count > 0 && FactionManager.instance.pendingFactionCards[0].AIActions.Count > 0 && FactionManager.instance.pendingFactionCards[0].AIActions[0].GetType() == typeof(AICommMove))
                            {
                                FactionManager.instance.pendingFactionCards[0].AIActions.Remove(this);
                            }
                        }
                    }
                    CheckIfTurnEnded();
                }
            }
        }
    }
}
