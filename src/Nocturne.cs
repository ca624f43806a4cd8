/*
 * Gives the player two drags and gives the AI a scored version of the same effect. CustomUpdate
 * first offers unprotected, unfrozen cards in row 4 a drag with movements {0}. It then offers such
 * cards from rows 1 and 2 a drag with {4} and a true third argument, and finishes. CustomAIUpdate
 * and ReturnValue score candidates from GetMostValueCardInRangeMove and
 * GetLessValueCardInRangeMove: the found card scores twice its value, and a negative-valued card
 * scores twice its magnitude. ReturnValue records itself on AIPlayerNew only when it beats the
 * best value so far.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Nocturne : FactionCard
{
    /// <summary>
    /// Counts 2 → 1 → 0, so each of the two drag steps runs once.
    /// </summary>
    private int actionsLeft = 2;
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else
        {
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
            else
            {
                //CUSTOM METHOD------------------------------------------------
                if (actionsLeft == 2)
                {
                    actionsLeft--;
                    List<CommunityCard> temp = new List<CommunityCard>();

                    foreach (GameObject objetoActual in CardManager.instance.cardsOnBoard[4])
                    {
                        var tempCard = objetoActual.GetComponent<CommunityCard>();
                        if (!tempCard.statusManager.allyProtected && !tempCard.statusManager.frozen )
                        {
                            temp.Add(objetoActual.GetComponent<CommunityCard>());
                        }
                    }
                    if(temp.Count>0)
                    {
                        // new int[1] holds a single zero, the same as { 0 }.
                        int[] movements = new int[1];
                        var commConseq= new CommDragConsequence(temp, movements);
                        actions.Add(commConseq);
                    }
                }
                else if (actionsLeft == 1)
                {
                    actionsLeft--;
                    List<CommunityCard> temp = new List<CommunityCard>();
                    for (int i = 1; i < 3; i++)
                    {
                        foreach (GameObject objetoActual in CardManager.instance.cardsOnBoard[i])
                        {
                            var tempCard = objetoActual.GetComponent<CommunityCard>();
                            if (!tempCard.statusManager.allyProtected && !tempCard.statusManager.frozen)
                            {
                                temp.Add(objetoActual.GetComponent<CommunityCard>());
                            }
                        }
                    }
                    // If no card qualifies, no drag is queued and the next call finishes.
                    if(temp.Count>0)
                    {
                        int[] movements = { 4 };
                        var commConseq= new CommDragConsequence(temp, movements, true);
                        actions.Add(commConseq);
                    }
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }
    public override void CustomAIUpdate()
    {
        // The AI plan is built once, on the first call; later calls only advance the queue.
        if(!inProcess)
        {
            inProcess = true;
            CommunityCard commCard = CardManager.instance.GetMostValueCardInRangeMove(2, 2);
            if(commCard!=null)
            {
                // Scores twice the card's value, e.g. a card valued 6 scores 12.
                actions.Add(new AINewCommMove(commCard, commCard.properties.value * 2, 4));
            }
            commCard = null;
            commCard = CardManager.instance.GetLessValueCardInRangeMove(4, 5);
            if (commCard != null)
            {
                // Only a negative-valued card gets a move, e.g. a value of -3 scores 6. The third
                // argument is -2 when the card is in row 4 and -3 otherwise.
                if(commCard.properties.value<0)
                {
                    if(CardManager.instance.cardsOnBoard[4].Contains(commCard.gameObject))
                    {
                    
                        actions.Add(new AINewCommMove(commCard, -commCard.properties.value * 2, -2));
                    }
                    else
                    {
                        actions.Add(new AINewCommMove(commCard,-commCard.properties.value * 2, -3));
                    }
                }


            }



        }
        if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            // When the queue is empty, the card removes itself from pendingFactionCards.
            FactionManager.instance.pendingFactionCards.Remove(this);
        }
    }
    public override void ReturnValue()
    {

        // Repeats the scoring of CustomAIUpdate without queuing anything. For example, a best card
        // valued 4 and a negative card valued -3 give 8 + 6 = 14.
        int tempValue = 0;

        CommunityCard commCard = CardManager.instance.GetMostValueCardInRangeMove(2, 2);
        if(commCard!=null)
        {
            tempValue += commCard.properties.value*2;
        }
        commCard = null;
        commCard = CardManager.instance.GetLessValueCardInRangeMove(4, 5);
        if (commCard != null)
        {
            if(commCard.properties.value<0)
            {
                tempValue += -commCard.properties.value * 2;
            }
        }
        // Strict > leaves an earlier card in place when scores tie.
        if (tempValue > AIPlayerNew.instance.bestFactionValue)
        {

            AIPlayerNew.instance.bestFactionCard = this;


            AIPlayerNew.instance.bestFactionValue = tempValue;
        }

    }
}
