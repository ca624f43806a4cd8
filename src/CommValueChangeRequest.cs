/*
 * Holds three request actions that share one shape. The constructor reduces the target card and
 * the optional source faction card to IDs. The first update sends a slash-separated message naming
 * the matching action (CommValueChangeAction, CommValueAddAction or CommProtectAction) and raises
 * PlayerData.isWaitingForServer, and each later update returns until that flag is cleared. After
 * that, a faction-origin request removes itself from the first pending faction card's actions,
 * while other origins leave it in place.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Changes the Value of a CommunityCard.
/// </summary>
public class CommValueChangeRequest : MoWAction
{
    public string cardToAffectID;
    public string fatherCardID;
    public string fatherCardOwner;

    int newValue;

    public CommValueChangeRequest(CommunityCard _cardToAffect, FactionCard _effectFatherCard, int _newValue)
    {
        // Without a source card both fields hold the literal text "null", so the message still
        // carries all its fields.
        if(_effectFatherCard == null)
        {
            fatherCardID = "null";
            fatherCardOwner = "null";
        }
        else
        {
            fatherCardID = _effectFatherCard.cardID;
            fatherCardOwner = _effectFatherCard.owner;
        }

        cardToAffectID = _cardToAffect.cardID;
        newValue = _newValue;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            // Field order is player, action name, target ID, new value, source ID, source owner,
            // origin; origin is last here, while the add-points message puts it third.
            string sendAction = PlayerData.instance.localPlayer.playerName + "/CommValueChangeAction/" + cardToAffectID + "/" + newValue + "/" + fatherCardID + "/" + fatherCardOwner + "/" + origin;
            NetworkManager.instance.SendAction(sendAction);

            PlayerData.instance.isWaitingForServer = true;
        }
        else
        {
            if (PlayerData.instance.isWaitingForServer)
                return;

            if (origin == ActionOrigins.faction)
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
        }
    }
}


/// <summary>
/// Adds to the Value of a CommunityCard.
/// </summary>
public class CommValueAddRequest : MoWAction
{
    public string cardToAffectID;
    public string fatherCardID;
    public string fatherCardOwner;

    /// <summary>
    /// The amount added to the card's current value, as opposed to the replacement value sent by
    /// CommValueChangeRequest.
    /// </summary>
    int valueToAdd;

    public CommValueAddRequest(CommunityCard _cardToAffect, FactionCard _effectFatherCard, int _valueToAdd)
    {
        if (_effectFatherCard == null)
        {
            fatherCardID = "null";
            fatherCardOwner = "null";
        }
        else
        {
            fatherCardID = _effectFatherCard.cardID;
            fatherCardOwner = _effectFatherCard.owner;
        }

        cardToAffectID = _cardToAffect.cardID;
        valueToAdd = _valueToAdd;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            // Same field layout as the change request, carrying the amount to add instead of the
            // new value.
            string sendAction = PlayerData.instance.localPlayer.playerName + "/CommValueAddAction/" + cardToAffectID + "/" + valueToAdd + "/" + fatherCardID + "/" + fatherCardOwner + "/" + origin;
            NetworkManager.instance.SendAction(sendAction);

            PlayerData.instance.isWaitingForServer = true;
        }
        else
        {
            if (PlayerData.instance.isWaitingForServer)
                return;

            if (origin == ActionOrigins.faction)
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
        }
    }
}



/// <summary>
/// Protects a CommunityCard.
/// </summary>
public class CommProtectRequest : MoWAction
{
    public string cardToAffectID;
    public string fatherCardID;
    public string fatherCardOwner;

    public CommProtectRequest(CommunityCard _cardToAffect, FactionCard _effectFatherCard)
    {
        // Same "null" placeholder rule as the other two requests.
        if (_effectFatherCard == null)
        {
            fatherCardID = "null";
            fatherCardOwner = "null";
        }
        else
        {
            fatherCardID = _effectFatherCard.cardID;
            fatherCardOwner = _effectFatherCard.owner;
        }

        cardToAffectID = _cardToAffect.cardID;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();

            // This message has no value field, so origin is the sixth field rather than the
            // seventh.
            string sendAction = PlayerData.instance.localPlayer.playerName + "/CommProtectAction/" + cardToAffectID + "/" + fatherCardID + "/" + fatherCardOwner + "/" + origin;
            NetworkManager.instance.SendAction(sendAction);

            PlayerData.instance.isWaitingForServer = true;
        }
        else
        {
            if (PlayerData.instance.isWaitingForServer)
                return;

             if (origin == ActionOrigins.faction)
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
        }
    }
}
