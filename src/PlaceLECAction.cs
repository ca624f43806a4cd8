/*
 * Plays a lasting effect card from a hand onto a board row. The first update finds the card by ID
 * in the hand of handOwnerName, binds it to the row and owner, and runs PreActivateActions. When
 * the card needs a draw, that update also queues a CommDrawActionInRowEffect. What follows depends
 * on the card's trigger. commDraw, none and commMove cards join FactionManager.rowEffects; one
 * update later they are placed into their row slot, updated once and followed by a
 * CheckForMoveTriggeredLECRequest. removeRowEffect cards are discarded and apply their removal
 * effect over a countdown.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaceLECAction : MoWAction
{
    //place new lasting effect
    //activate lasting effect

    LastingEffectCard factionPlayed;
    int row;
    string ownerName;
    string handOwnerName;
    string cardID;
    public PlaceLECAction(string _cardID, int _row, string _owner, string _handOwner)
    {
        inProcess = false;
        cardID = _cardID;
        row = _row;
        // A single tick means the placing path finishes on the update right after setup.
        processTicks = 1;
        ownerName = _owner;
        handOwnerName = _handOwner;
    }    
    public override void CustomUpdate ()
    {
        Debug.Log("ENTRO BIEN ACA");
        GameManager.instance.playingFaction = true;
        if (!inProcess)
        {
            AssignOrigin();
            
            // The local player's hand is P1Hand; any other hand owner reads P2Hand.
            if (handOwnerName == PlayerData.instance.localPlayer.playerName)
            {
                foreach (FactionCard pair in FactionManager.instance.P1Hand)
                {
                    // IsSubclassOf is false for the type itself, so only cards of a type derived
                    // from LastingEffectCard can match. With duplicate IDs, the last match wins.
                    if (pair.GetType().IsSubclassOf(typeof(LastingEffectCard)))
                    {
                        LastingEffectCard card = (LastingEffectCard)pair;
                        if (card.cardID == cardID)
                        {
                            factionPlayed = card;
                        }
                    }
                }      
            }
            else
            {
                foreach (FactionCard pair in FactionManager.instance.P2Hand)
                {
                    if (pair.GetType().IsSubclassOf(typeof(LastingEffectCard)))
                    {
                        LastingEffectCard card = (LastingEffectCard)pair;
                        if (card.cardID == cardID)
                        {
                            factionPlayed = card;
                        }
                    }
                }     
            }
            factionPlayed.currentRow = row;
            factionPlayed.ownerName = ownerName;
            factionPlayed.PreActivateActions();
            if (factionPlayed.requiresDraw)
            {
                // Index 1 puts the row draw right behind the action at the head of pendingActions.
                GameManager.instance.pendingActions.Insert(1,
                    new CommDrawActionInRowEffect(row));
            }
            
        }

        // For these three triggers the card is placed on the row. The inner inProcess check tells
        // the setup update from the finishing one, because the first-update block above leaves
        // inProcess false.
        if ((factionPlayed.trigger == LastingEffectCard.Trigger.commDraw)
            || (factionPlayed.trigger == LastingEffectCard.Trigger.none) || (factionPlayed.trigger == LastingEffectCard.Trigger.commMove))
        {
            if (!inProcess)
            {
                factionPlayed.ownerName = ownerName;
                inProcess = true;
                // Unless doCardsInRow is set, every card already in the row gets an
                // AlreadyDidLECEffectStatus for this effect at placement.
                if (!factionPlayed.doCardsInRow)
                {
                    foreach (GameObject go in CardManager.instance.cardsOnBoard[row])
                    {
                        CommunityCard com = go.GetComponent<CommunityCard>();
                        com.statusManager.statusList.Add(new AlreadyDidLECEffectStatus(factionPlayed));
                    }
                }
                MoWSoundManager.instance.PlayCardUpLightSound();
                factionPlayed.displayRotation = DisplayRotation.straight;
                factionPlayed.displayFace = DisplayFace.front;
                factionPlayed.transform.rotation = Quaternion.Euler(factionPlayed.transform.rotation.x,
                    factionPlayed.transform.rotation.y, 0f);
                // Removing from both hands needs no owner check, because List.Remove on the hand
                // without the card does nothing.
                FactionManager.instance.P1Hand.Remove(factionPlayed);
                FactionManager.instance.P2Hand.Remove(factionPlayed);
                FactionManager.instance.AlignHands();
                FactionManager.instance.rowEffects.Add(factionPlayed);
            }
            else
            {
                processTicks--;
                if (processTicks == 0)
                {
                    // Cards that carry a drawn community card use smallFactRow and sit 2 units
                    // lower on y than those that do not, for example -29.3 versus -27.3 in row 1.
                    if (factionPlayed.requiresDraw)
                    {
                        factionPlayed.DisplSize = DisplaySize.smallFactRow;
                    }
                    else
                    {
                        factionPlayed.DisplSize = DisplaySize.smallCommRow;
                    }
                    // Rows 1, 2, 4 and 5 fill rowEffectsCards slots 0 to 3, the same slots
                    // CommDrawActionInRowEffect reads; row 3 gets no position or slot.
                    switch (row)
                    {
                        case 1:
                            if (factionPlayed.requiresDraw)
                            {
                                factionPlayed.position = new Vector3(-30.21f, -29.3f, 1.86f);
                            }
                            else
                            {
                                factionPlayed.position = new Vector3(-30.21f, -27.3f, 1.86f);
                            }
                                FactionManager.instance.rowEffectsCards[0] = factionPlayed;
                            break;
                        case 2:
                            if (factionPlayed.requiresDraw)
                            {
                                factionPlayed.position = new Vector3(-16.12f, -35.51f, -0.15f);
                            }
                            else
                            {
                                factionPlayed.position = new Vector3(-16.12f, -33.51f, -0.15f);
                            }
                                FactionManager.instance.rowEffectsCards[1] = factionPlayed;
                            break;
                        case 4:
                            if (factionPlayed.requiresDraw)
                            {
                                factionPlayed.position = new Vector3(16.12f, -35.51f, -0.15f);
                            }
                            else
                            {
                                factionPlayed.position = new Vector3(16.12f, -33.51f, -0.15f);
                            }
                                FactionManager.instance.rowEffectsCards[2] = factionPlayed;
                            break;
                        case 5:
                            if (factionPlayed.requiresDraw)
                            {
                                factionPlayed.position = new Vector3(30.21f, -29.3f, 1.86f);
                            }
                            else
                            {
                                factionPlayed.position = new Vector3(30.21f, -27.3f, 1.86f);
                            }
                                FactionManager.instance.rowEffectsCards[3] = factionPlayed;
                            break;

                    }
                    // Runs the card's AI and normal updates once in place, then queues a check for
                    // move-triggered effects before leaving.
                    factionPlayed.CustomAIUpdate();
                    factionPlayed.CustomUpdate();
                    GameManager.instance.pendingActions.Add(new CheckForMoveTriggeredLECRequest());
                    GameManager.instance.pendingActions.Remove(this);

                }
            }
        }else if(factionPlayed.trigger == LastingEffectCard.Trigger.removeRowEffect)
        {
            // A removeRowEffect card goes face up and big, leaves the hands and is discarded under
            // the local player's name.
            if (!inProcess)
            {
                inProcess = true;
                factionPlayed.displayRotation = DisplayRotation.straight;
                factionPlayed.displayFace = DisplayFace.front;
                factionPlayed.transform.rotation = Quaternion.Euler(factionPlayed.transform.rotation.x,
                    factionPlayed.transform.rotation.y, 0f);
                factionPlayed.DisplSize = DisplaySize.big;
                FactionManager.instance.P1Hand.Remove(factionPlayed);
                FactionManager.instance.P2Hand.Remove(factionPlayed);
                FactionManager.instance.AlignHands();
                FactionManager.instance.AddToDiscard(factionPlayed,
                    PlayerData.instance.localPlayer.playerName);
            }
            else
            {
                processTicks--;
                // processTicks starts at 1, so from the third update on, while the count runs from
                // -1 to -220, each update resets the card's size and position and calls
                // RowEffectRemoveEffect again. That makes 220 calls in all before the action is
                // removed.
                if (processTicks < 0)
                {
                    factionPlayed.DisplSize = DisplaySize.normal;
                    factionPlayed.position = CardManager.instance.afterlifePosition
                        + Vector3.left * 15f;
                    //custom actions
                    factionPlayed.RowEffectRemoveEffect();
                    if (processTicks == -220)
                    {
                        RemoveActionFromList();
                    }
                }
            }
        }
    }
}
