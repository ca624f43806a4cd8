/*
 * Asks the player to pick a board row from a given set through RowSelectButtons, and closes them
 * once Select has stored a row or FinishSelection is called.
 */
using UnityEngine;

public class SelectRow : MoWAction
{
    private int[] rowsToPick;
    public int pickedRow = -1;
    public SelectRow(int[] _rowsToPick)
    {
        playerControlled = true;
        // Clamps the caller's array in place to rows 1 through 5 and keeps that same array; for
        // example, 0 becomes 1 and 7 becomes 5.
        for (int i = 0; i < _rowsToPick.Length; i++)
        {
            _rowsToPick[i] = Mathf.Clamp(_rowsToPick[i], 1, 5);
        }
        rowsToPick = _rowsToPick;
    }
    public override void CustomUpdate ()
    {
        if (!inProcess)
        {
            inProcess = true;
            AssignOrigin();
            RowSelectButtons.instance.Open(rowsToPick);
        }
        else
        {
            if(pickedRow >= 1 && pickedRow <= 5)
            {
                RowSelectButtons.instance.Close();
            }
        }
    }
    public void FinishSelection()
    {
        RowSelectButtons.instance.Close();
        if (inProcess && (origin == ActionOrigins.faction))
        {
            FactionManager.instance.pendingFactionCards[0].actions
                        .Remove(this);
        }
    }
    public void Select(int rowSelected)
    {
        // Because of the clamp, any call counts as a pick: Select(0) stores row 1.
        pickedRow = Mathf.Clamp(rowSelected,1,5);
    }
}
