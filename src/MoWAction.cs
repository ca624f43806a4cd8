using System.Collections.Generic;

// Base of every match action. An action sits in one of three lists (GameManager.pendingActions, the head faction card's
// actions, or a round-effect card's list for the current RoundEffectManager.mode); the list's head gets CustomUpdate once a tick.
public abstract class MoWAction
{
    public bool inProcess;
    public int processTicks;
    public ActionOrigins origin;
    public bool originAssigned;
    protected bool playerControlled;
    private bool skippable;

    public bool Skippable
    {
        get { return skippable; }
    }

    public void MakeSkippable()
    {
        skippable = true;
    }

    /// <summary>
    /// Sets origin from the list that holds this action and starts that list's counter at processTicks.
    /// A preset origin (originAssigned) is kept.
    /// </summary>
    public void AssignOrigin()
    {
        if (originAssigned)
        {
            return;
        }

        if (GameManager.instance.pendingActions.Contains(this))
        {
            origin = ActionOrigins.gameManager;
            GameManager.instance.timeCounter = processTicks;
        }
        else if (FactionManager.instance.pendingFactionCards.Count > 0 && FactionManager.instance.pendingFactionCards[0].actions.Contains(this))
        {
            origin = ActionOrigins.faction;
            FactionManager.instance.counter = processTicks;
        }
        else if (RoundEffectList() != null && RoundEffectList().Contains(this))
        {
            origin = ActionOrigins.roundEffect;
            RoundEffectManager.instance.counter = processTicks;
        }
    }

    /// <summary>
    /// Removes this action from the list its origin names.
    /// </summary>
    public void RemoveActionFromList()
    {
        if (origin == ActionOrigins.gameManager)
        {
            GameManager.instance.pendingActions.Remove(this);
        }
        else if (origin == ActionOrigins.faction)
        {
            if (FactionManager.instance.pendingFactionCards.Count > 0)
            {
                FactionManager.instance.pendingFactionCards[0].actions.Remove(this);
            }
        }
        else if (origin == ActionOrigins.roundEffect)
        {
            string modeName = RoundEffectManager.instance.mode.ToString();
            List<RoundEffectCard> recList = RoundEffectManager.instance.pendingRECLists.GetListByName(modeName);
            if (recList != null && recList.Count > 0)
            {
                recList[0].RemoveActionFromList(this, modeName);
            }
        }
    }

    // The action list of the round-effect card now running, or null.
    private List<MoWAction> RoundEffectList()
    {
        if (RoundEffectManager.instance == null || RoundEffectManager.instance.mode == RoundEffectManager.Mode.None)
        {
            return null;
        }
        string modeName = RoundEffectManager.instance.mode.ToString();
        List<RoundEffectCard> recList = RoundEffectManager.instance.pendingRECLists.GetListByName(modeName);
        if (recList == null || recList.Count == 0)
        {
            return null;
        }
        return recList[0].actionsLists.GetListByName(modeName).actions;
    }

    public virtual void CustomUpdate()
    {
    }

    public virtual void CustomRealUpdate()
    {
    }
}
