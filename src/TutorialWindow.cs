/*
 * Runs the tutorial menu and the choice of a starter faction. On start it fetches the card id list
 * of all four starter decks at once. Picking a faction shows those cards in a confirmation alert
 * and fills the local first deck. Confirming posts the unlock, updates PlayerData and loads the
 * main menu. TutorialReward reads the flags set here on that next load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// Shape that JsonUtility fills from the starter deck response. Each card group is one
/// comma-separated string of ids.
/// </summary>
[Serializable]
public class startingDeck
{
    public string id;
    public string faction;
    public string actions;
    public string neutrals;
    public string epics;
    public string legendaries;
}

public class TutorialWindow : MonoBehaviour
{
    public GameObject screenTutorial;
    public GameObject screenFactionSelect;
    public GameObject loadingScreen;

    [Header("Completed TXT")]
    public GameObject completedBasicTutorial;
    public GameObject completedAdvancedTutorial;

    public List<string> alphaguardCardsId;
    public List<string> razorcorpCardsId;
    public List<string> shadowcellCardsId;
    public List<string> dawnlightCardsId;

    /// <summary>
    /// Never assigned by the code here. The four lists fill in as each request returns, in any
    /// order.
    /// </summary>
    public bool hasLoadedAllCards;

    private string factionSelected = string.Empty;

    /// <summary>
    /// The four requests run concurrently, and each one replaces only its own faction's list when
    /// it finishes.
    /// </summary>
    public void Start()
    {
        StartCoroutine(LoadStartingCards("alphaguard"));
        StartCoroutine(LoadStartingCards("razorcorp"));
        StartCoroutine(LoadStartingCards("shadowcell"));
        StartCoroutine(LoadStartingCards("dawnlight"));

        if (PlayerData.instance.hasCompletedBasicTutorial == true)
        {
            completedBasicTutorial.SetActive(true);
        }
        else
        {
            completedBasicTutorial.SetActive(false);
        }

        if (PlayerData.instance.hasCompletedAdvancedTutorial == true)
        {
            completedAdvancedTutorial.SetActive(true);
        }
        else
        {
            completedAdvancedTutorial.SetActive(false);
        }
    }

    /// <summary>
    /// Before the advanced tutorial is done, the player must confirm first. Otherwise the faction
    /// screen opens right away.
    /// </summary>
    public void OpenFactionSelect()
    {
        if (PlayerData.instance.hasCompletedAdvancedTutorial == false)
        {
            MowAlertManager.CreateConfirmationAlert("CONFIRMATION", "Are you sure you want to continue? you haven't done the advanced tutorial yet.", _OpenFactionSelect);
        }
        else
        {
            _OpenFactionSelect();
        }
    }

    public void CloseFationSelect()
    {
        screenTutorial.SetActive(true);
        screenFactionSelect.SetActive(false);
    }

    private void _OpenFactionSelect ()
    {
        screenTutorial.SetActive(false);
        screenFactionSelect.SetActive(true);
    }

    public void LoadBasicTutorial()
    {
        MowAlertManager.CreateConfirmationAlert(string.Empty, "Are you sure you want to play the basic tutorial again?", _LoadBasicTutorial);
    }
    
    private void _LoadBasicTutorial ()
    {
        SceneManager.LoadScene("TutorialBasic");
    }

    /// <summary>
    /// Asks for confirmation only when replaying. A first run loads straight away.
    /// </summary>
    public void LoadAdvancedTutorial()
    {
        if (PlayerData.instance.hasCompletedAdvancedTutorial == true)
        {
            MowAlertManager.CreateConfirmationAlert(string.Empty, "Are you sure you want to play the advanced tutorial again?", _LoadAdvancedTutorial);
        }
        else
        {
            _LoadAdvancedTutorial();
        }
    }

    private void _LoadAdvancedTutorial ()
    {
        SceneManager.LoadScene("TutorialAdvanced");
    }

    /// <summary>
    /// The chosen name is kept for the unlock request. It must be one of the four faction names, or
    /// nothing else happens.
    /// </summary>
    public void SelectStartingFaction(string _factionSelected)
    {
        factionSelected = _factionSelected;

        if (_factionSelected == "alphaguard")
        {
            MowAlertManager.CreateAlertTutorialConfirmation("ALPHAGUARD CARDS", alphaguardCardsId, InitializeSelectStartingFactionCoroutine);

            // The deck is filled at once, before the player confirms. It holds at most 20 ids.
            // With fewer ids the remaining slots stay null, and ids past 20 are dropped.
            PlayerData.instance.localPlayer.first_deck = new string[20];

            for (int i = 0; i < PlayerData.instance.localPlayer.first_deck.Length && i < alphaguardCardsId.Count; i++)
            {
                PlayerData.instance.localPlayer.first_deck[i] = alphaguardCardsId[i];
            }
        }
        else if (_factionSelected == "razorcorp")
        {
            MowAlertManager.CreateAlertTutorialConfirmation("RAZORCORP CARDS", razorcorpCardsId, InitializeSelectStartingFactionCoroutine);

            PlayerData.instance.localPlayer.first_deck = new string[20];

            for (int i = 0; i < PlayerData.instance.localPlayer.first_deck.Length && i < razorcorpCardsId.Count; i++)
            {
                PlayerData.instance.localPlayer.first_deck[i] = razorcorpCardsId[i];
            }
        }
        else if (_factionSelected == "shadowcell")
        {
            MowAlertManager.CreateAlertTutorialConfirmation("SHADOWCELL CARDS", shadowcellCardsId, InitializeSelectStartingFactionCoroutine);

            PlayerData.instance.localPlayer.first_deck = new string[20];

            for (int i = 0; i < PlayerData.instance.localPlayer.first_deck.Length && i < shadowcellCardsId.Count; i++)
            {
                PlayerData.instance.localPlayer.first_deck[i] = shadowcellCardsId[i];
            }
        }
        else if (_factionSelected == "dawnlight")
        {
            MowAlertManager.CreateAlertTutorialConfirmation("DAWNLIGHT CARDS", dawnlightCardsId, InitializeSelectStartingFactionCoroutine);

            PlayerData.instance.localPlayer.first_deck = new string[20];

            for (int i = 0; i < PlayerData.instance.localPlayer.first_deck.Length && i < dawnlightCardsId.Count; i++)
            {
                PlayerData.instance.localPlayer.first_deck[i] = dawnlightCardsId[i];
            }
        }
    }

    /// <summary>
    /// The alert accepts a plain callback, so this wrapper starts the coroutine on confirm.
    /// </summary>
    void InitializeSelectStartingFactionCoroutine()
    {
        StartCoroutine(_SelectStartingFaction());
    }

    public IEnumerator _SelectStartingFaction ()
    {
        loadingScreen.SetActive(true);
        // The player name and faction go into the URL path. The faction is also sent as the form
        // body.
        UnityWebRequest www = UnityWebRequest.Post(NetworkManager.instance.databaseURL + "unlock_starter_deck/" + PlayerData.instance.localPlayer.playerName + "/" + factionSelected, factionSelected);
        yield return www.SendWebRequest();

        // On failure only the loading screen is hidden. No state has changed yet, so the player
        // can pick again.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            loadingScreen.SetActive(false);
        }
        else
        {
            PlayerData.instance.GetPlayerUnlockedCards();
            PlayerData.instance.GetPlayerDecks();
            StartCoroutine(_CompleteBasicTutorial());
            // The 250 currency is added locally only for players who already finished the advanced
            // tutorial.
            if (PlayerData.instance.hasCompletedAdvancedTutorial == true)
            {
                StartCoroutine(_CompleteAdvancedTutorial());
                PlayerData.instance.localPlayer.common_currency += 250;
            }
            PlayerData.instance.localPlayer.unlocked_decks.Add(factionSelected);
            // These two values are read by TutorialReward in the main menu to show the faction's
            // reward once.
            PlayerData.instance.firstLoginAfterTutorial = true;
            PlayerData.instance.factionSelectedTutorial = factionSelected;
            SceneManager.LoadScene("MainMenu");
            loadingScreen.SetActive(false);
        }
    }

    private IEnumerator _CompleteBasicTutorial()
    {
        var www = UnityWebRequest.Post(NetworkManager.instance.databaseURL + "users/" + PlayerData.instance.localPlayer.playerName + "/basic_tutorial_completed/1", "1");
        // The local flag is set before the request is sent, so it stays true even if the request
        // fails.
        PlayerData.instance.hasCompletedBasicTutorial = true;
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("TUTORIAL BASICO COMPLETADO");
        }
    }

    private IEnumerator _CompleteAdvancedTutorial()
    {
        var www = UnityWebRequest.Post(NetworkManager.instance.databaseURL + "users/" + PlayerData.instance.localPlayer.playerName + "/advanced_tutorial_completed/1", "1");
        PlayerData.instance.hasCompletedBasicTutorial = true;
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("TUTORIAL AVANZADO COMPLETADO");
        }
    }

    public void OpenAlphaStory()
    {
        MowAlertManager.CreateStoryAlert("ALPHAGUARD STORY", "Alphaguard was the first faction to enter the world. They are physically gifted and mentally strong, each with a background in militaristic warfare. Their objective is to keep the Community safe but their ego can get in the way of the progress.", 0);
    }

    public void OpenRazorStory()
    {
        MowAlertManager.CreateStoryAlert("RAZORCORP STORY", "Razorcorp are generally considered the most wicked of Factions. The organization is driven by profit and touches all corners of the world. They have access to technology and weaponry that other Factions can only dream of.", 1);
    }

    public void OpenDawnStory()
    {
        MowAlertManager.CreateStoryAlert("DAWNLIGHT STORY", "Dawnlight is a powerful group who view themselves as spiritual heroes. They try to achieve angelic states through technology which present unique powers. They protect and influence community characters with a mystical presence.", 2);
    }

    public void OpenShadowStory()
    {
        MowAlertManager.CreateStoryAlert("SHADOWCELL STORY", "The element of surprise can often lead to victory. Shadowcell is an entire Faction focused on staying in the shadows until the moment to attack arrives. Their ability to keep other Factions guessing makes them a hard target.", 3);
    }

    /// <summary>
    /// Uses the older WWW API. A failed request only logs, which leaves that faction's list as it
    /// was.
    /// </summary>
    public IEnumerator LoadStartingCards(string _faction)
    {
        WWW www = new WWW(NetworkManager.instance.databaseURL + "get_starter_deck/" + _faction);
        yield return www;
        
        if (www.error == null)
        {
            // Removes the first and last characters of the response, because JsonUtility needs the
            // single deck object at the top level.
            string wwwFixed = www.text.Substring(0, www.text.Length - 1);
            wwwFixed = wwwFixed.Remove(0, 1);

            startingDeck sd = JsonUtility.FromJson<startingDeck>(wwwFixed);

            // Split keeps empty entries, so an empty group string adds one empty id.
            string[] leg = sd.legendaries.Split(',');
            string[] ep = sd.epics.Split(',');
            string[] neut = sd.neutrals.Split(',');
            string[] act = sd.actions.Split(',');

            // Ids are added in the order legendaries, epics, neutrals, actions, and that order
            // decides which 20 go into first_deck.
            if (_faction == "alphaguard")
            {
                alphaguardCardsId = new List<string>();

                for (int i = 0; i < leg.Length; i++)
                {
                    alphaguardCardsId.Add(leg[i]);
                }
                for (int i = 0; i < ep.Length; i++)
                {
                    alphaguardCardsId.Add(ep[i]);
                }
                for (int i = 0; i < neut.Length; i++)
                {
                    alphaguardCardsId.Add(neut[i]);
                }
                for (int i = 0; i < act.Length; i++)
                {
                    alphaguardCardsId.Add(act[i]);
                }
            }
            else if (_faction == "razorcorp")
            {
                razorcorpCardsId = new List<string>();

                for (int i = 0; i < leg.Length; i++)
                {
                    razorcorpCardsId.Add(leg[i]);
                }
                for (int i = 0; i < ep.Length; i++)
                {
                    razorcorpCardsId.Add(ep[i]);
                }
                for (int i = 0; i < neut.Length; i++)
                {
                    razorcorpCardsId.Add(neut[i]);
                }
                for (int i = 0; i < act.Length; i++)
                {
                    razorcorpCardsId.Add(act[i]);
                }
            }
            else if (_faction == "shadowcell")
            {
                shadowcellCardsId = new List<string>();

                for (int i = 0; i < leg.Length; i++)
                {
                    shadowcellCardsId.Add(leg[i]);
                }
                for (int i = 0; i < ep.Length; i++)
                {
                    shadowcellCardsId.Add(ep[i]);
                }
                for (int i = 0; i < neut.Length; i++)
                {
                    shadowcellCardsId.Add(neut[i]);
                }
                for (int i = 0; i < act.Length; i++)
                {
                    shadowcellCardsId.Add(act[i]);
                }
            }
            else if (_faction == "dawnlight")
            {
                dawnlightCardsId = new List<string>();

                for (int i = 0; i < leg.Length; i++)
                {
                    dawnlightCardsId.Add(leg[i]);
                }
                for (int i = 0; i < ep.Length; i++)
                {
                    dawnlightCardsId.Add(ep[i]);
                }
                for (int i = 0; i < neut.Length; i++)
                {
                    dawnlightCardsId.Add(neut[i]);
                }
                for (int i = 0; i < act.Length; i++)
                {
                    dawnlightCardsId.Add(act[i]);
                }
            }
        }
        else
        {
            Debug.Log(www.error);
        }
    }
}
