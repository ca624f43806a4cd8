/*
 * A round effect that reacts to the cards the opponent moved during their move phase. At the end
 * of that phase, it splits those cards into the ones tied for the highest value and the ones tied
 * for the lowest. It then queues a kill selection over the highest and schedules its own removal.
 * RoundCustomUpdate resolves the selection and, when more than one card was moved, queues one drag
 * that sends the remaining lowest-valued cards to position 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopulationControl : OpponentMovesRoundEffect
{
    // ! Lista con la(s) carta(s) con menos valor
    private List<CommunityCard> lowest;
    private bool alreadyMoved = false;
    private bool alreadyAddedSelect = false;
    private bool alreadyKilled = false;
    private bool movesToRecruits = false;

    public override void OnPlayedAction()
    {
        // cardsMoved starts empty when the card is played and is read in OnOpponentEndMovePhase.
        cardsMoved = new List<CommunityCard>();
    }

    public override void OnOpponentEndMovePhase()
    {
        // ! Lista de las cartas con más valor
        List<CommunityCard> mostValuable = new List<CommunityCard>();
        lowest = new List<CommunityCard>();
        movesToRecruits = false;

        // The later drag happens only when at least two cards were moved.
        if(cardsMoved.Count > 1)
        {
            movesToRecruits = true;
        }
        // Two passes collect every card tied for the top value and every card tied for the bottom
        // value. Example: moved values 4, 9, 4 give mostValuable {9} and lowest {4, 4}, and if all
        // values are equal both lists hold every card. An empty cardsMoved leaves both lists empty
        // and still queues the selection below.
        for (int i = 0; i < cardsMoved.Count; i++)
        {
            if (mostValuable.Count != 0)
            {
                if (cardsMoved[i].properties.value > mostValuable[0].properties.value)
                {
                    mostValuable.Clear();
                    mostValuable.Add(cardsMoved[i]);
                }
                else if (cardsMoved[i].properties.value == mostValuable[0].properties.value)
                {
                    mostValuable.Add(cardsMoved[i]);
                }
            }
            else
            {
                mostValuable.Add(cardsMoved[i]);
            }
        }

        for (int i = 0; i < cardsMoved.Count; i++)
        {
            if (lowest.Count != 0)
            {
                if (cardsMoved[i].properties.value < lowest[0].properties.value)
                {
                    lowest.Clear();
                    lowest.Add(cardsMoved[i]);
                }
                else if (cardsMoved[i].properties.value == lowest[0].properties.value)
                {
                    lowest.Add(cardsMoved[i]);
                }
            }
            else
            {
                lowest.Add(cardsMoved[i]);
            }
        }

        CardManager.instance.selectedCard = null;
        if (!alreadyAddedSelect)
        {
            actions.Add(new CommSelectAction(mostValuable, "KILL", false));
        }
        RoundEffectManager.instance.removeList.Add(this);
    }

    public override void RoundCustomUpdate()
    {
        if (actions.Count > 0)
        {
            // The selected card is removed from lowest so a card picked here is not also dragged.
            // This matters when values tie, because the same card can then be in both lists.
            if(actions[0].GetType() == typeof(CommSelectAction) || !alreadyKilled)
            {
                if (CardManager.instance.selectedCard != null)
                {
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                    if (lowest.Contains((CommunityCard)CardManager.instance.selectedCard))
                    {
                        lowest.Remove((CommunityCard)CardManager.instance.selectedCard);
                    }
                    CardManager.instance.selectedCard = null;
                    actions.Remove(actions[0]);
                }
            }
            
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else if (!alreadyMoved)
        {
            // Runs once, after the action queue empties. Lowest cards already at position 0, 2 or
            // 6 are filtered out, and any that remain are offered a drag allowed only into
            // position 2. Once that drag finishes, neither branch does anything more.
            alreadyMoved = true;
            if (movesToRecruits)
            {
                List<CommunityCard> listToRemove = new List<CommunityCard>();
                foreach (CommunityCard card in lowest)
                {
                    if (CardManager.instance.GetCurrentPosition(card.gameObject) == 2)
                    {
                        listToRemove.Add(card);
                    }
                    if (CardManager.instance.GetCurrentPosition(card.gameObject) == 0)
                    {
                        listToRemove.Add(card);
                    }
                    if (CardManager.instance.GetCurrentPosition(card.gameObject) == 6)
                    {
                        listToRemove.Add(card);
                    }
                }
                foreach (CommunityCard card in listToRemove)
                {
                    if (lowest.Contains(card))
                    {
                        lowest.Remove(card);
                    }
                }
                if (lowest.Count > 0)
                {
                    int[] allowedMoves = new int[1] { 2 };
                    actions.Add(new CommDragConsequence(lowest, allowedMoves, false));
                }
            }
        }
    }
}
