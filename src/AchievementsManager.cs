/*
 * Keeps per-achievement counters in PlayerPrefs under keys made from a fixed prefix plus the enum
 * name. After each write it rechecks every entry of Definitions.c_Achievements and calls unlock on
 * those whose goal is reached. A counter that was never written reads as 0. Lookup by name scans
 * the same definitions list.
 */
using UnityEngine;


public sealed class AchievementsManager : Singleton<AchievementsManager>
{
    private const string c_Preffix = "statistics#";

    private AchievementsManager() {}

    /// <summary>
    /// For an enum value X the key is "statistics#X", so changing the prefix loses access to every
    /// stored counter.
    /// </summary>
    private string getStatisticsName(AchievementName achievementName)
    {
        return c_Preffix + achievementName.ToString();
    }

    private void checkAchievements()
    {
        foreach (Achievement achievement in Definitions.c_Achievements)
        {
            if (achievement.isGoalReached())
                achievement.unlock();
        }
    }


    public int getValue(AchievementName achievementName)
    {
        return PlayerPrefs.GetInt(getStatisticsName(achievementName), 0);
    }


    public void addValue(AchievementName achievementName, int value)
    {
        // Read-modify-write: with 3 stored, addValue(name, 2) stores 5; a negative value lowers
        // the counter.
        PlayerPrefs.SetInt(getStatisticsName(achievementName), getValue(achievementName) + value);
        // The check runs after the write so goal tests see the new value.
        checkAchievements();
    }


    public void setValue(AchievementName achievementName, int value)
    {
        PlayerPrefs.SetInt(getStatisticsName(achievementName), value);
        checkAchievements();
    }


    public Achievement getAchievementByName(AchievementName achievementName)
    {
        foreach (Achievement achievement in Definitions.c_Achievements)
        {
            if (achievement.getName() == achievementName)
                return achievement;
        }

        // Null when no definition has that name, so callers must check before use.
        return null;
    }
}
