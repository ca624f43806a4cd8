/*
 * Picks up to two unprotected cards from board row 2 and duplicates each of them. With more than
 * two candidates it queues a shuffle over their IDs and takes the first two cards from the running
 * CardShuffleAction's list. With one or two candidates it takes them directly. It then queues one
 * DupeCommCardRequest per chosen card, on successive empty-queue calls, before finishing.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeepCover : FactionCard
{
    private int stuffLeft = 2;

	public override void CustomUpdate()
    {
       if (!inProcess)
        {
            CardManager.instance.DisableAllCardParticles();
            CardManager.instance.selectedCard = null;
            inProcess = true;
            cardsToDupe = new List<CommunityCard>();
        }
        else
        {
            if (actions.Count > 0)
            {
                if (actions[0].GetType() == typeof(CardShuffleAction))
                {
                    CardShuffleAction c = (CardShuffleAction)actions[0];
                    // The chosen cards are read from cardList on the call where the shuffle action
                    // is in process and its processTicks equals 245; GetRange(0, 2) takes the
                    // first two entries.
                    if(c.inProcess && c.processTicks == 245)
                    {
                        cardsToDupe = c.cardList.GetRange(0, 2);
                    }
                }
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
                        case 2:
                            List<string> cardCounter = new List<string>();
                            foreach (GameObject item in CardManager.instance.cardsOnBoard[2])
                            {
                                CommunityCard cc = item.GetComponent<CommunityCard>();
                                if (!cc.statusManager.allyProtected)
                                {
                                    cardCounter.Add(cc.cardID);
                                }
                            }
                            // Example: three candidates go to a shuffle that picks 2. Exactly two
                            // candidates are used as they are. With none, stuffLeft is set to 0
                            // and the card finishes on the next call.
                            if (cardCounter.Count > 2)
                            {
                                stuffLeft--;
                                actions.Add(new CardShuffleRequest(cardCounter, 2));

                            }
                            else if (cardCounter.Count == 2)
                            {
                                stuffLeft--;
                                cardsToDupe.Add(CardManager.instance.GetCommunityCardFromID(cardCounter[0]));
                                cardsToDupe.Add(CardManager.instance.GetCommunityCardFromID(cardCounter[1]));

                            }
                            else if (cardCounter.Count == 1)
                            {
                                stuffLeft--;
                                cardsToDupe.Add(CardManager.instance.GetCommunityCardFromID(cardCounter[0]));
                            }
                            else
                            {
                                stuffLeft = 0;
                            }

                            break;
                        case 1:
                            // stuffLeft stays at 1 while cards remain, so each empty-queue call
                            // dupes one card. With two cards that makes two requests, and one more
                            // call then drops the counter to 0.
                            if (cardsToDupe.Count > 0)
                            {
                                CommunityCard as1 = cardsToDupe[0];
                                cardsToDupe.RemoveAt(0);
                                actions.Add(new DupeCommCardRequest(as1, 2));
                            }
                            else
                            {
                                stuffLeft--;
                            }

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

    List<CommunityCard> cardsToDupe;
}
