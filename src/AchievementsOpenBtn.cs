/*
 * Button hook that opens the panels of the AchievementManager on PlayerData's object.
 */
using UnityEngine;

public class AchievementsOpenBtn : MonoBehaviour
{
    public void OpenPanel()
    {
        PlayerData.instance.GetComponent<AchievementManager>().OpenPanel();
    }
}
