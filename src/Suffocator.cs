/*
 * Runs an eight-step sequence as a round effect. It draws the top deck card, revives a random card
 * from afterlifeCards, and offers both for rows 1 or 5. It then changes the first placed card's
 * value according to its side and places the other card on the opposite side under the same value
 * rule. Finally it protects the card held in protecc and registers itself as a round effect.
 * OnOwnerStartTurn later strips the protection this card gave and queues the effect for removal.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using UnityEngine;

public class Suffocator : RoundEffectCard
{
    /// <summary>
    /// True when the first handled card sat above position 3. That sends the remaining card to row
    /// 1 and makes it the protected one.
    /// </summary>
    bool movedToOpp;
    List<CommunityCard> drawnCards;
    /// <summary>
    /// Card that receives CommProtectRequest at step 2. If it is null, that step queues nothing.
    /// </summary>
    CommunityCard protecc;

    int stuffLeft = 8;
    /// <summary>
    /// Cleared when afterlifeCards is empty. That leaves a single card in drawnCards, so steps 4
    /// and 3 do nothing.
    /// </summary>
    bool revivedCard = true;

    public Suffocator() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            drawnCards = new List<CommunityCard>();
        }
        else if (actions.Count > 0)
        {
            if (actions.Count > 0) { actions[0].CustomUpdate(); }
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            if (stuffLeft > 0)
            {
                switch (stuffLeft)
                {
                    case 8:
                        // Recorded before the draw request runs, so this is the card currently on
                        // top of the deck.
                        drawnCards.Add(CardManager.instance.deckCards[0].GetComponent<CommunityCard>());
                        actions.Add(new CommDrawRequestAction(true, true, "null"));
                        break;
                    case 7:
                        if (CardManager.instance.afterlifeCards.Count > 0)
                        {
                            // The integer overload of Random.Range excludes its upper bound, so
                            // the index is valid for a non-empty list.
                            int index = UnityEngine.Random.Range(0, CardManager.instance.afterlifeCards.Count);
                            CommunityCard card = CardManager.instance.afterlifeCards[index].GetComponent<CommunityCard>();
                            drawnCards.Add(card);
                            actions.Add(new CardReviveRequest(card, 7));
                        }
                        else { revivedCard = false; }
                        break;
                    case 6:
                        int[] rows = new int[] { 1, 5 };
                        actions.Add(new CommDragConsequence(drawnCards, rows, false));
                        break;
                    case 5:
                        // Handles only the first card whose position is neither 7 nor 3. That card
                        // is then removed, so drawnCards[0] is the other card for steps 4 and 3.
                        for (int i = 0; i < drawnCards.Count; i++)
                        {
                            int pos = CardManager.instance.FindCurrentPosition(drawnCards[i]);
                            if (pos != 7)
                            {
                                if (pos < 3)
                                {
                                    // Below position 3 the value doubles: 4 becomes 8.
                                    actions.Add(new CommValueChangeRequest(drawnCards[i], this, 2 * drawnCards[i].properties.value));
                                    protecc = drawnCards[i];
                                    drawnCards.RemoveAt(i);
                                    movedToOpp = false;
                                    break;
                                }
                                else if (pos > 3)
                                {
                                    // Above position 3 the value is forced negative and doubled: 4
                                    // and -4 both become -8.
                                    actions.Add(new CommValueChangeRequest(drawnCards[i], this, 2 * -Mathf.Abs(drawnCards[i].properties.value)));
                                    drawnCards.RemoveAt(i);
                                    movedToOpp = true;
                                    break;
                                }
                            }
                        }
                        break;
                    case 4:
                        if (revivedCard)
                        {
                            // The remaining card goes to the side opposite the first one.
                            if (movedToOpp)
                            {
                                int[] newRows = new int[] { 1 };
                                actions.Add(new CommDragConsequence(drawnCards, newRows, false));
                                protecc = drawnCards[0];
                            }
                            else
                            {
                                int[] newRows = new int[] { 5 };
                                actions.Add(new CommDragConsequence(drawnCards, newRows, false));
                            }
                        }
                        break;
                    case 3:
                        if (revivedCard)
                        {
                            int pos = CardManager.instance.FindCurrentPosition(drawnCards[0]);
                            if (pos < 3) { actions.Add(new CommValueChangeRequest(drawnCards[0], this, 2 * drawnCards[0].properties.value)); }
                            else if (pos > 3) { actions.Add(new CommValueChangeRequest(drawnCards[0], this, 2 * -Mathf.Abs(drawnCards[0].properties.value))); }
                        }
                        break;
                    case 2:
                        if (protecc != null) { actions.Add(new CommProtectRequest(protecc, this)); }
                        break;
                    case 1:
                        actions.Add(new AddRoundEffectRequest(this));
                        break;
                }
                stuffLeft--;
            }
            else { FinishAllCardActions(); }
        }
    }

    /// <summary>
    /// Collects the cards in board rows 1 to 5 that are not ally-protected.
    /// </summary>
    List<CommunityCard> GetPossibleCards()
    {
        List<CommunityCard> cards = new List<CommunityCard>();
        for (int i = 1; i < 6; i++)
        {
            foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
            {
                CommunityCard comm = card.GetComponent<CommunityCard>();
                if (!comm.statusManager.allyProtected) { cards.Add(comm); }
            }
        }
        return cards;
    }

    public override void OnOwnerStartTurn()
    {
        // Scans rows 0 to 6 and drops only the ProtectedStatus entries whose fatherCard is this
        // card.
        for (int j = 0; j < 7; j++)
        {
            foreach (GameObject card in CardManager.instance.cardsOnBoard[j])
            {
                CommunityCard comm = card.GetComponent<CommunityCard>();
                CommCardStatusManager statMan = card.GetComponent<CommCardStatusManager>();

                List<CommCardStatus> stats = new List<CommCardStatus>();
                foreach (CommCardStatus stat in statMan.statusList)
                {
                    if (stat.fatherCard == this && stat.GetType() == typeof(ProtectedStatus)) { stats.Add(stat); }
                }

                // Removed through a separate list, because removing from statusList while
                // enumerating it would throw.
                foreach (CommCardStatus stat in stats) { statMan.statusList.Remove(stat); }
            }
        }

        // Queued on removeList rather than removed directly from the round effect lists.
        if (RoundEffectManager.instance.roundEffects1.Contains(this)) { RoundEffectManager.instance.removeList.Add(this); }
        else if (RoundEffectManager.instance.roundEffects2.Contains(this)) { RoundEffectManager.instance.removeList.Add(this); }
    }
}
