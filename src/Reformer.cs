/*
 * Lets the player reset the value of one community card in rows 1–5 that a non-lasting-effect card
 * has changed. The first idle tick builds the candidates and queues a CommSelectAction. The
 * selection is stored when it appears, and the next idle tick queues a CommValueChangeRequest back
 * to the card's starting value before finishing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Reformer : FactionCard
{
    private int actionsLeft = 2;
    private CommunityCard selectedCard;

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
                // The selection is consumed before the front action runs and is then cleared, so
                // it is stored only once.
                if(actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                    ((CommSelectAction)actions[0]).FinishSelection();
                    selectedCard = (CommunityCard)CardManager.instance.selectedCard;
                    CardManager.instance.selectedCard = null;
                }
                if(actions.Count > 0)
                {
                    actions[0].CustomUpdate();
                }
                return;
            }
            if(actionsLeft == 2)
            {
                actionsLeft--;
                List<CommunityCard> possibleToChange = new List<CommunityCard>();
                for(int i = 1; i < 6; i++)
                {
                    foreach(GameObject card in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard cc = card.GetComponent<CommunityCard>();
                        if(!cc.statusManager.allyProtected)
                        {
                            bool changedByCard = false;
                            foreach(CommCardStatus status in cc.statusManager.statusList)
                            {
                                // A card qualifies when some status derives from ValueChangeStatus
                                // with a father card that is not a lasting effect card, and its
                                // value without lasting effects differs from its starting value.
                                // Example: starting value 5 and value without lasting effects 8
                                // makes it eligible; at 5 it is not, whatever statuses it holds.
                                if(status.GetType().IsSubclassOf(typeof(ValueChangeStatus)) && !status.fatherCard.GetType().IsSubclassOf(typeof(LastingEffectCard)) && cc.statusManager.GetNoLECValue() != cc.properties.startingValue)
                                {
                                    changedByCard = true;
                                }
                            }
                            if(changedByCard)
                            {
                                possibleToChange.Add(cc);
                            }
                        }
                    }
                }
                // With no candidates nothing is queued, selectedCard stays null, and the reset
                // step queues nothing.
                if(possibleToChange.Count > 0)
                {
                    actions.Add(new CommSelectAction(possibleToChange, "RESET VALUE", false));
                }
            }
            else if(actionsLeft == 1)
            {
                actionsLeft--;
                if (selectedCard != null) 
                {
                   actions.Add(new CommValueChangeRequest(selectedCard, this, selectedCard.properties.startingValue));
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
