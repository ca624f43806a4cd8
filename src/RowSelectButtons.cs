using UnityEngine;

// The buttons that let the player pick a row for SelectRow: one a row, 1 to 5 (rowButtons[row - 1]); Open shows the
// rows offered, a press hands the row to the SelectRow now running.
public class RowSelectButtons : MonoBehaviour
{
    public static RowSelectButtons instance;
    public GameObject[] rowButtons;

    void Awake()
    {
        instance = this;
    }

    public void Open(int[] rows)
    {
        Close();
        foreach (int row in rows)
        {
            rowButtons[row - 1].SetActive(true);
        }
    }

    public void Close()
    {
        foreach (GameObject button in rowButtons)
        {
            button.SetActive(false);
        }
    }

    public void Select(int row)
    {
        MoWAction action = GameManager.instance.GetCurrentAction();
        if (action != null && action.GetType() == typeof(SelectRow))
        {
            ((SelectRow)action).Select(row);
        }
    }
}
