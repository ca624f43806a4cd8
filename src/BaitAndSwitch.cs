/*
 * Faction card that draws two cards and, if the top deck card was gray when the effect began,
 * offers a drag on row 4 cards. CustomUpdate initialises on its first call, runs the head queued
 * action while any remain, and otherwise steps stuffLeft from 2 to 0: queue the draw, then the
 * conditional drag, then finish.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class BaitAndSwitch : FactionCard
{
    private CardColors drawnCardColor;

    private bool addFirstDraw = true;

    private int stuffLeft = 2;

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            inProcess = true;
            
            CardManager.instance.DisableAllCardParticles();

            CardManager.instance.selectedCard = null;

            // Read before the draw request is queued, so it is the colour of the card at deckCards
            // index 0 at the start of the effect.
            drawnCardColor = CardManager.instance.deckCards[0].GetComponent<CommunityCard>().properties.cardColor;
        }

        else if(actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }

        else if(stuffLeft == 2)
        {
            stuffLeft --;
            actions.Add(new CommDrawRequestAction(2, "null"));
        }

        else if(stuffLeft == 1)
        {
            stuffLeft --;
            // Only unprotected, unfrozen row 4 cards qualify; with none, or a non-gray colour,
            // nothing is queued and the next idle frame finishes the card.
            if(drawnCardColor == CardColors.gray)
            {
                List<CommunityCard> cards = new List<CommunityCard>();

                foreach (GameObject item in CardManager.instance.cardsOnBoard[4])
                {
                    CommunityCard cc = item.GetComponent<CommunityCard>();
                    if(!cc.statusManager.allyProtected && !cc.statusManager.frozen)
                    {
                        cards.Add(cc);
                    }
                }

                if(cards.Count > 0)
                {
                    int[] cardNumbers = {2};
                    actions.Add(new CommDragConsequence(cards , cardNumbers, false));
                }
            }
        }

        else
        {
            FinishAllCardActions();
        }
    }
}
