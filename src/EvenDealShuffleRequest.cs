/*
 * Copies the given cards' IDs into a new list, shuffles that list in the constructor and sends it
 * with the origin and both rows as an EvenDealShuffleAction message. It then waits for
 * PlayerData.isWaitingForServer to clear and removes itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This Action Shuffles a List of Community Cards and adds them to the deck.
/// </summary>
public class EvenDealShuffleRequest : MoWAction
{
    List<string> shuffleList;
    int row1;
    int row2;

    public EvenDealShuffleRequest(List<CommunityCard> cardsToShuffle, int row1, int row2)
    {
        shuffleList = new List<string>();

        foreach(CommunityCard card in cardsToShuffle)
        {
            shuffleList.Add(card.cardID);
        }

        // Same shuffle as CardShuffleRequest: 100 passes, each reinserting the element at index j
        // at a random index from j to the end. Here the caller's list is untouched because the IDs
        // were copied first.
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

        this.row1 = row1;
        this.row2 = row2;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            string toSend = PlayerData.instance.localPlayer.playerName + "/EvenDealShuffleAction/" + origin + "/" + row1 + "/" + row2;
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

            RemoveActionFromList();
        }
    }
}
