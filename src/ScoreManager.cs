/// <summary>
/// Sums the scores that GroupsManager reports for every group in Definitions.c_Groups. It also
/// derives the score a group needs as its index times c_GroupStarsRequired, so the group at index 0
/// needs none and the one at index 2 needs twice the constant.
/// </summary>
public sealed class ScoreManager : Singleton<ScoreManager>
{
    #region constructors

    private ScoreManager() { }

    #endregion

    #region public functions

    public int getTotalScore()
    {
        int score = 0;

        foreach (LevelGroup group in Definitions.c_Groups)
        {
            score += Singleton<GroupsManager>.Instance.getGroupScore(group.getName());
        }

        return score;
    }

    public int getRequiredScore(LevelGroupName groupName)
    {
        return Singleton<GroupsManager>.Instance.getGroupIndex(groupName) * Definitions.c_GroupStarsRequired;
    }

    #endregion
}
