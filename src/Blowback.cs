/*
 * Faction card with three steps counted down by actionsLeft: a kill selection over unprotected
 * cards in row 4, a revive of the lowest-value card in afterlifeCards, and a drag consequence for
 * the first plateau card. When the player picks a card while a selection heads the queue, the
 * selection is finished and a kill request is appended behind it.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class Blowback : FactionCard
{
    private int actionsLeft = 3;
    
    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;
        }

        else if(actions.Count > 0)
        {
            if(actions[0].GetType() == typeof(CommSelectAction)  && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();

                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                CardManager.instance.selectedCard = null;
            }
            
            actions[0].CustomUpdate();
        }
        
        else if(actionsLeft >= 3)
        {
            actionsLeft --;
            
            List<CommunityCard> cards = new List<CommunityCard>();

                foreach (GameObject item in CardManager.instance.cardsOnBoard[4])
                {
                    CommunityCard cc = item.GetComponent<CommunityCard>();
                    if(!cc.statusManager.allyProtected)
                    {
                        cards.Add(cc);
                    }
                }

            if(cards.Count > 0)
                actions.Add(new CommSelectAction(cards , "KILL", false));
        }
        
        else if(actionsLeft == 2)
        {
            actionsLeft --;

            if(CardManager.instance.afterlifeCards.Count > 0)
            {
                // Starts at 100 and compares with a strict less-than, so the first card with the
                // lowest value wins; example: values 5, 3, 3 give the first 3. highestValueCard
                // thus holds the lowest value.
                int bestValue = 100;
                CommunityCard highestValueCard = CardManager.instance.afterlifeCards[0].GetComponent<CommunityCard>();
                
                for (int i = 0; i < CardManager.instance.afterlifeCards.Count; i++)
                {
                    CommunityCard comm = CardManager.instance.afterlifeCards[i].GetComponent<CommunityCard>();
                    if(comm.properties.value < bestValue)
                    {
                        highestValueCard = comm;
                        bestValue = comm.properties.value;
                    }
                }

                actions.Add(new CardReviveRequest(highestValueCard, 7));
            }

            else
            {
                // With an empty afterlife this second decrement also skips the drag step, so the
                // next idle frame finishes the card.
                actionsLeft --;
            }
        }

        else if(actionsLeft == 1)
        {
            actionsLeft --;

            // Takes plateauCards[0]; the array {2,4} is passed as the drag's number list.
            CommunityCard cc = CardManager.instance.plateauCards[0].GetComponent<CommunityCard>();
            List<CommunityCard> auxList = new List<CommunityCard>();
            auxList.Add(cc);

            int[] cardNumbers = {2,4};
            actions.Add(new CommDragConsequence(auxList , cardNumbers, false));
        }

        else
        {
            FinishAllCardActions();
        }
    }
}
