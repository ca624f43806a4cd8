/*
 * Swaps up to two unlocked board cards from rows 1 to 5 through queued SWAP selections and records
 * the picked cards in killedCards. The first call builds the candidate list and queues one select,
 * or marks the work done when no swap is possible. Later calls run the front action and keep
 * killed cards out of afterlifeCards while actions are pending. On a pick they queue a second
 * select when one is allowed. Once picking is done and the queue is empty, they wait endCounter
 * calls, then restore the picks to the afterlife and remove the card from the pending faction
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Criterion_OLD : FactionCard {

	public override void CustomUpdate()
    {
        if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            
            CardManager.instance.selectedCard = null;
            killedCards = new List<CommunityCard>();
            inProcess = true;
            possibleKills = new List<CommunityCard>();
            for (int i = 1; i < 6; i++)
            {
                foreach (GameObject item in CardManager.instance.cardsOnBoard[i])
                {
                    CommunityCard card = item.GetComponent<CommunityCard>();
                    if (card.properties.isLocked == false)
                    {
                        possibleKills.Add(card);
                    }
                }
            }
              
            if (possibleKills.Count > 0 && CardManager.instance.afterlifeCards.Count > 0)
            {
                actions.Add(new CommSelectAction(possibleKills, "SWAP", false));
                canKillCard = true;
                // A second swap needs at least two candidates and at least two afterlife cards,
                // and this is decided once at start.
                if (possibleKills.Count > 1 && CardManager.instance.afterlifeCards.Count > 1)
                {
                    canDoTwoSwaps = true;
                }
            }
            else
            {
                alreadyKilledCards = true;
            }
            
        }
        else
        {
            if (actions.Count > 0)
            {
                // Runs on every call while actions are pending, so a killed card that shows up in
                // afterlifeCards is taken back out.
                for (int k = 0; k < killedCards.Count; k++)
                {
                    if (CardManager.instance.afterlifeCards.Contains(killedCards[k].gameObject))
                    {
                        CardManager.instance.afterlifeCards.Remove(killedCards[k].gameObject);
                    }
                }

                // With more than two actions queued and a select at the front, the select is moved
                // to index 2 so the two actions behind it run first.
                if (actions.Count > 2 && actions[0].GetType() == typeof(CommSelectAction))
                {
                    MoWAction myO = actions[0];
                    actions.Remove(myO);
                    actions.Insert(2, myO);
                }
                actions[0].CustomUpdate();
            }

            if (!alreadyKilledCards)
            {
                if (CardManager.instance.selectedCard != null && actions[0].GetType() == typeof(CommSelectAction))
                {
                    UIManager.instance.selectingCardBackground = false;
                    // Every other candidate of the finished selection is set back to unselectable
                    // and normal size.
                    foreach (CommunityCard item in ((CommSelectAction)actions[0]).possiblePicks)
                    {
                        if (item != CardManager.instance.selectedCard)
                        {
                            item.possibleSelect = false;
                            item.DisplSize = DisplaySize.normal;
                            Debug.Log("achicando desde criterion");
                        }
                    }
                    
                    killedCards.Add(CardManager.instance.selectedCard);
                    // On the first pick, the card is dropped from possibleKills so it can't be
                    // chosen again, and a second select is queued if canDoTwoSwaps. On a second
                    // pick, or when no second pick is allowed, the picking phase ends.
                    if (alreadyAddedSecondSelect == false)
                    {
                        alreadyAddedSecondSelect = true;
                        possibleKills.Remove(CardManager.instance.selectedCard);
                        if (possibleKills.Count > 0 && canDoTwoSwaps)
                        {
                            actions.Add(new CommSelectAction(possibleKills, "SWAP", false));
                        }
                        else
                        {
                            alreadyKilledCards = true;
                        }
                    }
                    else
                    {
                        alreadyKilledCards = true;
                    }
                    CardManager.instance.selectedCard = null;
                    actions.Remove(actions[0]);
                    CardManager.instance.DisableAllCardParticles();
                    CardManager.instance.cardButtonOn = false;
                }
            }
            else
            {
                if (actions.Count == 0)
                {
                    // endCounter starts at 20, so twenty calls with an empty queue pass before the
                    // picks are added back to afterlifeCards, the card leaves pendingFactionCards
                    // and timeCounter is set to -1.
                    endCounter--;
                    if (endCounter == 0)
                    {
                        for (int i = 0; i < killedCards.Count; i++)
                        {
                            CardManager.instance.afterlifeCards.Add(killedCards[i].gameObject);
                        }
                        FactionManager.instance.pendingFactionCards.Remove(this);
                        GameManager.instance.timeCounter = -1;
                    }
                }
                
            }
        }
    }

    [HideInInspector]
    public List<CommunityCard> possibleKills;
    [HideInInspector]
    public bool alreadyAddedSecondSelect = false;
    [HideInInspector]
    public bool alreadyKilledCards = false;
    [HideInInspector]
    public bool alreadyRevivedCard = false;
    bool canKillCard = false;
    bool canDoTwoSwaps = false;
    [HideInInspector]
    public int endCounter = 20;

    List<CommunityCard> killedCards;
}
