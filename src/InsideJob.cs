/*
 * Runs a faction effect as a per-frame state machine. The first CustomUpdate call gathers the
 * unprotected, unfrozen cards of rows 4 and 5. Each later call either advances the front queued
 * action or, when the queue is empty, queues the next step from the stuffLeft countdown: choose a
 * row, shuffle that row's cards, then drag the first shuffled card to the mirrored row. The row
 * choice and the shuffled order come back from the queued actions and are copied into rowSelected
 * and shuffledCards for the later steps to read. CustomAIUpdate queues at most one move from row 1
 * or row 2 for the AI, and ReturnValue scores that same choice against AIPlayerNew's current best
 * faction card.
 */
using System.Collections.Generic;
using UnityEngine;

public class InsideJob : FactionCard
{
    /// <summary>
    /// Order produced by the shuffle step; the final step reads only its first element.
    /// </summary>
    List<CommunityCard> shuffledCards;
    /// <summary>
    /// Row 4 cards that are neither ally-protected nor frozen, gathered once when the effect
    /// starts.
    /// </summary>
    List<CommunityCard> recs;
    /// <summary>
    /// Row 5 cards that are neither ally-protected nor frozen, gathered once when the effect
    /// starts.
    /// </summary>
    List<CommunityCard> loys;

    /// <summary>
    /// -1 means no row chosen yet; set to 4 or 5, either directly or from the SelectRow action's
    /// pickedRow.
    /// </summary>
    int rowSelected = -1;
    /// <summary>
    /// Countdown of remaining steps: 3 chooses the row, 2 shuffles, 1 queues the drag. It drops
    /// after each step is queued, and at 0 the effect finishes.
    /// </summary>
    int stuffLeft = 3;

    public override void CustomUpdate()
    {
        // The first call only initialises; no step is queued until a later call finds the action
        // queue empty.
        if (!inProcess)
        {
            inProcess = true;
            CardManager.instance.DisableAllCardParticles();

            shuffledCards = new List<CommunityCard>();
            recs = new List<CommunityCard>();
            loys = new List<CommunityCard>();

            foreach (GameObject card in CardManager.instance.cardsOnBoard[4])
            {
                CommunityCard commCard = card.GetComponent<CommunityCard>();
                // Protected or frozen cards are left out, so they are never shuffled or moved by
                // this effect.
                if (!commCard.statusManager.allyProtected && !commCard.statusManager.frozen)
                {
                    recs.Add(commCard);
                }
            }

            foreach (GameObject  card in CardManager.instance.cardsOnBoard[5])
            {
                CommunityCard commCard = card.GetComponent<CommunityCard>();
                if (!commCard.statusManager.allyProtected && !commCard.statusManager.frozen)
                {
                    loys.Add(commCard);
                }
            }
        }
        else
        {
            if (actions.Count > 0)
            {
                // Exact type comparison, so only a CardShuffleAction itself matches here, not a
                // subclass.
                if (actions[0].GetType() == typeof(CardShuffleAction))
                {
                    CardShuffleAction cardShuffleAction = (CardShuffleAction)actions[0];
                    if (cardShuffleAction.inProcess)
                    {
                        // The action's card list is copied only on the tick where processTicks is
                        // exactly 245. If that tick is not seen while the action is in process,
                        // shuffledCards keeps its earlier value.
                        if (cardShuffleAction.processTicks == 245)
                        {
                            // A new list is built so that later changes to the action's list don't
                            // reach shuffledCards.
                            shuffledCards = new List<CommunityCard>(cardShuffleAction.cardList);
                        }
                    }
                }
                else if(actions[0].GetType() == typeof(SelectRow))
                {
                    SelectRow selectRowAction = (SelectRow)actions[0];
                    
                    // pickedRow stays -1 until the player picks a row; once it is set, the row is
                    // stored and the selection is closed.
                    if(selectRowAction.pickedRow != -1)
                    {
                        rowSelected = selectRowAction.pickedRow;
                        selectRowAction.FinishSelection();
                    }
                }

                // Checked again so that the front action is only updated while one is queued.
                if (actions.Count > 0)
                {
                    actions[0].CustomUpdate();
                }
            }

            else
            {
                CardManager.instance.DisableAllCardParticles();

                if (stuffLeft > 0)
                {
                    switch (stuffLeft)
                    {
                        case 3:
                            // When both rows have candidates the player chooses between them with
                            // SelectRow. When only one row has candidates it is chosen
                            // automatically. When neither has any, the effect finishes.
                            if (recs.Count > 0 && loys.Count > 0)
                            {
                                int[] posibleRows = new int[] { 4, 5 };
                                actions.Add(new SelectRow(posibleRows));
                            }
                            else if(recs.Count > 0)
                            {
                                rowSelected = 4;
                            }
                            else if(loys.Count > 0)
                            {
                                rowSelected = 5;
                            }
                            else
                            {
                                FinishAllCardActions();
                            }
                            break;

                        case 2:
                            // If rowSelected is neither 4 nor 5, the list stays empty.
                            List<CommunityCard> cards = new List<CommunityCard>();

                            if(rowSelected == 4)
                            {
                                cards = recs;
                            }
                            else if(rowSelected == 5)
                            {
                                cards = loys;
                            }

                            // A shuffle request is sent only for two or more cards. A single card
                            // is copied as is, so with one eligible card in row 4 that card is the
                            // one moved.
                            if(cards.Count > 1)
                            {
                                List<string> cardIDs = new List<string>();
                                foreach (CommunityCard card in cards)
                                {
                                    cardIDs.Add(card.cardID);
                                }

                                // The request carries card IDs and the row; the shuffled order
                                // comes back through the CardShuffleAction branch above.
                                actions.Add(new CardShuffleRequest(cardIDs, rowSelected));
                            }
                            else
                            {
                                shuffledCards = new List<CommunityCard>(cards);
                            }
                            break;

                        case 1:
                            List<CommunityCard> consequentMoves = new List<CommunityCard>();
                            // Only the first card of the shuffled order is moved.
                            consequentMoves.Add(shuffledCards[0]);

                            // The target row mirrors the chosen one: 6 - 4 = 2 and 6 - 5 = 1.
                            int[] possibleMoves = new int[] { 6 - rowSelected };
                            actions.Add(new CommDragConsequence(consequentMoves, possibleMoves, false));
                            break;
                    }

                    stuffLeft--;
                }
                else
                {
                    FinishAllCardActions();
                }
            }
        }
    }

