/*
 * Revives a random afterlife card with argument 2 and remembers its color. It then makes two
 * attempts to let the player pick an unprotected row-4 card of that color, turning each pick into
 * a kill request. An empty afterlife sets actionsLeft to 0 and the card ends without a kill step.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinalJudgement : FactionCard
{
    private int actionsLeft = 3;
    private CardColors colorRevived;
    public FinalJudgement()
    {

    }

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
            // On a pick, the select action is finished and a kill request is appended behind it.
            // The kill therefore runs after the select action has left the front of the queue.
            if (actions[0].GetType() == typeof(CommSelectAction) &&
                CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                CommSelectAction action = (CommSelectAction)actions[0];
                action.FinishSelection();
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                CardManager.instance.selectedCard = null;
            }
            actions[0].CustomUpdate();
        }
        else if (actionsLeft >= 3)
        {
            // Runs only once (3 → 2), because actionsLeft never rises again.
            actionsLeft--;
            if (CardManager.instance.afterlifeCards.Count > 0)
            {
                int randomAfterlife = Random.Range(0, CardManager.instance.afterlifeCards.Count);
                CommunityCard card = CardManager.instance.afterlifeCards[randomAfterlife].GetComponent<CommunityCard>();
                colorRevived = card.properties.cardColor;
                actions.Add(new CardReviveRequest(card, 2));
            }
            else
            {
                // Zero sends the next update straight to FinishAllCardActions.
                actionsLeft = 0;
            }
        }
        else if (actionsLeft > 0)
        {
            // Runs twice (2 → 1 → 0). If no row-4 card matches, the step passes without queueing
            // anything.
            actionsLeft--;
            List<CommunityCard> allyCards = new List<CommunityCard>();
            foreach (GameObject cardGO in CardManager.instance.cardsOnBoard[4])
            {
                CommunityCard card = cardGO.GetComponent<CommunityCard>();
                if(!card.statusManager.allyProtected && card.properties.cardColor == colorRevived)
                {
                    allyCards.Add(card);
                }
            }
            if (allyCards.Count > 0)
            {
                actions.Add(new CommSelectAction(allyCards, "KILL", false));
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
