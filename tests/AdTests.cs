/*
 * Drives the game through its rewarded-ad paths and checks what each one pays or restores: the
 * revive offer, tripled end-screen money, the timed bag double, the level and victory ads, the
 * coin buttons and the fallback chain between ad networks. Each test boots the game, sends command
 * strings through Run, then polls live objects with WaitFor and At. The NoFill flags are static
 * members of the ad classes, so a flag set in one step stays set until a later line clears it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Rewarded ads through SDKobj and the stand-in networks.</summary>
    public class AdTests : GameTest
    {
        /// <summary>
        /// Read again on every access instead of cached, so it always follows the current value of
        /// GameHolder.gh, even after a second Boot.
        /// </summary>
        static GameHolder Holder { get { return GameHolder.gh; } }

        /// <summary>
        /// Makes all three ad kinds the chain can use report no fill: the AudienceNetwork rewarded
        /// video, the AdMob rewarded video and the AdMob interstitial. With every kind empty, a
        /// revive request can only end in its failure path.
        /// </summary>
        static void NoFill()
        {
            AudienceNetwork.RewardedVideoAd.NoFill = true;
            RewardBasedVideoAd.NoFill = true;
            InterstitialAd.NoFill = true;
        }

        /// <summary>
        /// Waits up to 8 for the first police car, drops the player to one health point so a single
        /// hit kills, then sends the hit through Host.Commands directly. The path names the first
        /// child of Car by name only.
        /// </summary>
        static void Die()
        {
            Transform cars = At("Car").transform;
            WaitFor(() => cars.childCount > 0, 8);
            Holder.playerCHealth = 1;
            // The car's name is wrapped in escaped quotes so the whole Car/name path reaches the
            // command as one argument.
            new Host.Commands(null).Execute("hit Player \"Car/" + cars.GetChild(0).name + "\"");
        }

        /// <summary>
        /// Read on every access, so two reads taken a second apart show whether the revive
        /// countdown is draining; the value stays within 0..1.
        /// </summary>
        static float Fill { get { return At("Canvas/Revive/TimeFill").GetComponent<Image>().fillAmount; } }

        /// <summary>
        /// Opens level one from the main menu with its first task replaced by a single condition
        /// number. The task is written after Boot, into the table the boot loaded, and before the
        /// level is clicked, so the level opens with that condition.
        /// </summary>
        void PlayLevelOne(int conditionNum)
        {
            PlayerPrefs.SetInt("CurrentLevel", 1);
            Boot();
            Level_struct level = ReadLevel.level.Level[0];
            level.Task[0] = new Task_ { ConditionNum = conditionNum };
            Run("Canvas/Main/MainPart/Shaoguan Click", "wait 0.3", "\"Canvas/Level/Level View/Viewport/Content/Level(Clone)[0]/One\" Click");
        }

        [Fact]
        public void AFailedReviveAdShowsWatchFailAndRestartsTheCountdownWhenClosedAndAWatchedOneRevives()
        {
            // NoFill is handed to Boot, so the empty ad networks are in force for this whole run.
            Boot(NoFill);
            Run("Canvas StartGame");
            Die();
            Run("wait 1.5", "Canvas PlayRevive");
            WaitFor(() => At("Canvas/WatchFail").activeSelf, 3);
            Assert.False(At("Canvas/LoadingRing").activeSelf);
            // Taken while WatchFail is open; the equal reading one second later shows the
            // countdown is frozen while the failure panel shows.
            float fill = Fill;
            Run("wait 1");
            Assert.Equal(fill, Fill);
            // Closing the panel restarts the countdown: the ring is back above 0.9 after half a
            // second, and one more second drains it below 0.95.
            Run("\"Canvas/WatchFail/Close\" Click", "wait 0.5");
            Assert.True(Fill > 0.9f);
            Run("wait 1");
            Assert.True(Fill < 0.95f);

            // Only the AudienceNetwork flag is cleared; both AdMob kinds still report no fill when
            // PlayRevive is sent again.
            AudienceNetwork.RewardedVideoAd.NoFill = false;
            Run("Canvas PlayRevive", "wait 0.3");
            Assert.True(At("Player").activeSelf);
            Assert.False(At("Canvas/Revive").activeSelf);
            // A successful revive restores full health and raises reviveCount from 0 to 1.
            Assert.Equal(Holder.playerHealth, Holder.playerCHealth);
            Assert.Equal(1, UIManager.ui.reviveCount);
        }

        [Fact]
        public void TripleMoneyOnTheEndScreenAddsTwiceTheRunsMoneyOnce()
        {
            Boot();
            Run("Canvas StartGame");
            Transform player = At("Player").transform;
            GameObject drop = Resources.Load<GameObject>("Model/Car_2001").GetComponent<Track>().moneyDrop;
            Object.Instantiate(drop, player.position, Quaternion.identity);
            Run("enter Player MoneyDrop(Clone)");
            Die();
            Run("Canvas Settlement", "\"Canvas/End Interface/Triple/Button\" Triple", "wait 0.3");
            // The single pickup paid 20; Triple adds twice that once, so 20 + 2 × 20 = 60, and the
            // Triple text shows the same total.
            Assert.Equal(60, Data.init.GetMoney());
            Assert.Equal("60", TextAt("Canvas/End Interface/Triple/Text"));
            // A second press adds nothing, so the money stays at 60.
            Run("\"Canvas/End Interface/Triple/Button\" Triple", "wait 0.3");
            Assert.Equal(60, Data.init.GetMoney());
        }

        [Fact]
        public void TheBagPaysForAFifteenMinuteDoubleThatBlinksRedAtTheEndAndResets()
        {
            Boot();
            // The bag button can take up to 6 to show after boot.
            WaitFor(() => At("Canvas/Bag").activeSelf, 6);
            Run("Canvas/Bag Play", "wait 0.2");
            ButtonAd bag = At("Canvas").GetComponent<ButtonAd>();
            Assert.True(bag.isTimer);
            Assert.False(At("Canvas/Bag").GetComponent<Button>().interactable);
            // Reading 14:59 after 0.2 of a fifteen-minute timer shows the remaining time is cut
            // down to whole seconds.
            Assert.Equal("14:59", TextAt("Canvas/Bag/Time"));
            Assert.True(At("Canvas/Bag/Time").activeSelf);
            Assert.False(At("Canvas/Bag/Double").activeSelf);

            Run("Canvas StartGame");
            Assert.True(At("Canvas/Bags").activeSelf);
            GameObject drop = Resources.Load<GameObject>("Model/Car_2001").GetComponent<Track>().moneyDrop;
            Object.Instantiate(drop, At("Player").transform.position, Quaternion.identity);
            Run("enter Player MoneyDrop(Clone)");
            // With the bag timer running, one pickup pays 40 instead of the 20 it pays without it.
            Assert.Equal(40, Data.init.GetMoney());

            Text time = At("Canvas/Bag/Time").GetComponent<Text>();
            Time.timeScale = 100;
            WaitFor(() => time.color.r == 1 && time.color.g == 0, 20);
            // A plain string comparison orders the two times correctly only because both are
            // zero-padded mm:ss of the same length.
            Assert.True(TextAt("Canvas/Bags/Time").CompareTo("00:11") <= 0);
            // Alpha falling below 1 after the text turns red shows it blinks near the end.
            WaitFor(() => time.color.a < 1, 2);
            WaitFor(() => !bag.isTimer, 20);
            Time.timeScale = 1;
            Run("wait 0.1");
            Assert.False(At("Canvas/Bag").activeSelf);
            Assert.False(At("Canvas/Bags").activeSelf);
            Assert.True(At("Canvas/Bag").GetComponent<Button>().interactable);
            // When the timer ends, the text colour is reset to plain white, with every channel at
            // 1.
            Assert.Equal(new[] { 1f, 1f, 1f, 1f }, new[] { time.color.r, time.color.g, time.color.b, time.color.a });
            Assert.True(At("Canvas/Bag/Double").activeSelf);
        }

        [Fact]
        public void TheLevelAdStartsTheEasierLevelAndTheVictoryAdDoublesTheReward()
        {
            // Condition 22 is written into level one's first task before the level opens.
            PlayLevelOne(22);
            Run("Canvas LevelAD", "wait 0.3");
            Assert.Equal("Level_1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.False(At("Canvas/Level").activeSelf);
            // The ad turns the level into its easier version: a shorter timer and a hint text
            // saying 20 seconds less.
            Assert.Equal("0:02", TextAt("Canvas/LevelOne/Secondary/Timer"));
            Assert.Equal("Survive 20 seconds less", TextAt("Canvas/LevelOne/TimeOne/Text"));
            WaitFor(() => At("Canvas/Settlement/Victory").activeInHierarchy, 5);
            Assert.Equal(200, Data.init.GetMoney());

            Run("\"Canvas/Settlement/Victory/Image (1)/Button\" Player", "wait 0.3");
            // The victory ad doubles the 200 the level paid, to 400, shows it as +400 and disables
            // its own button.
            Assert.Equal(400, Data.init.GetMoney());
            Assert.Equal("+400", TextAt("Canvas/Settlement/Victory/Fraction2"));
            Assert.False(At("Canvas/Settlement/Victory/Image (1)/Button").GetComponent<Button>().interactable);
            Run("wait 3");
            // After the ad, the level button's watchAD flag is cleared again.
            Assert.False(At("Canvas/Level/LevelNote/Button").GetComponent<LevelButton>().watchAD);
        }

        [Fact]
        public void AnInLevelOfferPausesTheLevelForTheAdThenCountsThreeTwoOneAndResumes()
        {
            // Condition 60 is written into level one's first task, so the level carries the
            // in-level offer.
            PlayLevelOne(60);
            Run("\"Canvas/Level/LevelNote/Play\" Click", "Canvas LevelLoad", "Canvas StartLevel", "wait 1");
            Run("\"Canvas/LevelOne/Play\" Click_Button");
            Assert.False(At("Canvas/LevelOne/Play").GetComponent<Button>().interactable);
            Run("wait 0.2");
            // A time scale of 0 means the level is paused while the ad plays.
            Assert.Equal(0f, Time.timeScale);
            // The three countdown panels must appear in the order 3, 2, 1, each within 2, before
            // the time scale returns to 1.
            WaitFor(() => At("Canvas/Countdown3").activeSelf, 2);
            WaitFor(() => At("Canvas/Countdown2").activeSelf, 2);
            WaitFor(() => At("Canvas/Countdown").activeSelf, 2);
            WaitFor(() => Time.timeScale == 1, 2);
            Assert.False(At("Canvas/Countdown").activeSelf);
            Run("wait 1.2");
            Assert.True(At("Canvas/LevelOne/Play").GetComponent<Button>().interactable);

            // The app was away while the countdown ran, so its deadline has passed.
            Run("\"Canvas/LevelOne/Play\" Click_Button");
            WaitFor(() => At("Canvas/Countdown3").activeSelf, 2);
            // Moves the private deadline field of Level_AD three seconds into the past, as if the
            // app had been away; the resume must then come within 1. The field is found by name,
            // so renaming it makes GetField return null and this line throws.
            typeof(Level_AD).GetField("time", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(At("Canvas").GetComponent<Level_AD>(), System.DateTime.Now.AddSeconds(-3));
            WaitFor(() => Time.timeScale == 1, 1);
        }

        [Fact]
        public void WithOneAdMobVideoUnitAFailedLoadIsRequestedAgain()
        {
            // The unit list is a static array, so the finally block puts the full list back for
            // later tests whatever happens here.
            string[] units = SDKContent.AdmobAds_Videoid;
            // With a single unit there is no other unit to rotate to, so the second load log shows
            // the failed unit is requested again.
            SDKContent.AdmobAds_Videoid = new[] { units[0] };
            try
            {
                Program.Start();
                RewardBasedVideoAd.NoFill = true;
                // Program.Start is used here, and the flag is set only after it; the retry is
                // detected by waiting for the handler names to appear in the output.
                WaitFor(() => Output.Contains("HandleRewardBasedVideoFailedToLoad"), 5);
                RewardBasedVideoAd.NoFill = false;
                WaitFor(() => Output.Contains("HandleRewardBasedVideoLoaded"), 2);
            }
            finally
            {
                SDKContent.AdmobAds_Videoid = units;
            }
        }

        [Fact]
        public void TheCoinButtonsPayAHundredOnTheEndScreenAndInTheGarage()
        {
            // The money starts at 0 here, so each ad payment can be counted exactly.
            Boot();
            Run("Canvas StartGame");
            Die();
            Run("Canvas Settlement", "\"Canvas/End Interface/Coins\" Click", "wait 0.3",
                "\"Canvas/End Interface/Banknote/Watch\" ADButton", "wait 0.3");
            // Watching the ad from the Banknote panel pays 100 and closes the panel.
            Assert.Equal(100, Data.init.GetMoney());
            Assert.False(At("Canvas/End Interface/Banknote").activeSelf);

            Run("\"Canvas/End Interface/Home\" Click", "Canvas Restart", "wait 1.5", "Canvas OpenGarage", "wait 1");
            // Moving one car to the right and pressing Buy without enough money opens the Fail
            // panel, whose Watch button pays another 100.
            Run("\"GarageCanvas/Garage/Right\" LeftOrRight 1", "wait 0.6", "\"GarageCanvas/Garage/Control/Buy\" Buy",
                "\"GarageCanvas/Garage/Fail/Watch\" GarageADButton", "wait 0.3");
            // 0 + 100 + 100 = 200, and the garage money text shows the same total.
            Assert.Equal(200, Data.init.GetMoney());
            Assert.Equal("200", TextAt("GarageCanvas/Garage/Money/Text"));
            Assert.False(At("GarageCanvas/Garage/Fail").activeSelf);
        }

        [Fact]
        public void TheChainFallsFromFacebookToAnAdMobVideoToAnInterstitialAndAdMobRotatesItsUnits()
        {
            Boot();
            List<int> codes = new List<int>();
            SDKobj.instance.PlayVideoAds(0, (code, attri) => codes.Add(code));
            WaitFor(() => codes.Count == 1, 2);
            // The expected text keeps two spaces after the equals sign, as it appears in the log
            // line.
            Assert.Contains("ShowVideoAds : platform =  1", Output);

            AudienceNetwork.RewardedVideoAd.NoFill = true;
            RewardBasedVideoAd.NoFill = true;
            SDKobj.instance.PlayVideoAds(0, (code, attri) => codes.Add(code));
            WaitFor(() => codes.Count == 2, 2);
            Assert.Contains("[AdMob] rewarded video plays to its end", Output);
            // The last AudienceNetwork load line must end with the second placement, so a failed
            // load moves on to the next placement.
            string[] facebook = Output.Split('\n').Where(l => l.Contains("[Audience Network] load")).Select(l => l.Trim()).ToArray();
            Assert.EndsWith("YOUR_FACEBOOK_VIDEO_PLACEMENT_ID_2", facebook.Last());

            SDKobj.instance.PlayVideoAds(0, (code, attri) => codes.Add(code));
            WaitFor(() => codes.Count == 3, 2);
            // With both rewarded kinds empty, the third request falls through to the first AdMob
            // interstitial unit.
            Assert.Contains("[AdMob] interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID_1 shown", Output);
            Assert.Contains("load rewarded video YOUR_FACEBOOK_VIDEO_PLACEMENT_ID_4", Output);
            // The callback gets code 2 in all three cases, whichever network served the ad.
            Assert.Equal(new[] { 2, 2, 2 }, codes);

            // A line reading "[AdMob] load rewarded video X" splits into [AdMob], load, rewarded,
            // video, X, so index 4 is the unit ID; this holds only if the line starts with the
            // tag.
            string[] admob = Output.Split('\n').Where(l => l.Contains("[AdMob] load rewarded video")).Select(l => l.Split(' ')[4]).ToArray();
            Assert.True(admob.Length >= 5);
            string[] after = admob.Skip(admob.Length - 4).ToArray();
            int first = System.Array.IndexOf(SDKContent.AdmobAds_Videoid, after[0]);
            // The last four loads must walk the unit list in order, modulo 3. For example, if
            // after[0] sits at index 2, the next three must be at indices 0, 1 and 2.
            for (int i = 1; i < after.Length; i++)
                Assert.Equal(SDKContent.AdmobAds_Videoid[(first + i) % 3], after[i]);
        }
    }
}
