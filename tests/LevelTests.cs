/*
 * Plays the level list and the six level maps through host commands. Play saves every level as
 * unlocked, boots, and lets a test rewrite the chosen entry of ReadLevel's table. It then opens
 * that level through Open, which clicks the list card, the note's Play button and the load and
 * start calls. Most tests shrink a task's ConditionNum with Task so that a win or a clock failure
 * comes within seconds, and Wreck forces cars to spawn and sets their health to zero. Outcomes are
 * read from the Settlement panel and from Data.init's money, level info and current level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The level list and the six level maps, played from the main menu.</summary>
    public class LevelTests : GameTest
    {
        /// <summary>
        /// Starts with a quote so that paths with spaces parse as one argument; callers add the
        /// index and the closing quote, and callers of At trim the quotes off.
        /// </summary>
        const string Content = "\"Canvas/Level/Level View/Viewport/Content/Level(Clone)";

        static GameHolder Holder { get { return GameHolder.gh; } }

        /// <summary>Boots with every level open (not yet cleared), changes the level's table, then plays it
        /// through its note.</summary>
        void Play(int index, Action<Level_struct> change = null)
        {
            // Entries are id:unlocked:count, so all six levels are open with a count of zero.
            PlayerPrefs.SetString("LevelList", "1001:true:0,1002:true:0,1003:true:0,1004:true:0,1005:true:0,1006:true:0");
            Boot();
            // The change runs after Boot and before the level opens, so the level uses the changed
            // task.
            change?.Invoke(ReadLevel.level.Level[index]);
            Open(index);
        }

        /// <summary>Plays the level through its note, from the main menu.</summary>
        void Open(int index)
        {
            Run("Canvas/Main/MainPart/Shaoguan Click", "wait 0.3", Content + "[" + index + "]/One\" Click",
                "\"Canvas/Level/LevelNote/Play\" Click", "Canvas LevelLoad", "Canvas StartLevel", "wait 0.3");
        }

        static void Task(Level_struct level, int task, int conditionNum)
        {
            // Replaces the whole task entry, keeping its ComboNum and setting a new ConditionNum.
            level.Task[task] = new Task_ { ConditionNum = conditionNum, ComboNum = level.Task[task].ComboNum };
        }

        static List<GameObject> Cars()
        {
            Transform group = At("Car").transform;
            // The Where drops cars that are destroyed but still listed as children.
            return Enumerable.Range(0, group.childCount).Select(i => group.GetChild(i).gameObject).Where(c => c).ToList();
        }

        static void Wreck(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The spawn timer is pushed to 100 on every polled frame until a car appears under
                // Car.
                WaitFor(() => { Enemy.generic_point.timer = 100; return Cars().Count > 0; }, 5);
                GameObject car = Cars()[0];
                car.GetComponent<Track>().health = 0;
                // Waits up to two seconds for the wrecked car to be destroyed before the next one
                // is taken.
                WaitFor(() => !car, 2);
            }
        }

        static bool Victory { get { return At("Canvas/Settlement/Victory").activeInHierarchy; } }

        static bool Failed { get { return At("Canvas/Settlement/Fail").activeInHierarchy; } }

        [Fact]
        public void TheListShowsRewardsLocksAndTheCurrentLevelAndOpensAndClosesTheNote()
        {
            Boot();
            Run("Canvas/Main/MainPart/Shaoguan Click", "wait 0.3");
            Assert.Equal("LevelCardCurrent", At(Content.Trim('"') + "[0]/One").GetComponent<Button>().image.sprite.name);
            Assert.NotNull(At(Content.Trim('"') + "[0]/One/Highlight(Clone)"));
            // With no LevelList saved, only the first level is open and marked current, and the
            // second card can't be pressed.
            Assert.False(At(Content.Trim('"') + "[1]/One").GetComponent<Button>().interactable);
            Run(Content + "[1]/One\" Click");
            // The host prints a notice instead of clicking a disabled button.
            Assert.Contains("is not interactable", Output);
            Assert.False(At("Canvas/Level/LevelNote").activeSelf);

            Run(Content + "[0]/One\" Click", "Canvas LevelProgress", "wait 0.4");
            Assert.Equal("Escape", TextAt("Canvas/Level/LevelNote/Text"));
            Assert.Equal("Survive for 60 seconds", TextAt("Canvas/Level/LevelNote/Text (1)"));
            Assert.Equal("200", TextAt("Canvas/Level/LevelNote/Text (1)/Text (1)"));
            Assert.True(At("Canvas/Level/BG").activeSelf);
            // LevelProgress leaves the vertical scrollbar at 1.
            Assert.Equal(1f, At("Canvas/Level/Slide/Scrollbar Vertical").GetComponent<Scrollbar>().value);

            Run("\"Canvas/Level/LevelNote/Close\" LevelNoteClose", "wait 0.5");
            Assert.False(At("Canvas/Level/LevelNote").activeSelf);
            Assert.False(At("Canvas/Level/BG").activeSelf);
        }

        [Fact]
        public void Map1RunsItsClockPausesAndIsWonForTheFirstClearRewardThenTheNextLevelLoads()
        {
            // Task 0 set to 3 makes level one a three-second survival, which the timer shows as
            // 0:03.
            Play(0, level => Task(level, 0, 3));
            Assert.True(At("Canvas/LevelOne").activeSelf);
            Assert.Equal("0:03", TextAt("Canvas/LevelOne/Secondary/Timer"));
            // The clock is read after the pause and again 1.2 seconds later; the equal text shows
            // that StopLevelGame halted it.
            Run("wait 1.2", "Canvas StopLevelGame");
            string clock = TextAt("Canvas/LevelOne/Secondary/Text");
            Run("wait 1.2");
            Assert.Equal(clock, TextAt("Canvas/LevelOne/Secondary/Text"));
            Run("Canvas StartLevelGame");
            Assert.True(Enemy.generic_point.isPlay);

            WaitFor(() => Victory, 5);
            // A first clear pays 200, moves the current level to 2 and records a count of 1 for
            // level 1001.
            Assert.Equal(200, Data.init.GetMoney());
            Assert.Equal("+200", TextAt("Canvas/Settlement/Victory/Fraction2"));
            Assert.Equal("Double reward", TextAt("Canvas/Settlement/Victory/Image (1)/Button/Text"));
            Assert.Equal(2, Data.init.GetCurrentLevel());
            Assert.Equal(new[] { "true", "1" }, Data.init.GetLevelInfo(1001));
            Assert.True(At("Canvas/Settlement/Next Pass").activeSelf);

            Run("Canvas NextLevel", "wait 0.5");
            Assert.Equal("Level_2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.True(At("Canvas/LevelTwo").activeSelf);
            Assert.False(At("Canvas/Settlement").activeSelf);
        }

        [Fact]
        public void LaterClearsPayTheRewardAndTheBagDoublesIt()
        {
            PlayerPrefs.SetInt("CurrentLevel", 2);
            Play(0, level => Task(level, 0, 2));
            // Setting the count to 1 makes this a later clear, and the win then raises the count
            // to 2.
            Data.init.UpdateLevelInfo(1001, 1);
            // With isTimer set, the reward button reads Quadruple rather than Double. The money
            // still rises by only 200, and the current level stays at 2 because it already was 2.
            At("Canvas").GetComponent<ButtonAd>().isTimer = true;
            WaitFor(() => Victory, 5);
            Assert.Equal(200, Data.init.GetMoney());
            Assert.Equal("Quadruple reward", TextAt("Canvas/Settlement/Victory/Image (1)/Button/Text"));
            Assert.Equal(new[] { "true", "2" }, Data.init.GetLevelInfo(1001));
            Assert.Equal(2, Data.init.GetCurrentLevel());
        }

        [Fact]
        public void Map1OffersAReviveThatResumesTheClockAndOtherwiseFailsThenRestartsOrGoesHome()
        {
            Play(0);
            Run("wait 2");
            // With one health left the next hit is fatal, and the game then offers a revive.
            Holder.playerCHealth = 1;
            WaitFor(() => Cars().Count > 0, 5);
            Run("hit Player \"Car/" + Cars()[0].name + "\"");
            Assert.True(At("Canvas/Revive").activeSelf);
            string clock = TextAt("Canvas/LevelOne/Secondary/Text");
            Run("Canvas PlayRevive", "wait 1.5");
            Assert.True(At("Player").activeSelf);
            // The clock text differs 1.5 seconds after the revive, so the clock runs again.
            Assert.NotEqual(clock, TextAt("Canvas/LevelOne/Secondary/Text"));

            // Waits for the blink to end so that the next hit counts.
            WaitForBlinkToEnd();
            Holder.playerCHealth = 1;
            Run("hit Player \"Car/" + Cars()[0].name + "\"");
            Assert.False(At("Player").activeSelf);
            Run("Canvas Settlement");
            Assert.True(Failed);
            Assert.False(At("Canvas/Settlement/Next Pass").activeSelf);
            // A failed run pays nothing and offers no next level.
            Assert.Equal(0, Data.init.GetMoney());

            Run("Canvas RestartLevel", "wait 0.5");
            Assert.False(At("Canvas/Settlement").activeSelf);
            Assert.True(At("Canvas/LevelOne").activeSelf);
            Assert.True(At("Player").activeSelf);
            // After a restart the HUD shows as many pips as the full health.
            Assert.Equal(Holder.playerHealth, Pips());

            Holder.playerCHealth = 1;
            WaitFor(() => Cars().Count > 0, 6);
            Run("hit Player \"Car/" + Cars()[0].name + "\"", "Canvas Settlement",
                "\"Canvas/Settlement/Home\" Click", "Canvas Restart", "wait 1");
            Assert.Equal("MainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.True(At("Canvas/Main/MainPart").activeSelf);
            Assert.False(At("Canvas/LevelOne").activeSelf);
            Assert.False(At("Canvas/Settlement").activeSelf);
        }

        [Fact]
        public void Map2CarriesPassengersFromAToBWithinTheTargetThenTheSafePointWinsAndTheCarDrivesOn()
        {
            Play(1);
            // Map 2 counts delivered passengers against a target of 10.
            Assert.Equal("0 / 10", TextAt("Canvas/LevelTwo/Condition/Timer"));
            Run("enter A Player");
            Assert.True(At("Canvas/LevelTwo/Main1").activeSelf);
            Run("Canvas/LevelTwo Passenger");
            Assert.Equal(4, Level2.level2.persons);
            Assert.Equal("Passengers 4", TextAt("Canvas/LevelTwo/Main1/Load/Text (1)"));
            Run("Canvas/LevelTwo ALeave", "wait 0.3");
            float z = At("Player").transform.position.z;
            Run("wait 0.3");
            // ALeave sends the car on: it moves more than one unit along z in 0.3 seconds.
            Assert.True(At("Player").transform.position.z > z + 1);
            Assert.True(At("Canvas/LevelTwo/Secondary/B").activeSelf);

            Run("enter B Player", "Canvas/LevelTwo Unloading_passengers", "\"Canvas/LevelTwo/Main2/Leave\" Click",
                "\"Canvas/LevelTwo/Main2/Leave\" BLeave", "wait 0.3");
            Assert.False(At("Canvas/LevelTwo/Main2").activeSelf);
            // Unloading at B counts the 4 passengers and points the player back to A.
            Assert.Equal("4 / 10", TextAt("Canvas/LevelTwo/Condition/Timer"));
            Assert.True(At("Canvas/LevelTwo/Secondary/A").activeSelf);

            Run("enter A Player", "Canvas/LevelTwo Passenger", "Canvas/LevelTwo Watch");
            // Watch raises the load to 6, so the second run delivers 4 + 6 = 10 and reaches the
            // target.
            Assert.Equal(6, Level2.level2.persons);
            Run("Canvas/LevelTwo ALeave", "enter B Player", "Canvas/LevelTwo Unloading_passengers", "wait 0.2");
            Assert.Equal(10, Level2.level2.person);
            Assert.False(At("A").activeSelf);
            Assert.NotNull(At("Safe(Clone)"));
            // Reaching the target hides A and spawns the safe point, but the win comes only when
            // the player enters it.
            Assert.False(Victory);

            Run("enter \"Safe(Clone)\" Player");
            Assert.True(Victory);
            Assert.Equal(250, Data.init.GetMoney());
            Assert.Equal(new[] { "true", "1" }, Data.init.GetLevelInfo(1002));
            Assert.Equal(3, Data.init.GetCurrentLevel());

            // The double-reward button raises the money from 250 to 500, and its label shows +500.
            Run("\"Canvas/Settlement/Victory/Image (1)/Button\" Player", "wait 0.3");
            Assert.Equal("+500", TextAt("Canvas/Settlement/Victory/Fraction2"));
            Assert.Equal(500, Data.init.GetMoney());
        }

        [Fact]
        public void Map6IsTheLastLevelItsWinOffersNeitherNextNorRetryAndItsClockFailsItButAnotherLevelsFailOffersRetry()
        {
            PlayerPrefs.SetInt("CurrentLevel", 6);
            Play(5, level => Task(level, 1, 2));
            Assert.True(At("Canvas/LevelSix").activeSelf);
            // Setting the delivered count to the target lets this map be won at the safe point
            // right away.
            Level2.level2.person = Level2.level2.conditionNum;
            Run("wait 0.2", "enter \"Safe(Clone)\" Player");
            Assert.True(Victory);
            Assert.Equal(500, Data.init.GetMoney());
            // The last level's win offers neither Next Pass nor One more game.
            Assert.False(At("Canvas/Settlement/Next Pass").activeSelf);
            Assert.False(At("Canvas/Settlement/One more game").activeSelf);
            Assert.False(At("Canvas/Settlement/Fail").activeSelf);

            Run("Canvas RestartLevel", "wait 0.5");
            // Task 1 set to 2 ends the replayed map's clock within seconds, so the level fails
            // with no exception and again without One more game.
            WaitFor(() => Failed, 5);
            Assert.False(At("Player").activeSelf);
            Assert.False(At("Canvas/Settlement/One more game").activeSelf);
            Assert.DoesNotContain("Exception:", Output);

            Run("\"Canvas/Settlement/Home\" Click", "Canvas Restart", "wait 1");
            Task(ReadLevel.level.Level[3], 1, 2);
            Open(3);
            WaitFor(() => Failed, 5);
            // Level four's failure, unlike the last level's, does offer One more game.
            Assert.True(At("Canvas/Settlement/One more game").activeSelf);
        }

        [Fact]
        public void Map4sClockOfWholeMinutesStartsAtTheMinuteBelow()
        {
            Play(3);
            // The clock counts in whole minutes but starts one second below them, at 1:59.
            Assert.Equal("1:59", TextAt("Canvas/LevelFour/Condition2/Text"));
            // Setting timeR to -30 takes the display to 1:28 within two seconds without failing
            // the level.
            At("Main Camera").GetComponent<DestroyVehicle>().timeR = -30;
            WaitFor(() => TextAt("Canvas/LevelFour/Condition2/Text") == "1:28", 2);
            Assert.False(Failed);
        }

        [Fact]
        public void Map4sPoliceChaseOnAfterItsWinAndAWreckThenIsNoError()
        {
            Play(3, level => Task(level, 0, 1));
            Wreck(1);
            // After one wreck the spawner is driven until six cars are present, so the police
            // chase is still on after the win.
            WaitFor(() => { Enemy.generic_point.timer = 100; return Cars().Count == 6; }, 5);
            Run("enter \"Safe(Clone)\" Player");
            Assert.True(Victory);
            Holder.playerCHealth = 1;
            // A fatal hit after the win must leave no exception in the output.
            Run("hit Player \"Car/" + Cars()[0].name + "\"", "wait 0.2");
            Assert.False(At("Player").activeSelf);
            Assert.DoesNotContain("Exception:", Output);
        }

        [Fact]
        public void Maps3And4AreWonAtTheSafePointAfterTheirWrecksAndMap4FailsWhenItsClockEnds()
        {
            Play(2, level => Task(level, 0, 2));
            Wreck(2);
            // Two wrecks fill the condition to 2/2 and show A, and the safe point then wins the
            // level for 300.
            Assert.Equal("2/2", TextAt("Canvas/LevelThree/Condition2/Timer"));
            Assert.True(At("Canvas/LevelThree/A").activeSelf);
            Run("enter \"Safe(Clone)\" Player");
            Assert.True(Victory);
            Assert.Equal(300, Data.init.GetMoney());

            Run("\"Canvas/Settlement/Home\" Click", "Canvas Restart", "wait 1");
            Task(ReadLevel.level.Level[3], 1, 2);
            Open(3);
            // Level four starts its wreck count at 0/6 and fails on its two-second clock without
            // paying anything.
            Assert.Equal("0/6", TextAt("Canvas/LevelFour/Condition2/Timer"));
            WaitFor(() => Failed, 5);
            Assert.Equal(300, Data.init.GetMoney());

            Run("Canvas FailOpenGarage", "wait 1");
            Assert.Equal("GarageScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // FailOpenGarage goes straight to the garage, which shows the saved 300.
            Assert.Equal("300", TextAt("GarageCanvas/Garage/Money/Text"));
        }

        [Fact]
        public void Map5IsWonAtTheSafePointAfterItsCombos()
        {
            Play(4, level => Task(level, 0, 1));
            Wreck(1);
            // With ConditionNum at 1, one wreck does not yet spawn the safe point; a second wreck
            // fills the combo count to 1 / 1.
            Assert.Null(GameObject.Find("Safe(Clone)"));
            Wreck(1);
            Run("wait 0.2");
            Assert.Equal("1 / 1", TextAt("Canvas/LevelFives/Condition2/Timer"));
            Run("enter \"Safe(Clone)\" Player");
            Assert.True(Victory);
            // Level five pays 400.
            Assert.Equal(400, Data.init.GetMoney());
        }
    }
}
