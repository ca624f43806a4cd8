/*
 * Base class for faction cards that stay on a board row and apply a lasting effect. Subclasses
 * override the empty virtual hooks to react to triggers, decide which rows are allowed and place
 * the card for the AI. CustomStart must run first, since it creates rowAvailable, which
 * GetPossibleRows and DroppedInRow read. When the player drops the card, its x position picks a
 * row and a PlaceLastingEffectRequest is queued on GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LastingEffectCard : FactionCard
{
    public enum Trigger { commMove, commDraw, removeRowEffect, none }
    //If the effect requires a person to draw a community card after being played, or never.
    [Space(10)]
    [Header("Lasting Effect Cards")]
    public bool requiresDraw;
    public Trigger trigger;


    /// This is the row that the lasting card is placed on
    [HideInInspector]
    public int currentRow = -1;
    public bool doCardsInRow = true;
    //This is the automatic color that the community card that is effected by
    //the lasting card wldd get
    [HideInInspector]
    public CardColors colorDrown;

    [HideInInspector]
    public CommunityCard cardDrown;

    [HideInInspector]
    public bool checkedPossibleRows;

    /// <summary>
    /// Four entries, one per row a lasting card may take, standing for board rows 1, 2, 4 and 5 in
    /// that order.
    /// </summary>
    [HideInInspector]
    public bool[] rowAvailable;

    public string ownerName;

    public void CustomStart()
    {
        place = Place.row;
        currentRow = -1;
        rowAvailable = new bool[4];
    }

    protected virtual void ShowLastingEffectCard()
    {
        // Nothing is shown until the card is placed; if it affected a community card, both are
        // shown together.
        if (currentRow != -1)
        {
            if (cardDrown != null)
                CardManager.instance.ShowRowCard(cardDrown, this);
            else
                CardManager.instance.ShowRowCard(this);
        }
    }

    private void OnMouseUp()
    {
        // Clicks are ignored while any menu is open.
        if (MoWButton.menuOpen == false && MenuManager.instance.isAnyMenuOpen() == false)
        {
            ShowLastingEffectCard();
        }
    }

    public virtual void RowEffectMove()
    {

    }
    public virtual void RowEffectDraw(string drawCardID)
    {

    }

    public virtual void RowEffectRemoveEffect()
    {

    }

    public virtual void CheckPossibleRows()
    {
    }

    public virtual void IAPlaceCard()
    {

    }

    /// <summary>
    /// Re-runs CheckPossibleRows and returns the allowed row numbers, e.g. rowAvailable {true,
    /// false, true, false} gives {1, 4}; an empty array means no row is allowed.
    /// </summary>
    public int[] GetPossibleRows()
    {
        CheckPossibleRows();

        List<int> list = new List<int>();

        if (rowAvailable[0])
        {
            list.Add(1);
        }
        if (rowAvailable[1])
        {
            list.Add(2);
        }
        if (rowAvailable[2])
        {
            list.Add(4);
        }
        if (rowAvailable[3])
        {
            list.Add(5);
        }


        int[] toReturn = new int[list.Count];
        for (int i = 0; i < toReturn.Length; i++)
        {
            toReturn[i] = list[i];
        }

        return toReturn;
    }

    public virtual void PreActivateActions()
    {

    }

    public override void AddFactionToPending()
    {
    }

    public virtual void CheckIfActionEnded()
    {

    }

    public void DroppedInRow()
    {
        // The x position must lie strictly between two neighbouring xDivisions entries: [1]–[2] is
        // row 1, [2]–[3] row 2, [4]–[5] row 4, [5]–[6] row 5; other spans, exact boundaries or
        // unavailable rows queue nothing.
        checkedPossibleRows = false;
        if (transform.position.x < CardManager.instance.xDivisions[2] &&
            transform.position.x > CardManager.instance.xDivisions[1] && rowAvailable[0] == true)
        {
            // Setting timeCounter to -1 ends the current wait, as GameManager.EndCurrentAction
            // does.
            GameManager.instance.timeCounter = -1;
            GameManager.instance.pendingActions.Add(new PlaceLastingEffectRequest(cardID, 1, false));
        }

        if (transform.position.x < CardManager.instance.xDivisions[3] &&
    transform.position.x > CardManager.instance.xDivisions[2] && rowAvailable[1] == true)
        {
            GameManager.instance.timeCounter = -1;
            GameManager.instance.pendingActions.Add(new PlaceLastingEffectRequest(cardID, 2, false));
        }

        if (transform.position.x < CardManager.instance.xDivisions[5] &&
transform.position.x > CardManager.instance.xDivisions[4] && rowAvailable[2] == true)
        {
            GameManager.instance.timeCounter = -1;
            GameManager.instance.pendingActions.Add(new PlaceLastingEffectRequest(cardID, 4, false));
        }

        if (transform.position.x < CardManager.instance.xDivisions[6] &&
transform.position.x > CardManager.instance.xDivisions[5] && rowAvailable[3] == true)
        {
            GameManager.instance.timeCounter = -1;
            GameManager.instance.pendingActions.Add(new PlaceLastingEffectRequest(cardID, 5, false));
        }
    }
}
