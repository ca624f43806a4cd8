/*
 * Tracks one achievement's progress. A counter raised by game triggers unlocks it once it reaches
 * targetCounter, and counterMax keeps the highest value seen. CounterUp is the live path that also
 * saves and notifies, while LoadData applies stored progress silently.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class Achievement
{
    public string name;
    public string description;
    public string ID;
    public string family;
    [HideInInspector]
    public AchievementFamily parent;
    public bool unlocked;
    public string trigger;
    [HideInInspector]
    public int counter;
    [HideInInspector]
    public int counterMax;

    public string triggerToReset;
    public bool saveCounter;
    public int targetCounter;

    [Space(10)]
    [Header("Rewards")]
    public int experience;
    public int credits;
    public string icon;

    /// <summary>
    /// Returns true when this call reaches targetCounter, which tells the manager to credit the
    /// parent family. parent must already be set by AchievementFamily.LookForChilds for the sprite
    /// lookup.
    /// </summary>
    public bool CounterUp(int amount)
    {
        counter += amount;

        if(counter > counterMax)
        {
            counterMax = counter;
        }

        if(counter >= targetCounter)
        {
            unlocked = true;
            // Achievement is not a MonoBehaviour, so the manager component runs the save coroutine
            // for it.
            PlayerData.instance.GetComponent<AchievementManager>().StartChildCoroutine(SaveToDBIE());
            Sprite familySprite = Resources.Load<Sprite>("Achievements/" + parent.name);
            NotificationManager.instance.ShowAchievementUnlocked(name, description, familySprite);
            return true;
        }
        return false;
    }

    /// <summary>
    /// For example, a counter of 0 with targetCounter 5 that loads 5 unlocks without a save or
    /// notification.
    /// </summary>
    public void LoadData(int amount)
    {
        counter += amount;

        if (counter > counterMax)
        {
            counterMax = counter;
        }

        if (counter >= targetCounter)
        {
            unlocked = true;
        }
    }

    public IEnumerator SaveToDBIE()
    {
        var www = UnityWebRequest.Post(NetworkManager.instance.databaseURL + "achievement_progress/" + PlayerData.instance.localPlayer.playerName + "/" + ID + "/" + counter, counter.ToString());

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            PlayerData.instance.GetPlayerStats();
        }
    }
}
