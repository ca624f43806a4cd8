/*
 * Base for cards that stay on the table as round effects. Each card keeps one action list per
 * RoundEffectManager.Mode and has virtual hooks that the manager calls at turn, move-phase and
 * faction-play boundaries. When the card is played, CustomUpdate queues an AddRoundEffectRequest
 * and then runs the card's queued actions, one per call, until none remain. During a phase, the
 * manager calls RECUpdate, which picks the list for the current mode and advances only its first
 * action. Clicking the card opens the round-effects view unless a menu is open or a hand selection
 * is in progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class RoundEffectCard : FactionCard
{
    [Space(10)]
    [Header("Round Effect Cards")]
    public Face facePlayed;
    /// <summary>
    /// Increased by one on each RoundEffectManager.PlayTurnActions call for the owning side.
    /// </summary>
    public int roundNumber;
    /// <summary>
    /// Set from RoundEffectManager.instance.mode by UpdateCurrentList, and null while the mode is
    /// None.
    /// </summary>
    protected ListOfActions currentList;

    public ActionsLists actionsLists = new ActionsLists();

    protected RoundEffectCard() : base()
    {

    }

    public override void CustomUpdate()
    {
        // The first call only queues the request and marks the card as in process. Later calls
        // drive actions[0] each time, and once the list is empty FinishAllCardActions runs.
        if (!inProcess)
        {
            actions.Add(new AddRoundEffectRequest(this));

            inProcess = true;
        }
        else if (actions.Count > 0)
        {
            actions[0].CustomUpdate();
        }
        else
        {
            FinishAllCardActions();
        }
    }

    public void UpdateCurrentList()
    {
        // Each mode other than None selects the ActionsLists field with the same name; a mode
        // outside these cases leaves currentList as it was.
        switch (RoundEffectManager.instance.mode)
        {
            case RoundEffectManager.Mode.None:
                currentList = null;
                break;
            case RoundEffectManager.Mode.TurnSt1:
                currentList = actionsLists.TurnSt1;
                break;
            case RoundEffectManager.Mode.TurnSt2:
                currentList = actionsLists.TurnSt2;
                break;
            case RoundEffectManager.Mode.MovePhEnd1:
                currentList = actionsLists.MovePhEnd1;
                break;
            case RoundEffectManager.Mode.MovePhEnd2:
                currentList = actionsLists.MovePhEnd2;
                break;
            case RoundEffectManager.Mode.FacPhSt1:
                currentList = actionsLists.FacPhSt1;
                break;
            case RoundEffectManager.Mode.FacPhSt2:
                currentList = actionsLists.FacPhSt2;
                break;
            case RoundEffectManager.Mode.FacPhEnd1:
                currentList = actionsLists.FacPhEnd1;
                break;
            case RoundEffectManager.Mode.FacPhEnd2:
                currentList = actionsLists.FacPhEnd2;
                break;
            case RoundEffectManager.Mode.TurnEnd1:
                currentList = actionsLists.TurnEnd1;
                break;
            case RoundEffectManager.Mode.TurnEnd2:
                currentList = actionsLists.TurnEnd2;
                break;
            case RoundEffectManager.Mode.GameEnd:
                currentList = actionsLists.GameEnd;
                break;
        }
    }

    public virtual void RECUpdate()
    {
        // This expects a mode other than None, because currentList is null then and the next line
        // would throw; RoundEffectManager.CustomUpdate only calls it in the other modes.
        UpdateCurrentList();

        // Only the first action advances per call, so the actions in a list run strictly in order.
        if (currentList.actions.Count > 0)
        {
            currentList.actions[0].CustomUpdate();
        }
    }

    /// <summary>
    /// Called by RoundEffectManager.AddRoundEffect after the card has been put into a round-effect
    /// list and before the stacks are realigned.
    /// </summary>
    public virtual void OnPlayedAction()
    {
        

    }

    public virtual void RoundCustomUpdate()
    {

    }

    public virtual void EndGameAction()
    {

    }

    /// <summary>
    /// RoundEffectManager calls the start-turn, end-move-phase, end-faction-play and end-turn hooks
    /// on every card on both sides. It chooses the Owner or the Opponent variant by which of its
    /// two lists holds the card.
    /// </summary>
    public virtual void OnOpponentStartTurn()
    {
        
    }

    public virtual void OnOwnerStartTurn()
    {
        
    }

    public virtual void OnOpponentEndMovePhase()
    {

    }

    public virtual void OnOwnerEndMovePhase()
    {
        
    }

    public virtual void OnOpponentEndFactionPlay()
    {

    }

    public virtual void OnOwnerEndFactionPlay()
    {
        
    }

    public virtual void OnOwnerEndTurn()
    {
        
    }

    public virtual void OnOpponentEndTurn()
    {
        
    }

    public void ShowRoundEffectCard()
    {
        // Does nothing unless the card is in one of the manager's two round-effect lists.
        if(RoundEffectManager.instance.roundEffects1.Contains(this) || RoundEffectManager.instance.roundEffects2.Contains(this))
        {
            MoWAction currentAction = GameManager.instance.GetCurrentAction();

            // GetType() compares the exact type, so a subclass of SelectFromHand does not block
            // the view.
            if (!(currentAction != null && currentAction.GetType() == typeof(SelectFromHand)))
            {
                FactionCardScrollView.instance.OpenRoundEffects(currentOwner, false, "SELECT");
            }
        }
    }

    private void OnMouseUp()
    {
        // Unity calls this when a mouse press that began on this card's collider is released, and
        // the click is ignored while any menu is open.
        if (!MoWButton.menuOpen && !MenuManager.instance.isAnyMenuOpen())
        {
            ShowRoundEffectCard();
        }
    }

    public void RemoveActionFromList(MoWAction action, string nameOfList)
    {
        List<MoWAction> list = null;

        // An unknown name leaves list null, and the Remove call then throws
        // NullReferenceException. List.Remove drops only the first matching entry and does nothing
        // if the action is not there.
        switch (nameOfList)
        {
            case "TurnSt1":
                list = actionsLists.TurnSt1.actions;
                break;
            case "TurnSt2":
                list = actionsLists.TurnSt2.actions;
                break;
            case "MovePhEnd1":
                list = actionsLists.MovePhEnd1.actions;
                break;
            case "MovePhEnd2":
                list = actionsLists.MovePhEnd2.actions;
                break;
            case "FacPhSt1":
                list = actionsLists.FacPhSt1.actions;
                break;
            case "FacPhSt2":
                list = actionsLists.FacPhSt2.actions;
                break;
            case "FacPhEnd1":
                list = actionsLists.FacPhEnd1.actions;
                break;
            case "FacPhEnd2":
                list = actionsLists.FacPhEnd2.actions;
                break;
            case "TurnEnd1":
                list = actionsLists.TurnEnd1.actions;
                break;
            case "TurnEnd2":
                list = actionsLists.TurnEnd2.actions;
                break;
            case "GameEnd":
                list = actionsLists.GameEnd.actions;
                break;
        }

        list.Remove(action);
    }

    /// <summary>
    /// Holds one ListOfActions per mode other than None. Each is named after the matching
    /// RoundEffectManager.Mode member, so UpdateCurrentList and the string lookups line up.
    /// </summary>
    public class ActionsLists
    {
        public ListOfActions TurnSt1;
        public ListOfActions TurnSt2;
        public ListOfActions MovePhEnd1;
        public ListOfActions MovePhEnd2;
        public ListOfActions FacPhSt1;
        public ListOfActions FacPhSt2;
        public ListOfActions FacPhEnd1;
        public ListOfActions FacPhEnd2;
        public ListOfActions TurnEnd1;
        public ListOfActions TurnEnd2;
        public ListOfActions GameEnd;

        public ActionsLists()
        {
            TurnSt1 = new ListOfActions();
            TurnSt2 = new ListOfActions();
            MovePhEnd1 = new ListOfActions();
            MovePhEnd2 = new ListOfActions();
            FacPhSt1 = new ListOfActions();
            FacPhSt2 = new ListOfActions();
            FacPhEnd1 = new ListOfActions();
            FacPhEnd2 = new ListOfActions();
            TurnEnd1 = new ListOfActions();
            TurnEnd2 = new ListOfActions();
            GameEnd = new ListOfActions();
        }

        public ListOfActions GetListByName(string nameOfTheList)
        {
            ListOfActions list = null;

            // Returns null for any name not listed here, so callers must pass an exact member
            // name.
            switch (nameOfTheList)
            {
                case "TurnSt1":
                    list = TurnSt1;
                    break;
                case "TurnSt2":
                    list = TurnSt2;
                    break;
                case "MovePhEnd1":
                    list = MovePhEnd1;
                    break;
                case "MovePhEnd2":
                    list = MovePhEnd2;
                    break;
                case "FacPhSt1":
                    list = FacPhSt1;
                    break;
                case "FacPhSt2":
                    list = FacPhSt2;
                    break;
                case "FacPhEnd1":
                    list = FacPhEnd1;
                    break;
                case "FacPhEnd2":
                    list = FacPhEnd2;
                    break;
                case "TurnEnd1":
                    list = TurnEnd1;
                    break;
                case "TurnEnd2":
                    list = TurnEnd2;
                    break;
                case "GameEnd":
                    list = GameEnd;
                    break;
            }

            return list;
        }

    }
}