    public override void CustomAIUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;

            // Best candidates for rows 1 and 2. They only decide which row acts; the card actually
            // moved is chosen at random below.
            CommunityCard mostValueCard = CardManager.instance.GetMostValueCardInRangeMove(1,1);
            CommunityCard mostValueCard2 = CardManager.instance.GetMostValueCardInRangeMove(2,2);

            if(mostValueCard != null && mostValueCard2 != null)
            {
                // Strictly greater, so a tie goes to row 2. A random card from row 1 is passed
                // with 4, and one from row 2 is passed with 2.
                if(mostValueCard.properties.value > mostValueCard2.properties.value)
                {
                    int randomIndex = Random.Range(0, CardManager.instance.cardsOnBoard[1].Count);
                    mostValueCard = CardManager.instance.cardsOnBoard[1][randomIndex].GetComponent<CommunityCard>();
                    actions.Add(new AINewCommMove(mostValueCard, mostValueCard.properties.value, 4));
                }
                else
                {
                    int randomIndex = Random.Range(0, CardManager.instance.cardsOnBoard[2].Count);
                    mostValueCard2 = CardManager.instance.cardsOnBoard[2][randomIndex].GetComponent<CommunityCard>();
                    actions.Add(new AINewCommMove(mostValueCard2, mostValueCard2.properties.value, 2));
                }
            }

            else if (mostValueCard != null)
            {
                int randomIndex = Random.Range(0, CardManager.instance.cardsOnBoard[1].Count);
                mostValueCard = CardManager.instance.cardsOnBoard[1][randomIndex].GetComponent<CommunityCard>();
                actions.Add(new AINewCommMove(mostValueCard, mostValueCard.properties.value, 4));
            }

            else if (mostValueCard2 != null)
            {
                int randomIndex = Random.Range(0, CardManager.instance.cardsOnBoard[2].Count);
                mostValueCard2 = CardManager.instance.cardsOnBoard[2][randomIndex].GetComponent<CommunityCard>();
                actions.Add(new AINewCommMove(mostValueCard2, mostValueCard2.properties.value, 2));
            }
        }

        // After the first call this just advances the queue. Once the queue is empty, the card
        // removes itself from the pending faction cards.
        if (actions.Count > 0)
        {
            Debug.Log(actions[0]);
            actions[0].CustomUpdate();
        }
        else
        {
            Debug.Log("REMOVI LA CARTA DE FACCION");
            FactionManager.instance.pendingFactionCards.Remove(this);
        }
    }

    /// <summary>
    /// Scores the best candidate's value divided by half its row's card count, clamped to at least
    /// 1, using integer division. Example: value 8 with 5 cards in row 1 gives (int)2.5 = 2 and a
    /// score of 4. Value 8 with 1 card gives (int)0.5 = 0, clamped to 1, and a score of 8.
    /// </summary>
    public override void ReturnValue()
    {
        int factionValue = 0;

        CommunityCard mostValueCard = CardManager.instance.GetMostValueCardInRangeMove(1, 1);
        CommunityCard mostValueCard2 = CardManager.instance.GetMostValueCardInRangeMove(2, 2);


        if (mostValueCard != null && mostValueCard2 != null)
        {
            if(mostValueCard.properties.value > mostValueCard2.properties.value)
            {
                factionValue += mostValueCard.properties.value / Mathf.Clamp((int)(0.5f * CardManager.instance.cardsOnBoard[1].Count), 1, 999);
            }
            else
            {
                factionValue += mostValueCard2.properties.value / Mathf.Clamp((int)(0.5f * CardManager.instance.cardsOnBoard[2].Count), 1, 999);
            }
        }
        else if (mostValueCard != null)
        {
            factionValue += mostValueCard.properties.value / Mathf.Clamp((int)(0.5f * CardManager.instance.cardsOnBoard[1].Count), 1, 999);
        }
        else if (mostValueCard2 != null)
        {
            factionValue += mostValueCard2.properties.value / Mathf.Clamp((int)(0.5f * CardManager.instance.cardsOnBoard[2].Count), 1, 999);
        }

        // Only a strictly higher score replaces the AI's current best faction card.
        if (factionValue > AIPlayerNew.instance.bestFactionValue)
        {
            AIPlayerNew.instance.bestFactionCard = (FactionCard)this;
            AIPlayerNew.instance.bestFactionValue = factionValue;
        }
    }
}
