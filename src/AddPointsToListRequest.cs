/*
 * Turns a local request to add points into a network message. The constructor keeps only the card
 * IDs and the source card's ID and owner. The first update sends them under the name
 * AddPointsToListAction and raises the shared isWaitingForServer flag, and later updates do
 * nothing until that flag is cleared, then remove the action.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This Action requests adding points to a List of Community Cards.
/// </summary>
public class AddPointsToListRequest : MoWAction
{
    List<string> listOfCards;
    int pointsToAdd;
    string fatherCardID;
    string fatherCardOwner;


    public AddPointsToListRequest(List<CommunityCard> _listOfCards, int _pointsToAdd, FactionCard fatherCard)
    {
        listOfCards = new List<string>();

        foreach(CommunityCard card in _listOfCards)
        {
            listOfCards.Add(card.cardID);
        }

        pointsToAdd = _pointsToAdd;
        fatherCardID = fatherCard.cardID;
        fatherCardOwner = fatherCard.owner;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            string toSend = PlayerData.instance.localPlayer.playerName + "/AddPointsToListAction/" + origin + "/" + pointsToAdd + "/" + fatherCardID +"/"+ fatherCardOwner;
            foreach (string cardToApplyTo in listOfCards)
            {
                // Card IDs come last and their count is not sent, so they are simply every field
                // after the source card's owner.
                toSend = toSend + "/" + cardToApplyTo;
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
