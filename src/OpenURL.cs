/*
 * Opens UrlToOpen in the system browser, but only after the player accepts a confirmation alert
 * whose callback is RealOpenUrl.
 */
using UnityEngine;
using UnityEngine.Events;

public class OpenURL : MonoBehaviour
{
    public string UrlToOpen;

    public void OpenUrl()
    {
        MowAlertManager.CreateConfirmationAlert("CONFIRMATION", "This will open an external browser. Would you like to continue?", RealOpenUrl);
    }

    private void RealOpenUrl()
    {
        Application.OpenURL(UrlToOpen);
    }
}
