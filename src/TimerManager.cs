using UnityEngine;
using UnityEngine.UI;

// The turn timer of a match, kept by the server: the local turn starts it ("start timer"), the end of the player's
// choices pauses it ("pause timer"); the server answers with timeStart, remainingTime and, when the time is out,
// timeOut (NetworkManager relays them here). Once the time is out, every action of the local turn that waits for
// the player ends at once (its deadline GameManager.timeCounter / FactionManager.counter is past), until the next turn.
public class TimerManager : MonoBehaviour
{
    public static TimerManager instance;

    public Text timerText;

    float remainingTime;
    bool running;
    bool timeIsOut;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (running)
        {
            remainingTime = Mathf.Max(0, remainingTime - Time.deltaTime);
            timerText.text = Mathf.CeilToInt(remainingTime).ToString();
        }
    }

    void FixedUpdate()
    {
        if (timeIsOut && GameManager.instance.turn == 1)
        {
            GameManager.instance.timeCounter = -1;
            FactionManager.instance.counter = -1;
        }
    }

    public void StartTimerOnServer()
    {
        timeIsOut = false;
        NetworkManager.instance.manager.Socket.Emit("start timer");
    }

    public void PauseTimerOnServer()
    {
        timeIsOut = false;
        NetworkManager.instance.manager.Socket.Emit("pause timer");
    }

    public void TimeOut()
    {
        running = false;
        timerText.text = "0";
        timeIsOut = true;
    }

    public void SetTimer(int seconds)
    {
        remainingTime = seconds;
        running = true;
    }

    public void TimeBankOut(string playerName)
    {
    }

    public void TimerPause(int remainingTime)
    {
        this.remainingTime = remainingTime;
        running = false;
        timerText.text = remainingTime.ToString();
    }

    public void TimeBankPause(int bank1, int bank2)
    {
    }

    public void ColorizeTimeBanks(int faction)
    {
    }
}
