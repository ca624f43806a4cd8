/*
 * Draws a community card onto a row effect and links it both ways to the lasting effect card held
 * in the matching slot of FactionManager.rowEffectsCards. It then plays out a timed shrink before
 * removing itself from GameManager.pendingActions. The first update does all the linking, and
 * later updates only count processTicks down from 75. The drawn card is passed along through the
 * shared field CardManager.cardToHandle and is also kept in cardDraw.
 */
using UnityEngine;
public class CommDrawActionInRowEffect : MoWAction
{
    public CommunityCard cardDraw;
    /// <summary>
    /// Board row number; only rows 1, 2, 4 and 5 have a slot in the switch below.
    /// </summary>
    int row;
    public CommDrawActionInRowEffect(int _row)
    {
        inProcess = false;
        processTicks = 75;
        playerControlled = false;
        row = _row;
    }
    public override void CustomUpdate()
    {
        if (!inProcess)
        {
            inProcess = true;
            CardManager.instance.cardToHandle =
            CardManager.instance.DrawCommunityInRowEffect(row);
            MoWSoundManager.instance.PlayCardDrawnSound();
            cardDraw = CardManager.instance.cardToHandle;
            CardManager.instance.cardToHandle.displayFace 
                = DisplayFace.front;
            CardManager.instance.cardToHandle.displayRotation 
                = DisplayRotation.straight;
            CardManager.instance.cardToHandle.DisplSize
                = DisplaySize.big;
            // Rows 1, 2, 4 and 5 map to rowEffectsCards slots 0, 1, 2 and 3. For row 3 or any
            // other value the card is drawn and shown but tied to no slot.
            switch (row)
            {
                case 1:
                    // Each case records the card and its color on the effect card and points the
                    // card back at that effect through factionRelated. It then flags the card as
                    // in a row and lets the effect card move through RowEffectMove.
                    FactionManager.instance.rowEffectsCards[0].colorDrown =
                        CardManager.instance.cardToHandle.properties.cardColor;
                    FactionManager.instance.rowEffectsCards[0].cardDrown 
                        = CardManager.instance.cardToHandle;
                    CardManager.instance.cardToHandle.factionRelated
                        = FactionManager.instance.rowEffectsCards[0];
                    CardManager.instance.cardToHandle.isInRow = true;
                    FactionManager.instance.rowEffectsCards[0].RowEffectMove();
                    break;
                case 2:
                    FactionManager.instance.rowEffectsCards[1].colorDrown =
                            CardManager.instance.cardToHandle.properties.cardColor;
                    FactionManager.instance.rowEffectsCards[1].cardDrown
                        = CardManager.instance.cardToHandle;
                    CardManager.instance.cardToHandle.factionRelated
                        = FactionManager.instance.rowEffectsCards[1];
                    CardManager.instance.cardToHandle.isInRow = true;
                    FactionManager.instance.rowEffectsCards[1].RowEffectMove();
                    break;
                case 4:
                    FactionManager.instance.rowEffectsCards[2].colorDrown =
                            CardManager.instance.cardToHandle.properties.cardColor;
                    FactionManager.instance.rowEffectsCards[2].cardDrown
                        = CardManager.instance.cardToHandle;
                    CardManager.instance.cardToHandle.factionRelated
                        = FactionManager.instance.rowEffectsCards[2];
                    CardManager.instance.cardToHandle.isInRow = true;
                    FactionManager.instance.rowEffectsCards[2].RowEffectMove();
                    break;
                case 5:
                    FactionManager.instance.rowEffectsCards[3].colorDrown =
                            CardManager.instance.cardToHandle.properties.cardColor;
                    FactionManager.instance.rowEffectsCards[3].cardDrown
                        = CardManager.instance.cardToHandle;
                    CardManager.instance.cardToHandle.factionRelated
                        = FactionManager.instance.rowEffectsCards[3];
                    CardManager.instance.cardToHandle.isInRow = true;
                    FactionManager.instance.rowEffectsCards[3].RowEffectMove();
                    break;
            }
        }
        else
        {
            // The card shrinks on the 50th later update, when the count reaches 25, and the action
            // leaves the queue on the 75th, when it reaches 0.
            processTicks--;
            if(processTicks == 25)
            {
                // Reads cardToHandle again, so it shrinks whatever card that shared field holds at
                // this tick.
                CardManager.instance.cardToHandle.DisplSize 
                    = DisplaySize.smallCommRow;
            }
            if(processTicks == 0)
            {
                GameManager.instance.pendingActions.Remove(this);
            }

        }
    }

}
