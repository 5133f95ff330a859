/*
 * Persists player progress and settings in PlayerPrefs: per-level unlock flags and best star
 * counts, the selected group and level, the sound and music switches, and which level hints were
 * shown. Keys are built by joining a prefix, the group name and the level number. Levels run from
 * 1 to 9 in each group. Unlocking a group just means unlocking its level 1, so group state and
 * level state share the same keys.
 */
using UnityEngine;

public sealed class PreferencesManager : Singleton<PreferencesManager>
{
    #region private members

    private const string c_PreffixLevel = "level#";
    private const string c_PreffixScore = "score#";
    private const string c_PreffixHintLevel = "hintLevel#";
    private const string c_LevelUnlocked = "unlocked";
    private const string c_GroupSelected = "selectedGroup";
    private const string c_LevelSelected = "selectedLevel";
    private const string c_SoundEnabled = "isSoundEnabled";
    private const string c_MusicEnabled = "isMusicEnabled";

    #endregion

    #region constructors

    private PreferencesManager() { }

    #endregion

    #region public functions

    public void unlockNextLevel(int stars)
    {
        LevelGroupName groupName = Singleton<DataManager>.Instance.getLevelGroup().getName();
        int level = Singleton<DataManager>.Instance.getLevelID();

        // The score is stored before anything is unlocked, keeping the higher of the old and new
        // star counts.
        setLevelScore(groupName, level, stars);

        // Finishing level 9 unlocks the next group instead of a tenth level. Any lower level
        // unlocks level + 1.
        if (level < 9)
        {
            unlockLevel(groupName, level + 1);
        }
        else
        {
            unlockNextGroup(groupName);
        }
    }

    #endregion

    #region private functions

    private void setLevelScore(LevelGroupName groupName, int level, int stars)
    {
        // Example: a stored 2 and a new 1 leave 2 saved. With no stored score, getLevelScore gives
        // 0, so the new count is written.
        PlayerPrefs.SetInt(getScorePreference(groupName, level), Mathf.Max(getLevelScore(groupName, level), stars));
    }

    private void unlockNextGroup(LevelGroupName groupName)
    {
        LevelGroupName? nextGroupName = Singleton<GroupsManager>.Instance.getNextGroup(groupName);

        // When getNextGroup gives null, nothing more is unlocked.
        if (nextGroupName != null)
        {
            unlockGroup((LevelGroupName)nextGroupName);
        }
    }

    public void unlockGroup(LevelGroupName groupName)
    {
        // The log line is written only when the group was still locked. Unlocking level 1 again
        // rewrites the same value.
        if (false == isGroupUnlocked(groupName))
        {
            Console.info("Group " + groupName + " unlocked");
        }

        unlockLevel(groupName, 1);
    }

    public bool isGroupUnlocked(LevelGroupName groupName)
    {
        return isLevelUnlocked(groupName, 1);
    }

    public void unlockLevel(LevelGroupName groupName, int level)
    {
        PlayerPrefs.SetString(getLevelPreference(groupName, level), c_LevelUnlocked);
    }

    /// <summary>
    /// Clears the unlock flag and deletes the saved best score for that level.
    /// </summary>
    private void lockLevel(LevelGroupName groupName, int level)
    {
        PlayerPrefs.SetString(getLevelPreference(groupName, level), null);
        PlayerPrefs.DeleteKey(getScorePreference(groupName, level));
    }

    public bool isLevelUnlocked(LevelGroupName groupName, int level)
    {
        // Any stored value other than the exact string unlocked counts as locked. This includes a
        // missing key, which reads as an empty string.
        return PlayerPrefs.GetString(getLevelPreference(groupName, level)).Equals(c_LevelUnlocked);
    }

    public int getLevelScore(LevelGroupName groupName, int level)
    {
        if (PlayerPrefs.HasKey(getScorePreference(groupName, level)) == false) return 0;

        return PlayerPrefs.GetInt(getScorePreference(groupName, level));
    }

    private string getLevelPreference(LevelGroupName groupName, int level)
    {
        // Example: level 3 gives the prefix, then the group name, then 3, with no separator.
        return c_PreffixLevel + groupName.ToString() + level.ToString();
    }

    private string getScorePreference(LevelGroupName levelsGroup, int level)
    {
        return c_PreffixScore + levelsGroup.ToString() + level.ToString();
    }

    public void lockGroup(LevelGroupName groupName)
    {
        for (int level = 1; level <= 9; ++level)
        {
            this.lockLevel(groupName, level);
        }
    }

    public void setGroupSelected(LevelGroupName group)
    {
        PlayerPrefs.SetString(c_GroupSelected, group.ToString());
    }

    public LevelGroup getGroupSelected()
    {
        // When no selection is stored yet, the first group in Definitions.c_Groups is saved as the
        // selection, so later calls read it back.
        if (PlayerPrefs.HasKey(c_GroupSelected) == false)
        {
            setGroupSelected(Definitions.c_Groups[0].getName());
        }

        return Singleton<GroupsManager>.Instance.getGroupByName(PlayerPrefs.GetString(c_GroupSelected));
    }

    public void setLevelSelected(int levelID)
    {
        PlayerPrefs.SetInt(c_LevelSelected, levelID);
    }

    public int getLevelSelected()
    {
        // Without a stored level, 1 is returned but not saved.
        if (PlayerPrefs.HasKey(c_LevelSelected) == false) return 1;

        return PlayerPrefs.GetInt(c_LevelSelected);
    }

    public void setSoundEnabled(bool isEnabled)
    {
        PlayerPrefs.SetInt(c_SoundEnabled, isEnabled ? 1 : 0);
    }

    public bool isSoundEnabled()
    {
        // Both the sound and music switches default to on until a value is saved.
        return PlayerPrefs.GetInt(c_SoundEnabled, 1) == 1;
    }

    public void setMusicEnabled(bool isEnabled)
    {
        PlayerPrefs.SetInt(c_MusicEnabled, isEnabled ? 1 : 0);
    }

    public bool isMusicEnabled()
    {
        return PlayerPrefs.GetInt(c_MusicEnabled, 1) == 1;
    }

    public bool isHintWasShown(int levelID)
    {
        // Hint flags are keyed by level ID alone, without the group name.
        return PlayerPrefs.GetInt(c_PreffixHintLevel + levelID.ToString(), 0) == 1;
    }

    public void saveHintShowing(int levelID)
    {
        PlayerPrefs.SetInt(c_PreffixHintLevel + levelID.ToString(), 1);
    }

	public void reset()
    {
		// Locks levels 1 to 9 of every group and deletes their scores. It then reopens the first
		// group's level 1 and calls AbstractUI.invalidate.
		foreach (LevelGroup group in Definitions.c_Groups)
        {
			lockGroup(group.getName());
		}

        unlockGroup(Definitions.c_Groups[0].getName());

        AbstractUI.invalidate();
    }

    #endregion
}
