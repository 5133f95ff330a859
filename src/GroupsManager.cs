/*
 * Answers lookups against the ordered Definitions.c_Groups array, giving neighbour navigation and
 * progress; completion and score come from PreferencesManager's per-level scores for levels 1
 * through 9.
 */
using System;

public sealed class GroupsManager : Singleton<GroupsManager>
{
	private GroupsManager() {}

	public LevelGroup getGroupByName(string groupName)
	{
		foreach (LevelGroup levelGroup in Definitions.c_Groups)
		{
			if (levelGroup.getName().ToString().Equals(groupName, StringComparison.OrdinalIgnoreCase))
				return levelGroup;
		}
		// An unmatched name falls back to the first group instead of failing, so a misspelt name
		// selects c_Groups[0].
		return Definitions.c_Groups[0];
	}

	public int getGroupIndex(LevelGroupName groupName)
	{
		for (int i = 0; i < Definitions.c_Groups.Length; i++)
		{
			if (Definitions.c_Groups[i].getName() == groupName)
				return i;
		}
		return -1;
	}

	public LevelGroupName? getPreviousGroup(LevelGroupName groupName)
	{
		int index = getGroupIndex(groupName);
		// index < 1 covers both the first group (0) and an unknown one (-1).
		if (index < 1)
			return null;
		return Definitions.c_Groups[index - 1].getName();
	}

	public LevelGroupName? getNextGroup(LevelGroupName groupName)
	{
		int index = getGroupIndex(groupName);
		if (index == -1 || index >= Definitions.c_Groups.Length - 1)
			return null;
		return Definitions.c_Groups[index + 1].getName();
	}

	public bool isGroupUnlocked(LevelGroupName groupName)
	{
		return Singleton<PreferencesManager>.Instance.isGroupUnlocked(groupName);
	}

	public bool isGroupCompleted(LevelGroupName group)
	{
		// A group counts as complete only when all nine levels have a nonzero score; a single zero
		// returns false at once.
		for (int i = 1; i <= 9; i++)
		{
			if (Singleton<PreferencesManager>.Instance.getLevelScore(group, i) == 0)
				return false;
		}
		return true;
	}

	public int getGroupScore(LevelGroupName groupName)
	{
		int score = 0;
		for (int i = 1; i <= 9; i++)
		{
			score += Singleton<PreferencesManager>.Instance.getLevelScore(groupName, i);
		}
		return score;
	}
}
