/*
 * Draws one community card and animates it either onto the plateau or into a row. The bool
 * constructor selects the plateau path, where visibility decides whether the card shows its face;
 * the int constructor selects a row, clamped to 0..6. The first update performs the draw through
 * CardManager.DrawCommunity, publishes the card as both cardToHandle and drawnCard, and sets its
 * face, rotation and size. Later updates count down from 75, aligning plateau cards at 50,
 * shrinking to normal at 25, refreshing scores at 0 and removing the action below zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// This Action adds a Community card FROM the Draw Deck TO the PLATEAU.
/// </summary>
public class CommDrawAction : MoWAction
{
    public CommunityCard cardDraw;

    public int rowToAddCard = 3;

    bool drawToPlateau;

    bool visibility;

    string cardToDrawID;

    public CommDrawAction(bool _visibility, string cardToDraw = "null")
    {
        inProcess = false;
        processTicks = 75;
        playerControlled = false;
        this.rowToAddCard = 3;
        // Origin is preset to faction, and AssignOrigin runs again on the first update before
        // origin is read.
        origin = ActionOrigins.faction;
        drawToPlateau = true;
        visibility = _visibility;
        cardToDrawID = cardToDraw;
    }
    public CommDrawAction(int rowNumber = 3, string cardToDraw = "null")
    {
        inProcess = false;
        processTicks = 75;
        playerControlled = false;
        this.rowToAddCard = Mathf.Clamp(rowNumber, 0, 6);
        origin = ActionOrigins.faction;
        drawToPlateau = false;
        cardToDrawID = cardToDraw;
    }

    public override void CustomUpdate()
    {

        if (!inProcess)
        {
            MoWSoundManager.instance.PlayCardDrawnSound();

            AssignOrigin();

            inProcess = true;

            if (drawToPlateau)
            {
                if(cardToDrawID == string.Empty)
                    CardManager.instance.cardToHandle = CardManager.instance.DrawCommunity(true);
                else
                    CardManager.instance.cardToHandle = CardManager.instance.DrawCommunity(true, 3, cardToDrawID);
                CardManager.instance.cardToHandle.castedDustParticles = true;

                // The plateau card is placed at height 40 at the front position's depth.
                CardManager.instance.cardToHandle.position = new Vector3(0, 40, CardManager.instance.frontPosition.z);
            }
            else
            {
                if(cardToDrawID == string.Empty)
                    CardManager.instance.cardToHandle = CardManager.instance.DrawCommunity(false, rowToAddCard);
                else
                    CardManager.instance.cardToHandle = CardManager.instance.DrawCommunity(false, rowToAddCard, cardToDrawID);

                if (origin == ActionOrigins.gameManager)
                {
                    // Inserted at index 1 so the draw-trigger check comes right after the pending
                    // action at index 0.
                    GameManager.instance.pendingActions.Insert(1, new CheckForDrawTriggeredLECAction(CardManager.instance.cardToHandle.cardID));
                }
            }

            cardDraw = CardManager.instance.cardToHandle;
            CardManager.instance.drawnCard = cardDraw;

            // Only faction draws into row 3 are recorded in recNeutralCards.
            if (origin == ActionOrigins.faction && !drawToPlateau && rowToAddCard == 3)
            {
                CommDrawManager.instance.recNeutralCards.Add(cardDraw);
            }

            // Plateau draws hide the face unless visibility is set; row draws are always shown
            // face up.
            if (drawToPlateau && !visibility)
                CardManager.instance.cardToHandle.displayFace = DisplayFace.back;
            else
                CardManager.instance.cardToHandle.displayFace = DisplayFace.front;
            CardManager.instance.cardToHandle.displayRotation = DisplayRotation.straight;

            if (drawToPlateau)
            {
                CardManager.instance.cardToHandle.DisplSize = DisplaySize.normal;
            }
            else
            {
                // Row draws start big and shrink to normal at tick 25.
                CardManager.instance.cardToHandle.DisplSize = DisplaySize.big;
            }
        }
        else
        {
            processTicks--;
            if (processTicks >= 0)
            {
                switch (processTicks)
                {
                    case 50:
                        if(drawToPlateau)
                            CardManager.instance.AlignAllCards();
                        break;
                    case 25:
                        CardManager.instance.cardToHandle.DisplSize = DisplaySize.normal;
                        break;
                    case 0:
                        CardManager.instance.UpdateScoreUI();
                        break;
                }
            }
            else
            {
                RemoveActionFromList();
            }
        }
    }
}
