/*
 * Wraps Unity's Social API on top of Google Play Games. AuthenticateToGameCenter activates the
 * platform and signs in, after which score and achievement reports can go through. Scores and
 * achievement progress are sent per game mode, either directly or by replaying the best scores
 * saved in PlayerPrefs. Both are skipped in debug mode or when nobody is signed in. The
 * leaderboard and achievement screens open after a short Android toast.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;


public class LeaderboardFacade : MonoBehaviour
{

    /// <summary>
    /// Shows the text as a short Android toast on the current activity.
    /// </summary>
    public static void AndroidShowToast(string toast)
    {
        AndroidJavaClass unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityActivity.GetStatic<AndroidJavaObject>("currentActivity");
        // Duration 0 is Android's short toast length. makeText returns the toast, and show is
        // called on it.
        new AndroidJavaClass("android.widget.Toast").CallStatic<AndroidJavaObject>("makeText", currentActivity, toast, 0).Call("show");
    }



    /// begin checking
    public static void AuthenticateToGameCenter()
    {
        Debug.Log("AuthenticateToGameCenter");
        //创建生成环境
        //初始化googleplaygame
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes Play Games the platform behind Social, so it has to run before the Social
        // calls in this class.
        PlayGamesPlatform.Activate();

        //创建回调接口
        if (!Social.localUser.authenticated)
        {
            // The callback only logs the outcome.
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    Debug.Log("Login Sucess");
                }
                else
                {
                    Debug.Log("Login failed");
                }
                
            });
        }

    }


    static void ReportScore(long score, string leaderboardID)
    {
        // Debug builds never send scores, and an unauthenticated user is skipped without any
        // report or error.
        if (!GameGlobal.instance().debug)
        {
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(score, leaderboardID, success =>
                {
                    if (success)
                    {
                        Debug.Log("report score success!");
                    }
                    else
                    {
                        Debug.Log("report score fail!");
                    }
                    return;
                });
            }
        }


    }


    public static void NewScoreCommit(GameMode mode, int newscore)
    {
        string[] leadboard = new string[] { "LEADERBOARD_ID_0", "LEADERBOARD_ID_1",
                "LEADERBOARD_ID_2", "LEADERBOARD_ID_3" };
        // The mode's enum value indexes the id array, so it must be 0 to 3.
        ReportScore(newscore, leadboard[(int)mode]);
    }

    public static void AchievementCommit(GameMode mode,int newscore)
    {
        // One row of thresholds per mode. Each threshold the score has reached unlocks
        // ACHIEVEMENT_ID_<mode>_<index>.
        int[,] achievement = new int[,] {
                {10,20,30,50,70,90,150,200,250,300,350,400,450,500,550,
                    600,650,700,750},
                {6,10,15,25,50,100,150,200,250,300,350,400,450,500,600,
                    700,800,900,1000},
                {1,3,5,10,15,20,30,40,50,60,70,80,90,100,150,200,250,300,400},
                {1,3,5,10,15,20,30,40,50,60,70,80,90,100,150,200,300,400,500}};
        // Like ReportScore: never sent in debug mode, and skipped when the user is not signed in.
        if (!GameGlobal.instance().debug && Social.localUser.authenticated)
        {
            // Every threshold reached is reported again on each call, not just newly crossed ones.
            // For example, mode 0 with a score of 55 reports indexes 0 to 3 (thresholds 10, 20, 30
            // and 50), and progress 100 marks each one fully complete.
            for (int i = 0; i < achievement.GetLength(1); i++)
            {
                if (newscore >= achievement[(int)mode, i])
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_" + (int)mode + "_" + i, 100, success =>
                        Debug.Log(success ? "report achievement success!" : "report achievement fail!"));
                }
            }
        }
    }


    public static void CheckAchievement()
    {

        string[] keys = { "TimeScore", "MultiScore",
                 "BounceScore", "EndlessScore" };

        // The cast ties the key order to the GameMode values. A missing key reads as 0 and is
        // skipped.
        for(int i = 0; i < 4; i++)
        {
            int newscore = PlayerPrefs.GetInt(keys[i]);
            if (newscore > 0)
            {
                AchievementCommit((GameMode)i, newscore);
            }
        }
    }

    public static void CheckLeadboard()
    {

        string[] keys = { "TimeScore", "MultiScore",
                 "BounceScore", "EndlessScore" };

        // Resubmits each mode's stored best to its leaderboard, using the same key-to-mode order
        // as CheckAchievement.
        for (int i = 0; i < 4; i++)
        {
            int newscore = PlayerPrefs.GetInt(keys[i]);
            if (newscore > 0)
            {
                NewScoreCommit((GameMode)i, newscore);
            }
        }
    }



    // asynchronous operation


    public static void ShowLeaderboard()
    {
            // The toast appears just before the platform leaderboard UI is requested.
            AndroidShowToast("show leaderboard!");
            Social.ShowLeaderboardUI();
    }


    public static void ShowAchievement()
    {
            AndroidShowToast("show achievement!");
            Social.ShowAchievementsUI();
    }

}
