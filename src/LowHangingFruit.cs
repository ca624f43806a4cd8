/*
 * First kills the lowest-value unprotected card in board list 5. Then, if the afterlife holds any
 * cards, it revives one chosen at random, passing 2 with the revive request.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LowHangingFruit : FactionCard
{
    int actionsLeft = 2;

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
        else if (actionsLeft >= 2)
        {
            actionsLeft--;

            if (CardManager.instance.cardsOnBoard[5].Count > 0)
            {
                // Starting at 20 means only cards valued below 20 can be picked, and ties keep the
                // card found first. For example, values 3, -1 and 3 pick the -1 card.
                int minProperties = 20;
                string cardToRemove = string.Empty;

                foreach (GameObject card in CardManager.instance.cardsOnBoard[5])
                {
                    CommunityCard communityCard = card.GetComponent<CommunityCard>();
                    if (!communityCard.statusManager.allyProtected && communityCard.properties.value < minProperties)
                    {
                        minProperties = communityCard.properties.value;
                        cardToRemove = communityCard.cardID;
                    }
                }

                // An empty ID means no card qualified, and then no kill is queued.
                if (!string.IsNullOrEmpty(cardToRemove)) actions.Add(new CardKillRequest(cardToRemove));
            }
        }
        else if (actionsLeft == 1)
        {
            actionsLeft--;


            if (CardManager.instance.afterlifeCards.Count > 0)
            {

                // The int overload of Random.Range excludes its maximum, so the index falls
                // between 0 and Count - 1.
                int randomIndex = Random.Range(0, CardManager.instance.afterlifeCards.Count);
                CommunityCard randomCommCard = CardManager.instance.afterlifeCards[randomIndex].GetComponent<CommunityCard>();
                actions.Add(new CardReviveRequest(randomCommCard, 2));

            }

        }
        else
        {
            FinishAllCardActions();
        }

    }

}
