/*
 * Records the top deck card's value, queues a draw to position 3, then picks one branch by that
 * value. Values up to 2 do nothing more. Values 3 to 6 offer one kill among unprotected cards on
 * positions 4 and 5. Values 7 to 10 drag unprotected, unfrozen cards at position 4 to position 2.
 * Values above 10 offer drags from position 3 to position 0 twice. Steps are queued one per pass
 * while the action queue is empty, and a kill pick appends its kill request behind the select
 * action.
 */
using System.Collections.Generic;
using UnityEngine;

public class InShortSupply : FactionCard
{
    int drawnValue;

    int stuffLeft = 2;

    bool addDraw = true;

    public InShortSupply() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;

            // The value is read before the draw is queued, and the later branches use this stored
            // number, not the card's value at that time.
            drawnValue = CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.value;
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                CommunityCard card = CardManager.instance.selectedCard;
                actions.Add(new CardKillRequest(card.cardID));
                CardManager.instance.selectedCard = null;
            }

            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else
        {
            if (addDraw)
            {
                addDraw = false;
                actions.Add(new CommDrawRequestAction(3, "null"));
            }
            else
            {
                // Worked cases: a drawn 2 finishes at once, a 6 takes the kill branch, a 7 or 10
                // takes the drag to 2, and an 11 takes the drag to 0.
                if (drawnValue <= 2)
                {
                    FinishAllCardActions();
                }
                else if (drawnValue <= 6)
                {
                    if (stuffLeft == 2)
                    {
                        // stuffLeft starts at 2, so this branch queues its action once and the
                        // next idle pass finishes.
                        stuffLeft--;

                        List<CommunityCard> posCards = new List<CommunityCard>();
                        for (int val = 4; val < 6; val++)
                        {
                            foreach (GameObject gameObjCard in CardManager.instance.cardsOnBoard[val])
                            {
                                CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();

                                if (!ccard.statusManager.allyProtected)
                                {
                                    posCards.Add(ccard);
                                }
                            }
                        }

                        if (posCards.Count > 0)
                        {
                            actions.Add(new CommSelectAction(posCards, "KILL", false));
                        }
                    }
                    else
                    {
                        FinishAllCardActions();
                    }
                }
                else if (drawnValue <= 10)
                {
                    if (stuffLeft == 2)
                    {
                        stuffLeft--;

                        List<CommunityCard> posCards = new List<CommunityCard>();

                        foreach (GameObject gameObjCard in CardManager.instance.cardsOnBoard[4])
                        {
                            CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();

                            if (!ccard.statusManager.allyProtected && !ccard.statusManager.frozen)
                            {
                                posCards.Add(ccard);
                            }
                        }

                        if (posCards.Count > 0)
                        {
                            // If no card at position 4 qualifies, nothing is queued and the next
                            // idle pass finishes.
                            int[] positions = new int[] { 2 };
                            actions.Add(new CommDragConsequence(posCards, positions, false));
                        }
                    }
                    else
                    {
                        FinishAllCardActions();
                    }
                }
                else
                {
                    // This branch tests stuffLeft > 0 rather than == 2, so it queues up to two
                    // drags before finishing, and it rebuilds the candidates from position 3 on
                    // each pass.
                    if (stuffLeft > 0)
                    {
                        stuffLeft--;

                        List<CommunityCard> posCards = new List<CommunityCard>();

                        foreach (GameObject gameObjCard in CardManager.instance.cardsOnBoard[3])
                        {
                            CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();

                            if (!ccard.statusManager.allyProtected && !ccard.statusManager.frozen)
                            {
                                posCards.Add(ccard);
                            }
                        }

                        if (posCards.Count > 0)
                        {
                            int[] positions = new int[] { 0 };
                            actions.Add(new CommDragConsequence(posCards, positions, false));
                        }
                    }
                    else
                    {
                        FinishAllCardActions();
                    }
                }
            }
        }
    }
}
