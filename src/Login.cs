/*
 * Sets the local player's name from the nombre text, selects deck 2 through PlayerData, then
 * connects to the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class Login : MonoBehaviour {

    public Text nombre;

    public void LogIn()
    {

        PlayerData.instance.localPlayer.playerName = nombre.text;
        PlayerData.instance.selectDeck(2);
        NetworkManager.instance.ConnectToServer();

    }
}
