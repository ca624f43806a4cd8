/*
 * Runs a card-selection step over a given list of community cards. The first update highlights the
 * picks and opens the pick UI, and later updates wait for FinishSelection or for the list to
 * empty. How it ends depends on origin: gameManager actions follow GameManager.timeCounter and
 * leave GameManager.pendingActions, and faction actions leave the first pending faction card's
 * action list. roundEffect actions only wait for FinishSelection. The picks list is shared by
 * reference with FactionManager or GameManager, so removals made through those fields show up in
 * possiblePicks.Count here.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommSelectAction : MoWAction
{
    public List<CommunityCard> possiblePicks;
    bool selectionFinished;
    public string buttonText = string.Empty;
    public CommSelectAction(List<CommunityCard> _possiblePicks, string _buttonText, bool skippable = false)
    {
        processTicks = 1850;
        possiblePicks = _possiblePicks;
        playerControlled = true;
        buttonText = _buttonText;
        // This is the default origin until AssignOrigin runs on the first update.
        origin = ActionOrigins.faction;
        if (skippable)
        {
            MakeSkippable();
        }
    }
    public void FinishSelection()
    {
        selectionFinished = true;
    }
    public override void CustomUpdate ()
    {
        if (!inProcess)
        {
            inProcess = true;
            CardManager.instance.cardButtonOn = true;
            CardManager.instance.cardButtonText = buttonText;
            // Starts as a copy, but the gameManager branch below replaces it with the same list
            // object held in possiblePicks.
            GameManager.instance.possiblePicks = new List<CommunityCard>(possiblePicks);
            AssignOrigin();
            if (Skippable) SkipButton.instance.OpenButton();
            CardManager.instance.DisableAllCardParticles();
            foreach (CommunityCard card in possiblePicks)
            {
                card.possibleSelect = true;
                card.DisplSize = DisplaySize.iaDrag;
                
            }
            if (origin == ActionOrigins.faction)
            {
                FactionManager.instance.possiblePicks = possiblePicks;
                UIManager.instance.selectingCardBackground = true;
            }
            else if (origin == ActionOrigins.gameManager)
            {
                GameManager.instance.possiblePicks = possiblePicks;
                UIManager.instance.selectingCardBackground = false;
            }
            else if(origin == ActionOrigins.roundEffect)
            {
                UIManager.instance.selectingCardBackground = true;
            }
        }
        else
        {
            if (selectionFinished)
            {
                if (Skippable) SkipButton.instance.CloseButton();
                RemoveActionFromList();
            }
            else
            {
                if (origin == ActionOrigins.gameManager)
                {
                    if (possiblePicks.Count == 0)
                    {
                        UIManager.instance.selectingCardBackground = false;
                        GameManager.instance.pendingActions.Remove(this);
                    }
                    // A timeCounter above zero means still waiting. At exactly zero a random pick,
                    // index 0 to Count-1, goes to cardToHandle, and below zero the selection is
                    // torn down.
                    if (GameManager.instance.timeCounter > 0)
                    {
                    }
                    else
                    {
                        if (GameManager.instance.timeCounter == 0)
                        {
                            CardManager.instance.cardToHandle = possiblePicks[Random.Range(0, possiblePicks.Count)]; //handle randomly
                            UIManager.instance.selectingCardBackground = false;
                        }
                        else if (GameManager.instance.timeCounter < 0)
                        {
                            UIManager.instance.selectingCardBackground = false;
                            foreach (CommunityCard card in possiblePicks)
                            {
                                card.possibleSelect = false;
                                card.DisplSize = DisplaySize.normal;
                            }
                            // After the gameManager branch this is the same object as
                            // possiblePicks, so the call empties that list too.
                            GameManager.instance.possiblePicks.Clear();
                            GameManager.instance.pendingActions.Remove(this);
                        }
                    }
                }
                else if (origin == ActionOrigins.faction)
                {
                    // The skip button is also closed here because an emptied list ends the action
                    // without FinishSelection.
                    if (possiblePicks.Count == 0)
                    {
                        UIManager.instance.selectingCardBackground = false;
                        FactionManager.instance.pendingFactionCards[0].actions
                            .Remove(this);
                        if (Skippable)
                        {
                            SkipButton.instance.CloseButton();
                        }
                    }
                }else if(origin == ActionOrigins.roundEffect)
                {
                    // A roundEffect selection only clears the background here; it stays queued
                    // until FinishSelection is called.
                    if (possiblePicks.Count == 0)
                    {
                        UIManager.instance.selectingCardBackground = false;
                    }
                }
            }
        }
    }
}
