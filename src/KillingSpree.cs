/*
 * Takes the first three deck cards as colour references and gathers every unprotected card in
 * board lists 1 to 5 as kill candidates, both on the first frame. Draws and kills then alternate.
 * Each kill offers only candidates matching the next reference colour in order. A chosen victim is
 * removed from possibleKills so later kills cannot offer it again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class KillingSpree : FactionCard
{
    [HideInInspector]
    public List<CommunityCard> possibleKills;

    CommunityCard[] cardsDrawn;
    int nextCard = 0;
    int killsLeft = 3;
    int drawsLeft = 3;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;
            inProcess = true;
            // The three deck cards are read before any draw is queued, so deckCards must hold at
            // least three entries at that point.
            cardsDrawn = new CommunityCard[3];
            for (int x = 0; x < 3; x++)
            {
                cardsDrawn[x] = CardManager.instance.deckCards[x].GetComponent<CommunityCard>();
            }

            possibleKills = new List<CommunityCard>();

            for (int x = 1; x < 6; x++)
            {
                foreach (GameObject card in CardManager.instance.cardsOnBoard[x])
                {
                    CommunityCard communityCard = card.GetComponent<CommunityCard>();
                    if (!communityCard.statusManager.allyProtected)
                    {
                        possibleKills.Add(communityCard);
                    }
                }
            }
        }
        else if (actions.Count > 0)
        {
            if (actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();
                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                possibleKills.Remove(CardManager.instance.selectedCard);
                CardManager.instance.selectedCard = null;
            }
            actions[0].CustomUpdate();

        }
        else
        {
            CardManager.instance.DisableAllCardParticles();

            // With both counters starting at 3, this test gives draw, kill, draw, kill, draw,
            // kill. Trace of (draws, kills): (3,3) draw, then (2,3) kill, then (2,2) draw, then
            // (1,2) kill, then (1,1) draw, then (0,1) kill.
            if (drawsLeft > 0 && drawsLeft >= killsLeft)
            {
                drawsLeft -= 1;
                actions.Add(new CommDrawRequestAction(3, "null"));
            }
            else if (killsLeft > 0)
            {
                killsLeft -= 1;

                List<CommunityCard> possibleCards = new List<CommunityCard>();
                foreach(CommunityCard card in possibleKills)
                {
                    if (card.properties.cardColor == cardsDrawn[nextCard].properties.cardColor)
                    {
                        possibleCards.Add(card);
                    }
                }
                // nextCard moves on even when no candidate matches, so kill n always uses the
                // colour of cardsDrawn[n].
                nextCard++;

                // When no candidate has the reference colour, this kill is skipped but still
                // counted.
                if (possibleCards.Count > 0)
                {
                    CardManager.instance.selectedCard = null;
                    actions.Add(new CommSelectAction(possibleCards, "KILL"));
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }

    }

}
