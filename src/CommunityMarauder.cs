using System.Collections.Generic;
using UnityEngine;

//Class used to implement the effect of the CommunityMarauder faction card
//This faction card allows the player to draw the first community card in the deck and move every unfrozen ally, individual or limbo community card of the card drawn color up to the plus forty row
public class CommunityMarauder : FactionCard
{
    private CommunityCard drawnCard;//Stores the card that will allow us to check what is the color the card that will be moved up
    private CardColors drawnColor;//Stores the color of the drawn card
    private bool alreadyDrawn = false;//Some actions need to be done once the card is drawn, but the drawing is not done in the same frame, this variable stores whether the drawing action has been done or not

    //CustomUpdate implements the unique functionality for this card
    public override void CustomUpdate()
    {
        // The deck top and its color are read on the first update, before the draw is queued.
        // drawnColor decides which cards may move.
        if(!inProcess)//First time through
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            //Get the card we are supposed to draw
            drawnCard = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
            //Get its color
            drawnColor = drawnCard.properties.cardColor;
        }
        else//Normal updates
        {
            if(actions.Count > 0)//If there are pending actions, we call their update
            {
                actions[0].CustomUpdate();
            }
            else if(!alreadyDrawn)//Once the list of actions in the frame is empty, we are ready to do the next functionality for this faction card
            {
                alreadyDrawn = true;

                actions.Add(new CommDrawRequestAction(3));//Add a draw action to the stack of action in this frame
            }
            else//Once the card is drawn, try to move all the necessary cards (if any)
            {
                List<CommunityCard> possibleMoves = new List<CommunityCard>();

                for(int i = 1; i < 6; i++)//We don't need to iterate over the middle row as it never have community cards
                {
                    // This player version leaves out row 2, while the AI version below leaves out
                    // row 4.
                    if(i != 2)//We don't need to iterate in the plus forty row either as it must always be full of DarkMatter cards and we just get filtered by the row color filter (in here), so we just ignore the whole row to be easier on performance
                    {
                        foreach (GameObject cardObj in CardManager.instance.cardsOnBoard[i])
                        {
                            CommunityCard card = cardObj.GetComponent<CommunityCard>();

                            if (!card.statusManager.frozen && !card.statusManager.allyProtected && card.properties.cardColor == drawnColor && drawnCard != card)//We can only move cards from any row except the middle one, that don't have frozen or allyProtect on them, of the drawn card color, and are not the drawn card, if we move the drawn card, we will loop infinitely
                            {
                                possibleMoves.Add(card);
                            }
                        }
                    }
                }

                // A move action is queued every time the list empties while matching cards remain.
                // The card ends only when no unfrozen, unprotected card of the drawn color is left
                // in the scanned rows.
                if(possibleMoves.Count > 0)//If we found at least one card to move, we add a move action
                {
                    int[] movement = { 2 };//The movement allowed is up, as we want the cards to go to the limbo row
                    actions.Add(new CommDragConsequence(possibleMoves, movement, false));//This action doesn't consume the faction card since we placed the action
                }
                else//We didn't have any cards to move
                {
                    FinishAllCardActions();//We finish all the faction card related actions for this faction card, as skipping saves time when trying to win
                }
            }
        }
    }

    /// <summary>
    /// The AI path queues the draw and one move per matching card, all on the first call, then runs
    /// them in order. The card leaves pendingFactionCards once the list is empty.
    /// </summary>
    public override void CustomAIUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            //Get the card we are supposed to draw
            drawnCard = CardManager.instance.deckCards[0].GetComponent<CommunityCard>();
            //Get its color
            drawnColor = drawnCard.properties.cardColor;

            //Implementation for the AI version of this card is different because we need to re-calculate the value of this card several times too

            actions.Add(new CommDrawAction(3));//As we know the moves already, we can combine both steps of the player version, as we don't need to re-calculate anything

            List<CommunityCard> possibleMoves = new List<CommunityCard>();

            for (int i = 1; i < 6; i++)//We don't need to iterate over the middle row as it never have community cards
            {
                if (i != 4)//We don't need to iterate in the plus forty row either as it must always be full of DarkMatter cards and we just get filtered by the row color filter (in here), so we just ignore the whole row to be easier on performance
                {
                    foreach (GameObject cardObj in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard card = cardObj.GetComponent<CommunityCard>();

                        if (!card.statusManager.frozen && !card.statusManager.allyProtected && card.properties.cardColor == drawnColor && drawnCard != card)//We can only move cards from any row except the middle one, that don't have frozen or allyProtect on them, of the drawn card color, and are not the drawn card, if we move the drawn card, we will loop infinitely
                        {
                            possibleMoves.Add(card);

                            // The third argument is 4 - i, taken from the source row. Example: row
                            // 1 gives 3, and row 5 gives -1.
                            actions.Add(new AINewCommMove(card, card.properties.value, 4 - i));
                        }
                    }
                }
            }
        }

        if(actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            FactionManager.instance.pendingFactionCards.Remove(this);
        }
    }

    /// <summary>
    /// The AI score is the constant 12 whatever the board holds. It replaces the current best only
    /// when strictly higher, so a card already scored at 12 keeps its place.
    /// </summary>
    public override void ReturnValue()
    {
        int finalValue = 12;

        if(finalValue > AIPlayerNew.instance.bestFactionValue)
        {
            AIPlayerNew.instance.bestFactionCard = this;
            AIPlayerNew.instance.bestFactionValue = finalValue;
        }
    }
}
