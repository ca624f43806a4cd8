/*
 * Duplicates a community card twice in a row the player chooses. Step 4 offers rows 1, 2, 4 and 5
 * that hold a non-ally-protected card. Step 3 shuffles that row's eligible cards, or takes the
 * single eligible card directly. Steps 2 and 1 each queue a DupeCommCardRequest of the chosen card
 * into that row. stuffLeft counts the steps down, and any step with no valid target sets it to 0
 * so the next idle tick finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class Reinforcements : FactionCard
{
    /// <summary>
    /// Step counter 4 → 0; each switch case handles one value.
    /// </summary>
    private int stuffLeft = 4;
    private int rowSelected = -1;
    private CommunityCard cardToDupe;

    public override void CustomUpdate()
    {
        if(!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
        } 
        else 
        {
            if(actions.Count > 0)
            {
                if(actions[0].GetType() == typeof(SelectRow))
                {
                    SelectRow action = (SelectRow)actions[0];
                    if(action.pickedRow != -1)
                    {
                        rowSelected = action.pickedRow;
                        action.FinishSelection();
                    }
                }
                else if(actions[0].GetType() == typeof(CardShuffleAction))
                {
                    CardShuffleAction action = (CardShuffleAction)actions[0];
                    // The card to copy is the first card in the shuffle's list, read when the
                    // action is in process at tick 245.
                    if(action.inProcess && action.processTicks == 245)
                    {
                        cardToDupe = action.cardList[0];
                    }
                }
                if(actions.Count > 0)
                {
                    actions[0].CustomUpdate();
                }
                return;
            }
            //First step: reset colors.

            //stuff left.
            CardManager.instance.DisableAllCardParticles();
            if(stuffLeft > 0)
            {
                switch(stuffLeft)
                {
                    //Pick a row that's not community nor this one.
                    case 4:
                        stuffLeft--;
                        List<int> rows = new List<int>();
                        for(int i = 1; i<6; i++)
                        {
                            if (i != 3) 
                            {
                                // A row qualifies if at least one of its cards is not
                                // ally-protected.
                                bool canCheck = false;
                                foreach(GameObject card in CardManager.instance.cardsOnBoard[i])
                                {
                                    CommunityCard cc = card.GetComponent<CommunityCard>();
                                    if(!cc.statusManager.allyProtected)
                                    {
                                        canCheck = true;
                                    }
                                }
                                if (canCheck) 
                                {
                                    rows.Add(i);   
                                }
                            }
                        }
                        if(rows.Count > 0)
                        {
                            actions.Add(new SelectRow(rows.ToArray()));
                        }
                        else
                        {
                            // Ending the steps here means the next idle tick finishes without a
                            // row.
                            stuffLeft = 0;
                            break;
                        }
                    break;
                    //Shuffle that row. Select a card from that row to copy before shuffling.
                    case 3:
                        List<string> cardsInRow = new List<string>();
                        foreach(GameObject card in CardManager.instance.cardsOnBoard[rowSelected])
                        {
                            CommunityCard cc = card.GetComponent<CommunityCard>();
                            if(!cc.statusManager.allyProtected)
                            {
                                cardsInRow.Add(cc.cardID);
                            }
                        }
                        // A shuffle needs at least two eligible cards; with only one, that card is
                        // used directly without shuffling.
                        if(cardsInRow.Count > 1)
                        {
                            stuffLeft--;
                            actions.Add(new CardShuffleRequest(cardsInRow, rowSelected));
                        }
                        else if(cardsInRow.Count == 1)
                        {
                            stuffLeft--;
                            cardToDupe = CardManager.instance.GetCommunityCardFromID(cardsInRow[0]);
                        } 
                        else
                        {
                            // With no eligible card left in the row, the duplicates are skipped
                            // and the card finishes on the next tick.
                            stuffLeft = 0;
                        }
                    break;
                    //then duplicate that selected card on its original position.
                    case 1:
                    // Cases 2 and 1 share this body, so two duplicate requests are queued on
                    // successive idle ticks.
                    case 2:
                        actions.Add(new DupeCommCardRequest(cardToDupe, rowSelected));
                        stuffLeft--;
                    break;
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
