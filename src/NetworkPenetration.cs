/*
 * Runs this faction card's effect as a small step machine driven by repeated CustomUpdate calls.
 * The first call clears card highlights and the current selection. Each later call advances the
 * head of the actions queue, or, once the queue is empty, queues the next step chosen by
 * actionsLeft. Step one offers a drag to unprotected, unfrozen cards in rows 2 and 4. Step two
 * revives a random afterlife card, and then the card finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class NetworkPenetration : FactionCard
{
    /// <summary>
    /// Counts down 2 → 1 → 0, and each value queues at most one step, so the effect runs two steps
    /// before FinishAllCardActions.
    /// </summary>
    private int actionsLeft = 2;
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
                //CUSTOM METHOD------------------------------------------------
                if (actionsLeft == 2)
                {
                    actionsLeft--;
                    List<CommunityCard> temp = new List<CommunityCard>();
                    // The loop covers indices 2 to 4, but the i!=3 test below skips index 3, so
                    // only rows 2 and 4 supply candidates.
                    for (int i = 2; i < 5; i++)
                    {
                        foreach (GameObject objetoActual in CardManager.instance.cardsOnBoard[i])
                        {
                            var tempCard = objetoActual.GetComponent<CommunityCard>();
                            if (!tempCard.statusManager.allyProtected && !tempCard.statusManager.frozen && i!=3)
                            {
                                temp.Add(objetoActual.GetComponent<CommunityCard>());
                            }
                        }
                    }
                    // If no card qualifies, nothing is queued and the next call goes straight on
                    // to the revive step.
                    if (temp.Count > 0)
                    {
                        int[] movements = {3};
                        var commConseq= new CommDragConsequence(temp, movements);
                        actions.Add(commConseq);
                    }
                }
                else if (actionsLeft == 1)
                {
                    actionsLeft--;
                    if (CardManager.instance.afterlifeCards.Count > 0)
                    {
                        // The integer overload of Random.Range excludes its upper bound, so the
                        // index stays within 0..Count-1.
                        int randomCard = Random.Range(0, CardManager.instance.afterlifeCards.Count);
                        CommunityCard temp = CardManager.instance.afterlifeCards[randomCard].GetComponent<CommunityCard>();
                        actions.Add(new CardReviveRequest(temp, 2));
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
