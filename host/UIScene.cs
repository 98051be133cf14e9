// UIScene: the first scene. It holds the Canvas that UIManager keeps through every scene load (logo,
// loading screen, main menu, level list, settings, HUD, end screens, ad offers) with the scripts on it,
// and the SDK object. Only the objects, names and inspector values that the scripts look up.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static class UIScene
    {
        public static void Build()
        {
            // The Canvas is built by hand as a root object; every panel below is created under it.
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
            RectTransform rect = (RectTransform)canvas.transform;
            // The Canvas covers the screen and is centred by placing it at half the screen's width
            // and height.
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            rect.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Transform c = canvas.transform;

            canvas.AddComponent<Data>();
            canvas.AddComponent<Read>();
            canvas.AddComponent<ReadLevel>();
            canvas.AddComponent<Buff>();
            canvas.AddComponent<GetVehicle>();
            canvas.AddComponent<AudioSource>();
            AudioHolder audio = canvas.AddComponent<AudioHolder>();
            // Each public AudioClip field of AudioHolder gets the clip named after the field with
            // "Clip" removed. For example, a field named musicClip would get Sound("music"). Every
            // "Clip" in the name is removed, not only a trailing one.
            foreach (var f in typeof(AudioHolder).GetFields())
                if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, Sound(f.Name.Replace("Clip", "")));
            canvas.AddComponent<GameHolder>();
            ComboEffects combo = canvas.AddComponent<ComboEffects>();
            // Art("ComboDigit", 10) yields ComboDigit0 through ComboDigit9.
            combo.obj = Art("ComboDigit", 10);

            // The panels must exist before the wiring below. The Opens and Closes calls and
            // UIManager's fields use c.Find, and a missing path would give null and fail at
            // .gameObject.
            Logo(c);
            Loading(c);
            Menu(c);
            Settings(c);
            LevelList(c);
            Hud(c);
            EndScreens(c);
            Overlays(c);
            LevelPanels(c);
            // Opens resets closeUI to an empty array, so any closeUI assignment for the same
            // button must come after it, as on this next line.
            Opens(c.Find("Main/MainPart/Shaoguan"), c.Find("Level"));
            c.Find("Main/MainPart/Shaoguan").GetComponent<ButtonAnimation>().closeUI = new[] { c.Find("Main/MainPart").gameObject };
            Opens(c.Find("Level/Close"), c.Find("Main/MainPart"));
            c.Find("Level/Close").GetComponent<ButtonAnimation>().closeUI = new[] { c.Find("Level").gameObject };
            // Play hides the note, the shade and the whole Level panel together.
            Closes(c.Find("Level/LevelNote/Play"), c.Find("Level/LevelNote"), c.Find("Level/BG"), c.Find("Level"));
            Closes(c.Find("Settlement/Home"), c.Find("Settlement"));
            Closes(c.Find("WatchFail/Close"), c.Find("WatchFail"));
            // Coins shows the shade and the Banknote panel, and Banknote/Close below hides the
            // same two.
            Opens(c.Find("End Interface/Coins"), c.Find("End Interface/BG"), c.Find("End Interface/Banknote"));
            Closes(c.Find("End Interface/Banknote/Close"), c.Find("End Interface/Banknote"), c.Find("End Interface/BG"));
            Opens(c.Find("Main/MainPart/Setting"), c.Find("Setting"));
            Closes(c.Find("End Interface/Home"), c.Find("End Interface"));
            Opens(c.Find("End Interface/Again"), c.Find("Challenge Interface"));
            c.Find("End Interface/Again").GetComponent<ButtonAnimation>().closeUI = new[] { c.Find("End Interface").gameObject };

            // UIManager is added after all panels exist, because its fields are looked up from
            // them, for example scoreText from Challenge Interface/Fraction2 made in Hud.
            UIManager ui = canvas.AddComponent<UIManager>();
            ui.logoTime = 1;
            ui.scoreText = c.Find("Challenge Interface/Fraction2").GetComponent<Text>();
            ui.currentPrefabs = new[] { Art("LevelCard"), Art("LevelCardCurrent") };
            ui.healthPrefabs = new GameObject[5];
            // This gives five single-image prefabs, HealthPip1 through HealthPip5.
            for (int i = 0; i < 5; i++) ui.healthPrefabs[i] = ImagePrefab("HealthPip" + (i + 1));
            // There is only one level card prefab.
            ui.levelPrefabs = new[] { LevelCard() };
            ui.highlightLevel = Prefab("Highlight", true);
            ui.highlightLevel.Add<Image>().sprite = Art("Highlight");
            canvas.AddComponent<ButtonAd>();
            // The timer sprites are CountdownDigit0, CountdownDigit1 and CountdownDigit2.
            canvas.AddComponent<Level_AD>().timer = Art("CountdownDigit", 3);
            canvas.AddComponent<SuccessPlay>();
            // Img creates the Wait image under the Canvas, active, and Share keeps its GameObject.
            canvas.AddComponent<Share>().waitObject = Img(c, "Wait", "Wait").gameObject;

            Localization localization = canvas.AddComponent<Localization>();
            // Labels holds every Label made with a langId of 0 or more since Build.Reset, so this
            // must run after all panels are built. It is cleared afterwards so later scenes start
            // from an empty list.
            localization.uiText = Labels.ToArray();
            Labels.Clear();

            // The SDK object is a separate root, outside the Canvas.
            GameObject sdk = new GameObject("SDK");
            sdk.AddComponent<SDKobj>();
            sdk.AddComponent<UFacebookAds>();
            sdk.AddComponent<UAdmobAds>();
            sdk.AddComponent<AdmobInterstitial>();
            sdk.AddComponent<UmengManager>();
        }

        static void Logo(Transform c)
        {
            Img(c, "LogoBG", "LogoBackground");
            Img(c, "LogoLoading", "LoadingBackground");
            Img(c, "LogoLoading/CCLogo", "Logo");
        }

        static void Loading(Transform c)
        {
            Img(c, "Loading", "LoadingBackground");
            // The two cars are set by world position, 80 units apart vertically.
            Img(c, "Loading/PlayerCar", "PlayerCar").transform.position = new Vector3(0, 200, 0);
            Img(c, "Loading/CopsCar", "CopsCar").transform.position = new Vector3(0, 120, 0);
            Img(c, "Loading/Image", "LoadingFrame");
            // The loading bar starts with fill 0, that is, empty.
            Img(c, "Loading/Image/Image (1)", "LoadingBar").fillAmount = 0;
            Label(c, "Loading/Image/Image (1)/LoadingBarV");
            Label(c, "Loading/Image/Image (1)/LoadingText", "Loading");
        }

        static void Menu(Transform c)
        {
            // Main starts inactive.
            UI(c, "Main", false).Add<Animator>();
            Img(c, "Main/Money", "MoneyBag");
            // Six money labels are stepped 20 units to the left each, from x -20 for MoneyText1 to
            // x -120 for MoneyText6.
            for (int i = 1; i <= 6; i++) Label(c, "Main/Money/MoneyText" + i).transform.localPosition = new Vector3(-20 * i, -2, 0);
            Transform part = UI(c, "Main/MainPart").transform;
            part.gameObject.Add<Animator>();
            Btn(part, "Challenge");
            // A langId of 0 or more adds a LocalizationUI and registers the label in Labels; ids
            // 0, 1 and 2 go to these three buttons.
            Label(part, "Challenge/Text", "Endless", 0);
            Img(part, "Challenge/Flashlight");
            Btn(part, "Shaoguan");
            Label(part, "Shaoguan/Text", "Levels", 1);
            Img(part, "Shaoguan/Flashlight");
            MainLongButton lights = part.gameObject.Add<MainLongButton>();
            // The three frames are Flashlight0, Flashlight1 and Flashlight2.
            lights.bg = Art("Flashlight", 3);
            lights.time = 0.2f;
            Btn(part, "Garage");
            Label(part, "Garage/Text", "Garage", 2);
            Btn(part, "Setting");
            Btn(part, "Hide").gameObject.Add<ButtonAnimation>();
            // Joystick starts non-interactable, so a command on it is refused by Commands.Send.
            Btn(part, "Joystick").interactable = false;
            Btn(part, "Joystick (1)");
            foreach (string icon in new[] { "Sound Icon", "Music Icon", "Vibrate Icon" })
            {
                Btn(part, icon);
                // Each icon has a "_close" twin that starts inactive.
                Btn(part, icon + "_close", false);
            }
        }

        static void Settings(Transform c)
        {
            Img(c, "Setting", "SettingPanel", false);
            Label(c, "Setting/Title", "Settings", 3);
            Label(c, "Setting/Sound", "Sound", 5);
            Label(c, "Setting/Music", "Music", 6);
            Label(c, "Setting/Vibrate", "Vibration", 7);
            Label(c, "Setting/Language", "Language", 8);
            Label(c, "Setting/Controls", "Controls", 9);
            // Btn returns the Button, and its transform becomes the button for Closes; Setting
            // already exists for c.Find.
            Closes(Btn(c, "Setting/Close").transform, c.Find("Setting"));
            string[] names = { "中文", "English", "한국어", "日本語", "Français", "Deutsch", "Русский", "Español", "Italiano" };
            // There are nine rows, One1 through One9. Each row's text is an unregistered label
            // (langId -1), and the Button goes on the row, the parent of that Text.
            for (int i = 1; i <= 9; i++) Label(c, "Setting/Background/One" + i + "/Text", names[i - 1]).transform.parent.gameObject.Add<Button>();
        }

        static void LevelList(Transform c)
        {
            Img(c, "Level", "LevelPanel", false);
            // The Content holder starts empty.
            UI(c, "Level/Level View/Viewport/Content");
            UI(c, "Level/Slide/Scrollbar Vertical").Add<Scrollbar>();
            Img(c, "Level/Money", "MoneyBag");
            Label(c, "Level/Money/MoneyText");
            Img(c, "Level/BG", "Shade", false);
            Img(c, "Level/LevelNote", "LevelNote", false).gameObject.Add<Animator>();
            Label(c, "Level/LevelNote/Text");
            Label(c, "Level/LevelNote/Text (1)");
            Label(c, "Level/LevelNote/Text (1)/Text (1)");
            Btn(c, "Level/LevelNote/Button").gameObject.Add<LevelButton>();
            Btn(c, "Level/LevelNote/Play");
            // Close hides the note and the shade but leaves the Level panel open.
            Closes(Btn(c, "Level/LevelNote/Close").transform, c.Find("Level/LevelNote"), c.Find("Level/BG"));
            Btn(c, "Level/Close");
        }

        /// <summary>A ButtonAnimation that shows these panels after its press effect.</summary>
        static void Opens(Transform button, params Transform[] panels)
        {
            // Add reuses an existing ButtonAnimation, so calling Opens or Closes again on a button
            // replaces both of its arrays rather than adding a second component.
            button.gameObject.Add<ButtonAnimation>().openUI = System.Array.ConvertAll(panels, p => p.gameObject);
            button.gameObject.GetComponent<ButtonAnimation>().closeUI = new GameObject[0];
        }

        /// <summary>A ButtonAnimation that hides these panels after its press effect.</summary>
        static void Closes(Transform button, params Transform[] panels)
        {
            button.gameObject.Add<ButtonAnimation>().closeUI = System.Array.ConvertAll(panels, p => p.gameObject);
            // The opposite list is set to an empty array, so neither array is left null.
            button.gameObject.GetComponent<ButtonAnimation>().openUI = new GameObject[0];
        }

        /// <summary>The level card that UIManager.InitLevel copies: its button is the child "One".</summary>
        static GameObject LevelCard()
        {
            GameObject card = Prefab("Level", true);
            // UI finds the existing "One" child, so the "One/Text" label below goes under this
            // same object rather than a new one.
            GameObject one = UI(card.transform, "One");
            one.Add<Image>().sprite = Art("LevelCard");
            one.Add<Button>();
            one.Add<LevelButton>();
            Label(card.transform, "One/Text");
            return card;
        }

        static void Hud(Transform c)
        {
            UI(c, "Challenge Interface", false);
            // The score label is unregistered and starts inactive; the whole HUD starts inactive
            // as well.
            Label(c, "Challenge Interface/Fraction2", "0", -1, false);
            // Health-1 through Health-5 are empty holders.
            for (int i = 1; i <= 5; i++) UI(c, "Challenge Interface/HealthPart/Health-" + i);
            Img(c, "Challenge Interface/Combo", "ComboPanel", false).gameObject.Add<Animator>();
            Img(c, "Challenge Interface/Combo/Image (2)", "ComboLabel");
            Img(c, "Challenge Interface/Combo/Image (3)");
            // Image (4) has no sprite and starts inactive.
            Img(c, "Challenge Interface/Combo/Image (4)", null, false);
            Img(c, "Challenge Interface/LowHealth", "LowHealth", false).gameObject.Add<LowHealth>();
            UI(c, "Challenge Interface/Record").Add<Animator>();
        }

        static void EndScreens(Transform c)
        {
            Img(c, "Revive", "RevivePanel", false);
            Label(c, "Revive/Title", "Revive", 12);
            // The skip prompt is registered for localization but starts inactive.
            Label(c, "Revive/Tap", "Tap to skip", 13, false);
            Btn(c, "Revive/Button");
            Label(c, "Revive/Button/Hint");
            Img(c, "Revive/TimeFill", "ReviveRing");

            Img(c, "End Interface", "EndPanel", false);
            Label(c, "End Interface/Fraction1");
            Label(c, "End Interface/Fraction2");
            Img(c, "End Interface/Share Image");
            Label(c, "End Interface/Triple/Text");
            Btn(c, "End Interface/Triple/Button");
            Label(c, "End Interface/Triple/Button/Text", "Triple coins", 32);
            Img(c, "End Interface/BG", "Shade", false);
            Img(c, "End Interface/Banknote", "Banknote", false).gameObject.Add<Animator>();
            Btn(c, "End Interface/Banknote/Watch").gameObject.Add<ButtonAnimation>();
            Btn(c, "End Interface/Banknote/Close");
            Btn(c, "End Interface/Coins");
            Btn(c, "End Interface/Home");
            Label(c, "End Interface/Home/Text", "Home", 25);
            Btn(c, "End Interface/Again");
            Label(c, "End Interface/Again/Text", "Play again", 24);

            // Victory and Fail both start inactive inside the inactive Settlement panel.
            Img(c, "Settlement", "SettlementPanel", false);
            Img(c, "Settlement/Victory", "Victory", false);
            Label(c, "Settlement/Victory/Title", "Victory", 21);
            Label(c, "Settlement/Victory/Fraction2");
            Label(c, "Settlement/Victory/Image (1)/Text");
            Btn(c, "Settlement/Victory/Image (1)/Button");
            Label(c, "Settlement/Victory/Image (1)/Button/Text");
            Img(c, "Settlement/Fail", "Failed", false);
            Label(c, "Settlement/Fail/Title", "Failed", 22);
            Btn(c, "Settlement/One more game");
            Label(c, "Settlement/One more game/Text", "Play again", 24);
            Btn(c, "Settlement/Next Pass");
            Label(c, "Settlement/Next Pass/Text", "Next level", 23);
            Btn(c, "Settlement/Home");
            Label(c, "Settlement/Home/Text", "Home", 25);
        }

        /// <summary>The HUD panels of the six level maps, the 3-2-1 countdown and the passenger prompts.</summary>
        static void LevelPanels(Transform c)
        {
            // LevelOne starts inactive, with its ad note TimeOne also hidden.
            UI(c, "LevelOne", false);
            Label(c, "LevelOne/Secondary/Text", "0:00");
            Label(c, "LevelOne/Secondary/Timer");
            Img(c, "LevelOne/TimeOne", "AdNote", false);
            Label(c, "LevelOne/TimeOne/Text");
            Btn(c, "LevelOne/Play");

            // LevelTwo and LevelSix share this layout. Each gets a Level_button script and two
            // inactive passenger panels, Main1 and Main2.
            foreach (string panel in new[] { "LevelTwo", "LevelSix" })
            {
                UI(c, panel, false).Add<Level_button>();
                Label(c, panel + "/Condition/Timer");
                Img(c, panel + "/Main1", "PassengerPanel", false);
                Btn(c, panel + "/Main1/Load");
                Label(c, panel + "/Main1/Load/Text (1)");
                Btn(c, panel + "/Main1/Leave");
                Label(c, panel + "/Main1/Leave/Text", "Leave", 20);
                Btn(c, panel + "/Main1/Watch");
                Label(c, panel + "/Main1/Watch/Text", "Watch an ad for more seats", 19);
                Img(c, panel + "/Main2", "PassengerPanel", false);
                Btn(c, panel + "/Main2/Uninstall");
                Label(c, panel + "/Main2/Uninstall/Text (1)");
                // Main2's Leave button hides only Main2.
                Closes(Btn(c, panel + "/Main2/Leave").transform, c.Find(panel + "/Main2"));
                Label(c, panel + "/Main2/Leave/Text", "Leave", 20);
                Img(c, panel + "/Secondary/A", "ArrowA", false);
                Img(c, panel + "/Secondary/B", "ArrowB", false);
            }
            // Only LevelSix gets a Condition/Text label.
            Label(c, "LevelSix/Condition/Text");

            // The three arrays are read by the same index. For example, i = 1 gives LevelFour with
            // AEnd4, Destroy4, TextFour and TimeFour.
            string[] names = { "LevelThree", "LevelFour", "LevelFives" };
            string[] suffix = { "3", "4", "5" };
            string[] word = { "Three", "Four", "Fives" };
            for (int i = 0; i < 3; i++)
            {
                string p = names[i];
                UI(c, p, false);
                Img(c, p + "/A", "ArrowA", false);
                Img(c, p + "/AEnd" + suffix[i], "GoalNote", false);
                // Condition2 is active on LevelThree and LevelFives but starts inactive on
                // LevelFour (i = 1).
                Label(c, p + "/Condition2", "", -1, i != 1);
                Label(c, p + "/Condition2/Timer");
                UI(c, p + "/Destroy" + suffix[i]).Add<Animator>();
                Img(c, p + "/Destroy" + suffix[i] + "/Image (1)");
                Img(c, p + "/Destroy" + suffix[i] + "/Image (2)", null, false);
                Label(c, p + "/Destroy" + suffix[i] + "/Text");
                Btn(c, p + "/Play");
                Label(c, p + "/Text" + word[i], "", -1, false);
                Img(c, p + "/Time" + word[i], "AdNote", false);
                Label(c, p + "/Time" + word[i] + "/Text");
            }
            // Only LevelFour gets a Condition2/Text label.
            Label(c, "LevelFour/Condition2/Text");

            foreach (string digit in new[] { "Countdown3", "Countdown2", "Countdown" })
                Img(c, digit, digit, false).gameObject.Add<AudioSource>().clip = Sound("countdown");
            Img(c, "Aui", "PassengerPrompt", false);
            Img(c, "Bui", "PassengerPrompt", false);
        }

        static void Overlays(Transform c)
        {
            Img(c, "LoadingBG", "LoadingBackground", false);
            // LoadingPage goes on the CopsCar image, not on the LoadingBG panel.
            Img(c, "LoadingBG/CopsCar", "CopsCar").gameObject.Add<LoadingPage>();
            FrameAniamtion ring = Img(c, "LoadingRing", "LoadingRing", false).gameObject.Add<FrameAniamtion>();
            // The ring uses frames LoadingRing0 through LoadingRing7, with time 0.05, and starts
            // with pause set.
            ring.bg = Art("LoadingRing", 8);
            ring.time = 0.05f;
            ring.pause = true;
            Img(c, "WatchFail", "WatchFail", false);
            Label(c, "WatchFail/Text", "The ad could not be shown", 35);
            Btn(c, "WatchFail/Close");
            Button bag = Btn(c, "Bag", false);
            // The sprite is set on the Image that Btn added, after the button is created.
            bag.image.sprite = Art("Bag");
            bag.gameObject.Add<Animator>();
            FrameAniamtion sparkle = Img(c, "Bag/Double", "Double").gameObject.Add<FrameAniamtion>();
            // The sparkle uses frames Double0 through Double3, with time 0.1.
            sparkle.bg = Art("Double", 4);
            sparkle.time = 0.1f;
            Label(c, "Bag/Time", "", -1, false);
            Img(c, "Bags", "Bag", false);
            Label(c, "Bags/Time");
            // The inactive joystick base gets the Joystick script first. Its knob child, Circle,
            // is created next and assigned to joystickCircle.
            Img(c, "Joystick", "JoystickBase", false).gameObject.Add<Joystick>().joystickCircle = Img(c, "Joystick/Circle", "JoystickKnob").gameObject;
        }
    }
}
