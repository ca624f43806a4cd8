/*
 * Groups achievements that share a family name and counts how many of them have unlocked. The
 * family unlocks when that count reaches the number of linked children. LookForChilds must run
 * first, since it fills the child list, sets targetCounter and points each child's parent back at
 * this family.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AchievementFamily
{
    public string name;
    public bool unlocked;
    [HideInInspector]
    public int counter;
    [HideInInspector]
    public int targetCounter;
    [HideInInspector]
    public List<Achievement> achievementsRelated;

    [Header("Rewards")]
    public int experience;
    public int credits;
    public string icon;

    /// <summary>
    /// index must be this family's own position in manager.achievementsFamily, because that array
    /// element becomes each child's parent. targetCounter is incremented from its current value
    /// rather than assigned.
    /// </summary>
    public void LookForChilds(AchievementManager manager, int index)
    {
        achievementsRelated = new List<Achievement>();
        bool savedOne = false;

        for (int i = 0; i < manager.achievements.Length; i++)
        {
            if (manager.achievements[i].family == name)
            {
                savedOne = true;
                targetCounter++;
                achievementsRelated.Add(manager.achievements[i]);
                manager.achievements[i].parent = manager.achievementsFamily[index];
            }
        }

        if(!savedOne)
        {
            Debug.LogError("Achievements not found with family: " + name);
        }
    }

    /// <summary>
    /// Counts unlocked children from the start of the list and stops at the first locked one, so
    /// unlocked, locked, unlocked returns 1.
    /// </summary>
    public int GetActualAchievementPos()
    {
        int retVal = 0;

        for (int i = 0; i < achievementsRelated.Count; i++)
        {
            if(achievementsRelated[i].unlocked)
            {
                retVal++;
            }
            else
            {
                break;
            }
        }

        return retVal;
    }

    public bool ChildAchievementUnlocked()
    {
        counter++;

        Debug.Log("[Family Progress] " + name + " Progress: " + counter + "/" + targetCounter);

        if(counter >= targetCounter)
        {
            unlocked = true;
            
            return true;
        }

        return false;
    }
}
