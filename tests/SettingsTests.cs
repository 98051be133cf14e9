/*
 * Checks the settings on the main menu: the sound, music and vibration switches, the language
 * buttons, and the default language taken from the system culture. A restart here is a second
 * Boot, so the asserts after it show what was saved.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SettingsTests : GameTest
    {
        static float Volume(string path) { return At(path).GetComponent<AudioSource>().volume; }

        [Fact]
        public void SoundMusicAndVibrationAreSavedAppliedAndShownAfterARestart()
        {
            Boot();
            // Sound 0 mutes the canvas audio and music 0 mutes the camera's; with vibration on,
            // MidShock reaches the device call.
            Run("Canvas ChangeSound 0", "Canvas ChangeMusic 0", "Canvas ChangeVibrate 1", "Canvas PlayMidShock");
            Assert.Equal(0f, Volume("Canvas"));
            Assert.Equal(0f, Volume("Main Camera"));
            Assert.Contains("[device] com.unity3d.player.UnityPlayer.currentActivity.MidShock()", Output);

            Run("Canvas ChangeVibrate 0", "Canvas PlayLiteShock", "Canvas ChangeSound 1");
            // With vibration off the LiteShock call never reaches the output.
            Assert.DoesNotContain("LiteShock", Output);
            Assert.Equal(1f, Volume("Canvas"));

            Run("Canvas ChangeSound 0");
            // The second Boot restarts with the saved switches, so the closed icons show and the
            // camera stays muted.
            Boot();
            Assert.True(At("Canvas/Main/MainPart/Sound Icon_close").activeSelf);
            Assert.False(At("Canvas/Main/MainPart/Sound Icon").activeSelf);
            Assert.True(At("Canvas/Main/MainPart/Music Icon_close").activeSelf);
            Assert.True(At("Canvas/Main/MainPart/Vibrate Icon_close").activeSelf);
            Assert.Equal(0f, Volume("Main Camera"));
        }

        [Fact]
        public void LanguageSetsEveryLabelMarksItsButtonAndIsKeptForTheLevelNoteAndAfterARestart()
        {
            Boot();
            // The order of the codes matches the buttons One1 to One9: each pick disables its own
            // button and re-enables the previous one.
            string[] codes = { "CH", "US", "KR", "JP", "FR", "GR", "RU", "SP", "IT" };
            for (int i = 0; i < codes.Length; i++)
            {
                Run("Canvas ChangeLang " + codes[i]);
                Assert.Equal(Column(0, codes[i]), TextAt("Canvas/Main/MainPart/Challenge/Text"));
                Assert.Equal(Column(8, codes[i]), TextAt("Canvas/Setting/Language"));
                Assert.False(At("Canvas/Setting/Background/One" + (i + 1)).GetComponent<Button>().interactable);
                if (i > 0) Assert.True(At("Canvas/Setting/Background/One" + i).GetComponent<Button>().interactable);
            }
            // An unknown code leaves the label reading Infinita.
            Run("Canvas ChangeLang XX");
            Assert.Equal("Infinita", TextAt("Canvas/Main/MainPart/Challenge/Text"));

            Run("Canvas ChangeLang FR", "Canvas/Main/MainPart/Shaoguan Click", "wait 0.5",
                "\"Canvas/Level/Level View/Viewport/Content/Level(Clone)[0]/One\" Click");
            Assert.Equal("Survivez 60 secondes", TextAt("Canvas/Level/LevelNote/Text (1)"));

            // After the restart French is kept, so its button, One5, stays disabled.
            Boot();
            Assert.Equal("Sans fin", TextAt("Canvas/Main/MainPart/Challenge/Text"));
            Assert.False(At("Canvas/Setting/Background/One5").GetComponent<Button>().interactable);
        }

        static string Column(int row, string code)
        {
            // Reads, by reflection, the field named by the code from the given row of the
            // localisation table.
            return (string)typeof(LanguageText_struct).GetField(code).GetValue(Localization.init.Language[row]);
        }

        [Fact]
        public void TheSystemLanguageDecidesTheDefaultOnlyWhileNoneIsSaved()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            try
            {
                Data data = new GameObject("Canvas").AddComponent<Data>();
                CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
                Assert.Equal("CH", data.GetLanguage());
                CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
                // The zh-CN default was saved by the first call, so a later culture change is
                // ignored until PlayerPrefs is cleared.
                Assert.Equal("CH", data.GetLanguage());
                PlayerPrefs.DeleteAll();
                Assert.Equal("US", data.GetLanguage());
            }
            finally
            {
                // Restores the culture so that other tests run under the original one.
                CultureInfo.CurrentUICulture = culture;
            }
        }
    }
}
