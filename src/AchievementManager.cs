/*
 * Owns the achievement and family arrays and routes game events into them. Start links families to
 * their children. UpdateAchievement raises counters for a named trigger and forwards unlocks to
 * UpdateFamily. Scene loads and end-of-turn or end-of-game events reset counters that are not
 * meant to persist, and a coroutine adds stored progress fetched by player name. OpenPanel builds
 * one summary panel per family, which ClosePanel destroys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AchievementManager : MonoBehaviour
{
    public Achievement[] achievements;
    public AchievementFamily[] achievementsFamily;

    public GameObject panelPrefab;
    /// <summary>
    /// Panels created by the last OpenPanel call, kept so ClosePanel can destroy them.
    /// </summary>
    List<GameObject> panels;

    [HideInInspector]
    public int auxValue = 0;

    /// <summary>
    /// Subscribes on enable and unsubscribes on disable, so the static GameManager events do not
    /// keep calling a disabled manager.
    /// </summary>
    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
        
        GameManager.OnEndTurn += OnEndTurn;
        GameManager.OnEndGame += OnEndGame;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        
        GameManager.OnEndTurn -= OnEndTurn;
        GameManager.OnEndGame -= OnEndGame;
    }

    public void Start()
    {
        for (int i = 0; i < achievementsFamily.Length; i++)
        {
            achievementsFamily[i].LookForChilds(this, i);
        }
    }

    /// <summary>
    /// Resets progress in memory only; family targetCounter and the child links stay as Start built
    /// them.
    /// </summary>
    public void CleanAchievements()
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].counter = 0;
            achievements[i].counterMax = 0;
            achievements[i].unlocked = false;
        }

        for (int i = 0; i < achievementsFamily.Length; i++)
        {
            achievementsFamily[i].counter = 0;
            achievementsFamily[i].unlocked = false;
        }
    }

    /// <summary>
    /// Every locked achievement whose trigger matches gets the amount, so one trigger can advance
    /// several achievements, and each one that unlocks counts once toward its family.
    /// </summary>
    public void UpdateAchievement(string trigger, int amount)
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            if (achievements[i].trigger == trigger && !achievements[i].unlocked)
            {
                if (achievements[i].CounterUp(amount))
                {
                    Debug.Log("Achievement desbloqueado: " + achievements[i].name);

                    UpdateFamily(achievements[i].family);
                }
            }
        }
    }

    /// <summary>
    /// Every locked family with this name is credited, and one whose count reaches its child total
    /// logs its unlock.
    /// </summary>
    public void UpdateFamily(string family)
    {
        for (int i = 0; i < achievementsFamily.Length; i++)
        {
            if(!achievementsFamily[i].unlocked && achievementsFamily[i].name == family)
            {
                if(achievementsFamily[i].ChildAchievementUnlocked())
                {
                    Debug.Log("Family Achievement Unlocked!");
                }
            }
        }
    }

    /// <summary>
    /// On each scene load, counters of achievements without saveCounter restart at 0, while
    /// unlocked flags and counterMax are kept.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            if(!achievements[i].saveCounter)
            {
                achievements[i].counter = 0;
            }
        }
    }

    void OnEndTurn(bool endedYourTurn)
    {
        ClearCounters("End Turn");
    }

    void OnEndGame(GameManager.GameResults result)
    {
        ClearCounters("End Game");
    }

    /// <summary>
    /// Only locked achievements whose triggerToReset equals the label restart; "End Turn" and "End
    /// Game" are the labels the event handlers pass.
    /// </summary>
    void ClearCounters(string trigger)
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            if (achievements[i].triggerToReset == trigger && !achievements[i].unlocked)
            {
                achievements[i].counter = 0;
            }
        }
    }

    /// <summary>
    /// For each family, shows its first locked child with that child's best counter and the
    /// family's leading unlocked count. If no child is locked, it shows a completed panel instead
    /// and passes -1 positions so the panel skips the position text.
    /// </summary>
    public void OpenPanel()
    {
        GameObject canvas = Instantiate(Resources.Load<GameObject>("AlertAchievements"));
        Transform parent = canvas.GetComponent<AchievementWindow>().pivot;
        panels = new List<GameObject>();

        for (int i = 0; i < achievementsFamily.Length; i++)
        {
            bool repeat = true;

            for (int j = 0; j < achievementsFamily[i].achievementsRelated.Count; j++)
            {
                if (!achievementsFamily[i].achievementsRelated[j].unlocked)
                {
                    repeat = false;
                    GameObject panel = Instantiate(panelPrefab, Vector3.zero, Quaternion.identity, parent);

                    string aName = achievementsFamily[i].achievementsRelated[j].name;
                    string desc = achievementsFamily[i].achievementsRelated[j].description;
                    Sprite icon = Resources.Load<Sprite>("Achievements/" + achievementsFamily[i].name);

                    // counterMax is shown rather than counter, so a counter that was reset still
                    // displays the best value reached.
                    int counter = achievementsFamily[i].achievementsRelated[j].counterMax;
                    int targetCounter = achievementsFamily[i].achievementsRelated[j].targetCounter;
                    bool saveCounter = achievementsFamily[i].achievementsRelated[j].saveCounter;
                    int achievementCounterNow = achievementsFamily[i].GetActualAchievementPos();
                    int achievementCounterMax = achievementsFamily[i].achievementsRelated.Count;

                    panel.GetComponent<AchievementPanel>().UpdatePanel(icon, aName, desc, saveCounter, counter, targetCounter, achievementCounterNow, achievementCounterMax);
                    panels.Add(panel);

                    // Stops after the first locked child, giving one panel per family.
                    break;
                }
            }

            if (repeat)
            {
                GameObject panel = Instantiate(panelPrefab, Vector3.zero, Quaternion.identity, parent);

                string aName = achievementsFamily[i].name;
                string desc = "Completed all achievements";
                Sprite icon = Resources.Load<Sprite>("Achievements/" + achievementsFamily[i].name);

                int counter = achievementsFamily[i].achievementsRelated.Count;
                int targetCounter = achievementsFamily[i].achievementsRelated.Count;
                panel.GetComponent<AchievementPanel>().UpdatePanel(icon, aName, desc, true, counter, targetCounter, -1, -1);
                panels.Add(panel);
            }
        }
    }

    /// <summary>
    /// Needs the panel list from an earlier OpenPanel call.
    /// </summary>
    public void ClosePanel()
    {
        for (int i = 0; i < panels.Count; i++)
        {
            Destroy(panels[i]);
        }

        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void LoadAllAchievementsData()
    {
        StartCoroutine(LoadAllAchievementsDataIE());
    }

    /// <summary>
    /// Lets plain classes such as Achievement run coroutines on this component.
    /// </summary>
    public void StartChildCoroutine(IEnumerator coroutineMethod)
    {
        StartCoroutine(coroutineMethod);
    }

    /// <summary>
    /// Fetches all stored progress rows for the local player by name, then adds each row's
    /// progress_counter to every achievement whose ID matches its achievement_code.
    /// </summary>
    private IEnumerator LoadAllAchievementsDataIE()
    {
        WWW www = new WWW(NetworkManager.instance.databaseURL + "achievements_progress/" + PlayerData.instance.localPlayer.playerName);

        yield return www;

        if (www.error == null)
        {
            AchievementDB[] achievementDB = JsonHelper.getJsonArray<AchievementDB>(www.text);

            for (int i = 0; i < achievementDB.Length; i++)
            {
                for (int j = 0; j < achievements.Length; j++)
                {
                    if(achievements[j].ID == achievementDB[i].achievement_code)
                    {
                        // progress_counter arrives as text, and int.Parse throws if it is not a
                        // whole number.
                        achievements[j].LoadData(int.Parse(achievementDB[i].progress_counter));
                    }
                }
            }
        }
        else
        {
            Debug.Log(www.error);
        }
    }

    /// <summary>
    /// Shape of one row in the JSON array the progress request returns; only achievement_code and
    /// progress_counter are read here.
    /// </summary>
    [System.Serializable]
    class AchievementDB
    {
        public string username;
        public string achievement_code;
        public string progress_counter;
        public string name;
    }
}
