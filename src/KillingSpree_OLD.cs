/*
 * Runs three frame-driven rounds. Each round queues a draw request and, when the head action is a
 * CommDrawAction, reads the drawn card's colour. The draw is then swapped for a selection over
 * board cards of that colour, and the selection is swapped for a kill request once the player
 * picks. alreadySelectedCard, inProcess and cardsToDraw together decide which branch runs. The
 * card removes itself from FactionManager's pending list once cardsToDraw is 0 and no action
 * remains.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class KillingSpree_OLD : FactionCard
{
    [HideInInspector]
    public List<GameObject> cardsToKill;
    [HideInInspector]
    public CardColors colorToKill;
    [HideInInspector]
    public List<CommunityCard> possiblePicks;

    bool alreadySelectedCard;
    int cardsToDraw = 3;
    int counter = 75;

    public override void CustomUpdate()
    {
        // This flag lets the final block tick the head action only if the draw branch has not
        // already ticked it this frame.
        bool updatedThisFrame = false;
        // A new round starts only when no action is pending and inProcess has been reset by the
        // end of the previous round.
        if (cardsToDraw > 0 && actions.Count == 0)
        {
            if (!inProcess)
            {
                CardManager.instance.selectedCard = null;
                CardManager.instance.DisableAllCardParticles();
                inProcess = true;
                actions.Add(new CommDrawRequestAction(3, "null"));
                
                counter = actions[0].processTicks;
                cardsToDraw--;
            }
        }
        else if (actions.Count > 0)
        {
                if (actions[0].GetType() == typeof(CommDrawAction))
                {
                    // The colour is captured once per draw. alreadySelectedCard then blocks both a
                    // later overwrite and the pick branch below, until the selection replaces the
                    // draw.
                    if (actions.Count > 0 && ((CommDrawAction)actions[0]).cardDraw != null && !alreadySelectedCard)
                    {
                        colorToKill = ((CommDrawAction)actions[0]).cardDraw.properties.cardColor;
                        alreadySelectedCard = true;
                    }

                    counter--;
                    // The swap waits on FactionManager's counter, not on this card's own counter
                    // field.
                    if (FactionManager.instance.counter <= 2)
                    {
                        // The selection is added behind the draw and the draw is removed, which
                        // makes the selection the head action.
                        actions.Add(new CommSelectAction(CardManager.instance.GetCardsFromColor(colorToKill, ((CommDrawRequestAction)actions[0]).cardDraw), "KILL"));
                        actions.Remove(actions[0]);
                        alreadySelectedCard = false;
                    }
                    if (actions.Count > 0)
                    {
                        actions[0].CustomUpdate();
                        updatedThisFrame = true;
                    }

                }

                // A selection with nothing to pick ends the round without a kill. If it was the
                // last round, the card also leaves the pending list right away.
                if (actions[0].GetType() == typeof(CommSelectAction) && ((CommSelectAction)actions[0]).possiblePicks.Count == 0)
                {

                    UIManager.instance.selectingCardBackground = false;
                    //everything to normal size when finish selecting one option.
                    foreach (CommunityCard card in ((CommSelectAction)actions[0]).possiblePicks)
                    {
                        if (card != CardManager.instance.selectedCard)
                        {
                            card.possibleSelect = false;
                            card.DisplSize = CommunityCard.DisplaySize.normal;
                            Debug.Log("achicando");
                        }
                    }

                    actions.Remove(actions[0]);
                    CardManager.instance.selectedCard = null;
                    inProcess = false;
                    if (cardsToDraw == 0) {
                        CardManager.instance.DisableAllCardParticles();
                        CardManager.instance.cardButtonOn = false;
                        FactionManager.instance.pendingFactionCards.Remove(this);
                    }
                }


                // On a pick, the kill request is appended and the selection removed, so the kill
                // becomes the head action. Resetting inProcess lets the next round start once the
                // kill leaves the list.
                if (CardManager.instance.selectedCard != null && !alreadySelectedCard)
                {
                    UIManager.instance.selectingCardBackground = true;

                    CardManager.instance.cardButtonOn = false;

                    actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));

                    actions.Remove(actions[0]);

                    CardManager.instance.selectedCard = null;
                    inProcess = false;
                }



        }

        if (actions.Count > 0 && !updatedThisFrame)
        {
            actions[0].CustomUpdate();
        }

        // Leaving the pending list needs all three draws spent and the action list empty.
        if (cardsToDraw == 0 && actions.Count == 0)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.cardButtonOn = false;
            FactionManager.instance.pendingFactionCards.Remove(this);
        }


    }
}
