/*
 * Shows chat-style messages for the local player and the opponent by moving panels found by name,
 * then hiding them after three seconds. Start gives each panel a faction-specific sprite loaded
 * from Resources. Each side has a busy flag: ordinary messages for that side are dropped while its
 * panel is showing, and the coroutine clears the flag once it hides the panel. Local messages can
 * also be forwarded to the opponent through NetworkManager. Surrender messages ignore the busy
 * flag and end the game when their coroutine finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageManager : MonoBehaviour
{
    public Text localText;
    public Text opponentText;

    bool showingLocalMessage;
    bool showingOpponentMessage;

    // Use this for initialization
    void Start()
    {
        Factions myFaction = PlayerData.instance.GetLocalPlayerFaction();
        Image myImage = GameObject.Find("LocalMessage").transform.GetChild(0).GetComponent<Image>();
        // The path ends with the faction enum's name, so Resources/Messages needs a sprite named
        // for each faction value.
        myImage.sprite = Resources.Load<Sprite>("Messages/spr_TextBox_top_" + myFaction);

        Factions opFaction = PlayerData.instance.GetOpponentPlayerFaction();
        myImage = GameObject.Find("OpponentMessage").transform.GetChild(0).GetComponent<Image>();
        myImage.sprite = Resources.Load<Sprite>("Messages/spr_TextBox_top_" + opFaction);
    }

    public void SendLocalMessage(string _message, bool sendToOpponent)
    {
        // A message that arrives while the local panel is up is discarded, not queued.
        if (!showingLocalMessage)
        {
            showingLocalMessage = true;

            ObjectMovement objectMovement = GameObject.Find("LocalMessage").GetComponent<ObjectMovement>();

            localText.text = _message;

            StartCoroutine(ShowMessageIE(objectMovement, true));

            if (sendToOpponent)
            {
                // The network payload is the sender's player name, then /InGameMessage/, then the
                // message text.
                string actionToSend = PlayerData.instance.localPlayer.playerName + "/InGameMessage/" + _message;
                NetworkManager.instance.SendAction(actionToSend);
            }
        }
    }

    public void SendOpponentMessage(string _message)
    {
        if (!showingOpponentMessage)
        {
            showingOpponentMessage = true;

            ObjectMovement objectMovement = GameObject.Find("OpponentMessage").GetComponent<ObjectMovement>();

            opponentText.text = _message;

            StartCoroutine(ShowMessageIE(objectMovement, false));
        }
    }

    public void SendLocalSurrenderMessage()
    {
        // Skips the busy check, so the surrender text replaces any message already on display.
        showingLocalMessage = true;

        ObjectMovement objectMovement = GameObject.Find("LocalMessage").GetComponent<ObjectMovement>();
        localText.text = "I Give Up!.";
        StartCoroutine(ShowSurrenderMessageIE(objectMovement, true));
    }

    public void SendOpponentSurrenderMessage()
    {
        showingOpponentMessage = true;

        ObjectMovement objectMovement = GameObject.Find("OpponentMessage").GetComponent<ObjectMovement>();
        opponentText.text = "I Give Up!.";
        StartCoroutine(ShowSurrenderMessageIE(objectMovement, false));
    }

    public IEnumerator ShowMessageIE(ObjectMovement _objectMovement, bool localMessage)
    {
        // Moves to point 1, waits three seconds of scaled time, then moves back to point 0. The
        // busy flag is cleared as soon as the return move starts, not when it ends.
        _objectMovement.MoveToPoint(1);

        yield return new WaitForSeconds(3);

        _objectMovement.MoveToPoint(0);

        if (localMessage)
        {
            showingLocalMessage = false;
        }
        else
        {
            showingOpponentMessage = false;
        }
    }

    public IEnumerator ShowSurrenderMessageIE(ObjectMovement _objectMovement, bool localMessage)
    {
        _objectMovement.MoveToPoint(1);

        yield return new WaitForSeconds(3);

        _objectMovement.MoveToPoint(0);

        if (localMessage)
        {
            showingLocalMessage = false;
            // The game is finished only after the three-second display: a local surrender ends in
            // defeat and an opponent's surrender in victory.
            GameManager.instance.FinishGame(GameManager.GameResults.SurrenderDefeat);
        }
        else
        {
            showingOpponentMessage = false;
            GameManager.instance.FinishGame(GameManager.GameResults.SurrenderVictory);
        }
    }
}
