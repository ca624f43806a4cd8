/*
 * Button handlers that open or close the afterlife viewer through its singleton, playing the menu
 * sound only on close.
 */
using UnityEngine;

public class OpenAfterlifeButton : MonoBehaviour
{
    public void CloseAfterlife()
    {
        MoWSoundManager.instance.PlayMenuSelectSound();
        AfterlifeViewerStateMachine.instance.CloseAfterlifeViewer();
    }

    public void OpenAfterlife()
    {
        AfterlifeViewerStateMachine.instance.OpenAfterlifeViewer();
    }
}
