/*
 * Boots the game and checks the start-up state: how many rows each table holds, the main menu's
 * money and level list, the money kept over a reboot, and a loading screen that waits for a table
 * still loading instead of freezing the game.
 */
using System.Threading.Tasks;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BootTests : GameTest
    {
        [Fact]
        public void BootsToTheMainMenuWithItsTablesMoneyAndLevelsAndKeepsMoneyOverARestart()
        {
            Boot();
            Assert.Equal(6, ReadLevel.level.Level.Count);
            Assert.Equal(4, GetVehicle.GetVehicle_table.Vehicle.Count);
            Assert.Equal(3, Buff.buff.BUFF.Count);
            Assert.Equal(10, Read.challenge.Challenge[0].AiAttributes.Count);
            Assert.Equal("0", TextAt("Canvas/Main/Money/MoneyText1"));
            Transform content = At("Canvas/Level/Level View/Viewport/Content").transform;
            Assert.Equal(6, content.childCount);
            Assert.Equal("Escape", TextAt("Canvas/Level/Level View/Viewport/Content/Level(Clone)/One/Text"));
            Assert.Equal("Endless", TextAt("Canvas/Main/MainPart/Challenge/Text"));

            // After adding 1234 and rebooting, MoneyText4 shows 1 and MoneyText1 shows 4, so each
            // text holds one digit, counted from the ones place.
            Data.init.AddMoney(1234);
            Boot();
            Assert.Equal("4", TextAt("Canvas/Main/Money/MoneyText1"));
            Assert.Equal("1", TextAt("Canvas/Main/Money/MoneyText4"));
            Assert.DoesNotContain("Exception:", Output);
        }

        [Fact]
        public void TheLoadingScreenWaitsForATableStillLoadingWhenItsBarIsFull()
        {
            Program.Start();
            WaitFor(() => !At("Canvas/LogoBG").activeSelf, 10);
            UIManager manager = At("Canvas").GetComponent<UIManager>();
            manager.isLanguageLoad = true;
            // The frames run on another task with a limit of 10, so a game stuck in a loop fails
            // with a message instead of hanging the run.
            Task frames = Task.Run(() => Run("wait 4"));
            Assert.True(frames.Wait(System.TimeSpan.FromSeconds(10)), "the game froze");
            Assert.True(At("Canvas/Loading").activeSelf);
            // Clearing the flag is the only change made before the main menu is expected, so that
            // flag alone was holding the loading screen.
            manager.isLanguageLoad = false;
            WaitFor(() => At("Canvas/Main").activeSelf && !At("Canvas/Loading").activeSelf, 5);
        }
    }
}
