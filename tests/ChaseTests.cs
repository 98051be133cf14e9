/*
 * Plays the endless chase started from the main menu and checks scoring, steering, police spawns
 * and speed, hits and wrecks, pickups, revives and the end screen. The helpers list the live cars
 * under Car, build indexed paths that pick out one car among clones sharing a name, and drop
 * pickups made from the prefab fields of the Car_2001 Track at the player's position. Instead of
 * waiting in real time, the tests move time forward by setting Holder.localTime into the past or
 * by forcing the spawner's timer to 100 inside the polls.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The endless chase in MainScene, started from the main menu.</summary>
    public class ChaseTests : GameTest
    {
        static GameHolder Holder { get { return GameHolder.gh; } }

        static GameObject Player { get { return At("Player"); } }

        void StartRun()
        {
            Boot();
            Run("Canvas StartGame");
        }

        /// <summary>
        /// Keeps only children whose object still tests true under Unity's bool conversion, so cars
        /// that were destroyed but are still listed are skipped.
        /// </summary>
        static List<GameObject> Cars()
        {
            Transform group = At("Car").transform;
            List<GameObject> cars = new List<GameObject>();
            for (int i = 0; i < group.childCount; i++)
                if (group.GetChild(i).gameObject) cars.Add(group.GetChild(i).gameObject);
            return cars;
        }

        /// <summary>
        /// Builds the car's path by its position among same-named cars, in child order. For
        /// example, the third of three Car_2001(Clone) children becomes "Car/Car_2001(Clone)[2]".
        /// It is quoted like the other multi-part paths.
        /// </summary>
        static string PathOf(GameObject car)
        {
            List<GameObject> same = Cars().Where(c => c.name == car.name).ToList();
            return "\"Car/" + car.name + "[" + same.IndexOf(car) + "]\"";
        }

        /// <summary>
        /// The drop prefabs are fields on the Track of the Car_2001 model, so any pickup can be
        /// placed right under the player.
        /// </summary>
        static GameObject Drop(System.Func<Track, GameObject> which)
        {
            GameObject prefab = which(Resources.Load<GameObject>("Model/Car_2001").GetComponent<Track>());
            return Object.Instantiate(prefab, Player.transform.position, Quaternion.identity);
        }

        /// <summary>
        /// At one health point a single police hit ends the run.
        /// </summary>
        void HitUntilDead()
        {
            Holder.playerCHealth = 1;
            WaitFor(() => Cars().Count > 0, 8);
            Run("hit Player " + PathOf(Cars()[0]));
        }

        [Fact]
        public void ARunScoresAndShowsPipsWhilePoliceSpawnChaseAndSpeedUpAndTheWorldFollows()
        {
            // The upgrade entry is stored before boot, so the run starts with four health pips.
            PlayerPrefs.SetString("UpgradeList", "1001:true:1:1:0:0");
            StartRun();
            Assert.Equal(4, Pips());
            AudioSource music = At("Main Camera").GetComponent<AudioSource>();
            Assert.True(music.isPlaying && music.clip.name == "challenge");

            WaitFor(() => Cars().Count == 1, 5);
            GameObject car = Cars()[0];
            Run("wait 3");
            Vector3 toPlayer = (Player.transform.position - car.transform.position).normalized;
            // A dot product above 0.9 means the car's heading is within about 26 degrees of the
            // direction to the player.
            Assert.True(Vector3.Dot(car.transform.forward, toPlayer) > 0.9f);
            // After three seconds the score is at least 40 and always a whole multiple of 10.
            Assert.True(UIManager.ui.score >= 40 && UIManager.ui.score % 10 == 0);
            WaitFor(() => UIManager.ui.score.ToString() == TextAt("Canvas/Challenge Interface/Fraction2"), 1);

            float speed = car.GetComponent<Track>().speed;
            // Setting the wreck count to SpeeGrowthNum sets off one speed step: 0.5 is added
            // within 0.1.
            Holder.destroyCount = Read.challenge.Challenge[0].SpeeGrowthNum;
            Run("wait 0.1");
            Assert.Equal(speed + 0.5f, car.GetComponent<Track>().speed, 3);
            // Staying in a Slow zone sets the car's speed to a fixed 4, whatever it had reached.
            Run("stay Slow " + PathOf(car));
            Assert.Equal(4f, car.GetComponent<Track>().speed);

            // Entering a ground tile moves the tiles ahead of the player: Ground2 sends Ground6 to
            // z 200, and Ground6 sends Ground4 to z 300 and Ground8 to x -200.
            Run("enter Player Ground2");
            Assert.Equal(200f, At("Ground6").transform.position.z);
            Run("enter Player Ground6");
            Assert.Equal(300f, At("Ground4").transform.position.z);
            Assert.Equal(-200f, At("Ground8").transform.position.x);
        }

        [Fact]
        public void SteeringFollowsTheJoystickOrTheHeldHalfOfTheScreen()
        {
            StartRun();
            // In mode 0 the joystick appears at the touch point, at x 640.
            Run("Canvas ChangeControlMode 0", "touch 640 200");
            Assert.True(At("Canvas/Joystick").activeSelf);
            Assert.Equal(640f, At("Canvas/Joystick").transform.position.x);
            // Dragging 100 to the right of the joystick centre turns the car to face 90 degrees.
            Run("touch 740 200", "wait 0.5");
            Assert.Equal(90f, Player.transform.eulerAngles.y, 1);
            Run("release");
            Assert.False(At("Canvas/Joystick").activeSelf);

            // In mode 1, holding the right half turns the car into 120..180, and holding the left
            // half turns it back by at least 30 degrees.
            Run("Canvas ChangeControlMode 1", "touch 1000 300", "wait 0.3", "release");
            Assert.Equal(1, PlayerPrefs.GetInt("ControlMode"));
            float right = Player.transform.eulerAngles.y;
            Assert.InRange(right, 120f, 180f);
            Run("touch 100 300", "wait 0.3", "release");
            Assert.InRange(Player.transform.eulerAngles.y, 20f, right - 30f);
        }

        [Fact]
        public void PoliceHitsCostPipsWithShakeSmokeWarningAndVibrationAndCrashedCarsWreck()
        {
            StartRun();
            Run("Canvas ChangeVibrate 1");
            WaitFor(() => Cars().Count == 2, 10);
            string first = PathOf(Cars()[0]);
            // A first hit takes one health point and sets off shake, medium smoke and a light
            // vibration call.
            Run("hit Player " + first);
            Assert.Equal(2, Holder.playerCHealth);
            Assert.Equal(2, Pips());
            Assert.True(At("Main Camera").GetComponent<CameraShack>().isshakeCamera);
            Assert.Equal("SmokeMiddle(Clone)", At("Smoke").transform.GetChild(0).name);
            Assert.Contains("currentActivity.LiteShock(150)", Output);
            // A second hit at once changes nothing, because the player can't be hurt again until
            // the blink ends.
            Run("hit Player " + first);
            Assert.Equal(2, Holder.playerCHealth);

            WaitForBlinkToEnd();
            // The next hit leaves one health point: the smoke turns heavy and a LowHealth overlay
            // appears whose alpha pulses.
            Run("hit Player " + first);
            Assert.Equal(1, Holder.playerCHealth);
            Assert.Equal("SmokeHeavy(Clone)", At("Smoke").transform.GetChild(0).name);
            Assert.True(At("Canvas/Challenge Interface/LowHealth").activeSelf);
            Assert.Contains("currentActivity.MidShock()", Output);
            float alpha = At("Canvas/Challenge Interface/LowHealth").GetComponent<Image>().color.a;
            Run("wait 0.2");
            Assert.NotEqual(alpha, At("Canvas/Challenge Interface/LowHealth").GetComponent<Image>().color.a);

            var drops = Read.challenge.Challenge[0].DropProp;
            // Only R is changed to 100 in the first drop entry, keeping its other fields, so the
            // wreck below drops the MoneyDrop the checks expect.
            drops[0] = new DropProp_ { Type = drops[0].Type, ID = drops[0].ID, R = 100, Num = drops[0].Num };
            GameObject a = Cars()[0], b = Cars()[1];
            int score = UIManager.ui.score;
            // The loop stops early once car a is destroyed; it never runs more than six times.
            for (int i = 0; i < 6 && a; i++) Run("hit " + PathOf(a) + " " + PathOf(b), "wait 0.05");
            Assert.False(a);
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));
            Assert.NotNull(GameObject.Find("MoneyDrop(Clone)"));
            // A wreck adds at least CrashScore to the score and raises destroyCount from 0 to 1.
            Assert.True(UIManager.ui.score >= score + Read.challenge.Challenge[0].CrashScore);
            Assert.Equal(1, Holder.destroyCount);
        }

        [Fact]
        public void PoliceComeInWavesCappedByTheRunTimeAndInGroupsThatAdvanceAfterTheirCycles()
        {
            StartRun();
            Enemy spawner = Enemy.generic_point;
            // Setting the timer to 100 on every poll makes the spawner spawn at once, so the cap
            // for the run time is reached quickly; after 0.3 more the count still holds at 3.
            WaitFor(() => { spawner.timer = 100; return Cars().Count == 3; }, 3);
            Assert.All(Cars().Take(2), car => Assert.Equal("Car_2001(Clone)", car.name));
            Run("wait 0.3");
            Assert.Equal(3, Cars().Count);

            // Moving the run's start 61 seconds back raises the cap to 7, and moving it 181
            // seconds back raises it to 10.
            Holder.localTime = System.DateTime.Now.AddSeconds(-61);
            WaitFor(() => { spawner.timer = 100; return Cars().Count == 7; }, 3);
            Run("wait 0.3");
            Assert.Equal(7, Cars().Count);

            // The group's first cycle of ten spawns takes each type as many times as its NUM.
            Holder.localTime = System.DateTime.Now.AddSeconds(-181);
            WaitFor(() => { spawner.timer = 100; return Cars().Count == 10; }, 3);
            // Across the first cycle of ten, Car_2001 to Car_2004 appear 5, 3, 1 and 1 times.
            Assert.Equal(new[] { 5, 3, 1, 1 }, new[] { "2001", "2002", "2003", "2004" }.Select(id => Cars().Count(c => c.name == "Car_" + id + "(Clone)")));

            Assert.Equal(1, spawner.stage);
            // Wrecking every car on each poll runs spawn cycles until the group moves on from
            // stage 1 to stage 2.
            WaitFor(() =>
            {
                spawner.timer = 100;
                foreach (GameObject car in Cars()) car.GetComponent<Track>().health = 0;
                return spawner.stage == 2;
            }, 20);
        }

        [Fact]
        public void TheWarningRingFillsAsPoliceCloseInAndEmptiesOnceTheyAreWrecked()
        {
            StartRun();
            WaitFor(() => { Enemy.generic_point.timer = 100; return Cars().Count == 2; }, 5);
            GameObject a = Cars()[0], b = Cars()[1];
            Run("enter Player " + PathOf(a), "enter Player " + PathOf(b));
            // Car a is placed one unit in front of the player; staying in contact then fills the
            // ring to 1.
            a.transform.position = Player.transform.position + new Vector3(0, 0, 1);
            Run("stay Player " + PathOf(a));
            Assert.True(At("Player/Warning").activeSelf);
            Assert.Equal(1f, At("Player/Warning/Circle").GetComponent<Image>().fillAmount);

            a.GetComponent<Track>().health = 0;
            b.GetComponent<Track>().health = 0;
            WaitFor(() => !a && !b, 2);
            // Once both cars are gone, the warning hides and the ring empties to 0.
            WaitFor(() => !At("Player/Warning").activeSelf, 3);
            Assert.Equal(0f, At("Player/Warning/Circle").GetComponent<Image>().fillAmount);
        }

        [Fact]
        public void ThePoliceSpeedUpAtEachSpeedGrowthTimeOfTheWholeRunTime()
        {
            StartRun();
            int growth = Read.challenge.Challenge[0].SpeedGrowthTime;
            for (int step = 1; step <= 3; step++)
            {
                // The extra 0.2 puts the start just past step times SpeedGrowthTime, so
                // speedAddCount should reach step within 0.7. The wait of 1.1 keeps the next step
                // from overlapping this one.
                Holder.localTime = System.DateTime.Now.AddSeconds(-growth * step - 0.2);
                WaitFor(() => Holder.speedAddCount == step, 0.7f);
                Run("wait 1.1");
            }
            Assert.Equal(3, Holder.speedAddCount);
        }

        [Fact]
        public void AWreckCountsOnceEvenWhenItsFrameHoldsSeveralPhysicsSteps()
        {
            StartRun();
            WaitFor(() => Cars().Count == 1, 5);
            int live = Enemy.generic_point.enemyNum;
            Cars()[0].GetComponent<Track>().health = 0;
            // Sleeping 150 before a single frame makes that frame cover several physics steps; the
            // wreck must still take one car off enemyNum and raise destroyCount by exactly one.
            System.Threading.Thread.Sleep(150);
            Engine.Frame();
            Assert.Empty(Cars());
            Assert.Equal(live - 1, Enemy.generic_point.enemyNum);
            Assert.Equal(1, Holder.destroyCount);
        }

        [Fact]
        public void TheBestComboIsKeptAtMultiplesOfFive()
        {
            StartRun();
            // After seven combo calls the count reads 6 and the best kept is 5, the last multiple
            // of five reached.
            for (int i = 0; i < 7; i++) ComboEffects.combo.SetCombo();
            Assert.Equal(6, ComboEffects.combo.comboNum);
            Assert.Equal(5, Holder.maxCombo);
            Assert.True(At("Canvas/Challenge Interface/Combo").activeSelf);
        }

        [Fact]
        public void PickupsPayBoostShieldAndHeal()
        {
            StartRun();
            GameObject note = Drop(t => t.moneyDrop);
            Run("enter Player MoneyDrop(Clone)");
            Assert.Equal(20, Data.init.GetMoney());
            Assert.False(note.GetComponent<MeshRenderer>().enabled);
            Assert.True(note.GetComponent<AudioSource>().isPlaying);
            Assert.True(note.transform.Find("chaopiao_shiqu").GetComponent<ParticleSystem>().isPlaying);
            // Turning the bag timer on doubles the next pickup to 40, so 20 + 40 = 60; the second
            // drop is addressed as [1] because the used first one is still there.
            At("Canvas").GetComponent<ButtonAd>().isTimer = true;
            Drop(t => t.moneyDrop);
            Run("enter Player MoneyDrop(Clone)[1]");
            Assert.Equal(60, Data.init.GetMoney());
            Assert.Equal(60, Holder.maxMoney);

            float speed = Player.GetComponent<Player>().playeSpeed;
            Drop(t => t.jiasuDrop);
            Run("enter Player SpeedDrop(Clone)");
            // A boost multiplies speed by 1.2, and 5.2 later it is back to the old value.
            Assert.Equal(speed * 1.2f, Player.GetComponent<Player>().playeSpeed, 3);
            Assert.True(GameObject.FindWithTag("PlayerModel").transform.Find("AddSpeed").gameObject.activeSelf);
            Run("wait 5.2");
            Assert.Equal(speed, Player.GetComponent<Player>().playeSpeed);

            Drop(t => t.wudiDrop);
            Run("enter Player InvincibleDrop(Clone)");
            Assert.True(PickUp.Isbuff_invincible);
            Assert.True(At("Player/InvictusEffect").activeSelf);
            WaitFor(() => Cars().Count > 0, 5);
            // While invincible, a police hit leaves health at 3.
            Run("hit Player " + PathOf(Cars()[0]));
            Assert.Equal(3, Holder.playerCHealth);

            Holder.playerCHealth = 2;
            Drop(t => t.smallDrop);
            Run("enter Player SmallPack(Clone)");
            Assert.Equal(3, Holder.playerCHealth);
            Assert.Equal(3, Pips());
            Assert.True(At("Player/jiaxue").GetComponent<ParticleSystem>().isPlaying);
        }

        [Fact]
        public void HealthPacksNeverHealPastTheMaximum()
        {
            PlayerPrefs.SetInt("PlayerCar", 1003);
            StartRun();
            // Car 1003 starts with 5 health points.
            Assert.Equal(5, Holder.playerHealth);
            (string pack, int from, int to)[] cases =
            {
                ("SmallPack", 5, 5), ("MiddlePack", 4, 5), ("MiddlePack", 2, 4),
                ("MostPack", 4, 5), ("MostPack", 3, 5), ("MostPack", 1, 4),
            };
            // Small pack: 5 stays 5. Middle pack: 4 becomes 5 and 2 becomes 4, so it adds 2 with a
            // cap of 5. Most pack: 4 and 3 become 5 and 1 becomes 4, so it adds 3 with the same
            // cap.
            foreach (var c in cases)
            {
                Holder.playerCHealth = c.from;
                // The field is picked by name, by reflection from the pack name.
                GameObject drop = Drop(t => (GameObject)typeof(Track).GetField(c.pack == "SmallPack" ? "smallDrop" : c.pack == "MiddlePack" ? "middleDrop" : "mostDrop").GetValue(t));
                // Renaming to Pack before the enter and to Used after it keeps exactly one object
                // named Pack at a time, so the path always finds the new drop.
                drop.name = "Pack";
                Run("enter Player Pack");
                drop.name = "Used";
                Assert.Equal(c.to, Holder.playerCHealth);
            }
        }

        [Fact]
        public void ARunEndsWithTheScreenshotTheReviveCountdownAndTheEndScreenThenAgainOrHome()
        {
            StartRun();
            Drop(t => t.moneyDrop);
            Run("enter Player MoneyDrop(Clone)", "wait 1");
            HitUntilDead();
            WaitFor(() => At("Canvas/Revive").activeSelf, 2);
            // At death the game writes a screenshot named Combo.png into dataDir, and the score is
            // already saved as the record.
            Assert.True(File.Exists(Path.Combine(dataDir, "Combo.png")));
            Assert.Equal("2/2", TextAt("Canvas/Revive/Button/Hint"));
            int score = UIManager.ui.score;
            Assert.Equal(score, Data.init.GetScore());

            // After 9 the end screen is still hidden behind the revive countdown; it shows within
            // 10 more.
            Run("wait 9");
            Assert.False(At("Canvas/End Interface").activeSelf);
            WaitFor(() => At("Canvas/End Interface").activeSelf, 10);
            Assert.Equal(score.ToString(), TextAt("Canvas/End Interface/Fraction1"));
            Assert.Equal(score.ToString(), TextAt("Canvas/End Interface/Fraction2"));
            // The Triple text shows the 20 this run picked up.
            Assert.Equal("20", TextAt("Canvas/End Interface/Triple/Text"));

            Run("\"Canvas/End Interface/Again\" Click", "Canvas Resume", "wait 1.5");
            Assert.False(At("Canvas/End Interface").activeSelf);
            Assert.True(At("Canvas/Challenge Interface").activeSelf);
            Assert.True(Player.activeSelf);
            // Again starts a new run, so after 1.5 its score is above 0 but below the last run's
            // score.
            Assert.True(UIManager.ui.score > 0 && UIManager.ui.score < score);
            Assert.True(Enemy.generic_point.isPlay);

            HitUntilDead();
            Run("Canvas Settlement", "\"Canvas/End Interface/Home\" Click", "Canvas Restart", "wait 2");
            Assert.True(At("Canvas/Main/MainPart").activeSelf);
            Assert.False(At("Canvas/End Interface").activeSelf);
            Assert.False(UIManager.ui.isPlay);
            Assert.DoesNotContain("Exception:", Output);
        }

        [Fact]
        public void RevivesAreOfferedUntilResurrectionNumIsUsedAndTheRecordIsKeptOnlyWhenBeaten()
        {
            StartRun();
            UIManager.ui.score = 500;
            for (int revive = 0; revive < 2; revive++)
            {
                HitUntilDead();
                WaitFor(() => At("Canvas/Revive").activeSelf, 2);
                // The hint counts down the revives left: 2/2 and then 1/2.
                Assert.Equal((2 - revive) + "/2", TextAt("Canvas/Revive/Button/Hint"));
                Run("Canvas PlayRevive");
                WaitFor(() => Player.activeSelf, 5);
                Assert.Equal(Holder.playerHealth, Holder.playerCHealth);
                // A revived player is placed at a z between -10 and -8.
                Assert.InRange(Player.transform.position.z, -10f, -8f);
                WaitForBlinkToEnd();
            }
            // With both revives used, this death goes straight to the end screen with no revive
            // offer.
            HitUntilDead();
            WaitFor(() => At("Canvas/End Interface").activeSelf, 2);
            Assert.False(At("Canvas/Revive").activeSelf);
            int record = Data.init.GetScore();
            Assert.True(record >= 500);

            Run("\"Canvas/End Interface/Again\" Click", "Canvas Resume", "wait 1.5");
            HitUntilDead();
            Run("wait 0.2", "Canvas Settlement");
            // A later run that scores less leaves the saved record and the record text unchanged.
            Assert.Equal(record, Data.init.GetScore());
            Assert.Equal(record.ToString(), TextAt("Canvas/End Interface/Fraction2"));
        }
    }
}
