/// <summary>
/// Describes one achievement as a goal on the counter that AchievementsManager keeps under the same
/// AchievementName. isGoalReached reads that counter on every call: a Greater goal is met when the
/// value is at least m_RequiredScore, and a Less goal when it is at most that value. Any other type
/// is never met. unlock passes m_ID to PlayGameServices, and ToString formats the same live counter
/// for display.
/// </summary>
public sealed class Achievement
{
	#region member variables

	readonly AchievementName m_Name;
	readonly AchievementType m_Type;
	readonly int m_RequiredScore;
	readonly string m_ID;

	#endregion

	#region constructors

	public Achievement(AchievementName name, string ID, AchievementType type, int requiredScore)
	{
		this.m_ID = ID;
		this.m_Name = name;
		this.m_Type = type;
		this.m_RequiredScore = requiredScore;
	}

	#endregion

	#region public functions

	public bool isGoalReached()
	{
		switch (m_Type)
		{
			case AchievementType.Greater:
				return Singleton<AchievementsManager>.Instance.getValue(m_Name) >= m_RequiredScore;
			case AchievementType.Less:
				return Singleton<AchievementsManager>.Instance.getValue(m_Name) <= m_RequiredScore;
			default:
				return false;
		}
	}

	public void unlock(){
		PlayGameServices.unlockAchievement(m_ID, true);
	}

	public AchievementName getName() 
	{
		return m_Name;
	}

    public override string ToString()
    {
		switch (m_Type)
		{
			case AchievementType.Greater:
				return this.m_Name.ToString() + " progress: " + 
						Singleton<AchievementsManager>.Instance.getValue(m_Name) + " of " + m_RequiredScore;
			case AchievementType.Less:
				return this.m_Name.ToString() + " best score: " + 
						Singleton<AchievementsManager>.Instance.getValue(m_Name) + " when required: " + m_RequiredScore;
			default:
				return this.m_Name.ToString();
		}
    }

	#endregion
}
