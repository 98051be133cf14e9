/*
 * Plays the garage scene from the main menu through host commands and checks what it shows and
 * saves: one card per car in the vehicle table, the centred card's defense and speed icons, the
 * buy, equip and upgrade buttons, and money. Browsing is a Right or Left press followed by a wait
 * for the scroll to settle. After that wait the centred card is the one whose x lies within 5 of
 * zero. Purchases and upgrades are read back through Data.init, so each assert ties the screen to
 * the saved state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The garage, opened from the main menu.</summary>
    public class GarageTests : GameTest
    {
        /// <summary>
        /// The extra commands run on the main menu before the garage opens, and the one-second wait
        /// lets the garage scene load.
        /// </summary>
        void OpenGarage(params string[] before)
        {
            Boot();
            Run(before);
            Run("Canvas OpenGarage", "wait 1");
        }

        static Transform Card(int i) { return At("GarageCanvas/Car/Viewport/Content").transform.GetChild(i); }

        /// <summary>
        /// Counts the icons under every child of the widget; UnityEngine.Object's bool conversion
        /// is false for destroyed objects, so destroyed icons drop out of the count.
        /// </summary>
        static int Icons(string widget)
        {
            Transform t = At("GarageCanvas/Widgets/" + widget).transform;
            return Enumerable.Range(0, t.childCount).Sum(i => Enumerable.Range(0, t.GetChild(i).childCount).Count(j => t.GetChild(i).GetChild(j).gameObject));
        }

        static bool Shown(string path) { return At("GarageCanvas/Garage/" + path).activeSelf; }



        [Fact]
        public void OpeningShowsMoneyAndACardPerCarCentredOnTheEquippedCarWithItsStatsAndTurningPreview()
        {
            // Set before Boot so the game starts with 1002 equipped and the first two cars owned.
            PlayerPrefs.SetInt("PlayerCar", 1002);
            PlayerPrefs.SetString("GarageList", "1001:true,1002:true,1003:false,1004:false");
            OpenGarage("Canvas ChangeLang FR");
            Assert.Equal("GarageScene", SceneManager.GetActiveScene().name);
            Assert.Equal("0", TextAt("GarageCanvas/Garage/Money/Text"));
            Assert.Equal(4, At("GarageCanvas/Car/Viewport/Content").transform.childCount);
            // Card 1 is car 1002, the equipped car, so opening the garage centres it and shows its
            // Equiped mark and its preview.
            Assert.InRange(Card(1).position.x, -5f, 5f);
            Assert.Equal(4, Icons("Defense"));
            Assert.Equal(13, Icons("Speed"));
            Assert.True(Shown("Control/Equiped"));
            Assert.Equal("Acheter", TextAt("GarageCanvas/Garage/Control/Buy/Text"));
            GameObject preview = At("CarView/Car_1002_View(Clone)");
            float turn = preview.transform.localEulerAngles.y;
            Run("wait 0.3");
            // Two reads taken 0.3 seconds apart differ, so the preview keeps turning.
            Assert.NotEqual(turn, preview.transform.localEulerAngles.y);
            Assert.False(At("Canvas/LoadingBG").activeSelf);
            Assert.Equal("Garage", At("GarageCanvas/Garage").GetComponent<Animator>().state);
        }

        [Fact]
        public void BrowsingCentresTheNextOrPreviousCardAndItsStatsAndButtonsFollow()
        {
            OpenGarage();
            Assert.InRange(Card(0).position.x, -5f, 5f);
            Assert.False(At("GarageCanvas/Garage/Left").GetComponent<Button>().interactable);
            Run("\"GarageCanvas/Garage/Right\" LeftOrRight 1", "wait 0.6");
            Assert.InRange(Card(1).position.x, -5f, 5f);
            Assert.Equal(4, Icons("Defense"));
            Assert.Equal(13, Icons("Speed"));
            Assert.True(Shown("Control/Buy"));
            Assert.Equal("3000", TextAt("GarageCanvas/Garage/Control/Buy/Acquire"));
            // The newest child of CarView is the preview of the car that was just centred.
            Assert.Equal("Car_1002_View(Clone)", At("CarView").transform.GetChild(At("CarView").transform.childCount - 1).name);

            Run("\"GarageCanvas/Garage/Right\" LeftOrRight 1", "wait 0.6", "\"GarageCanvas/Garage/Right\" LeftOrRight 1", "wait 0.6");
            Assert.InRange(Card(3).position.x, -5f, 5f);
            Assert.False(At("GarageCanvas/Garage/Right").GetComponent<Button>().interactable);
            // At the last card ViewMove keeps pinning the scrollbar to 1 for a moment, which can undo a
            // press that lands then; a player presses again.
            WaitFor(() =>
            {
                // Left is pressed again until card 2 is centred; its 5 defense icons then belong
                // to car 1003.
                Run("\"GarageCanvas/Garage/Left\" LeftOrRight 0", "wait 0.3");
                return System.Math.Abs(Card(2).position.x) < 5f;
            }, 5);
            Assert.Equal(5, Icons("Defense"));
        }

        [Fact]
        public void AThreeCarTableStillShowsACardPerCarAndBrowses()
        {
            Boot();
            // Dropping the fourth vehicle after boot but before the garage opens leaves a
            // three-entry table.
            GetVehicle.GetVehicle_table.Vehicle.RemoveAt(3);
            Run("Canvas OpenGarage", "wait 1");
            Assert.Equal(3, At("GarageCanvas/Car/Viewport/Content").transform.childCount);
            Assert.InRange(Card(0).position.x, -5f, 5f);
            Run("\"GarageCanvas/Garage/Right\" LeftOrRight 1", "wait 0.6");
            Assert.InRange(Card(1).position.x, -5f, 5f);
            Assert.Equal("3000", TextAt("GarageCanvas/Garage/Control/Buy/Acquire"));
        }

        [Fact]
        public void CarsAreBoughtInTableOrderWithEnoughMoneyAndTheEquippedOneIsDrivenNext()
        {
            OpenGarage();
            Run("\"GarageCanvas/Garage/Right\" LeftOrRight 1", "wait 0.6", "\"GarageCanvas/Garage/Control/Buy\" Buy");
            // With no money the Fail note and its background open, and 1002 stays unowned.
            Assert.True(Shown("Fail") && Shown("BG"));
            Assert.False(Data.init.GetGarageIsBuy(1002));
            Run("\"GarageCanvas/Garage/Fail/Close\" GarageBankNoteClose", "wait 0.5");
            Assert.False(Shown("Fail") || Shown("BG"));

            Run("GarageCanvas Add", "\"GarageCanvas/Garage/Right\" LeftOrRight 1", "wait 0.6");
            // Even with money added, 1003 can't be bought because 1002, which comes before it in
            // the table, is not owned.
            Assert.False(At("GarageCanvas/Garage/Control/Buy").GetComponent<Button>().interactable);
            Run("\"GarageCanvas/Garage/Control/Buy\" Buy");
            Assert.False(Data.init.GetGarageIsBuy(1003));

            Run("\"GarageCanvas/Garage/Left\" LeftOrRight 0", "wait 0.6", "\"GarageCanvas/Garage/Control/Buy\" Buy");
            // Buying 1002 takes its 3000 from the 100000 that Add gives, 100000 - 3000 = 97000,
            // and also equips it.
            Assert.Equal(97000, Data.init.GetMoney());
            Assert.Equal("97000", TextAt("GarageCanvas/Garage/Money/Text"));
            Assert.True(Data.init.GetGarageIsBuy(1002));
            Assert.Equal(1002, Data.init.GetPlayerCar());
            Run("\"GarageCanvas/Garage/Control/Buy\" Buy");
            // A second press on an owned car hides Buy and takes no money.
            Assert.False(Shown("Control/Buy"));
            Assert.Equal(97000, Data.init.GetMoney());

            Run("\"GarageCanvas/Garage/Left\" LeftOrRight 0", "wait 0.6", "\"GarageCanvas/Garage/Control/Use\" Equip");
            Assert.Equal(1001, Data.init.GetPlayerCar());
            Run("\"GarageCanvas/Garage/Right\" LeftOrRight 1", "wait 0.6", "\"GarageCanvas/Garage/Control/Use\" Equip",
                "GarageCanvas BackToMain", "wait 2", "Canvas StartGame");
            // Driving 1002 gives 4 health and a speed of 9.3.
            Assert.Equal(4, GameHolder.gh.playerCHealth);
            Assert.Equal(9.3f, At("Player").GetComponent<Player>().playeSpeed, 3);
        }

        [Fact]
        public void UpgradesCostDefaultPlusCountTimesIncrementAndStopAtBothLimits()
        {
            OpenGarage();
            Run("GarageCanvas Add");
            int spent = 0;
            // Loops until the Max mark shows; the count guard fails the test if reaching Max takes
            // more than 7 upgrades.
            for (int count = 0; !Shown("Max"); count++)
            {
                Assert.True(count < 7);
                // The price is 500 plus 200 for each earlier upgrade: 500, 700, up to 1700, which
                // makes 7700 in all for seven upgrades.
                int price = 500 + count * 200;
                Assert.Equal(price.ToString(), TextAt("GarageCanvas/Garage/Control/Upgrade/MoneyText"));
                Run("\"GarageCanvas/Garage/Control/Upgrade\" Upgrade", "wait 0.4");
                spent += price;
                Assert.Equal(100000 - spent, Data.init.GetMoney());
                float[] info = Data.init.GetUpgradeInfo(1001);
                Assert.Equal(count + 1, info[0]);
                Assert.InRange(info[1], 0, 2);
                Assert.InRange(info[2], 0f, 0.50001f);
                // Defense icons are 3 plus the second value, and speed icons are 10 plus the third
                // value in tenths, so 0.5 shows 15.
                Assert.Equal(3 + (int)info[1], Icons("Defense"));
                Assert.Equal(10 + (int)System.Math.Round(info[2] * 10), Icons("Speed"));
            }
            // The loop ends at 7 upgrades with the second value at its cap of 2, and the Upgrade
            // button is then hidden.
            Assert.Equal(new[] { 7f, 2f }, Data.init.GetUpgradeInfo(1001).Take(2));
            Assert.False(Shown("Control/Upgrade"));
        }

        [Fact]
        public void RemovePlayerClearsTheSavedDataAndBackToMainReturnsToTheMenu()
        {
            OpenGarage("Canvas ChangeSound 0");
            Run("GarageCanvas Add");
            Assert.Equal("100000", TextAt("GarageCanvas/Garage/Money/Text"));
            Run("GarageCanvas RemovePlayer");
            Assert.Equal(0, Data.init.GetMoney());
            // The sound setting reads 1 again, although it was set with ChangeSound 0 before the
            // garage opened.
            Assert.Equal(1, Data.init.GetSound());
            Run("GarageCanvas BackToMain", "wait 2");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            Assert.True(At("Canvas/Main/MainPart").activeSelf);
            Assert.Equal("0", TextAt("Canvas/Main/Money/MoneyText1"));
        }
    }
}
