/*
 * Runs a fixed 12-step script, queuing one action on each idle call and ticking the queued action
 * on every other call. The counter's remainder modulo 3 chooses the step, so draw, negate and drag
 * repeat four times in that order. For example, 12 gives a draw, 11 the negation and 10 the drag,
 * and then 9 starts the next round.
 */
using UnityEngine;

// Repeat the following chain of effects four times:
//  1) Draw a card.
//  2) Your leader's value becomes negative.
//  3) Drag your leader to position 1 or 5.

public class Reversi : FactionCard
{
    /// <summary>
    /// Counts down from 12, which is 4 rounds of 3 steps; at 0 the next idle call finishes the
    /// card.
    /// </summary>
    private int actionsLeft = 12;

    public Reversi() { }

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

            if (actionsLeft > 0)
            {
                if (actionsLeft % 3 == 0)
                {
                    actions.Add(new CommDrawRequestAction(true, true));
                }
                else if (actionsLeft % 3 == 2)
                {
                    CommunityCard leader = CardManager.instance.plateauCards[0].GetComponent<CommunityCard>();
                    // The leader is read again from plateauCards[0] each round, and the requested
                    // value is the negation of its value at queue time: 7 gives -7, and -7 gives
                    // 7.
                    actions.Add(new CommValueChangeRequest(leader, this, -leader.properties.value));
                }
                else if (actionsLeft % 3 == 1)
                {
                    CommunityCard leader = CardManager.instance.plateauCards[0].GetComponent<CommunityCard>();
                    System.Collections.Generic.List<CommunityCard> selCards = new System.Collections.Generic.List<CommunityCard>();
                    selCards.Add(leader);

                    // Only positions 1 and 5 are passed to the drag for the leader.
                    int[] positions = new int[2];
                    positions[0] = 1;
                    positions[1] = 5;

                    actions.Add(new CommDragConsequence(selCards, positions));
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
