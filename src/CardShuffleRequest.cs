/*
 * Shuffles card IDs at construction and sends them, with the target row and origin, as a
 * CardShuffleAction message. It then waits for the shared isWaitingForServer flag to be cleared,
 * and if its origin is faction it removes itself from the first pending faction card.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This Action Shuffles a List of Community Cards and adds them to the deck.
/// </summary>
public class CardShuffleRequest : MoWAction
{
    List<string> shuffleList;
    int rowToPlaceCardsAfter;

    public CardShuffleRequest(List<string> _shuffleList, int rowToPlaceCardsAfter)
    {
        // The caller's list itself is reordered, as no copy is taken.
        this.shuffleList = _shuffleList;

        // Runs a hundred passes; in each, the element at index j is taken out and reinserted at a
        // random index from j to the end. For example, with 3 IDs and j = 1, Random.Range(1, 3)
        // puts it back at index 1 or 2.
        for (int i = 0; i < 100; i++)
        {
            for (int j = 0; j < shuffleList.Count; j++)
            {
                string cardString = shuffleList[j];
                shuffleList.Remove(cardString);
                int toInsert = UnityEngine.Random.Range(j, shuffleList.Count + 1);
                shuffleList.Insert(toInsert, cardString);
            }
        }

        this.rowToPlaceCardsAfter = rowToPlaceCardsAfter;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            string toSend = PlayerData.instance.localPlayer.playerName + "/CardShuffleAction/" + origin + "/" + rowToPlaceCardsAfter;
            foreach (string cardToShuffle in shuffleList)
            {
                toSend = toSend + "/" + cardToShuffle;
            }

            NetworkManager.instance.SendAction(toSend);

            PlayerData.instance.isWaitingForServer = true;
            return;
        }
        else
        {
            if (PlayerData.instance.isWaitingForServer)
                return;

            if (origin == ActionOrigins.faction)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
            else if(origin == ActionOrigins.roundEffect)
            {

            }
        }

    }

}
