/*
 * On its first call, it offers a single drag whose only target is position 0. The drag covers
 * every community card on positions 1 to 5 that has the configured colour and is neither
 * ally-protected nor frozen. Later calls run that drag until it leaves the queue. The card then
 * clears highlights, removes itself from FactionManager's pending list and sets GameManager's
 * timeCounter to -1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoveToAllies : FactionCard
{
    [Header("Move To Allies Card")]
    public CardColors color;

    /// <summary>
    /// Filled once on the first call, and the board is not read again while the drag runs.
    /// </summary>
    List<CommunityCard> possibleMoves;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;

            possibleMoves = new List<CommunityCard>();

            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard commCard = card.GetComponent<CommunityCard>();
                    
                    if (commCard.properties.cardColor == color)
                    {
                        if (!commCard.statusManager.allyProtected)
                        {
                            if (!commCard.statusManager.frozen)
                            {
                                possibleMoves.Add(commCard);
                            }
                        }
                    }
                }
            }

            int[] possiblePositions = new int[1] { 0 };
            actions.Add(new CommDragConsequence(possibleMoves, possiblePositions, false));
        }
        else
        {
            if (actions.Count == 0)
            {
                CardManager.instance.DisableAllCardParticles();
                FactionManager.instance.pendingFactionCards.Remove(this);
                GameManager.instance.timeCounter = -1;
            }
            else
            {
                actions[0].CustomUpdate();
            }
        }
    }
}
