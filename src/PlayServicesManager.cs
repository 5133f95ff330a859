/*
 * Keeps a PlayerPrefs flag marking that Play Games sign-in was approved, and on Awake tries a
 * silent sign-in when the player is signed out and online. Before showing the leaderboard or
 * achievements it checks connectivity and, when signed out, starts an authenticate call. It then
 * submits the total score from ScoreManager and shows the views. Connectivity is tested by a
 * blocking request to a fixed web address, and any non-empty body counts as online.
 */
using UnityEngine;
using System.Net;
using System.IO;


public class PlayServicesManager : Singleton<PlayServicesManager>
{
    private PlayServicesManager() {}

    private void Awake()
    {
        if (isFirstAuthentification() || isAuthentificationApproved())
            if (!PlayGameServices.isSignedIn() && isConnected())
            {
                // The flag is written before the attempt, so later launches count as approved
                // whether or not sign-in succeeds.
                approveAuthentification();
                PlayGameServices.attemptSilentAuthentication();
            }
    }


    private void approveAuthentification()
    {
        PlayerPrefs.SetInt(Definitions.c_AuthentificationApproved, 1);
    }


    private bool isFirstAuthentification()
    {
        // Only the key's presence matters; its stored value is never read.
        return !PlayerPrefs.HasKey(Definitions.c_AuthentificationApproved);
    }


    private bool isAuthentificationApproved()
    {
        return PlayerPrefs.HasKey(Definitions.c_AuthentificationApproved);
    }


    private void silentAuthentification()
    {
        if (!isConnected())
        {
            StatesManager.Instance.showToast("Please, connect to the Internet.");
            return;
        }

        if (!PlayGameServices.isSignedIn())
        {
            // authenticate is started and the method returns without waiting for its outcome.
            PlayGameServices.authenticate();
            return;
        }
    }


    public void showLeaderboard()
    {
        silentAuthentification();
        // The score is submitted before the board is shown so it can include the current total.
        PlayGameServices.submitScore("LEADERBOARD_ID_PLACEHOLDER", ScoreManager.Instance.getTotalScore());
        PlayGameServices.showLeaderboard("LEADERBOARD_ID_PLACEHOLDER", GPGLeaderboardTimeScope.AllTime);
    }


    public void showAchievements()
    {
        silentAuthentification();
        PlayGameServices.showAchievements();
    }


    public bool isConnected()
    {
        string l_TestURL = "http://www.google.com";

        try
        {
            string htmlText = getHTML(l_TestURL);
            // getHTML returns an empty string after an exception or a status outside the success
            // range.
            if (htmlText == string.Empty)
                return false;
            else
                return true;
        }
        catch
        {
            return false;
        }
    }


    private static string getHTML(string resource)
    {
        string result = string.Empty;
        
        // Create runs outside getHTML's try block; an exception from it reaches isConnected's
        // catch, which returns false.
        HttpWebRequest webRequest = (HttpWebRequest) HttpWebRequest.Create(resource);

        try
        {
            using (HttpWebResponse response = (HttpWebResponse) webRequest.GetResponse())
            {
                // Status codes 200 through 298 count as success; 299 and above, or below 200, give
                // an empty result.
                bool isSuccess = (int) response.StatusCode < 299 && (int) response.StatusCode >= 200;

                if (isSuccess)
                {
                    using (StreamReader stream = new StreamReader(response.GetResponseStream()))
                    {
                        // Reads at most 80 characters into a fixed buffer and appends the whole
                        // buffer. A success response therefore gives a non-empty string even when
                        // the body is shorter.
                        char[] cs = new char[80];
                        stream.Read(cs, 0, cs.Length);

                        foreach (char ch in cs)
                        {
                            result += ch;
                        }
                    }
                }

            }
        }

        catch
        {
            // Any network or stream exception becomes an empty string, which isConnected treats as
            // offline.
            return string.Empty;
        }

        return result;
    }
}
