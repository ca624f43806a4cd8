/*
 * Three faction cards, each resolving as a step machine that CustomUpdate advances once per tick.
 * The first tick clears card highlights and any stale selection and sets inProcess. While the
 * action queue is non-empty, only its head action is updated. Only when the queue is empty does
 * the card take its next step from actionsLeft, queue that step's actions and count down. At zero,
 * an empty queue calls FinishAllCardActions. A step that finds no eligible card queues nothing, so
 * the next tick moves straight on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WetJob : FactionCard {

    /// <summary>
    /// Step 7 offers a kill, then steps 6 to 1 alternate draws and drags.
    /// </summary>
    private int actionsLeft = 7;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            
            return;
        }
        else if (actions.Count > 0)
        {
            // After a card is picked during the kill selection, the selection is closed and a kill
            // request for that card is queued behind it; clearing selectedCard keeps this from
            // firing again next tick.
            if(actions[0].GetType() == typeof(CommSelectAction) && CardManager.instance.selectedCard != null)
            {
                
                CardManager.instance.DisableAllCardParticles();
                CardManager.instance.cardButtonOn = false;
                ((CommSelectAction)actions[0]).FinishSelection();

                actions.Add(new CardKillRequest(CardManager.instance.selectedCard.cardID));
                CardManager.instance.selectedCard = null;
                
            }
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else {
            CardManager.instance.DisableAllCardParticles();
            // Targets are unprotected cards worth 7 or more in rows 1 and 2; if none are found the
            // kill is skipped.
            if (actionsLeft == 7)
            {
                actionsLeft--;
                List<CommunityCard> possibleSelect = new List<CommunityCard>();
                for (int i = 1; i < 3; i++)
                {
                    foreach(GameObject go in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard comCard = go.GetComponent<CommunityCard>();
                        if (!comCard.statusManager.allyProtected && comCard.properties.value >= 7)
                        {
                            possibleSelect.Add(comCard);
                        }
                    }
                }
                if(possibleSelect.Count > 0)
                {
                    actions.Add(new CommSelectAction(possibleSelect, "KILL", false));
                }

            }
            else if (actionsLeft > 0)
            {
                // Even counts draw and odd counts drag: 6 draw, 5 drag, 4 draw, 3 drag, 2 draw, 1
                // drag, giving three of each in turn.
                if (actionsLeft % 2 == 0)
                {
                    actions.Add(new CommDrawRequestAction(true, true, "null"));
                }
                else
                {
                    // The drag offers only plateauCards[0], to position 2 or 4.
                    List<CommunityCard> possibleDrag = new List<CommunityCard>();
                    possibleDrag.Add(CardManager.instance.plateauCards[0].GetComponent<CommunityCard>());
                    int[] positions = new int[] { 2, 4 };
                    actions.Add(new CommDragConsequence(possibleDrag, positions, false));
                }
                actionsLeft -= 1;
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}

public class WickedSoul : FactionCard
{

    /// <summary>
    /// Step 2 drags a card from row 3 and step 1 drags one from rows 1 or 2; frozen or
    /// ally-protected cards are never offered, and a step with no candidates queues nothing.
    /// </summary>
    private int actionsLeft = 2;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;

            return;
        }
        else if (actions.Count > 0)
        {
            
            actions[0].CustomUpdate();
            
        }
        else
        {
            if (actionsLeft == 2)//drag on BastBoard
            {
                actionsLeft -= 1;
                List<CommunityCard> possibleDrag = new List<CommunityCard>();
                foreach (GameObject go in CardManager.instance.cardsOnBoard[3])
                {
                    CommunityCard comCard = go.GetComponent<CommunityCard>();
                    if (!comCard.statusManager.allyProtected && !comCard.statusManager.frozen)
                    {
                        possibleDrag.Add(go.GetComponent<CommunityCard>());
                    }
                }
                if (possibleDrag.Count > 0)
                {
                    int[] positions = new int[] { 1 };
                    actions.Add(new CommDragConsequence(possibleDrag, positions, false));
                }
            }
            else if (actionsLeft == 1)//Drag anywhere but BastBoard
            {
                actionsLeft -= 1;
                List<CommunityCard> possibleSelect = new List<CommunityCard>();
                for (int i = 1; i < 3; i++)
                {
                    foreach (GameObject go in CardManager.instance.cardsOnBoard[i])
                    {
                        CommunityCard comCard = go.GetComponent<CommunityCard>();
                        if (!comCard.statusManager.allyProtected && !comCard.statusManager.frozen)
                        {
                            possibleSelect.Add(go.GetComponent<CommunityCard>());
                        }
                    }
                }
                if (possibleSelect.Count > 0)
                {
                    int[] positions = new int[] { 4 };
                    actions.Add(new CommDragConsequence(possibleSelect, positions, true));
                }
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}

public class WitnessProtection : FactionCard
{

    /// <summary>
    /// Steps run 3, 2, 1: drag a card to position 0 or 6, pick a random card from the row it came
    /// from, then drag that card to position 0.
    /// </summary>
    private int actionsLeft = 3;
    /// <summary>
    /// Captured on the first tick: each unfrozen, unprotected card in rows 1 and 2 with its
    /// starting row, used in step 2 to find where the dragged card came from.
    /// </summary>
    private List<CardAndPosition> positions;
    /// <summary>
    /// The card chosen in step 2, either the sole candidate or the shuffle's first card; step 1
    /// drags it.
    /// </summary>
    private CommunityCard randomCard;

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            positions = new List<CardAndPosition>();
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            for (int i = 1; i < 3; i++)
            {
                foreach (GameObject go in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard comCard = go.GetComponent<CommunityCard>();
                    if (!comCard.statusManager.frozen && !comCard.statusManager.allyProtected)
                    {
                        CardAndPosition cardPosition = new CardAndPosition(comCard, i);
                        positions.Add(cardPosition);
                    }
                }
                
            }
            return;
        }
        else if (actions.Count > 0)
        {
            // While a shuffle runs, its first card is captured at process tick 245.
            if (actions[0].GetType() == typeof(CardShuffleAction))
            {
                CardShuffleAction shuff = (CardShuffleAction)actions[0];
                if (shuff.inProcess && shuff.processTicks == 245)
                {
                    randomCard = shuff.cardList[0];
                }
            }
            if (actions.Count > 0)
            {
                actions[0].CustomUpdate();
            }
        }
        else
        {
            if (actionsLeft > 0)
            {
                
                switch (actionsLeft)
                {
                    case 3:
                        List<CommunityCard> possibleDrag = new List<CommunityCard>();
                        foreach(CardAndPosition caP in positions)
                        {
                            possibleDrag.Add(caP.card);
                        }
                        if (possibleDrag.Count > 0)
                        {
                            int[] positions2 = new int[] { 0, 6 };
                            actions.Add(new CommDragConsequence(possibleDrag, positions2, false));
                        }
                        break;
                    case 2:
                        // Takes the starting row of the captured card now at position 0 or 6; if
                        // several are there the last wins, and row 2 is used if none moved there.
                        int prevPos = 2;
                        foreach(CardAndPosition caP in positions)
                        {
                            int pos = CardManager.instance.FindCurrentPosition(caP.card);
                            if (pos == 0 || pos == 6)
                            {
                                prevPos = caP.position;
                            }
                        }
                        List<string> cardsFromPos = new List<string>();
                        foreach (GameObject go in CardManager.instance.cardsOnBoard[prevPos])
                        {
                            CommunityCard comCard = go.GetComponent<CommunityCard>();
                            if (!comCard.statusManager.allyProtected && !comCard.statusManager.frozen)
                            {
                                cardsFromPos.Add(comCard.cardID);
                            }
                        }
                        // Two or more candidates go through a shuffle request, one is taken
                        // directly, and none leaves randomCard null so step 1 queues nothing.
                        if (cardsFromPos.Count > 1)
                        {
                            actions.Add(new CardShuffleRequest(cardsFromPos, prevPos));
                        }
                        else if (cardsFromPos.Count > 0)
                        {
                            randomCard = CardManager.instance.GetCommunityCardFromID(cardsFromPos[0]);
                        }
                        
                        break;
                    case 1:
                        if (randomCard != null)
                        {
                            List<CommunityCard> possibleDrag2 = new List<CommunityCard>();
                            possibleDrag2.Add(randomCard);
                            int[] positions2 = new int[] { 0 };
                            actions.Add(new CommDragConsequence(possibleDrag2, positions2, false));
                        }
                        break;
                }
                // The count drops even when a step queued nothing, so each of the three steps runs
                // once before the card finishes.
                actionsLeft -= 1;
            }
            else
            {
                FinishAllCardActions();
            }
        }
    }
}
