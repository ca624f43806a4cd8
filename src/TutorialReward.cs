/*
 * Shows the tutorial reward alert once, on the first load after a starter faction is chosen. The
 * faction name stored in PlayerData is mapped to a reward index from 0 to 3.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialReward : MonoBehaviour
{
    void Start()
    {
        if (PlayerData.instance.firstLoginAfterTutorial == true)
        {
            if (PlayerData.instance.factionSelectedTutorial == "alphaguard")
            {
                MowAlertManager.CreateTutorialReward(0);
            }
            else if (PlayerData.instance.factionSelectedTutorial == "razorcorp")
            {
                MowAlertManager.CreateTutorialReward(1);
            }
            else if (PlayerData.instance.factionSelectedTutorial == "shadowcell")
            {
                MowAlertManager.CreateTutorialReward(2);
            }
            else if (PlayerData.instance.factionSelectedTutorial == "dawnlight")
            {
                MowAlertManager.CreateTutorialReward(3);
            }
            // The flag is cleared even when the name matches none of the four factions, so the
            // check never repeats.
            PlayerData.instance.firstLoginAfterTutorial = false;
        }
    }
}
