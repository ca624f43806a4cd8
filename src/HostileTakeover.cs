/*
 * Picks two cards, lowers the second by the first's value, then drags the second to position 6,
 * driven by a countdown of four steps with one step per idle pass. Step 4 offers unprotected cards
 * on positions 1 to 5 worth at most 15. Step 3 offers unprotected cards on positions 4 and 5 other
 * than the first pick. Step 2 queues the value change, and step 1 queues the drag only when the
 * second card is neither protected nor frozen at that moment.
 */
using System.Collections.Generic;

public class HostileTakeover : FactionCard
{
    private CommunityCard oppCard, firstCard;

    private int stuffLeft = 4;

    public HostileTakeover() { }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                CommunityCard card = CardManager.instance.selectedCard;

                // The slot is chosen by whether firstCard is null. If step 4 had no candidates,
                // the step 3 pick lands in firstCard and oppCard stays null, so steps 2 and 1
                // queue nothing.
                if (firstCard == null)
                {
                    firstCard = card;
                }
                else
                {
                    oppCard = card;
                }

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
            if (stuffLeft > 0)
            {
                switch (stuffLeft)
                {
                    case 4:
                        List <CommunityCard> posCards = new List<CommunityCard>();
                        for (int pos = 1; pos < 6; pos++)
                        {
                            foreach (var gameObjCard in CardManager.instance.cardsOnBoard[pos])
                            {
                                CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();
                                // The cap of 15 applies only to the first pick.
                                if (!ccard.statusManager.allyProtected && ccard.properties.value <= 15)
                                {
                                    posCards.Add(ccard);
                                }
                            }
                        }
                        if (posCards.Count > 0)
                        {
                            actions.Add(new CommSelectAction(posCards, "CHOOSE VALUE" , false));
                        }
                        break;
                    case 3:
                        posCards = new List<CommunityCard>();
                        for (int pos = 4; pos < 6; pos++)
                        {
                            foreach (var gameObjCard in CardManager.instance.cardsOnBoard[pos])
                            {
                                CommunityCard ccard = gameObjCard.GetComponent<CommunityCard>();
                                if (!ccard.statusManager.allyProtected && firstCard != ccard)
                                {
                                    posCards.Add(ccard);
                                }
                            }
                        }
                        if (posCards.Count > 0)
                        {
                            actions.Add(new CommSelectAction(posCards, "REDUCE VALUE", false));
                        }
                        break;
                    case 2:
                        if (oppCard != null && firstCard != null)
                        {
                            // Negating the absolute value gives a reduction whatever the sign: a
                            // first card worth 7 or -7 both pass -7.
                            int valToTransfer = -UnityEngine.Mathf.Abs(firstCard.properties.value);
                            actions.Add(new CommValueAddRequest(oppCard, this, valToTransfer));
                        }
                        break;
                    case 1:
                        // Protection and freeze are checked at drag time, on the card's state
                        // after the value change step.
                        if (oppCard != null && !oppCard.statusManager.allyProtected && !oppCard.statusManager.frozen)
                        {
                            List<CommunityCard> allyCards = new List<CommunityCard>();
                            allyCards.Add(oppCard);
                            int[] positions = new int[] { 6 };
                            actions.Add(new CommDragConsequence(allyCards, positions, false));
                        }
                        break;
                }
                // The counter drops after every case, even when the case queued nothing, so the
                // fifth idle pass reaches FinishAllCardActions.
                stuffLeft--;
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
