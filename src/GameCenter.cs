/*
 * Wraps Google Play Games sign-in, leaderboards and achievements behind one shared instance. Init
 * activates the Play Games platform so later Social calls go to it. Each score or progress report
 * and each leaderboard or achievements UI call first checks that the local user is signed in, and
 * otherwise does nothing.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

//Google Play Games登录
public class GameCenter
{
    public delegate void GPDelegate(bool success, string uname);
    private static GPDelegate authenticatingCallback = null;
    private GameCenter() { }
    public static GameCenter instance = new GameCenter();
    public void Init()
    {
        PlayGamesPlatform.Activate();
    }
    public bool Authenticated()
    {
        return Social.localUser.authenticated;
    }
    public void Authenticating(GPDelegate cb = null)
    {
        // An already signed-in user is not authenticated again and the callback is not invoked, so
        // a caller waiting on it gets no answer in that case.
        if (!Authenticated())
        {
            authenticatingCallback = cb;
            Social.localUser.Authenticate(delegate (bool success)
            {
                if (success)
                {
                    Debug.Log("Authentication success : " + Social.localUser.userName);
                }
                else
                {
                    Debug.Log("Authentication failed");
                }
                if (cb != null)
                {
                    // The callback receives the outcome and the user name read after the attempt.
                    cb(success, Social.localUser.userName);
                }
            });
        }
    }

    //google play登出
    public void SignOut()
    {
        // The cast works only after Init has made Play Games the active platform; otherwise it
        // yields null.
        PlayGamesPlatform platform = Social.Active as PlayGamesPlatform;
        platform.SignOut();
    }

    /// <summary>
    /// google play排行榜提交分数
    /// </summary>
    /// <param name="scores"></param>
    /// <param name="lbid"></param>
    public void PostScore(int scores, string lbid)
    {
        if (!Authenticated())
        {
            Debug.LogWarning("没有登录");
            return;
        }
        // The result is only logged; callers are not told whether the score was accepted.
        Social.ReportScore(scores, lbid, delegate (bool success) {
            Debug.Log("post score : " + success);
        });
    }

    /// <summary>
    /// 查看google play的排行榜
    /// </summary>
    /// <param name="lbid"></param>
    public void ShowLeaderboard(string lbid = "")
    {
        if (!Authenticated())
        {
            Debug.LogWarning("没有登录");
            return;
        }
        PlayGamesPlatform.Instance.ShowLeaderboardUI(lbid);
    }

    //好友查看
    void HandleFriendsLoaded(bool success)
    {
        Debug.Log("*** HandleFriendsLoaded: success = " + success);
        // These handlers only log each entry they are given.
        foreach (var friend in Social.localUser.friends)
        {
            Debug.Log("* friend = " + friend);
        }
    }

    void HandleAchievementsLoaded(IAchievement[] achievements)
    {
        Debug.Log("* HandleAchievementsLoaded");
        foreach (var achievement in achievements)
        {
            Debug.Log("* achievement = " + achievement);
        }
    }

    void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions)
    {
        Debug.Log("*** HandleAchievementDescriptionsLoaded");
        foreach (var achievementDescription in achievementDescriptions)
        {
            Debug.Log("* achievementDescription = " + achievementDescription);
        }
    }
    /// <summary>
    /// 上传成绩成就(直接完成)
    /// </summary>
    /// <param name="achievementId">成就Id</param>
    /// <param name="progress">进度（传入是100）</param>
    public void ReportProgress(string achievementId, double progress)
    {
        if (Social.localUser.authenticated)
        {
            // Per the doc comment, passing 100 marks the achievement complete; when no one is
            // signed in nothing is reported.
            Social.ReportProgress(achievementId, progress, HandleProgressReported);
        }
    }
    void HandleProgressReported(bool success)
    {
        Debug.Log("*** HandleProgressReported: success = " + success);
    }

    /// <summary>
    /// 排行和成就查看
    /// </summary>

    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    public void ReportScore(string leaderboardId, long score)
    {
        if (Social.localUser.authenticated)
        {
            // Same as PostScore but takes a long score, gives no warning when signed out, and logs
            // through HandleScoreReported.
            Social.ReportScore(score, leaderboardId, HandleScoreReported);
        }
    }

    public void HandleScoreReported(bool success)
    {
        Debug.Log("*** HandleScoreReported: success = " + success);
    }
}
