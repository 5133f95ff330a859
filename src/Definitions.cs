using UnityEngine;

/// <summary>
/// The game's fixed data: level groups, grid directions, achievements and the keys and switches
/// shared by the managers.
/// </summary>
public static class Definitions
{
    #region level groups

    /// <summary>
    /// In LevelGroupName order; each group has its environment and its own block type.
    /// </summary>
    public static readonly LevelGroup[] c_Groups =
    {
        new LevelGroup(Environment.Iceland, BlockType.Portal, LevelGroupName.Training),
        new LevelGroup(Environment.Iceland, BlockType.Stone, LevelGroupName.Iceland),
        new LevelGroup(Environment.Heaven, BlockType.Wood, LevelGroupName.Heaven),
        new LevelGroup(Environment.Heaven, BlockType.Ancient, LevelGroupName.SeventhHeaven),
        new LevelGroup(Environment.Universe, BlockType.Block5, LevelGroupName.Universe),
        new LevelGroup(Environment.Universe, BlockType.Block6, LevelGroupName.FinalFrontier)
    };

    /// <summary>
    /// Stars needed per group index: the second group needs this many, the third twice as many.
    /// </summary>
    public const int c_GroupStarsRequired = 5;

    #endregion

    #region grid

    /// <summary>
    /// The six unit axes, down first, so an object with a block under it stands on that block.
    /// </summary>
    public static readonly Vector3[] c_Directions =
    {
        Vector3.down, Vector3.up, Vector3.left, Vector3.right, Vector3.forward, Vector3.back
    };

    #endregion

    #region achievements

    public static readonly Achievement[] c_Achievements =
    {
        new Achievement(AchievementName.Runner, "ACHIEVEMENT_RUNNER_ID_PLACEHOLDER", AchievementType.Greater, 100),
        new Achievement(AchievementName.Jumper, "ACHIEVEMENT_JUMPER_ID_PLACEHOLDER", AchievementType.Greater, 10),
        new Achievement(AchievementName.Numismatist, "ACHIEVEMENT_NUMISMATIST_ID_PLACEHOLDER", AchievementType.Greater, 10),
        new Achievement(AchievementName.Steward, "ACHIEVEMENT_STEWARD_ID_PLACEHOLDER", AchievementType.Greater, 10),
        new Achievement(AchievementName.GravityLord, "ACHIEVEMENT_GRAVITYLORD_ID_PLACEHOLDER", AchievementType.Greater, 10),
        new Achievement(AchievementName.Acrobat, "ACHIEVEMENT_ACROBAT_ID_PLACEHOLDER", AchievementType.Greater, 10),
        new Achievement(AchievementName.Fallen, "ACHIEVEMENT_FALLEN_ID_PLACEHOLDER", AchievementType.Greater, 10),
        new Achievement(AchievementName.Graduate, "ACHIEVEMENT_GRADUATE_ID_PLACEHOLDER", AchievementType.Greater, 9),
        new Achievement(AchievementName.Astronaut, "ACHIEVEMENT_ASTRONAUT_ID_PLACEHOLDER", AchievementType.Greater, 10),
        new Achievement(AchievementName.Archaeologist, "ACHIEVEMENT_ARCHAEOLOGIST_ID_PLACEHOLDER", AchievementType.Greater, 10)
    };

    #endregion

    #region play services

    /// <summary>
    /// The PlayerPrefs key that PlayServicesManager sets once a sign-in has been tried.
    /// </summary>
    public const string c_AuthentificationApproved = "authentificationApproved";

    #endregion

    public static bool isDebug()
    {
        return Debug.isDebugBuild;
    }
}
