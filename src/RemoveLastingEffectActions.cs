/*
 * Adds a round effect card to one of RoundEffectManager's pending lists. AddRECToListRequest sends
 * the card's ID, owner, target list and origin to the server and waits. AddRECToListAction looks
 * the card up and adds it in a single update.
 */
using UnityEngine;

public class AddRECToListAction : MoWAction
{
    RoundEffectCard card;
    string cardID;
    string cardOwner;
    System.Collections.Generic.List<RoundEffectCard> listToAddCard;
    public AddRECToListAction(string cardID, string cardOwner, string list)
    {
        this.cardID = cardID;
        this.cardOwner = cardOwner;
        // The target list is resolved by name when the action is constructed, not when it runs.
        listToAddCard = RoundEffectManager.instance.pendingRECLists
            .GetListByName(list);
    }

    public override void CustomUpdate()
    {
        AssignOrigin();
        // Finds the card by owner and ID among the faction cards and casts it to RoundEffectCard.
        card = (RoundEffectCard)FactionManager.instance.GetFactionCardByID(cardOwner, cardID);
        listToAddCard.Add(card);
        RemoveActionFromList();
    }
}

public class AddRECToListRequest : MoWAction
{
    string cardID;
    string cardOwner;
    RoundEffectManager.Mode list;
    public AddRECToListRequest(RoundEffectCard card, RoundEffectManager.Mode list)
    {
        this.list = list;
        cardID = card.cardID;
        cardOwner = card.owner;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            // The Mode enum is written into the message by its name.
            string str = PlayerData.instance.localPlayer.playerName + 
                "/AddRECToListAction"
                + "/" + cardID + "/" + cardOwner + "/" + list + "/" + origin;
            NetworkManager.instance.SendAction(str);
            PlayerData.instance.isWaitingForServer = true;
        }
        else
        {
            if (!PlayerData.instance.isWaitingForServer)
            {
                RemoveActionFromList();
            }
        }
    }
}
