// Stand-in for the Play Games Services plug-in (a sign-in service): nobody is signed in; each call
// only logs what it was asked.
using UnityEngine;

/// <summary>
/// Leaderboard time span, as the plug-in names it.
/// </summary>
public enum GPGLeaderboardTimeScope
{
    AllTime
}

/// <summary>
/// The plug-in's calls the game makes; none signs anyone in or shows anything.
/// </summary>
public static class PlayGameServices
{
    #region sign-in

    /// <summary>
    /// Always false: nobody is ever signed in.
    /// </summary>
    public static bool isSignedIn()
    {
        return false;
    }

    public static void authenticate()
    {
        Debug.Log("PlayGameServices.authenticate");
    }

    public static void attemptSilentAuthentication()
    {
        Debug.Log("PlayGameServices.attemptSilentAuthentication");
    }

    #endregion

    #region leaderboards and achievements

    public static void submitScore(string leaderboardId, long score)
    {
        Debug.Log("PlayGameServices.submitScore: " + leaderboardId + " " + score);
    }

    public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
    {
        Debug.Log("PlayGameServices.showLeaderboard: " + leaderboardId + " " + timeScope);
    }

    public static void showAchievements()
    {
        Debug.Log("PlayGameServices.showAchievements");
    }

    public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
    {
        Debug.Log("PlayGameServices.unlockAchievement: " + achievementId + " " + showsCompletionNotification);
    }

    #endregion
}
