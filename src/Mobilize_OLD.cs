/*
 * Draws one community card and, if that card is blue, two more. Each draw is removed from the
 * front of the queue when a countdown reaches set marks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mobilize_OLD : FactionCard
{
    bool firstCard = true;
    int timeCounter = 75;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            
            inProcess = true;

            actions.Add(new CommDrawRequestAction(1, "null"));
        }
        else
        {
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();

                // This runs only once, on the first call while the initial draw is the only
                // action. The two extra draws add 150 to the countdown.
                if (actions.Count == 1)
                {
                    if (firstCard)
                    {
                        firstCard = false;

                        CommDrawRequestAction commDraw = (CommDrawRequestAction)actions[0];

                        if (commDraw.cardDraw.properties.cardColor == CardColors.blue)
                        {
                            actions.Add(new CommDrawRequestAction(1, "null"));
                            actions.Add(new CommDrawRequestAction(1, "null"));

                            timeCounter += 150;
                        }
                    }
                }

                timeCounter -= 1;

                // The front action is removed each time the countdown reaches 150, 75 or 0, so
                // each draw gets 75 calls. Example: a blue card gives 75 + 150 = 225, and removals
                // follow calls 75, 150 and 225.
                if (timeCounter == 150 || timeCounter == 75 || timeCounter == 0)
                {
                    actions.Remove(actions[0]);
                }
            }
            else
            {
                FactionManager.instance.pendingFactionCards.Remove(this);
                GameManager.instance.timeCounter = -1;
            }
        }
    }
}
