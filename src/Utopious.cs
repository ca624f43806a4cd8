/*
 * Runs a six-step faction effect as a state machine called once per update. The first call records
 * the row of every card in rows 1 to 5. Once the queue is empty, stuffLeft picks the next step and
 * is then decremented. The steps are two optional drags from row 2 to position 1, two drags from
 * row 5 to position 4, and one drag to position 0 of any card that has left its recorded row. A
 * draw request comes last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Utopious : FactionCard
{
    /// <summary>
    /// A snapshot of each card's row at the start. The step that moves cards to position 0 compares
    /// it with where each card is now.
    /// </summary>
    List<CardAndPosition> origPositions;
    int stuffLeft = 6;
    public Utopious()
    {
    }

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
    		CardManager.instance.selectedCard = null;
            inProcess = true;
            // Rebuilt on each first call, so the snapshot shows the board just before any of this
            // effect's drags.
            origPositions = new List<CardAndPosition>();
            for(int i = 1; i < 6; i++)
            {
                foreach(GameObject gm in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard card = gm.GetComponent<CommunityCard>();
                    origPositions.Add(new CardAndPosition(card, i));
                }
            }
        }
        else if(actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            CardManager.instance.DisableAllCardParticles();
            UIManager.instance.selectingCardBackground = false;
            if(stuffLeft > 0)
            {
                switch(stuffLeft)
                {
                    // Cases 6 and 5 share this body, so the row-2 drag is offered twice. After
                    // skippedAction is set, the remaining pass queues nothing.
                    case 5:
                    case 6:
                        List<CommunityCard> validCards5 = new List<CommunityCard>();
                        foreach(GameObject gm in CardManager.instance.cardsOnBoard[2])
                        {
                            CommunityCard card = gm.GetComponent<CommunityCard>();
                            if(!card.statusManager.frozen
                                && !card.statusManager.allyProtected)
                            {
                                validCards5.Add(card);
                            }
                        }
                        if(validCards5.Count > 0 && !skippedAction)
                        {

                            int[] positions = {1};
                            actions.Add(new CommDragConsequence(validCards5, positions, true));
                        }
                        break;
                    // Cases 4 and 3 run the row-5 drag twice. This drag is not tied to
                    // skippedAction.
                    case 3:
                    case 4:
                        List<CommunityCard> validCards2 = new List<CommunityCard>();
                        foreach(GameObject gm in CardManager.instance.cardsOnBoard[5])
                        {
                            CommunityCard card = gm.GetComponent<CommunityCard>();
                            if(!card.statusManager.frozen
                                && !card.statusManager.allyProtected)
                            {
                                validCards2.Add(card);
                            }
                        }
                        if(validCards2.Count > 0)
                        {

                            int[] positions = {4};
                            actions.Add(new CommDragConsequence(validCards2, positions, false));
                        }
                        break;
                    case 2:
                        List<CommunityCard> validCards = new List<CommunityCard>();
                        foreach(CardAndPosition cardPos in origPositions)
                        {
                            // A card counts as moved when FindCurrentPosition differs from its
                            // recorded row. For example, a card recorded in row 2 and dragged to
                            // position 1 qualifies, while untouched cards do not.
                            int ind = CardManager.instance.FindCurrentPosition(cardPos.card);
                            if(ind != cardPos.position
                                && !cardPos.card.statusManager.allyProtected
                                && !cardPos.card.statusManager.frozen)
                            {
                                validCards.Add(cardPos.card);
                            }
                        }
                        if(validCards.Count > 0)
                        {

                            int[] positions = {0};
                            actions.Add(new CommDragConsequence(validCards, positions, false));
                        }
                        break;
                    case 1:
                        // This draw step queues no check and always runs as the last step before
                        // finishing.
                        actions.Add(new CommDrawRequestAction(4, "null"));
                        break;
                }
                // The decrement comes after the switch, so each case value runs exactly once,
                // whether or not it queued anything.
                stuffLeft--;
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
