/*
 * Revives two random afterlife cards with argument 7, then offers a drag of any plateau card to
 * row 0 or row 4. It then offers a second drag to row 4 if one of the noted cards sits at position
 * 0, and to row 0 otherwise. stuffLeft counts 4 to 0, one step per update with an empty queue, and
 * each step writes a Debug.Log trace.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class GiveAndTake : FactionCard
{
    private int stuffLeft = 4;
    private List<CommunityCard> cardsRevived;
    private string prevCardRevivedID = string.Empty;
    public GiveAndTake()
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
            actions[0].CustomUpdate();
        }
        else if (stuffLeft > 2)
        {
            // stuffLeft 4 and 3 land here, so there are up to two revives. With an empty afterlife
            // the step still uses up its count.
            stuffLeft--;
            Debug.Log("Resto habiendo mas de 2, stuffleft: " + stuffLeft);
            if (CardManager.instance.afterlifeCards.Count > 0)
            {
                CommunityCard card;
                // Rerolls the random index until the chosen card's GameObject is not in
                // plateauCards. This keeps the second revive from picking a card already on the
                // plateau.
                do
                {
                    int randomAfterlife = Random.Range(0, CardManager.instance.afterlifeCards.Count);
                    card = CardManager.instance.afterlifeCards[randomAfterlife].GetComponent<CommunityCard>();
                } while (CardManager.instance.plateauCards.Contains(card.gameObject));
                actions.Add(new CardReviveRequest(card, 7));
                prevCardRevivedID = card.cardID;
            }
        }
        else if (stuffLeft == 2)
        {
            stuffLeft--;
            Debug.Log("Resto habiendo 2, stuffleft: " + stuffLeft);
            Debug.Log("PlateauCards: " + CardManager.instance.plateauCards.Count);
            if (CardManager.instance.plateauCards.Count > 0)
            {
                Debug.Log("Hay plateaucards...");
                List<CommunityCard> possibleDrags = new List<CommunityCard>();
                // Notes every card on the plateau at this moment, not only the revived ones. Step
                // 1 uses this list to see where the first drag put them.
                cardsRevived = new List<CommunityCard>();
                foreach (GameObject cardPlateau in CardManager.instance.plateauCards)
                {
                    CommunityCard card = cardPlateau.GetComponent<CommunityCard>();
                    cardsRevived.Add(card);
                    possibleDrags.Add(card);
                }

                string log = "PossibleDrags: ";
                foreach (CommunityCard card in possibleDrags)
                {
                    log += card.properties.cardName + " // ";
                }
                Debug.Log(log);

                // The first drag may go to either row 0 or row 4.
                actions.Add(new CommDragConsequence(possibleDrags, new int[] { 0, 4 }, false));
                Debug.Log("Se agrego la 1ra commdragconsequence, stuffleft: " + stuffLeft);
            }
        }
        else if (stuffLeft == 1)
        {
            stuffLeft--;
            Debug.Log("Resto habiendo 1, stuffleft: " + stuffLeft);
            // If the plateau is empty at this step, no second drag is offered.
            if (CardManager.instance.plateauCards.Count > 0)
            {
                Debug.Log("Hay plateaucards...");
                List<CommunityCard> possibleDrags = new List<CommunityCard>();
                foreach (GameObject cardPlateau in CardManager.instance.plateauCards)
                {
                    CommunityCard card = cardPlateau.GetComponent<CommunityCard>();
                        possibleDrags.Add(card);
                }
                bool moveToAllies = false;
                foreach (CommunityCard card in cardsRevived)
                {
                    // Example: if the first drag put a noted card at position 0, moveToAllies is
                    // true and the second drag is limited to row 4.
                    if (CardManager.instance.FindCurrentPosition(card) == 0)
                    {
                        moveToAllies = true;
                    }
                }
                if (moveToAllies)
                {
                    Debug.Log("..y movio a aliados...");
                    actions.Add(new CommDragConsequence(possibleDrags, new int[] { 4 }, false));
                    Debug.Log("Se agrego la 2da commdragconsequence, stuffleft: " + stuffLeft);
                }
                else
                {
                    actions.Add(new CommDragConsequence(possibleDrags, new int[] { 0 }, false));
                    Debug.Log("Se agrego la 2da commdragconsequence, stuffleft: " + stuffLeft);
                }
            }
        }
        else if (stuffLeft <= 0)
        {
            // Reached once stuffLeft hits 0, after both drag steps have been used up.
            Debug.Log("Finalizando, stuffleft: " + stuffLeft);
            FinishAllCardActions();
        }
    }
}
