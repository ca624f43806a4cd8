/*
 * Snapshots which community cards sit in the neutral row. Later it queues one community draw
 * request for each communityDraws point of every recorded card that has since left that row.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommDrawManager : MonoBehaviour
{
    public static CommDrawManager instance;

    public List<CommunityCard> recNeutralCards;

    void Awake ()
    {
        instance = this;

        recNeutralCards = new List<CommunityCard>();
    }

    public void RecordCards()
    {
        recNeutralCards = new List<CommunityCard>();
        foreach (var item in CardManager.instance.cardsOnBoard[(int)StartingPosition.neutral])
        {
            recNeutralCards.Add(item.GetComponent<CommunityCard>());
        }
    }

    public int AddDraws ()
    {
        int draws = 0;

        foreach (var item in recNeutralCards)
        {

            var cpos = CardManager.instance.FindCurrentPosition(item);

            // -1 means the card was not found on the board. For example, two moved cards with 2
            // and 1 draws queue 3 requests and return 3.
            if(cpos != (int)StartingPosition.neutral && cpos != -1)
            {
                for (int i = 0; i < item.properties.communityDraws; i++)
                {
                    GameManager.instance.pendingActions.Add(new CommDrawRequestAction((int)StartingPosition.neutral, "null"));
                    draws++;
                }
            }
        }

        return draws;
    }
}
