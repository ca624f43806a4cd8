/*
 * Runs a multi-step card effect as a state machine that moves forward on each call to
 * CustomUpdate, keeping at most one queued action active at a time. The player picks three
 * community cards in turn: one on position 3, one on position 4 or 5, and one on position 1 or 2.
 * The effect then requests that the sum of the last two values be added to the first card. It
 * drags that card to position 1 or 5, protects it and registers itself as a round effect.
 * OnOwnerStartTurn later strips the protection this card granted and queues the card for removal
 * from the round effect lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//SELECT 3 DIFFERENT CARDS


public class Maven : RoundEffectCard
{
    /// <summary>
    /// The fields are filled in selection order, so neutralCard holds the pick from position 3,
    /// opponentCard the pick from position 4 or 5, and selfCard the pick from position 1 or 2.
    /// </summary>
    CommunityCard neutralCard;
    CommunityCard opponentCard;
    CommunityCard selfCard;

    /// <summary>
    /// Step counters are used up in this order, and a step runs only after every counter before it
    /// has reached zero.
    /// </summary>
    int selectionsLeft = 3;
    int modificationsLeft = 1;
    int movementsLeft = 1;
    int protectionLeft = 1;

    int RECrequest = 1;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
        }
        else
        {
            if (actions.Count > 0)
            {
                if (actions[0].GetType() == typeof(CommSelectAction))
                {
                    // The code waits until the player has picked a card, then stores the pick in
                    // the first of the three slots that is still empty, which matches the order in
                    // which the selections are queued.
                    if (CardManager.instance.selectedCard != null)
                    {
                        CardManager.instance.DisableAllCardParticles();
                        CardManager.instance.cardButtonOn = false;
                        ((CommSelectAction)actions[0]).FinishSelection();
                        CommunityCard selected = (CommunityCard)CardManager.instance.selectedCard;
                        if (neutralCard == null)
                        {
                            neutralCard = selected;
                        }
                        else if (opponentCard == null)
                        {
                            opponentCard = selected;
                        }
                        else if (selfCard == null)
                        {
                            selfCard = selected;
                        }

                        // The shared selection is cleared so the same pick is not stored again on
                        // the next call.
                        CardManager.instance.selectedCard = null;
                    }
                }

                // The count is checked again so actions[0] is never read from an empty list after
                // the selection handling above.
                if (actions.Count > 0)
                {
                    actions[0].CustomUpdate();
                }
            }
            else
            {
                CardManager.instance.DisableAllCardParticles();

                if (selectionsLeft > 0)
                {
                    List<CommunityCard> possibleCards = GetPossibleCards();

                    // If no card qualifies, the whole effect ends early and skips the value
                    // change, the move and the protection.
                    if (possibleCards.Count > 0)
                    {
                        actions.Add(new CommSelectAction(possibleCards, "SELECT", false));
                        selectionsLeft--;
                    }
                    else
                    {
                        FinishAllCardActions();
                    }
                }
                else if (modificationsLeft > 0)
                {
                    // Example: an opponentCard value of 4 and a selfCard value of 3 give 7, which
                    // is requested as an addition to neutralCard.
                    int addedValue = opponentCard.properties.value + selfCard.properties.value;
                    actions.Add(new CommValueAddRequest(neutralCard, this, addedValue));
                    modificationsLeft--;
                }
                else if (movementsLeft > 0)
                {
                    movementsLeft--;

                    List<CommunityCard> moveCard = new List<CommunityCard>();
                    moveCard.Add(neutralCard);
                    // The first pick may only land on position 1 or 5.
                    int[] possiblePositions = new int[] { 1, 5 };
                    actions.Add(new CommDragConsequence(moveCard, possiblePositions, false));
                }
                else if (protectionLeft > 0)
                {
                    protectionLeft--;
                    actions.Add(new CommProtectRequest(neutralCard, this));
                }
                else if (RECrequest > 0)
                {
                    RECrequest--;
                    actions.Add(new AddRoundEffectRequest(this));
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }

    /// <summary>
    /// Builds the candidates for the next pick from selectionsLeft: 3 allows position 3, 2 allows
    /// positions 4 and 5, and 1 allows positions 1 and 2. Ally-protected cards are always excluded,
    /// while frozen cards are excluded only for the first pick.
    /// </summary>
    List<CommunityCard> GetPossibleCards()
    {
        List<CommunityCard> possibleCards = new List<CommunityCard>();
        List<int> posCardPositions = new List<int>();

        //SELECT 3 DIFFERENT CARDS
        if (selectionsLeft == 3)
        {
            posCardPositions.Add(3);
        }
        else if (selectionsLeft == 2)
        {
            posCardPositions.Add(4);
            posCardPositions.Add(5);
        }
        else if (selectionsLeft == 1)
        {
            posCardPositions.Add(1);
            posCardPositions.Add(2);
        }


        for (int i = 1; i < 6; i++)
        {
            foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
            {
                if (posCardPositions.Contains(i))
                {
                    CommunityCard commCard = card.GetComponent<CommunityCard>();
                    //if ALLY PROTECTED
                    if (!commCard.statusManager.allyProtected)
                    {
                        //If its the first selection
                        if (selectionsLeft == 3)
                        {
                            if (!commCard.statusManager.frozen)
                            {
                                possibleCards.Add(commCard);
                            }
                        }
                        else
                        {
                            possibleCards.Add(commCard);
                        }
                    }
                }
            }
        }

        return possibleCards;
    }


    /// <summary>
    /// Removals are collected first because removing from statusList inside its own foreach would
    /// throw. Only ProtectedStatus entries whose fatherCard is this card are removed, across board
    /// positions 0 to 6.
    /// </summary>
    public override void OnOwnerStartTurn()
    {
        for (int i = 0; i < 7; i++)
        {
            foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
            {
                CommunityCard commCard = card.GetComponent<CommunityCard>();
                CommCardStatusManager statusManager = card.GetComponent<CommCardStatusManager>();

                List<CommCardStatus> removeList = new List<CommCardStatus>();

                foreach (CommCardStatus status in statusManager.statusList)
                {
                    if (status.fatherCard == this && status.GetType() == typeof(ProtectedStatus))
                    {
                        removeList.Add(status);
                    }
                }

                foreach (CommCardStatus removedStatus in removeList)
                {
                    statusManager.statusList.Remove(removedStatus);
                }
            }
        }


        // The card is added to RoundEffectManager's removeList rather than being removed from
        // either list directly, and only when one of the two lists contains it.
        if (RoundEffectManager.instance.roundEffects1.Contains(this))
        {
            RoundEffectManager.instance.removeList.Add(this);
        }
        else if (RoundEffectManager.instance.roundEffects2.Contains(this))
        {
            RoundEffectManager.instance.removeList.Add(this);
        }
    }
}
