/*
 * A faction card that draws three cards and then lets the player drag plateau cards, with the
 * allowed destinations depending on where the deck's top three cards ended up. On the first call
 * it snapshots deckCards 0 to 2, then queues three draw requests one at a time. After that, it
 * repeatedly checks the positions of those three cards to choose where a drag may go. Each call
 * runs at most one step, because pending actions are driven before anything else.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopulationSurge : FactionCard
{
    private int stuffLeft = 3;
    private List<CommunityCard> top3;
    private int plateauBeforeDrag = -1;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            // Needs at least three cards in deckCards; they are captured before any draw is
            // requested.
            top3 = new List<CommunityCard>();
            for (int i = 0; i < 3; i++)
            {
                top3.Add(CardManager.instance.deckCards[i].GetComponent<CommunityCard>());
            }
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        }
        else if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else if(stuffLeft > 0)
        {
            stuffLeft--;
            actions.Add(new CommDrawRequestAction(true, true, "null"));
        }
        else if(CardManager.instance.plateauCards.Count > 0 && CardManager.instance.plateauCards.Count != plateauBeforeDrag)
        {
            // plateauBeforeDrag blocks re-evaluation unless the plateau size has changed. Each
            // drag that takes a card off the plateau triggers another round of checks. A drag that
            // leaves the count unchanged, or an empty plateau, falls through to finishing.
            plateauBeforeDrag = CardManager.instance.plateauCards.Count;
            // Example: if the top three sit at positions 3, 5 and 1, there is one at 3 and one at
            // 1, so only position 3 is offered. At 3, 3 and 5 only position 1 is offered. With two
            // or more at 3 and any at 1, the card finishes.
            int recruits = 0;
            int allies = 0;
            foreach(CommunityCard card in top3)
            {
                int position = CardManager.instance.FindCurrentPosition(card);
                if (position == 3)
                {
                    recruits++;
                }
                else if (position == 1)
                {
                    allies++;
                }
            }
            List<CommunityCard> realCards = new List<CommunityCard>();
            foreach(GameObject go in CardManager.instance.plateauCards)
            {
                realCards.Add(go.GetComponent<CommunityCard>());
            }

            // ! Si entre todos son menos de dos recruits y menos de un ally, se pueden mover a ambos lados
            if (recruits < 2 && allies < 1)
            {
                int[] allowedStuff = new int[2] { 1, 3 };
                actions.Add(new CommDragConsequence(realCards, allowedStuff, false));
            }
            // ! Si de los tres entre ambos jugadores sacan menos de dos recruits, se pueden mover a recruits
            else if (recruits < 2)
            {
                int[] allowedStuff = new int[1] { 3 };
                actions.Add(new CommDragConsequence(realCards, allowedStuff, false));
            }
            // ! Si sacan un ally es damage, y moverlos al ally means protección
            else if (allies < 1)
            {
                int[] allowedStuff = new int[1] { 1 };
                actions.Add(new CommDragConsequence(realCards, allowedStuff, false));
            }
            else
            {
                FinishAllCardActions();
            }
        }
        else
        {
            FinishAllCardActions();
        }
    }
}
