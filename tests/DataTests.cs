/*
 * Checks Data's save rules without booting the game: money, the garage, upgrade and level lists
 * kept as comma-separated strings in PlayerPrefs, and the current level. Each list is rebuilt by
 * its Init call from a table of ids. The tests call Init again with a longer table to show that
 * saved entries are kept and new ids are appended. The asserts on the raw PlayerPrefs strings pin
 * the stored format.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The save rules in Data, through the PlayerPrefs stand-in.</summary>
    public class DataTests : WorldTest
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own Data
        /// component.
        /// </summary>
        readonly Data data = new GameObject("Canvas").AddComponent<Data>();

        [Fact]
        public void MoneyIsAddedTakenAndKeptAfterARestart()
        {
            Assert.Equal(0, data.GetMoney());
            data.AddMoney(150);
            data.TakeMoney(50);
            Assert.Equal(100, data.GetMoney());

            // A fresh Data created after Engine.Reset still reads 100, so the amount has to come
            // back from PlayerPrefs and not from the old component.
            Engine.Reset();
            Assert.Equal(100, new GameObject("Canvas").AddComponent<Data>().GetMoney());
        }

        [Fact]
        public void GarageListStartsWithTheFirstCarOwnedBuysAndGrowsWithTheTable()
        {
            // Only the first id of the table starts owned; 1003 is bought below while 1002 is not,
            // so Data itself does not enforce table order.
            data.InitGarageList(new[] { 1001, 1002, 1003 });
            Assert.True(data.GetGarageIsBuy(1001));
            Assert.False(data.GetGarageIsBuy(1002));

            data.GarageBuy(1003);
            Assert.True(data.GetGarageIsBuy(1003));
            Assert.False(data.GetGarageIsBuy(1002));

            data.InitGarageList(new[] { 1001, 1002, 1003, 1004, 1005 });
            // Entries are id:bought; the longer table keeps the purchase of 1003 and adds 1004 and
            // 1005 as not bought.
            Assert.Equal("1001:true,1002:false,1003:true,1004:false,1005:false", PlayerPrefs.GetString("GarageList"));
            data.InitGarageList(new[] { 1001, 1002, 1003, 1004, 1005, 1006 });
            data.GarageBuy(1006);
            Assert.True(data.GetGarageIsBuy(1006));
        }

        [Fact]
        public void UpgradeListRecordsTheValuesOfTheLatestUpgradeAndGrowsWithTheTable()
        {
            data.InitUpgradeList(new[] { 1001, 1002 });
            Assert.False(data.GetIsUpgrade(1002));
            Assert.Null(data.GetUpgradeInfo(1002));

            data.UpgradeCar(1002, 1, 1, 0, 0);
            // Each upgrade overwrites the stored values rather than adding to them: after 1,1,0,0
            // and then 2,1,0.5,0 the info reads 2,1,0.5,0.
            data.UpgradeCar(1002, 2, 1, 0.5f, 0);
            Assert.True(data.GetIsUpgrade(1002));
            Assert.Equal(new[] { 2f, 1f, 0.5f, 0f }, data.GetUpgradeInfo(1002));
            Assert.False(data.GetIsUpgrade(1001));

            data.InitUpgradeList(new[] { 1001, 1002, 1003 });
            // Upgraded entries carry their four values after the true flag, while unupgraded ones
            // stop at false.
            Assert.Equal("1001:false,1002:true:2:1:0.5:0,1003:false", PlayerPrefs.GetString("UpgradeList"));

            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // Under de-DE the decimal separator is a comma, yet 0.1 must still round-trip and
                // the saved 0.5 of 1002 must still parse, so the stored numbers do not follow the
                // current culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                data.UpgradeCar(1003, 1, 0, 0.1f, 0);
                Assert.Equal(new[] { 1f, 0f, 0.1f, 0f }, data.GetUpgradeInfo(1003));
                Assert.Equal(new[] { 2f, 1f, 0.5f, 0f }, data.GetUpgradeInfo(1002));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void LevelListUnlocksCountsClearsAndGrowsWithTheTable()
        {
            data.InitLevelList(new[] { 1001, 1002 });
            Assert.Equal(new[] { "true", "0" }, data.GetLevelInfo(1001));
            Assert.Equal(new[] { "false", "0" }, data.GetLevelInfo(1002));

            // UpdateLevelInfo marks a level unlocked; with 1 the count reads 1 and with 0 it stays
            // 0, and only the first two fields of 1002 are compared.
            data.UpdateLevelInfo(1001, 1);
            data.UpdateLevelInfo(1002, 0);
            Assert.Equal(new[] { "true", "1" }, data.GetLevelInfo(1001));
            Assert.Equal(new[] { "true", "0" }, data.GetLevelInfo(1002)[..2]);

            data.InitLevelList(new[] { 1001, 1002, 1003 });
            Assert.Equal(3, PlayerPrefs.GetString("LevelList").Split(',').Length);
            Assert.Equal(new[] { "false", "0" }, data.GetLevelInfo(1003));
        }

        [Fact]
        public void CurrentLevelStartsAtOneAndOnlyMovesForward()
        {
            Assert.Equal(1, data.GetCurrentLevel());
            data.SetCurrentLevel(3);
            // A lower level never replaces a higher one: setting 3 and then 2 leaves 3.
            data.SetCurrentLevel(2);
            Assert.Equal(3, data.GetCurrentLevel());
        }
    }
}
