/*
 * Issues three draw requests one after another, and each waits until the previous action has left
 * the queue.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaxShelling : FactionCard
{
    int cardsLeft = 3;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            // Clears any leftover highlight and selection before the first draw.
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
                if (cardsLeft > 0)
                {
                    cardsLeft--;
                    int num = 3;

                    // The top deck card is read again before each request and sets the first
                    // argument: 2 for recruits, 1 for loyalists, 0 for allies and 3 for any other
                    // starting position. Example: a loyalists card on top gives
                    // CommDrawRequestAction(1, ...).
                    CommunityCard commCard = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
                    if (commCard.properties.startingPosition == StartingPosition.recruits)
                    {
                        num = 2;
                    }
                    else if (commCard.properties.startingPosition == StartingPosition.loyalists)
                    {
                        num = 1;
                    }
                    else if (commCard.properties.startingPosition == StartingPosition.allies)
                    {
                        num = 0;
                    }

                    actions.Add(new CommDrawRequestAction(num, "null"));
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }
}
