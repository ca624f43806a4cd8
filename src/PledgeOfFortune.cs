/*
 * Adds points to unprotected cards in two rows and then finishes. Through AddPointsToListRequest,
 * row 2 gets 1 and then row 1 gets 2. Each step is queued only when the actions queue is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class PledgeofFortune : FactionCard
{
    /// <summary>
    /// At 2 the effect targets row 2, at 1 it targets row 1, and at 0 it finishes.
    /// </summary>
    private int stuffLeft = 2;
    public override void CustomUpdate()
    {
        if(!inProcess)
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
                // Clears card highlights every time the queue is empty, before choosing the next
                // step.
                CardManager.instance.DisableAllCardParticles();
                if (stuffLeft == 2)
                {
                    stuffLeft--;
                    List<CommunityCard> tempList = new List<CommunityCard>();
                    foreach (GameObject objetoActual in CardManager.instance.cardsOnBoard[2])
                    {
                        CommunityCard card = objetoActual.GetComponent<CommunityCard>();
                        if(!card.statusManager.allyProtected)
                        {
                            tempList.Add(card);
                        }
                    }
                    // With no unprotected card in the row, the step queues nothing and moves on.
                    if(tempList.Count>0)
                    {
                        actions.Add(new AddPointsToListRequest(tempList, 1, this));
                    }
                }
                else if (stuffLeft == 1)
                {
                    stuffLeft--;
                    List<CommunityCard> tempList = new List<CommunityCard>();
                    foreach (GameObject objetoActual in CardManager.instance.cardsOnBoard[1])
                    {
                        CommunityCard card = objetoActual.GetComponent<CommunityCard>();
                        if(!card.statusManager.allyProtected)
                        {
                            tempList.Add(card);
                        }
                    }
                    // The same empty check applies to row 1; the next call finishes either way.
                    if(tempList.Count>0)
                    {
                        actions.Add(new AddPointsToListRequest(tempList, 2, this));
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
