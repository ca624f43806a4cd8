using UnityEngine;

// The buttons that let the player pick a row for SelectRow (their press calls SelectRow.Select). Behaviour: the issue that runs row selection.
public class RowSelectButtons : MonoBehaviour
{
    public static RowSelectButtons instance;

    void Awake()
    {
        instance = this;
    }

    public void Open(int[] rows)
    {
    }

    public void Close()
    {
    }
}
