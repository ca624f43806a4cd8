/*
 * Computes the experience needed to reach the level after actualLevel, using a separate formula
 * for each 20-level band; LevelUp does nothing.
 */
using UnityEngine;

public class LevelingSystem : MonoBehaviour {

	public LevelingSystem()
    {
    }

    public int GetExperienceToNextLevel(int actualLevel)
    {
        // NEW EXPERIENCE SYSTEM
        int experienceByLevel = 0;
        // The formulas work on the target level: input 4 gives target 5, and (5 * (100 + 500)) / 2
        // = 1500.
        actualLevel = actualLevel + 1;

        if (actualLevel < 21)
        {
            experienceByLevel = (actualLevel * (100 + (100 * actualLevel))) / 2;

        }
        else if (actualLevel < 41) // 20 - 40
        {
            // Each band starts where the previous one ends: target 20 gives 21000, target 21 gives
            // 21000 + 2000 + 300 / 2 = 23150, and target 40 gives 92500, the next band's base.
            experienceByLevel = 21000 + ((actualLevel - 20) * 2000 + (actualLevel - 20) * (150 + (150 * (actualLevel - 20))) / 2);

        }
        else if (actualLevel < 61) // 40 - 60
        {
            experienceByLevel = 92500 + ((actualLevel - 40) * 5000 + (actualLevel - 40) * (250 + (250 * (actualLevel - 40))) / 2);
        }
        else if (actualLevel < 81) // 60 - 80
        {
            experienceByLevel = 245000 + ((actualLevel - 60) * 10000 + (actualLevel - 60) * (400 + (400 * (actualLevel - 60))) / 2);
        }
        else if (actualLevel <= 101) // 80 - 100
        {
            experienceByLevel = 529000 + ((actualLevel - 80) * 18000 + (actualLevel - 80) * (500 + (500 * (actualLevel - 80))) / 2);
        }
        // Stays 0 when the target is above 101, that is for an input above 100.
        return experienceByLevel;
    }

    public void LevelUp(int actualLevel)
    {
    }
}
