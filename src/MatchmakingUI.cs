/*
 * Shows how long matchmaking has been running and, once a match is found, waits a short delay
 * before starting it. FixedUpdate counts ticks while lookingForRoom is set and writes them as
 * mm:ss into the first child's Text. MatchFound clears that flag, hides the timer and arms a
 * countdown, which FixedUpdate then decrements until it calls NetworkManager.instance.StartMatch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using Stores;

public class MatchmakingUI : MonoBehaviour
{


    [HideInInspector]
    public bool lookingForRoom = false;

    [HideInInspector]
    public bool matchReady = false;

    [HideInInspector]
    public int timerTicks = 0;

    private int timerWhenReady; // number of ticks to wait when match is ready

    private Text timerTXT;

    private void Awake()
    {
        timerTXT = transform.GetChild(0).GetComponent<Text>();
    }

    private void FixedUpdate()
    {
        if (lookingForRoom)
        {
            timerTicks++;

            // Treats 50 ticks as one second, which matches Unity's default fixed timestep of 0.02
            // s. For example, 3725 ticks give 74 seconds, which is 1 minute and 14 seconds, shown
            // as 01:14.
            int seconds = timerTicks / 50;
            int minutes = seconds / 60;
            seconds %= 60;

            string minString = string.Empty;
            if (minutes < 10)
                minString += "0";
            minString += minutes;

            string secString = string.Empty;
            if (seconds < 10)
                secString += "0";
            secString += seconds;

            string Timer = minString + ":" + secString;
            timerTXT.text = "Time Elapsed: " + Timer;
        }


        if (matchReady)
        {
            timerWhenReady--;
            // The countdown starts at 50, so it reaches zero after about one second of fixed
            // steps. Because the test is for equality, StartMatch fires once, and later ticks go
            // negative without matching again.
            if (timerWhenReady == 0)
                NetworkManager.instance.StartMatch();
        }
    }

    public void MatchFound()
    {
        FriendListManager.instance.CloseAll();
        matchReady = true;
        timerWhenReady = 50;
        lookingForRoom = false;
        // timerTXT is the first child, so its parent's Text is the status line that replaces the
        // timer.
        timerTXT.transform.parent.GetComponent<Text>().text = "Match found. Starting game...";
        timerTXT.gameObject.SetActive(false);
        NetworkManager.instance.isInMatchmaking = false;

        
    }
}
