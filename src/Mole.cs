/*
 * Lets the player pick a community card that sits on positions 1 to 5, has a value from 1 to 10
 * and is not ally-protected. It then issues a value change whose argument is minus that card's
 * value. Only one action is queued at a time, and each step is used up once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//USA PROPERTIES PARA COLOCAR NEGATIVO

public class Mole : FactionCard
{
    /// <summary>
    /// This is set when the player's pick arrives and stays null if no card qualified, which skips
    /// the value change.
    /// </summary>
    CommunityCard selectedCard;

    int actionsLeft = 2;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;

            inProcess = true;
        }
        else
        {
            if (actions.Count > 0)
            {
                if (actions[0].GetType() == typeof(CommSelectAction))
                {
                    // The code waits for the player's pick, and the shared selection is cleared
                    // after copying so it is not read twice.
                    if (CardManager.instance.selectedCard != null)
                    {
                        CardManager.instance.DisableAllCardParticles();
                        CardManager.instance.cardButtonOn = false;
                        ((CommSelectAction)actions[0]).FinishSelection();
                        selectedCard = (CommunityCard)CardManager.instance.selectedCard;
                        CardManager.instance.selectedCard = null;
                    }
                }

                if (actions.Count > 0)
                {
                    actions[0].CustomUpdate();
                }
            }
            else
            {
                CardManager.instance.DisableAllCardParticles();

                if (actionsLeft >= 2)
                {
                    actionsLeft--;

                    List<CommunityCard> possibleCards = new List<CommunityCard>();

                    for (int i = 1; i < 6; i++)
                    {
                        foreach (GameObject card in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard commCard = card.GetComponent<CommunityCard>();

                            if (!commCard.statusManager.allyProtected)
                            {
                                // Zero and negative values are left out, as are values above 10.
                                if (commCard.properties.value <= 10 && commCard.properties.value > 0)
                                {
                                    possibleCards.Add(commCard);
                                }
                            }
                        }
                    }

                    // If nothing qualifies, no action is queued, so the next call moves straight
                    // to the value-change step with no card.
                    if (possibleCards.Count > 0)
                    {
                        actions.Add(new CommSelectAction(possibleCards, "MAKE NEGATIVE", false));
                    }
                }
                else if (actionsLeft == 1)
                {
                    actionsLeft--;

                    if (selectedCard != null)
                    {
                        // Example: a card of value 7 gives a change argument of -7.
                        actions.Add(new CommValueChangeRequest(selectedCard, this, -selectedCard.properties.value));
                    }
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }
}
