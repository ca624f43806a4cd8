using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Two kill-and-revive swaps. Each swaps a board card with a random afterlife card, never the first
/// killed card.
/// </summary>
public class Pseudocide : FactionCard
{
    private int swapsLeft = 2;
    private CommunityCard killedCard1;
    private CommunityCard killedCard2;
    private bool swappedOpponent;
    private List<CommunityCard> revivedCards;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            revivedCards = new List<CommunityCard>();
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CommunityCard realCard = (CommunityCard)CardManager.instance.selectedCard;
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                actions.Remove(actions[0]);
                // ! Si está en las columnas defensivas del oponente
                int auxiliar = CardManager.instance.FindCurrentPosition(realCard);
                // Positions 4 to 6 are the opponent's. Hitting one limits the next choice to rows
                // 1 to 3.
                if (auxiliar > 3 && auxiliar < 7)
                    swappedOpponent = true;
                // ! Para ver si ya es la primera carta matada o la segunda
                if (killedCard1 == null)
                {
                    killedCard1 = realCard;
                }
                else
                {
                    killedCard2 = realCard;
                }
                // ! Le pedimos a las cartas afterlife una random (PIDIENDO QUE NO SEA LA PRIMERA QUE MATAMOS  !!!)
                CommunityCard cardToRevive = null;
                // ! Si los cálculos dan que coinciden la usamos y buscamos una nueva
                while (cardToRevive == null || cardToRevive == killedCard1)
                {
                    // Re-rolls until the pick differs from killedCard1. Random.Range with ints
                    // excludes the upper bound, so the index stays in range.
                    int auxiliar2 = Random.Range(0, CardManager.instance.afterlifeCards.Count);
                    cardToRevive = CardManager.instance.afterlifeCards[auxiliar2].GetComponent<CommunityCard>();
                }
                // Revived cards are not offered for the next kill.
                revivedCards.Add(cardToRevive);
                // ! Llamamos la request de hacer Swap con la Afterlife
                actions.Add(new SwapWithAfterlifeRequest(realCard, cardToRevive));
                CardManager.instance.selectedCard = null;
            }
            // The swap request just added keeps actions non-empty for this call.
            actions[0].CustomUpdate();
        }
        // ! Llamamos dos veces, una por cada carta a destruir
        else if (swapsLeft > 0)
        {
            swapsLeft--;
            List<CommunityCard> listToPass = new List<CommunityCard>();
            // ! Si matamos una del oponente, revisamos solo sus columnas, si no, solo subimos la del lado.
            int cardsToCheck = 6;
            // cardsToCheck is an exclusive bound: 6 covers rows 1 to 5, and 4 covers rows 1 to 3.
            if (swappedOpponent) { cardsToCheck = 4; }
            for (int i = 1; i < cardsToCheck; i++)
            {
                foreach (GameObject go in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard card = go.GetComponent<CommunityCard>();
                    if (!card.statusManager.allyProtected && !revivedCards.Contains(card))
                    {
                        listToPass.Add(card);
                    }
                }
            }
            if (listToPass.Count > 0 && CardManager.instance.afterlifeCards.Count > 0)
            {
                // ! Esta comprobación es porque si solo hay 1 no hay que agregarla a la lista ni nada y devolvería, resultado de repetir la misma carta
                if (swapsLeft == 1 || CardManager.instance.afterlifeCards.Count > 1)
                {
                    // The second swap needs more than one afterlife card, so the re-roll has a
                    // card other than killedCard1 to land on.
                    actions.Add(new CommSelectAction(listToPass, "SWAP", false));
                }
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
