/*
 * A round-effect card run as a seven-step script. It picks a card in rows 1–2, turns it brown and
 * protects it, repeats those three steps for rows 4–5, and finally registers itself as a round
 * effect. Picks are stored in selectedCards, slot 0 for the first round and slot 1 for the second,
 * and a null slot makes its colour and protect steps do nothing. When its owner's turn starts,
 * OnOwnerStartTurn strips every ProtectedStatus it created from the board and adds itself to the
 * round effect manager's remove list.
 */
using System.Collections.Generic;
using UnityEngine;

// Select a card in rows 1-2 and a card in rows 4-5. Each turns brown and is protected.
// The protection lasts until your next turn.

public class Salvation : RoundEffectCard
{
    /// <summary>
    /// Steps 7 and 4 pick, 6 and 3 recolour, 5 and 2 protect, and 1 registers the round effect; at
    /// 0 the card finishes.
    /// </summary>
    private int actionsLeft = 7;

    private CommunityCard[] selectedCards;

    public Salvation() { }

    public override void OnOwnerStartTurn()
    {
        // Scans rows 0 to 6 and takes only statuses whose fatherCard is this instance and whose
        // exact type is ProtectedStatus; statuses from other cards stay.
        for (int i = 0; i < 7; i++)
        {
            foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
            {
                CommunityCard comCard = card.GetComponent<CommunityCard>();
                CommCardStatusManager statusManager = card.GetComponent<CommCardStatusManager>();

                List<CommCardStatus> effectStatus = new List<CommCardStatus>();

                foreach (CommCardStatus status in statusManager.statusList)
                {
                    if (status.fatherCard == this && status.GetType() == typeof(ProtectedStatus))
                    {
                        effectStatus.Add(status);
                    }
                }

                // Matches are collected first and removed afterwards, because removing from a List
                // while a foreach enumerates it throws.
                foreach (CommCardStatus status in effectStatus)
                {
                    statusManager.statusList.Remove(status);
                }
            }
        }

        // Queued for removal when found in either round effect list; if it is in neither, nothing
        // is added.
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
            selectedCards = new CommunityCard[2];
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;

                CommSelectAction act = (CommSelectAction)actions[0];
                act.FinishSelection();

                int index = 0;
                // The counter is decremented right after the select is queued, so a pick arrives
                // while actionsLeft is 6 in the first round and 3 in the second; 4 or less
                // therefore means slot 1.
                if (actionsLeft <= 4)
                {
                    index = 1;
                }

                selectedCards[index] = (CommunityCard)CardManager.instance.selectedCard;

                CardManager.instance.selectedCard = null;
            }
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
                switch (actionsLeft)
                {
                    case 7:
                    case 4:
                        List<CommunityCard> possibleKills = new List<CommunityCard>();
                        int start = 1;
                        int end = 2;
                        if (actionsLeft == 4)
                        {
                            start = 4;
                            end = 5;
                        }

                        for (int i = start; i <= end; i++)
                        {
                            foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                            {
                                CommunityCard comCard = card.GetComponent<CommunityCard>();
                                if (!comCard.statusManager.allyProtected && comCard.properties.cardColor != CardColors.brown)
                                {
                                    possibleKills.Add(comCard);
                                }
                            }
                        }

                        // With no candidates no select is queued and the slot stays null, so that
                        // round's colour and protect steps are skipped.
                        if (possibleKills.Count > 0)
                        {
                            actions.Add(new CommSelectAction(possibleKills, "ALTER"));
                        }
                        break;
                    case 6:
                    case 3:
                        CommunityCard card2 = selectedCards[0];
                        if (actionsLeft == 3)
                        {
                            card2 = selectedCards[1];
                        }
                        if (card2 != null)
                        {
                            actions.Add(new ChangeColorRequest(CardColors.brown, card2, this));
                        }
                        break;
                    case 5:
                    case 2:
                        // card2 was declared in an earlier case section; all sections of a switch
                        // share one scope, so it is only reassigned here.
                        card2 = selectedCards[0];
                        if (actionsLeft == 2)
                        {
                            card2 = selectedCards[1];
                        }
                        if (card2 != null)
                        {
                            actions.Add(new CommProtectRequest(card2, this));
                        }
                        break;
                    case 1:
                        // Registration comes last, after both protect requests have been queued.
                        actions.Add(new AddRoundEffectRequest(this));
                        break;
                }
                actionsLeft--;
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
