/*
 * A three-stage script counted down by stuffLeft, each stage queuing at most one action when the
 * queue is empty. Stage 3 revives a random afterlife card and remembers it, or sets doNothing if
 * the pile is empty. Stage 2 queues a drag of that card. Stage 1 checks where the card ended up
 * and, at position 3, revives a second random card. Once doNothing is set, the two later stages
 * queue nothing.
 */
using UnityEngine;

// At random, bring back a card from the Afterlife Pile.
// Drag it to position 0 or 3.
// If it ended up at position 3, bring back another card at random.
public class SafeHouse : FactionCard
{
    /// <summary>
    /// Holds the first revived card for the drag and the position check, then is overwritten with
    /// the second revived card.
    /// </summary>
    private CommunityCard revivedCard;
    private bool doNothing;

    private int stuffLeft = 3;

    public SafeHouse() { }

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
            actions[0].CustomUpdate();
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();

            if (stuffLeft == 3)
            {
                stuffLeft--;
                if (CardManager.instance.afterlifeCards.Count > 0)
                {
                    int pick = Random.Range(0, CardManager.instance.afterlifeCards.Count);
                    revivedCard = CardManager.instance.afterlifeCards[pick].GetComponent<CommunityCard>();

                    actions.Add(new CardReviveRequest(revivedCard, 7));
                }
                else
                {
                    doNothing = true;
                }
            }
            else if (stuffLeft == 2)
            {
                stuffLeft--;
                if (!doNothing)
                {
                    System.Collections.Generic.List<CommunityCard> selCards = new System.Collections.Generic.List<CommunityCard>();
                    selCards.Add(revivedCard);

                    int[] positions = new int[2];
                    positions[0] = 0;
                    positions[1] = 3;
                    // A new int[1] holds a single 0, so when the pile is empty after the first
                    // revive, only position 0 is passed to the drag.
                    if (CardManager.instance.afterlifeCards.Count == 0)
                    {
                        positions = new int[1];
                    }

                    actions.Add(new CommDragConsequence(selCards, positions));
                }
            }
            else if (stuffLeft == 1)
            {
                stuffLeft--;
                // Stage 1 only runs once the queue is empty, so the position is read after the
                // drag has finished.
                if (!doNothing && CardManager.instance.FindCurrentPosition(revivedCard) == 3)
                {
                    int pick = Random.Range(0, CardManager.instance.afterlifeCards.Count);
                    revivedCard = CardManager.instance.afterlifeCards[pick].GetComponent<CommunityCard>();

                    actions.Add(new CardReviveRequest(revivedCard, 0));
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
