/*
 * Adds a round effect card in two stages. AddRoundEffectRequest packs the card's id, owners and
 * face into a slash-separated message for NetworkManager, then waits until
 * PlayerData.isWaitingForServer is cleared elsewhere. AddRoundEffectAction is built from those
 * strings, registers the effect with RoundEffectManager and then plays a 20-step reveal across
 * later CustomUpdate calls.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public enum Face { up, down }
public class AddRoundEffectRequest : MoWAction
{
    public string roundEffectCardID;
    public string originalOwner;
    public string currentOwner;
    public string face;

    public AddRoundEffectRequest(RoundEffectCard card)
    {
        roundEffectCardID = card.cardID;
        originalOwner = card.owner;
        currentOwner = card.currentOwner;
        face = card.facePlayed.ToString();
    }
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            // The segment order is sender, action name, card id, original owner, face, current
            // owner. Whatever reads it must take the owners in that order, not in the order of
            // AddRoundEffectAction's constructor.
            string actionString = PlayerData.instance.localPlayer.playerName
                                  + "/AddRoundEffectAction"
                                  + "/" + roundEffectCardID
                                  + "/" + originalOwner
                                  + "/" + face
                                  + "/" + currentOwner;
            NetworkManager.instance.SendAction(actionString);
            PlayerData.instance.isWaitingForServer = true;
        }
        else if (!PlayerData.instance.isWaitingForServer)
        {
            FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
        }
    }
}

public class AddRoundEffectAction : MoWAction
{
    public string roundEffectCardID;
    public RoundEffectCard card;
    public string currentOwner;
    public string originalOwner;
    public Face face;

    public AddRoundEffectAction(string _originalOwner, string _currentOwner, string _roundEffectCardID, string _face)
    {
        roundEffectCardID = _roundEffectCardID;
        currentOwner = _currentOwner;
        originalOwner = _originalOwner;

        // A face string that matches neither name leaves face at its default value, Face.up.
        if (_face == Face.up.ToString())
            face = Face.up;
        else if (_face == Face.down.ToString())
            face = Face.down;

        processTicks = 20;
    }

    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            card = (RoundEffectCard)FactionManager.instance.GetFactionCardByID(originalOwner, roundEffectCardID);
            RoundEffectManager.instance.AddRoundEffect(currentOwner, card, face);
            AssignOrigin();
        }
        else
        {
            processTicks--;

            // processTicks starts at 20 and the first call does not decrement it. The dust fires
            // on the second call (19), the card is placed at 13 and effects realign at 5. The
            // action leaves its list on reaching 0, which takes 21 calls in all.
            if (processTicks == 19)
                ParticleManager.instance.CastDustParticle(CardManager.instance.showPosition);
            else if (processTicks == 13)
            {
                card.position = CardManager.instance.showPosition;
                card.myTransform.position = CardManager.instance.showPosition;
            }
            else if (processTicks == 5)
                RoundEffectManager.instance.AlignRoundEffects();

            if (processTicks <= 0)
                RemoveActionFromList();
        }
    }
}
