/*
 * Signs the user into Google Play Games through Unity's Social API and opens its achievements and
 * leaderboard screens. Authenticate does nothing once the local user is signed in. Otherwise it
 * initializes the platform with a default configuration, makes it the active Social platform and
 * only logs the sign-in result.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class SocialPlatformsManager : MonoBehaviour
{
    void Start()
    {
        
    }

    public void Authenticate()
    {
        if (!Social.localUser.authenticated)
        {
            PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration
                .Builder().Build());


            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();

            Social.localUser.Authenticate(success => {
                if (success)
                {
                    Debug.Log("You've successfully logged in");
                }
                else
                {
                    Debug.Log("Login failed for some reason");
                }
            });
        }
    }

    public void ShowAchievements()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    } 
    
    public void ShowLeaderBoard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }
}
