using UnityEngine;

// The turn timer and time banks of a match (socket events relayed by NetworkManager). Behaviour: the match issue.
public class TimerManager : MonoBehaviour
{
    public static TimerManager instance;

    void Awake()
    {
        instance = this;
    }

    public void StartTimerOnServer()
    {
    }

    public void PauseTimerOnServer()
    {
    }

    public void TimeOut()
    {
    }

    public void SetTimer(int seconds)
    {
    }

    public void TimeBankOut(string playerName)
    {
    }

    public void TimerPause(int remainingTime)
    {
    }

    public void TimeBankPause(int bank1, int bank2)
    {
    }

    public void ColorizeTimeBanks(int faction)
    {
    }
}
