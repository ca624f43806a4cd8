/*
 * Runs a seven-step round effect that lets the owner pick up to two cards from board rows 4 and 5,
 * turns each picked card black, protects it, and then registers this card as a round effect.
 * CustomUpdate is polled repeatedly. The first call resets selection state. Later calls either
 * forward to the front queued action or, when the queue is empty, enqueue the step matching
 * actionsLeft and count it down. Picks are stored in selectedCards, and actionsLeft decides which
 * slot each pick goes into. OnOwnerStartTurn undoes the protection this card granted and queues
 * the card for removal by RoundEffectManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class Counterpart : RoundEffectCard
{
    private int actionsLeft = 7;

    /// <summary>
    /// Strips, from every card in board rows 0 to 6, the ProtectedStatus entries whose fatherCard
    /// is this card; protections from other sources and other status types stay.
    /// </summary>
    public override void OnOwnerStartTurn()
    {
        for (int i = 0; i < 7; i++)
        {
            foreach (GameObject item in CardManager.instance.cardsOnBoard[i])
            {
                CommunityCard card = item.GetComponent<CommunityCard>();
                CommCardStatusManager p = item.GetComponent<CommCardStatusManager>();

                // Matches are gathered first and removed afterward, because removing from
                // statusList while the foreach walks it would throw InvalidOperationException.
                System.Collections.Generic.List<CommCardStatus> ListaRemover = new System.Collections.Generic.List<CommCardStatus>();
                foreach (CommCardStatus item2 in p.statusList)
                {
                    // The exact-type comparison does not match subclasses of ProtectedStatus.
                    if (item2.fatherCard == this && item2.GetType() == typeof(ProtectedStatus))
                    {
                        ListaRemover.Add(item2);
                        continue;
                    }
                }
                foreach (var item3 in ListaRemover)
                {
                    p.statusList.Remove(item3);
                }
            }
        }
        // The card is only queued in removeList here, and the same queue is used whichever of the
        // two lists holds it.
        if (RoundEffectManager.instance.roundEffects1.Contains(this))
        {
            RoundEffectManager.instance.removeList.Add(this);
        }
        else if (RoundEffectManager.instance.roundEffects2.Contains(this))
        {
            RoundEffectManager.instance.removeList.Add(this);
        }
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            // Two slots, one for each convert pass.
            selectedCards = new CommunityCard[2];
        }
        else if (actions.Count > 0)
        {
            if(actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                // actionsLeft has already been decremented when the pick arrives. The first select
                // is queued at 7 and answered at 6, so it lands in slot 0; the second is queued at
                // 4 and answered at 3, so it lands in slot 1.
                int toSave = 0;
                if(actionsLeft <= 4)
                {
                    toSave = 1;
                }
                selectedCards[toSave] = CardManager.instance.selectedCard;
                CardManager.instance.selectedCard = null;
            }
            // Rechecked because the branch above may have changed the queue.
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            if (actionsLeft > 0)
            {
                // Each empty-queue call handles one step: 7 select, 6 recolor and 5 protect for
                // the first pick, then 4, 3 and 2 for the second, and 1 registers the round
                // effect.
                switch(actionsLeft)
                {
                    case 7:
                    case 4:

                        List<CommunityCard> possibleChanges = new List<CommunityCard>();
                        for (int i = 4; i <= 5; i++)
                        {
                            foreach (GameObject item in CardManager.instance.cardsOnBoard[i])
                            {
                                CommunityCard card = item.GetComponent<CommunityCard>();
                                // Candidates exclude ally-protected cards and cards that are
                                // already black. With none, no select is queued, that slot stays
                                // null, and its recolor and protect steps are skipped.
                                if (card.statusManager.allyProtected == false && card.properties.cardColor != CardColors.black)
                                {
                                    possibleChanges.Add(card);
                                }
                            }
                        }
                        if (possibleChanges.Count > 0)
                        {
                            actions.Add(new CommSelectAction(possibleChanges, "CONVERT", false));
                        }
                        break;

                    case 6:
                    case 3:
                        CommunityCard card1 = selectedCards[0];
                        if (actionsLeft == 3)
                        {
                            card1 = selectedCards[1];
                        }
                        if (card1 != null)
                        {
                            actions.Add(new ChangeColorRequest(CardColors.black, card1, this));

                        }
                        break;

                    case 5:
                    case 2:
                        card1 = selectedCards[0];
                        if (actionsLeft == 2)
                        {
                           card1 = selectedCards[1];
                        }
                        if (card1 != null)
                        {
                            actions.Add(new CommProtectRequest(card1 , this));
                        }
                        break;
                    
                    case 1:
                        actions.Add(new AddRoundEffectRequest(this));
                        break;
                }
               
                actionsLeft -= 1;
                
            }
            else
            {
                // Reached once actionsLeft is 0, on the first empty-queue call after the round
                // effect request is done.
                FinishAllCardActions();
            }
        }
    }

    private CommunityCard[] selectedCards;
}
