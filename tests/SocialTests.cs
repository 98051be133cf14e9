/*
 * Plays the menu and a run, and checks what the sign-in, leaderboard, sharing, analytics and quit
 * calls print. It also checks the menu's animated effects and the camera components. Most checks
 * count exact substrings in Output with Count, so a repeated call can be told from a single one.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Leaderboard, sharing, analytics and the screen effects.</summary>
    public class SocialTests : GameTest
    {
        /// <summary>
        /// Escapes the text so that brackets and parentheses in log lines match literally.
        /// </summary>
        static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

        /// <summary>
        /// Waits for a car, drops the player's health to 1 and hits the player with that car, which
        /// ends the run.
        /// </summary>
        static void Die()
        {
            Transform cars = At("Car").transform;
            WaitFor(() => cars.childCount > 0, 8);
            GameHolder.gh.playerCHealth = 1;
            new Host.Commands(null).Execute("hit Player \"Car/" + cars.GetChild(0).name + "\"");
        }

        [Fact]
        public void SignInAtStartLetsTheRunsScoreBePostedAndShownAndWithoutItPostingOnlyWarns()
        {
            Boot();
            // Sign-in at boot succeeds under the current user's name, which later becomes the name
            // on the leaderboard entry.
            Assert.Contains("Authenticating success : " + System.Environment.UserName, Output);
            Run("Canvas StartGame", "wait 1.2");
            Die();
            Run("Canvas Settlement", "Canvas OpenRank");
            int score = UIManager.ui.score;
            Assert.Contains("post score : True", Output);
            Assert.Contains("[Play Games] leaderboard YOUR_LEADERBOARD_ID: " + System.Environment.UserName + " " + score, Output);

            GameCenter.instance.ReportScore("weekly", 5);
            GameCenter.instance.ReportProgress("first_wreck", 100);
            GameCenter.instance.ShowAchievements();
            Assert.Contains("*** HandleScoreReported: success = True", Output);
            Assert.Contains("[Play Games] achievements: first_wreck 100%", Output);

            GameCenter.instance.SignOut();
            SDKobj.instance.PostScore(score + 1000);
            Run("Canvas OpenRank");
            // After SignOut, both the direct PostScore and OpenRank warn about the missing
            // sign-in, and no second score is posted.
            Assert.Equal(2, Count(Output, "Warning: 没有登录"));
            Assert.Equal(1, Count(Output, "post score : True"));
        }

        [Fact]
        public void SharingSavesTheCurrentScreenEachTimeHoldsItsLockUntilFocusReturnsAndBothQuitsEndTheGame()
        {
            Boot();
            // Two shares take two screenshots, and OnConnect while focus is present leaves the
            // Wait panel hidden.
            Run("Canvas OnShareNative", "wait 0.5", "Canvas OnShareNative", "wait 0.5", "Canvas OnConnect", "wait 0.1");
            Assert.Equal(2, Count(Output, "Event(Takescreenshot"));
            Assert.False(At("Canvas/Wait").activeSelf);
            string shot = Path.Combine(dataDir, "Combo.png");
            Assert.True(File.Exists(shot));
            // The write time is set an hour back so that a later rewrite of the file can be seen.
            File.SetLastWriteTimeUtc(shot, System.DateTime.UtcNow.AddHours(-1));
            System.DateTime written = File.GetLastWriteTimeUtc(shot);

            Run("Canvas OnApplicationFocus False", "Canvas OnShareNative", "wait 0.5");
            // While focus is away, the first share takes a screenshot and holds the lock, so the
            // second share is skipped and the count rises only to 3.
            Run("Canvas OnShareNative", "Canvas OnConnect", "wait 0.2");
            Assert.Equal(3, Count(Output, "Event(Takescreenshot"));
            Assert.False(At("Canvas/Wait").activeSelf);

            Run("Canvas OnApplicationFocus True", "wait 0.2", "Canvas OnShareNative", "wait 0.5");
            Assert.Equal(4, Count(Output, "Event(Takescreenshot"));
            // Once focus returns, sharing works again and rewrites Combo.png.
            Assert.True(File.GetLastWriteTimeUtc(shot) > written);

            Run("Canvas OnApplicationFocus False", "Canvas OnConnect");
            // OnConnect shows Wait while focus is away, and the return of focus hides it.
            Assert.True(At("Canvas/Wait").activeSelf);
            Run("Canvas OnApplicationFocus True", "wait 0.1");
            Assert.False(At("Canvas/Wait").activeSelf);

            Run("Canvas OnQuitGame");
            Assert.True(Engine.QuitRequested);
            Assert.Contains("[Umeng] onKillProcess()", Output);
            // Boots again so that CloseGame is checked on its own.
            Boot();
            Run("Canvas CloseGame");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void AnalyticsReachUmengUnlessTurnedOffAndTheSdksAreSetUpAtStart()
        {
            Boot();
            // Each SDK prints its setup line during Boot.
            Assert.Contains("[AppsFlyer] init(YOUR_APPSFLYER_DEV_KEY, AppsFlyerTrackerCallbacks)", Output);
            Assert.Contains("[Bugly] InitWithAppId(YOUR_BUGLY_APP_ID)", Output);
            Assert.Contains("[Umeng] StartWithAppKeyAndChannelId(YOUR_UMENG_APP_KEY, GooglePlay)", Output);
            Run("Canvas/Main/MainPart/Shaoguan Click", "wait 0.3", "Canvas/Level/Close Click", "wait 0.3", "Canvas StartGame");
            // Starting a run from the menu logs the MainSceneTime event.
            Assert.Contains("[Umeng] Event(MainSceneTime, {MainSceneTime=level})", Output);
            SDKobj.instance.StartLevel("3");
            SDKobj.instance.FinishLevel("3");
            SDKobj.instance.FailLevel("4");
            Assert.Contains("[Umeng] GA.StartLevel(3)", Output);
            Assert.Contains("[Umeng] GA.FinishLevel(3)", Output);
            Assert.Contains("[Umeng] GA.FailLevel(4)", Output);

            // With bNoLogEvent set, OpenRank adds no Event line and FailLevel adds no GA line.
            SDKobj.instance.bNoLogEvent = true;
            int events = Count(Output, "[Umeng] Event(");
            Run("Canvas OpenRank");
            SDKobj.instance.FailLevel("5");
            Assert.Equal(events, Count(Output, "[Umeng] Event("));
            Assert.DoesNotContain("GA.FailLevel(5)", Output);

            Run("SDK OnApplicationPause True", "SDK OnApplicationPause False");
            Assert.Contains("[Umeng] onPause()", Output);
            Assert.Contains("[Umeng] onResume()", Output);
        }

        [Fact]
        public void MenuEffectsPressAnimateAndCycleTheirSprites()
        {
            Boot();
            Run("Canvas/Main/MainPart/Setting Click", "wait 0.04");
            // At 0.04 seconds the button is still pressed in and the panel is not yet open; by 0.3
            // seconds both have settled.
            Assert.True(At("Canvas/Main/MainPart/Setting").transform.localScale.x < 1);
            Assert.False(At("Canvas/Setting").activeSelf);
            Run("wait 0.3");
            Assert.True(At("Canvas/Setting").activeSelf);
            Assert.Equal(1f, At("Canvas/Main/MainPart/Setting").transform.localScale.x);

            Animator part = At("Canvas/Main/MainPart").GetComponent<Animator>();
            Run("Canvas/Main/MainPart/Hide MainHideAndShow");
            // MainHideAndShow switches between two Animator states and leaves isShow false.
            Assert.Equal("MainpartSubset2", part.state);
            Run("Canvas/Main/MainPart/Hide MainHideAndShow");
            Assert.Equal("MainpartSubset", part.state);
            Assert.False(part.GetBool("isShow"));

            Image light = At("Canvas/Main/MainPart/Shaoguan/Flashlight").GetComponent<Image>();
            Image sparkle = At("Canvas/Bag/Double").GetComponent<Image>();
            // Eight samples taken 0.1 seconds apart must give more than three different pairs of
            // sprites.
            string[] seen = Enumerable.Range(0, 8).Select(i => { Run("wait 0.1"); return light.sprite.name + "|" + sparkle.sprite.name; }).Distinct().ToArray();
            Assert.True(seen.Length > 3);

            Image ring = At("Canvas/LoadingRing").GetComponent<Image>();
            At("Canvas/LoadingRing").SetActive(true);
            // Even with time stopped, the loading ring changes its sprite within 0.3 seconds.
            Time.timeScale = 0;
            string before = ring.sprite?.name;
            Run("wait 0.3");
            Assert.NotEqual(before, ring.sprite.name);
            Time.timeScale = 1;

            Run("Canvas OpenGarage");
            Assert.True(At("Canvas/LoadingBG").activeSelf);
            WaitFor(() => !At("Canvas/LoadingBG").activeSelf, 3);
            // By the time the loading screen closes, its car has reached an x of 1500 or beyond.
            Assert.True(At("Canvas/LoadingBG/CopsCar").transform.position.x >= 1500);
        }

        [Fact]
        public void TheCameraEffectPassesTheImageThroughTheRunClockCountsAndTheBorderLogsWhatTouchesIt()
        {
            Boot();
            CameraEffect effect = At("Main Camera").GetComponent<CameraEffect>();
            Addspeed clock = At("Main Camera").GetComponent<Addspeed>();
            Run("wait 0.5");
            // curMaterial stays null, and the clock counts only while timeScale is above zero.
            Assert.Null(effect.curMaterial);
            Assert.True(clock.time > 0.3f);
            Time.timeScale = 0;
            float paused = clock.time;
            Run("wait 0.2");
            Assert.Equal(paused, clock.time);
            Time.timeScale = 1;

            Run("enter TopBorder Player", "stay TopBorder Player");
            // Enter and stay each log the player's car name on its own line, so the name appears
            // twice.
            Assert.Equal(2, Count(Output, "\nCar_1001(Clone)"));
            Assert.DoesNotContain("Exception:", Output);
        }
    }
}
