/*
 * Debug alert that sets the server address and database URL from text the user types.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertDebugMode : MonoBehaviour
{
    public InputField serverIP;
    public InputField databaseURL;

    /// <summary>
    /// Builds a socket.io URL from the typed host, then closes the current connection and reruns
    /// NetworkManager.Start with the new address.
    /// </summary>
    public void SetServerIP()
    {
        Debug.Log("NewIP: http://" + serverIP.text + "/socket.io/");
        NetworkManager.instance.serverIP = "http://" + serverIP.text + "/socket.io/";

        NetworkManager.instance.manager.Close();
        NetworkManager.instance.Start();
    }

    public void SetDatabaseURL()
    {
        NetworkManager.instance.databaseURL = databaseURL.text;
    }
}
