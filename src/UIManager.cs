/*
 * Runs the game's interface from one long-lived component, from startup to every run's end. A
 * chain of coroutines fades the logo, shows a loading screen until four load flags clear, then
 * loads MainScene, builds the level-select list and restores the saved settings icons. Runs in
 * MainScene and in the numbered level scenes start, revive, fail and settle through shared state:
 * isPlay, score, reviveCount and the health pip arrays. Several coroutines are started by name so
 * other methods can stop them by that same name. Nearly every element is reached through named
 * children of "Canvas" or of this object, so renaming a child only fails at run time.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The static ui reference is assigned only at the end of LoadGame, so UIManager.ui reads null
/// until the loading screen has finished.
/// </summary>
public class UIManager : MonoBehaviour
{
    #region 结构
    //Logo显示时间
    [Header("Logo显示时间")]
    public float logoTime = 1;

    //游戏数值
    [Header("游戏数值")]
    public int score;
    /// <summary>
    /// Gameover compares this count with ResurrectionNum from the first challenge entry to choose
    /// between the revive panel and settlement; Revive adds one to it, and Restart, Resume and
    /// NextLevel set it back to 0.
    /// </summary>
    public int reviveCount;
    /// <summary>
    /// Outside GarageScene, Update writes score into this text every frame, and ScoreEvent turns it
    /// red once the stored record is reached.
    /// </summary>
    public Text scoreText;

    //重开游戏否
    public bool restartStatus;

    //等级按钮图片
    public Sprite[] currentPrefabs;

    //血量条预制
    public GameObject[] healthPrefabs;
    //血量条父物体
    public GameObject[] health;
    //血量缓存
    private GameObject[] healthCache;

    //等级按钮预制
    public GameObject[] levelPrefabs;
    //等级增加提示预制
    public GameObject highlightLevel;
    //等级地图父物体
    private GameObject[] level;
    //等级高亮缓存
    private GameObject highlightCache;

    //UI管理器开始
    public static UIManager ui { get; private set; }

    //载入条
    public float loadingBarV { get; set; }

    //血量计数
    private int healthCount;

    //摇杆状态
    public bool joystickStatus { get; set; }
    /// <summary>
    /// Set once the loading bar has passed 100; each LoadText coroutine keeps cycling its dots
    /// until it sees this flag.
    /// </summary>
    private bool loadFinish;
    /// <summary>
    /// Guard that lets Update start only one ChangeMoney at a time; ChangeMoney clears it when its
    /// last digit has finished rolling.
    /// </summary>
    private bool culMoney;

    //游戏是否暂停
    private bool IsGamePaused;

    //音乐状态
    private bool music;
    /// <summary>
    /// music and musics record that StopLevelGame switched music off or stopped the car sounds, so
    /// StartLevelGame restores only what the pause itself changed.
    /// </summary>
    private bool musics;

    private static Dictionary<string, int> uw;

    private string email = string.Empty;
    private string token = string.Empty;

    /// <summary>
    /// True while a run is active: ScoreEvent keeps ticking while it holds, and StartGame and every
    /// StartLevel case act only while it is false.
    /// </summary>
    public bool isPlay { get; private set; }
    /// <summary>
    /// LoadGame keeps the loading screen up while any of these four flags is true; Start sets the
    /// vehicle and player flags to true itself.
    /// </summary>
    public bool isVehicleLoad { get; set; }
    public bool isLevelLoad { get; set; }
    public bool isPlayerLoad { get; set; }
    public bool isLanguageLoad { get; set; }
    /// <summary>
    /// Set by InitLevel to the number of level buttons it builds.
    /// </summary>
    public int totalLevelNum { get; set; }
    #endregion

    #region 进入游戏
    //进入游戏首先加载场景
    void Start()
    {
        // The screen stays on during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The Canvas persists across scene loads, so the UI built on it and every Find path into
        // it stay valid after the LoadScene calls below.
        DontDestroyOnLoad(GameObject.Find("Canvas"));

        // Starting these as true makes LoadGame wait until they are set back to false.
        isVehicleLoad = true;
        isPlayerLoad = true;

        joystickStatus = false;
        // Started by name; LoadLogo then starts LoadGame, so the loading screen always comes after
        // the logo.
        StartCoroutine("LoadLogo");
    }

    //Logo显示时间控制载入场景：渐变逻辑
    private IEnumerator LoadLogo()
    {
        // Holds the logo fully visible for logoTime seconds before the fade begins.
        yield return new WaitForSeconds(logoTime);
        // The loop checks only the logo's alpha, while both images lose 0.01 per step. From an
        // alpha of 1 that takes 100 steps, and since WaitForSeconds cannot resume before the next
        // frame, at 60 fps the fade lasts about 1.7 s.
        while ((GameObject.Find("Canvas").transform.Find("LogoLoading").Find("CCLogo").GetComponent<Image>()).color.a > 0)
        {
            // Color is a struct, so the code reads a copy, lowers its alpha and assigns it back;
            // changing the copy alone would leave the Image unchanged.
            Color loadColor = (GameObject.Find("Canvas").transform.Find("LogoLoading").GetComponent<Image>()).color;
            Color ccColor = (GameObject.Find("Canvas").transform.Find("LogoLoading").Find("CCLogo").GetComponent<Image>()).color;
            loadColor.a -= 0.01f;
            ccColor.a -= 0.01f;
            (GameObject.Find("Canvas").transform.Find("LogoLoading").Find("CCLogo").GetComponent<Image>()).color = ccColor;
            (GameObject.Find("Canvas").transform.Find("LogoLoading").GetComponent<Image>()).color = loadColor;
            yield return new WaitForSeconds(0.01f);
        }
        // Once the logo alpha reaches zero or below, the whole logo panel is switched off so it no
        // longer covers the screen.
        GameObject.Find("Canvas").transform.Find("LogoLoading").gameObject.SetActive(false);

        // The background then fades at the same rate of 0.01 alpha per step, starting only after
        // the logo panel is gone.
        while ((GameObject.Find("Canvas").transform.Find("LogoBG").GetComponent<Image>()).color.a > 0)
        {
            Color loadColor = (GameObject.Find("Canvas").transform.Find("LogoBG").GetComponent<Image>()).color;
            loadColor.a -= 0.01f;
            (GameObject.Find("Canvas").transform.Find("LogoBG").GetComponent<Image>()).color = loadColor;
            yield return new WaitForSeconds(0.01f);
        }
        GameObject.Find("Canvas").transform.Find("LogoBG").gameObject.SetActive(false);
        // A one-second pause on the bare screen comes before the loading-screen coroutine starts.
        yield return new WaitForSeconds(1);
        StartCoroutine("LoadGame");
    }

    //载入游戏资源逻辑
    private IEnumerator LoadGame()
    {
        // Percentage shown by the bar, advanced one step per tick towards loadingBarV, the target
        // that other code sets.
        float loadingValue = 0;
        // The whole car run repeats until all four load flags are false and the bar has passed
        // 100. While a flag stays true, the loading screen waits a frame each pass.
        while (isVehicleLoad || isPlayerLoad || isLanguageLoad || isLevelLoad || loadingValue < 100)
        {
            print("加载中");
            // A new LoadText is started on each outer pass; every copy ends once loadFinish is
            // true.
            StartCoroutine("LoadText");
            // Both car positions are copied into locals once, then changed and written back,
            // because a Vector3 is a value copy.
            Vector3 playerCarIMG = transform.Find("Loading").Find("PlayerCar").GetComponent<RectTransform>().transform.position;
            Vector3 copsIMG = transform.Find("Loading").Find("CopsCar").GetComponent<RectTransform>().transform.position;
            // The player car moves 15 units per step until x passes 1500. Each wait ends no sooner
            // than the next frame, so at 60 fps the car moves about 900 units per second.
            while (transform.Find("Loading").Find("PlayerCar").GetComponent<RectTransform>().transform.position.x < 1500)
            {
                playerCarIMG.x += 15;
                transform.Find("Loading").Find("PlayerCar").GetComponent<RectTransform>().transform.position = playerCarIMG;
                yield return new WaitForSeconds(0.001f);
            }
            // Each tick either holds loadingValue at loadingBarV or adds one. For example, with a
            // target of 40 the bar climbs to 40 and waits there; once the target becomes 100 it is
            // bumped to 101 and the value climbs to 101, which ends this loop.
            while (loadingValue <= 100)
            {
                if (loadingBarV == 100)
                {
                    // Lifting the target to 101 lets loadingValue pass 100 so the loop condition
                    // can fail; the fill is set to full straight away.
                    loadingBarV = 101;
                    transform.Find("Loading").Find("Image").Find("Image (1)").GetComponent<Image>().fillAmount = 1;
                }

                if (loadingValue == loadingBarV)
                    loadingValue = loadingBarV;
                else
                    loadingValue++;
                // loadingValue is a float, so dividing by 100 gives a fill fraction between 0 and
                // 1 rather than an integer quotient.
                transform.Find("Loading").Find("Image").Find("Image (1)").GetComponent<Image>().fillAmount = loadingValue / 100;
                // Screen.width / 100 is integer division: on a 1080-wide screen it gives 10, so
                // the cop car sits at x = 10 × loadingValue, which is 1000 at 100 percent.
                copsIMG.x = (Screen.width / 100) * (loadingValue);
                transform.Find("Loading").Find("CopsCar").GetComponent<RectTransform>().transform.position = copsIMG;
                yield return new WaitForSeconds(0.01f);
                // The label is written after the wait; on the tick that reaches 101 it is skipped,
                // so the label keeps showing (100/100).
                if (loadingValue != 101)
                    transform.Find("Loading").Find("Image").Find("Image (1)").Find("LoadingBarV").GetComponent<Text>().text = "(" + (loadingValue) + "/100)";
            }
            // Ends every LoadText coroutine started above at its next check.
            loadFinish = true;
            // The cop car then drives off to the right at the same 15 units per step as the player
            // car did.
            while (transform.Find("Loading").Find("CopsCar").GetComponent<RectTransform>().transform.position.x < 1500)
            {
                copsIMG.x += 15;
                transform.Find("Loading").Find("CopsCar").GetComponent<RectTransform>().transform.position = copsIMG;
                yield return new WaitForSeconds(0.001f);
            }
            // Later passes find both cars past 1500 and the bar done, so this is their only wait.
            yield return null;
        }
        // LoadScene takes effect on a later frame; the level list below is built on the persistent
        // Canvas, so it survives the switch.
        SceneManager.LoadScene("MainScene");
        // Builds one button per entry in the level data.
        InitLevel(ReadLevel.level.Level.Count);
        ui = this;
        // The home-screen score starts at the per-second score of the first challenge entry.
        score = Read.challenge.Challenge[0].PerSecondScore;
        isPlay = false;
        yield return new WaitForSeconds(0.5f);

        //特殊遥感初始化调用
        if (Data.init.GetControlMode() == 1)
        {
            // In control mode 1, the first joystick button is made clickable and the second is
            // not; in any other mode both keep their prefab state.
            transform.Find("Main").Find("MainPart").transform.Find("Joystick").GetComponent<Button>().interactable = true;
            transform.Find("Main").Find("MainPart").transform.Find("Joystick (1)").GetComponent<Button>().interactable = false;
        }

        //特殊喇叭状态调用
        if (Data.init.GetSound() == 0)
        {
            // A saved setting of 0 swaps each of the sound, music and vibrate icons below for its
            // closed version.
            transform.Find("Main").Find("MainPart").Find("Sound Icon_close").gameObject.SetActive(true);
            transform.Find("Main").Find("MainPart").Find("Sound Icon").gameObject.SetActive(false);
        }

        //特殊音乐状态调用
        if (Data.init.GetMusic() == 0)
        {
            transform.Find("Main").Find("MainPart").Find("Music Icon_close").gameObject.SetActive(true);
            transform.Find("Main").Find("MainPart").Find("Music Icon").gameObject.SetActive(false);
        }

        //特殊震动状态调用
        if (Data.init.GetVibrate() == 0)
        {
            transform.Find("Main").Find("MainPart").Find("Vibrate Icon_close").gameObject.SetActive(true);
            transform.Find("Main").Find("MainPart").Find("Vibrate Icon").gameObject.SetActive(false);
        }

        //上个语言标签获得
        ChangeLangButton(Data.init.GetLanguage());

        // GameObject.Find returns only active objects, so the Loading panel must still be active
        // when it is switched off here.
        GameObject.Find("Loading").SetActive(false);
        transform.Find("Main").gameObject.SetActive(true);

        // Fills digit slot i with the i-th digit from the right, the same layout that
        // GetFullMoneyText reads back in Update.
        InitMoneyText(Data.init.GetMoney().ToString());

        print("加载成功");
    }

    private IEnumerator LoadText()
    {
        // Cycles through 1, 2 and 3 to show one, two or three dots every 0.3 s; the first pass, at
        // 0, leaves the text unchanged.
        int loadingValue = 0;
        while (!loadFinish)
        {
            if (loadingValue == 1)
            {
                transform.Find("Loading").Find("Image").Find("Image (1)").Find("LoadingText").GetComponent<Text>().text = "Loading.";
            }
            else if (loadingValue == 2)
            {
                transform.Find("Loading").Find("Image").Find("Image (1)").Find("LoadingText").GetComponent<Text>().text = "Loading..";
            }
            else if (loadingValue == 3)
            {
                transform.Find("Loading").Find("Image").Find("Image (1)").Find("LoadingText").GetComponent<Text>().text = "Loading...";
                // Going back to 0 here, then adding one below, restarts the cycle at one dot.
                loadingValue = 0;
            }
            loadingValue++;
            yield return new WaitForSeconds(0.3f);
        }
    }
    #endregion

    #region 音频曲目控制喇叭音乐
    //中途设置开关背景声音
    void Update()
    {
        // Outside UIScene, the saved music setting sets the Main Camera's volume and the saved
        // sound setting sets this object's volume. Both are written every frame, so a change takes
        // effect on the next frame.
        if (SceneManager.GetActiveScene() != SceneManager.GetSceneByName("UIScene"))
        {
            if (Data.init.GetMusic() == 1)
            {
                GameObject.Find("Main Camera").GetComponent<AudioSource>().volume = 1f;
            }
            else
            {
                GameObject.Find("Main Camera").GetComponent<AudioSource>().volume = 0f;
            }
        }

        if (SceneManager.GetActiveScene() != SceneManager.GetSceneByName("UIScene"))
        {
            if (Data.init.GetSound() == 1)
            {
                GetComponent<AudioSource>().volume = 1f;
            }
            else
            {
                GetComponent<AudioSource>().volume = 0f;
            }
        }
        // The garage scene skips the score text and the money animation.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("GarageScene"))
        {
            return;
        }
        //首页得分
        scoreText.text = score.ToString();
        //钱袋子
        if (GetFullMoneyText() != Data.init.GetMoney().ToString() && !culMoney)
        {
            culMoney = true;
            StartCoroutine("ChangeMoney");
        }
    }
    #endregion

    #region 现金改变
    //现金获取
    private IEnumerator ChangeMoney()
    {
        // Takes a snapshot of the money when the animation starts; later changes are picked up by
        // Update once culMoney is cleared.
        string getMoney = Data.init.GetMoney().ToString();
        int length = getMoney.Length;
        int getLength = GetFullMoneyText().Length;
        // Only six digit slots exist, so at most the six lowest digits are animated.
        if (length > 6)
        {
            length = 6;
        }

        //情况1：设置的钱比原钱数数位多出来
        if (length < getLength)
        {
            //mutex包含为true的数位且不会增加。
            for (int i = length + 1; i <= getLength; i++)
            {
                // When the new amount has fewer digits than the slots show, the extra slots roll
                // and are emptied first. For example, going from 1200 to 950, slot 4 is cleared.
                Vector3 text = transform.Find("Main").Find("Money").Find("MoneyText" + i).transform.localPosition;

                bool mutex = false;
                while (mutex == false)
                {
                    // A slot resting at y = -2 climbs 5 per step to 53, jumps to -57 where its
                    // text is replaced, then climbs back to -2. That is 22 steps, roughly 0.22 s
                    // or more per digit.
                    text.y += 5;
                    transform.Find("Main").Find("Money").Find("MoneyText" + i).transform.localPosition = text;
                    if (text.y > 50)
                    {
                        text.y = -57;
                        transform.Find("Main").Find("Money").Find("MoneyText" + i).transform.localPosition = text;
                        ChangeMoneyText(i, string.Empty);
                    }
                    // Values stay integer-valued floats, so the exact comparison with -2 holds
                    // once the slot climbs back up from -57.
                    if (text.y == -2)
                    {
                        mutex = true;
                    }
                    yield return new WaitForSeconds(0.01f);
                }
            }

        }


        for (int i = 1; i <= length; i++)
        {
            Vector3 text = transform.Find("Main").Find("Money").Find("MoneyText" + i).transform.localPosition;

            bool mutex = false;
            // Only slots whose digit differs roll. Digit i counts from the right: for "1250", i =
            // 1 gives "0" and i = 4 gives "1".
            if (transform.Find("Main").Find("Money").Find("MoneyText" + i).GetComponent<Text>().text != getMoney.Substring(getMoney.Length - i, 1))
            {
                while (mutex == false)
                {
                    text.y += 5;
                    transform.Find("Main").Find("Money").Find("MoneyText" + i).transform.localPosition = text;
                    if (text.y > 50)
                    {
                        text.y = -57;
                        transform.Find("Main").Find("Money").Find("MoneyText" + i).transform.localPosition = text;
                        ChangeMoneyText(i, getMoney.Substring(getMoney.Length - i, 1));
                    }
                    if (text.y == -2)
                    {
                        mutex = true;
                    }
                    yield return new WaitForSeconds(0.01f);
                }
            }
        }
        // Clears the guard so Update can start a new animation if the money has changed in the
        // meantime.
        culMoney = false;
    }


    //获取现金
    private string GetFullMoneyText()
    {
        string moneyText = string.Empty;
        // Reads slots 6 down to 1, so the highest digit comes first, and empty slots add nothing:
        // slots 3, 2 and 1 holding "2", "5" and "0" give "250".
        for (int i = 6; i > 0; i--)
        {
            moneyText += transform.Find("Main").Find("Money").Find("MoneyText" + i).GetComponent<Text>().text;
        }
        return moneyText;
    }
    //初始化现金
    private void InitMoneyText(string moeny)
    {
        // An amount with more than six digits shows only its lowest six: for 1234567, slots 1 to 6
        // receive 7, 6, 5, 4, 3 and 2.
        int length = moeny.Length;
        if (length > 6)
        {
            length = 6;
        }
        for (int i = 1; i <= length; i++)
        {
            ChangeMoneyText(i, moeny.Substring(moeny.Length - i, 1));
        }
    }
    //改变现金的图像
    private void ChangeMoneyText(int i, string money)
    {
        transform.Find("Main").Find("Money").Find("MoneyText" + i).GetComponent<Text>().text = money;
    }
    #endregion

    #region 开始计时器游戏
    //开始游戏
    public void StartGame()
    {
        // Acts only when no run is active and no active object named Level exists; GameObject.Find
        // skips inactive objects, so a hidden level screen does not block the start.
        if (!isPlay && GameObject.Find("Level") == null)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("MainSceneTime", "level");
            SDKobj.instance.LogEvent("MainSceneTime", dic);

            // Clears the run counters on GameHolder.gh and stamps the start time before the run
            // begins.
            GameHolder.gh.destroyCount = 0;
            GameHolder.gh.localTime = System.DateTime.Now;
            GameHolder.gh.speedAddCount = 0;
            GameHolder.gh.maxMoney = 0;
            // The Bags panel appears only while ButtonAd.isTimer is set.
            if (GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer)
            {
                GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(true);
            }
            score = 0;
            if (GameObject.Find("MainPart") != null)
            {
                GameObject.Find("MainPart").SetActive(false);
            }
            if (GameObject.Find("Canvas").transform.Find("Challenge Interface") != null)
            {
                GameObject.Find("Canvas").transform.Find("Challenge Interface").gameObject.SetActive(true);
            }
            if (GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Fraction2") != null)
            {
                GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Fraction2").gameObject.SetActive(true);
            }
            // Enemy spawning is switched on only if an active EnemySpawn object is found.
            if (GameObject.Find("EnemySpawn") != null)
            {
                GameObject.Find("EnemySpawn").GetComponent<Enemy>().isPlay = true;
            }
            joystickStatus = true;
            isPlay = true;
            // Started by name so that Scorepause can stop it with StopCoroutine and the same name.
            StartCoroutine(nameof(ScoreEvent));

            // Refreshes the player reference by tag, then builds the health pips from
            // playerHealth.
            GetComponent<GameHolder>().player = GameObject.FindWithTag("Player");
            InitHealth(GetComponent<GameHolder>().playerHealth);


            transform.Find("Main").GetComponent<Animator>().Play("MoneyRight");

            // Switches the camera's music to the challenge clip and starts it.
            GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().challengeClip;
            GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
        }
    }

    //开始闯关模式
    public void StartLevel()
    {
        // The LevelNote button's LevelButton holds levelNum, the list index, and level, the map
        // number from 1 to 6 that selects the case below.
        SDKobj.instance.StartLevel(GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum.ToString());
        int num = GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().level;
        GameObject.Find("Canvas").transform.Find("Challenge Interface").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Fraction2").gameObject.SetActive(false);
        // Maps 1, 3, 4 and 5 start EnemySpawnTimer and maps 2 and 6 do not; every case does
        // nothing while isPlay is already true, and any other number matches no case.
        switch (num)
        {
            case 1:
                if (!isPlay)
                {
                    score = 0;
                    StartCoroutine(EnemySpawnTimer());
                    joystickStatus = true;
                    isPlay = true;
                    GetComponent<GameHolder>().player = GameObject.FindWithTag("Player");
                    InitHealth(GetComponent<GameHolder>().playerHealth);
                }
                break;
            case 2:
                if (!isPlay)
                {
                    score = 0;
                    isPlay = true;
                    joystickStatus = true;
                    GetComponent<GameHolder>().player = GameObject.FindWithTag("Player");
                    InitHealth(GetComponent<GameHolder>().playerHealth);
                }
                break;
            case 3:
                if (!isPlay)
                {
                    score = 0;
                    StartCoroutine(EnemySpawnTimer());
                    isPlay = true;
                    joystickStatus = true;
                    GetComponent<GameHolder>().player = GameObject.FindWithTag("Player");
                    InitHealth(GetComponent<GameHolder>().playerHealth);
                }
                break;
            case 4:
                if (!isPlay)
                {
                    score = 0;
                    StartCoroutine(EnemySpawnTimer());
                    isPlay = true;
                    joystickStatus = true;
                    GetComponent<GameHolder>().player = GameObject.FindWithTag("Player");
                    InitHealth(GetComponent<GameHolder>().playerHealth);
                }
                break;
            case 5:
                if (!isPlay)
                {
                    score = 0;
                    StartCoroutine(EnemySpawnTimer());
                    isPlay = true;
                    joystickStatus = true;
                    GetComponent<GameHolder>().player = GameObject.FindWithTag("Player");
                    InitHealth(GetComponent<GameHolder>().playerHealth);
                }
                break;
            case 6:
                if (!isPlay)
                {
                    score = 0;
                    isPlay = true;
                    joystickStatus = true;
                    GetComponent<GameHolder>().player = GameObject.FindWithTag("Player");
                    InitHealth(GetComponent<GameHolder>().playerHealth);
                }
                break;

        }

        // These two steps run whatever the map number, including when no case matched.
        transform.Find("Main").GetComponent<Animator>().Play("MoneyRight");
        StartCoroutine(IResume());
    }
    #endregion

    #region 变化手柄模式

    //播放轻微震动
    public void PlayLiteShock()
    {
        // With vibration set to 1, calls a Java method on the current activity; the using blocks
        // release the Java references afterwards. This variant passes a duration of 150 as a long,
        // and the two below pass nothing.
        if (Data.init.GetVibrate() == 1)
        {
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj.Call("LiteShock", 150L);
                }
            }
        }
    }

    //播放中等震动
    public void PlayMidShock()
    {
        // Same vibration check and call pattern as above, calling the activity's MidShock method.
        if (Data.init.GetVibrate() == 1)
        {
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj.Call("MidShock");
                }
            }
        }
    }

    //播放重度震动
    public void PlayLongShock()
    {
        // Same pattern again, calling the activity's LongShock method.
        if (Data.init.GetVibrate() == 1)
        {
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj.Call("LongShock");
                }
            }
        }
    }

    //实时转变模式
    public void ChangeControlMode(int num)
    {
        // Applies the mode to the tagged player at once and also saves it, so the next startup
        // restores it in LoadGame.
        GameObject.FindWithTag("Player").GetComponent<Player>().controlMode = num;
        Data.init.SetControlMode(num);
    }
    #endregion

    #region 游戏结束
    //游戏结束时发送游戏结束的消息
    public void Gameover()
    {
        // Disables the joystick; GameObject.Find("Challenge Interface") needs that panel to be
        // active at this point.
        joystickStatus = false;
        GameObject.Find("Challenge Interface").SetActive(false);

        // Both branches use the same revive limit. The MainScene branch also hides the money
        // display, and Settlement or Revive shows it again.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene"))
        {
            #region 计时器模式出现复活提示或者直接结束
            //继续复活逻辑
            if (reviveCount >= Read.challenge.Challenge[0].resurrection[0].ResurrectionNum)
            {
                Settlement();
            }
            else
            {
                transform.Find("Revive").Find("Tap").gameObject.SetActive(false);
                transform.Find("Revive").gameObject.SetActive(true);
                // Shows remaining out of total revives: with ResurrectionNum 3 and reviveCount 1
                // the hint reads "2/3".
                transform.Find("Revive").Find("Button").Find("Hint").GetComponent<Text>().text = (Read.challenge.Challenge[0].resurrection[0].ResurrectionNum - reviveCount).ToString() + "/" + Read.challenge.Challenge[0].resurrection[0].ResurrectionNum;
                transform.Find("Main").Find("Money").gameObject.SetActive(false);
                // Started by name with 10 seconds, so Settlement, PlayRevive and Revive can stop
                // it by the same name.
                StartCoroutine(nameof(Countdown), 10);

            }
            #endregion
        }
        else
        {
            //主页面游戏的复活逻辑
            if (reviveCount >= Read.challenge.Challenge[0].resurrection[0].ResurrectionNum)
            {
                Settlement();
            }
            else
            {
                transform.Find("Revive").Find("Tap").gameObject.SetActive(false);
                transform.Find("Revive").gameObject.SetActive(true);
                transform.Find("Revive").Find("Button").Find("Hint").GetComponent<Text>().text = (Read.challenge.Challenge[0].resurrection[0].ResurrectionNum - reviveCount).ToString() + "/" + Read.challenge.Challenge[0].resurrection[0].ResurrectionNum;
                StartCoroutine(nameof(Countdown), 10);
            }
        }
    }

    //复活倒计时
    private IEnumerator Countdown(int fillTime)
    {
        // Each outer pass is 20 waits of 0.05 s, about one second, and removes 0.1 of the fill.
        // Ten passes take the fill from 1 to 0 in about ten seconds of scaled time.
        while (fillTime > 0)
        {
            for (int i = 0; i < 20; i++)
            {
                transform.Find("Revive").Find("TimeFill").GetComponent<Image>().fillAmount -= 0.005f;
                yield return new WaitForSeconds(0.05f);
            }
            fillTime--;
            // Assumes a starting value of 10, which every caller passes: after three seconds
            // (fillTime 7) the Tap element appears.
            if (10 - fillTime == 3)
            {
                transform.Find("Revive").Find("Tap").gameObject.SetActive(true);
            }
        }
        // Letting the timer run out leads to the same settlement as declining the revive.
        Settlement();
    }

    //结算显示
    public void Settlement()
    {
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene"))
        {
            // Stops the revive timer and refills it, so the next revive panel starts full.
            StopCoroutine(nameof(Countdown));
            transform.Find("End Interface").Find("Triple").Find("Button").GetComponent<Button>().interactable = true;
            transform.Find("Revive").Find("TimeFill").GetComponent<Image>().fillAmount = 1;
            transform.Find("Revive").gameObject.SetActive(false);
            transform.Find("Main").Find("Money").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("End Interface").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("End Interface").Find("Fraction1").GetComponent<Text>().text = "" + score;
            // Shows the run's score next to the score stored in Data.
            GameObject.Find("Canvas").transform.Find("End Interface").Find("Fraction2").GetComponent<Text>().text = "" + Data.init.GetScore();

            SDKobj.instance.PostScore(score);
            // The Triple panel shows GameHolder.gh.maxMoney, the amount that isPlayTripleAds later
            // triples.
            transform.Find("End Interface").Find("Triple").Find("Text").GetComponent<Text>().text = (GameHolder.gh.maxMoney).ToString();
            StartCoroutine("ShareScreenshot");
        }
        else
        {
            StopCoroutine(nameof(Countdown));
            transform.Find("Revive").Find("TimeFill").GetComponent<Image>().fillAmount = 1;
            transform.Find("Revive").gameObject.SetActive(false);

            // In level scenes, failure goes to a component on the Main Camera chosen by scene
            // name: Level_2 and Level_6 share Level2, and Level_3 and Level_4 share
            // DestroyVehicle.
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_1"))
            {

                GameObject.Find("Main Camera").GetComponent<CountDown>().StopAllCoroutines();
                GameObject.Find("Main Camera").GetComponent<CountDown>().Fail();
                GameObject.Find("Main Camera").GetComponent<CountDown>().End();
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2") || SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
            {
                GameObject.Find("Main Camera").GetComponent<Level2>().Fail();
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3") || SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
            {
                GameObject.Find("Main Camera").GetComponent<DestroyVehicle>().Fail();
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_5"))
            {
                GameObject.Find("Main Camera").GetComponent<Combo>().Fail();
            }
            // Shows the fail half of the settlement panel and plays the failure clip on the Canvas
            // audio source.
            GameObject.Find("Canvas").transform.Find("Settlement").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Fail").gameObject.SetActive(true);

            GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().missionFailedClip;
            GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
        }

    }
    #endregion

    #region 结算游戏
    //三倍现金的领取
    public void Triple()
    {
        // Logs the ad request and shows the loading ring; the ad's result arrives in
        // isPlayTripleAds, which hides the ring again.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("Type", "triple");
        SDKobj.instance.LogEvent("WatchAdvert", dic);

        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(true);
        SDKobj.instance.PlayVideoAds(0, new SDKobj.VideoAdsCallback(isPlayTripleAds));
    }

    //广告领取现金
    public void LevelAD()
    {
        // Same flow as Triple, except the result goes to isPlayLevelAds.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("Type", "level");
        SDKobj.instance.LogEvent("WatchAdvert", dic);

        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(true);
        SDKobj.instance.PlayVideoAds(0, new SDKobj.VideoAdsCallback(isPlayLevelAds));
    }

    private IEnumerator ShareScreenshot()
    {
        // Waits for the end of the frame and a further 0.3 s, then loads Combo.png from
        // persistentDataPath through a file URL.
        yield return new WaitForEndOfFrame();
        string destination = Path.Combine(Application.persistentDataPath, "Combo.png");
        yield return new WaitForSeconds(0.3f);
        WWW www = new WWW("file://" + destination);
        while (!www.isDone)
            yield return null;
        // The sprite rectangle is the full screen size, so the stored image must be at least that
        // large for Sprite.Create to accept it.
        transform.Find("End Interface").Find("Share Image").GetComponent<Image>().sprite = Sprite.Create(www.texture, new Rect(0, 0, Screen.width, Screen.height), Vector2.zero);
        www.Dispose();
    }
    #endregion

    #region 广告系统
    //播放复活广告
    public void isPlayReviveAds(int code, int aattri)
    {
        // Code 2 revives the player. Code 1 shows WatchFail, and once it is closed the countdown
        // restarts from a full ten seconds. Code 3 restarts the countdown straight away if
        // WatchFail is not open. Any other code only hides the ring.
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(false);
        if (code == 2)
        {
            Revive();
            print("播放成功");
        }
        else if (code == 1)
        {
            GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(true);
            StartCoroutine(nameof(WatchFailClose));
        }
        else if (code == 3)
        {
            StartCoroutine(nameof(WatchFailClose));
        }
    }

    //播放等级增加的广告
    public void isPlayLevelAds(int code, int aattri)
    {
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(false);
        // Sets watchAD before LevelLoad and StartLevel, which both read this same LevelNote
        // button, so the flag is already true while they run; it falls back to false three seconds
        // later.
        if (code == 2)
        {
            GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().watchAD = true;
            LevelLoad();
            StartLevel();
            StartCoroutine("LevelADRecover");
            transform.Find("Level").gameObject.SetActive(false);
            transform.Find("Level").Find("LevelNote").gameObject.SetActive(false);
            transform.Find("Level").Find("BG").gameObject.SetActive(false);
            print("播放成功");
        }
        else if (code == 1)
        {
            GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(true);
        }

    }

    private IEnumerator LevelADRecover()
    {
        // Three seconds of scaled time; if Time.timeScale is 0, the wait is frozen as well.
        yield return new WaitForSeconds(3);
        GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().watchAD = false;
    }

    //根据关闭按钮发送广告失败消息
    private IEnumerator WatchFailClose()
    {
        // Checks every 0.1 s until the WatchFail panel is closed, then gives the player a refilled
        // ten-second countdown.
        while (GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.activeSelf)
        {
            yield return new WaitForSeconds(0.1f);
        }
        transform.Find("Revive").Find("TimeFill").GetComponent<Image>().fillAmount = 1;
        StartCoroutine(nameof(Countdown), 10);
    }

    //播放三倍现金广告
    public void isPlayTripleAds(int code, int aattri)
    {
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(false);
        if (code == 2)
        {
            // Adds twice maxMoney, because the run's money is already counted once. With maxMoney
            // 50, 100 is added and the label shows 150.
            Data.init.AddMoney(GameHolder.gh.maxMoney * 2);
            transform.Find("End Interface").Find("Triple").Find("Text").GetComponent<Text>().text = (GameHolder.gh.maxMoney * 3).ToString();
            // Writing the digit slots directly keeps Update's comparison equal, so no roll
            // animation plays; the disabled button allows one claim until Settlement enables it
            // again.
            InitMoneyText(Data.init.GetMoney().ToString());
            transform.Find("End Interface").Find("Triple").Find("Button").GetComponent<Button>().interactable = false;
            print("播放成功");
        }
        else if (code == 1)
        {
            GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(true);
        }

    }
    #endregion

    #region 车库游戏
    //打开车库按钮
    public void OpenGarage()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("Type", "opengarage");
        SDKobj.instance.LogEvent("Opengarage", dic);

        // The scene switch takes effect later, while Main is hidden at once; IPageChange covers
        // the change with the loading overlay.
        SceneManager.LoadScene("GarageScene");
        GameObject.Find("Main").SetActive(false);
        StartCoroutine(nameof(IPageChange));
    }

    public void FailOpenGarage()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("Type", "opengarage");
        SDKobj.instance.LogEvent("Opengarage", dic);

        // Coming from a failed level: ends the run, refreshes the level-screen money, removes the
        // health pips and resets the combo before the garage loads.
        isPlay = false;
        RefreshLevelMoney();
        ClearHealth();
        ComboReset();
        SceneManager.LoadScene("GarageScene");
        StartCoroutine(nameof(IPageChange));
    }
    #endregion

    #region 常规游戏
    //重新开始游戏
    public void Restart()
    {
        // Outside MainScene, every level HUD panel and the health pips are removed before going
        // back to the challenge scene.
        if (SceneManager.GetActiveScene() != SceneManager.GetSceneByName("MainScene"))
        {
            GameObject.Find("Canvas").transform.Find("LevelOne").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelTwo").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelThree").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelFour").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelFives").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelSix").gameObject.SetActive(false);
            ClearHealth();
        }
        // ScoreEvent sees the false flag only after its current one-second wait, so it may add one
        // more tick; StartGame and Resume set score to 0 again anyway.
        isPlay = false;
        RefreshLevelMoney();
        SceneManager.LoadScene("MainScene");
        StartCoroutine(nameof(IPageChange));
        GameObject.Find("Canvas").transform.Find("Main").Find("MainPart").gameObject.SetActive(true);
        // A fresh start gets the full number of revives again, and the two Play calls restore the
        // home-screen animations.
        reviveCount = 0;
        transform.Find("Main").Find("MainPart").GetComponent<Animator>().Play("Mainpart");
        transform.Find("Main").GetComponent<Animator>().Play("money");
        ComboReset();
    }

    //播放复活游戏
    public void PlayRevive()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("Type", "revive");
        SDKobj.instance.LogEvent("WatchAdvert", dic);

        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(true);
        // Stops the revive timer while the ad plays so it cannot reach Settlement in the meantime;
        // isPlayReviveAds then either revives or restarts the timer.
        StopCoroutine(nameof(Countdown));

        SDKobj.instance.PlayVideoAds(0, new SDKobj.VideoAdsCallback(isPlayReviveAds));
    }

    //复活游戏
    public void Revive()
    {
        // The MainScene branch also restores the money display and starts ScoreEvent again; the
        // level-scene branch does neither.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene"))
        {
            if (GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer)
            {
                GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(true);
            }
            StopCoroutine(nameof(Countdown));
            transform.Find("Revive").Find("TimeFill").GetComponent<Image>().fillAmount = 1;
            transform.Find("Main").Find("Money").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("Revive").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("Challenge Interface").gameObject.SetActive(true);
            ComboReset();
            StartCoroutine(nameof(ScoreEvent));

            // GameObject.FindWithTag finds only active objects, so the stored player reference has
            // to be reactivated before the tagged lookup on the next line can succeed.
            GetComponent<GameHolder>().player.SetActive(true);
            GameObject.FindWithTag("Player").GetComponent<Player>().Revive();
            ClearHealth();
            // Refills current health to the maximum and rebuilds one pip per point.
            GetComponent<GameHolder>().playerCHealth = GetComponent<GameHolder>().playerHealth;
            InitHealth(GetComponent<GameHolder>().playerHealth);

            // Stops the particle system on the child named jiaxue of the object named Player.
            GameObject.Find("Player").transform.Find("jiaxue").GetComponent<ParticleSystem>().Stop();

        }
        else
        {
            if (GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer)
            {
                GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(true);
            }
            StopCoroutine(nameof(Countdown));
            transform.Find("Revive").Find("TimeFill").GetComponent<Image>().fillAmount = 1;
            GameObject.Find("Canvas").transform.Find("Revive").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("Challenge Interface").gameObject.SetActive(true);
            ComboReset();

            GetComponent<GameHolder>().player.SetActive(true);
            GameObject.FindWithTag("Player").GetComponent<Player>().Revive();
            ClearHealth();
            GetComponent<GameHolder>().playerCHealth = GetComponent<GameHolder>().playerHealth;
            InitHealth(GetComponent<GameHolder>().playerHealth);

        }
        // Counts in both branches towards the ResurrectionNum limit that Gameover checks.
        reviveCount++;
    }

    //闯关模式重开本次
    public void RestartLevel()
    {
        // Closes every part of the settlement panel before the level's own HUD panel is shown
        // again.
        GameObject.Find("Canvas").transform.Find("Settlement").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Settlement").Find("Fail").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").gameObject.SetActive(false);
        switch (GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().level)
        {
            case 1:
                GameObject.Find("Canvas").transform.Find("LevelOne").gameObject.SetActive(true);
                break;
            case 2:
                GameObject.Find("Canvas").transform.Find("LevelTwo").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Condition").gameObject.SetActive(true);
                break;
            case 3:
                GameObject.Find("Canvas").transform.Find("LevelThree").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Condition2").gameObject.SetActive(true);
                break;
            case 4:
                GameObject.Find("Canvas").transform.Find("LevelFour").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").Find("Timer").gameObject.SetActive(true);
                break;
            case 5:
                GameObject.Find("Canvas").transform.Find("LevelFives").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Condition2").gameObject.SetActive(true);
                break;
            case 6:
                GameObject.Find("Canvas").transform.Find("LevelSix").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Condition").gameObject.SetActive(true);
                break;

        }
        // LevelLoad reloads the scene chosen by the LevelNote button's map number; the enemy timer
        // and IResume then do their lookups after their delays.
        restartStatus = true;
        LevelLoad();
        isPlay = true;
        StartCoroutine(EnemySpawnTimer());
        InitHealth(GetComponent<GameHolder>().playerHealth);
        StartCoroutine(IResume());
        reviveCount = 0;
        GameObject.Find("Canvas").transform.Find("Challenge Interface").gameObject.SetActive(true);
        ComboReset();
        reviveCount++;
    }

    //重开游戏,生成全新场景并刚进入时调用的方法
    public void Resume()
    {
        // Starts a new MainScene run directly, without going back through the home screen.
        if (GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer)
        {
            GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(true);
        }
        restartStatus = true;
        // The scene switch takes effect later, which is why the lookups into the new scene run in
        // delayed coroutines: IResume after 0.1 s and EnemySpawnTimer after 1 s.
        SceneManager.LoadScene("MainScene");
        score = 0;
        isPlay = true;
        StartCoroutine(nameof(ScoreEvent));
        StartCoroutine(EnemySpawnTimer());
        ClearHealth();
        InitHealth(GetComponent<GameHolder>().playerHealth);
        StartCoroutine(IResume());

        //参数初始化
        reviveCount = 0;
        // Clears the same GameHolder.gh counters that StartGame clears, and stamps a new start
        // time.
        GameHolder.gh.maxMoney = 0;
        GameHolder.gh.localTime = System.DateTime.Now;
        GameHolder.gh.destroyCount = 0;
        GameHolder.gh.speedAddCount = 0;
        ComboReset();
    }


    //过场景动画
    private IEnumerator IPageChange()
    {
        // Shows the LoadingBG overlay and starts the LoadingPage on its CopsCar child.
        transform.Find("LoadingBG").gameObject.SetActive(true);
        transform.Find("LoadingBG").transform.Find("CopsCar").GetComponent<LoadingPage>().StartLoad();
        yield return null;
    }

    //加载游戏
    private IEnumerator IResume()
    {
        // The short wait lets a just-loaded scene's player exist before the tag lookup; in
        // MainScene the challenge music is restarted as well.
        yield return new WaitForSeconds(0.1f);
        GetComponent<GameHolder>().player = GameObject.FindWithTag("Player");
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene"))
        {
            GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().challengeClip;
            GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
        }
    }

    //游戏计时器
    private IEnumerator EnemySpawnTimer()
    {
        // One second after a run starts, enemy spawning is enabled; the EnemySpawn object must be
        // active by then or Find returns null.
        yield return new WaitForSeconds(1.0f);
        GameObject.Find("EnemySpawn").GetComponent<Enemy>().isPlay = true;
        GetComponent<GameHolder>().player = GameObject.FindWithTag("Player");
    }

    //Challenge中的Score游戏
    private IEnumerator ScoreEvent()
    {
        // newScoreCount makes the record effect play once per run. The record is read once at the
        // start, and a stored record of 0 disables the effect.
        int newScoreCount = 0;
        int scoreRecord = Data.init.GetScore();
        scoreText.color = Color.white;
        while (isPlay)
        {
            yield return new WaitForSeconds(1);
            // Example: with 10 points per second and a stored record of 300, the record animation,
            // sound and red text come after 30 seconds.
            score+= Read.challenge.Challenge[0].PerSecondScore;
            if (scoreRecord != 0 && score >= scoreRecord && newScoreCount == 0)
            {
                GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Record").GetComponent<Animator>().Play("Record");
                GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().recordClip;
                GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
                scoreText.color = Color.red;
                newScoreCount++;
            }
        }
    }

    //暂停计时器游戏并存储新Score
    public void Scorepause()
    {
        // Stops the ticking by name and passes the final score to Data.UpdateScore.
        StopCoroutine(nameof(ScoreEvent));
        Data.init.UpdateScore(score);
    }
    #endregion

    #region 关卡
    //初始化等级
    public void InitLevel(int num)
    {
        //获取地图数量
        level = new GameObject[num];
        // The level array keeps every button so that UlockLevel, ChangeLockLevel and NextLevel can
        // reach them by index later.
        totalLevelNum = level.Length;
        GameObject content = GameObject.Find("Canvas").transform.Find("Level").Find("Level View").Find("Viewport").Find("Content").gameObject;
        for (int i = 0; i < num; i++)
        {
            level[i] = Instantiate(levelPrefabs[0], GameObject.Find("Canvas").transform.Find("Level").Find("Level View").Find("Viewport").Find("Content").transform);
            //获取关卡名字
            level[i].transform.Find("One").Find("Text").GetComponent<Text>().text = ReadLevel.level.Level[i].LevelName;
            // The label and the LevelButton both take the level's name from the level data.
            level[i].transform.Find("One").GetComponent<LevelButton>().levelName = ReadLevel.level.Level[i].LevelName;

            //附加奖励信息
            if (int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[i].ID)[1]) == 0)
            {
                // GetLevelInfo returns strings: element 1 parsing to 0 selects the first-clear
                // reward text, and any other number selects the regular reward.
                level[i].transform.Find("One").GetComponent<LevelButton>().rewardDes = ReadLevel.level.Level[i].FirstReward[0].Num.ToString();
            }
            else
            {
                level[i].transform.Find("One").GetComponent<LevelButton>().rewardDes = ReadLevel.level.Level[i].Reward[0].Num.ToString();
            }
            // Hands the button all nine task descriptions, in the order that TaskLang builds them.
            level[i].transform.Find("One").GetComponent<LevelButton>().taskDes = TaskLang(i);
            // levelNum is the 0-based list index, while level is the map number parsed from the
            // data's Map string and used by LevelLoad.
            level[i].transform.Find("One").GetComponent<LevelButton>().levelNum = i;
            //关卡场景信息抓取
            level[i].transform.Find("One").GetComponent<LevelButton>().level = int.Parse(ReadLevel.level.Level[i].Map);

            //判断该关卡是否需要冻结
            if (Data.init.GetLevelInfo(ReadLevel.level.Level[i].ID)[0] == "false")
            {
                // Element 0 of the level info equal to "false" locks the button and hides its
                // label.
                level[i].transform.Find("One").GetComponent<Button>().interactable = false;
                level[i].transform.Find("One").Find("Text").gameObject.SetActive(false);
            }

            // After the last button, the current level (1-based) is highlighted. If the current
            // level is past the list, the last button is highlighted instead and the method
            // returns.
            if (i == num - 1)
            {
                //当前关卡按钮照片修改，有两个if是为了循环关卡使用
                if (Data.init.GetCurrentLevel() >= level.Length)
                {
                    // Example with six levels: a current level of 3 highlights index 2, and a
                    // current level of 6 or more highlights index 5. The current level must be at
                    // least 1.
                    level[level.Length - 1].transform.Find("One").GetComponent<Button>().image.sprite = currentPrefabs[1];
                    highlightCache = Instantiate(highlightLevel, level[level.Length - 1].transform.Find("One").transform);
                    return;
                }

                level[Data.init.GetCurrentLevel() - 1].transform.Find("One").GetComponent<Button>().image.sprite = currentPrefabs[1];
                highlightCache = Instantiate(highlightLevel, level[Data.init.GetCurrentLevel() - 1].transform.Find("One").transform);
            }
        }
    }

    private string[] TaskLang(int i)
    {
        // Fixed order CH, US, KR, JP, FR, GR, RU, SP, IT, which matches ChangeLangButton's numbers
        // 1 to 9 less one.
        string[] str = new string[9];
        str[0] = ReadLevel.level.Level[i].CHTaskDes;
        str[1] = ReadLevel.level.Level[i].USTaskDes;
        str[2] = ReadLevel.level.Level[i].KRTaskDes;
        str[3] = ReadLevel.level.Level[i].JPTaskDes;
        str[4] = ReadLevel.level.Level[i].FRTaskDes;
        str[5] = ReadLevel.level.Level[i].GRTaskDes;
        str[6] = ReadLevel.level.Level[i].RUTaskDes;
        str[7] = ReadLevel.level.Level[i].SPTaskDes;
        str[8] = ReadLevel.level.Level[i].ITTaskDes;
        return str;
    }

    //进行下一关卡
    public void NextLevel()
    {
        int levelInt;


        //进入下一关的关卡场景更换
        if (level[GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum + 1].transform.Find("Two") != null)
        {
            // Reads the map number of the next entry in the list (levelNum + 1); the next entry
            // must exist in the level array.
            levelInt = level[GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum + 1].transform.Find("One").GetComponent<LevelButton>().level;
        }
        else
        {
            levelInt = level[GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum + 1].transform.Find("One").GetComponent<LevelButton>().level;
        }
        // Writes that map number and the advanced index back onto the LevelNote button, which
        // StartLevel and LevelLoad both read.
        GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().level = levelInt;
        GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum++;

        //过场景关闭结算界面
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Fail").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Settlement").gameObject.SetActive(false);
        //回复combo数值参数
        ComboReset();
        //移除血量道具贴片
        ClearHealth();
        // isPlay must be false first, because every StartLevel case acts only when no run is
        // active.
        isPlay = false;
        // StartLevel runs before LevelLoad; its enemy timer and IResume do their lookups after
        // delays, once the new level scene has loaded.
        StartLevel();

        //载入关卡
        LevelLoad();
        reviveCount = 0;

    }

    //回复combo为初始值
    public void ComboReset()
    {
        // Zeroes the shared combo count and hides the combo display.
        ComboEffects.combo.comboNum = 0;
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
    }

    //玩家解锁新关卡
    public void UlockLevel()
    {
        // Returns without changes when the current level is at or past the end of the list.
        // Otherwise it assumes the current level is at least 2, since it updates both index
        // current-1 and index current-2.
        if (Data.init.GetCurrentLevel() >= level.Length)
            return;
        if (highlightCache != null)
        {
            Destroy(highlightCache);
        }

        //判断上一张图片是否带自定义解锁控件
        if (level[Data.init.GetCurrentLevel() - 1].transform.Find("One") != null)
        {
            //UI图片更换
            level[Data.init.GetCurrentLevel() - 1].transform.Find("One").GetComponent<Button>().image.sprite = currentPrefabs[1];
            // Example with a current level of 4: index 3 gets the current sprite, becomes
            // clickable and shows its label, while index 2 goes back to the normal sprite.
            level[Data.init.GetCurrentLevel() - 1].transform.Find("One").GetComponent<Button>().interactable = true;
            level[Data.init.GetCurrentLevel() - 2].transform.Find("One").GetComponent<Button>().image.sprite = currentPrefabs[0];

            //随着关卡解锁重复调用并改变该关卡的奖励文本为解锁后的添加方式
            level[Data.init.GetCurrentLevel() - 2].transform.Find("One").GetComponent<LevelButton>().rewardDes = ReadLevel.level.Level[Data.init.GetCurrentLevel() - 2].Reward[0].Num.ToString();
            level[Data.init.GetCurrentLevel() - 1].transform.Find("One").Find("Text").gameObject.SetActive(true);
            highlightCache = Instantiate(highlightLevel, level[Data.init.GetCurrentLevel() - 1].transform.Find("One").transform);
        }
        else
        {
            //UI图片更换
            level[Data.init.GetCurrentLevel() - 1].transform.Find("One").GetComponent<Button>().image.sprite = currentPrefabs[1];
            level[Data.init.GetCurrentLevel() - 1].transform.Find("One").GetComponent<Button>().interactable = true;
            level[Data.init.GetCurrentLevel() - 2].transform.Find("One").GetComponent<Button>().image.sprite = currentPrefabs[0];

            //随着关卡解锁重复调用并改变该关卡的奖励文本为解锁后的添加方式
            level[Data.init.GetCurrentLevel() - 2].transform.Find("One").GetComponent<LevelButton>().rewardDes = ReadLevel.level.Level[Data.init.GetCurrentLevel() - 2].Reward[0].Num.ToString();
            level[Data.init.GetCurrentLevel() - 1].transform.Find("One").Find("Text").gameObject.SetActive(true);
            highlightCache = Instantiate(highlightLevel, level[Data.init.GetCurrentLevel() - 1].transform.Find("One").transform);
        }
    }

    //直接改变解锁的关卡
    public void ChangeLockLevel(int a)
    {
        if (highlightCache != null)
        {
            Destroy(highlightCache);
        }
        if (level[a].transform.Find("One") != null)
        {
            // Moves the highlight onto the button at 0-based index a, after the old highlight is
            // destroyed.
            highlightCache = Instantiate(highlightLevel, level[a].transform.Find("One").transform);

        }
        else
        {
            highlightCache = Instantiate(highlightLevel, level[a].transform.Find("One").transform);
        }
    }

    public void LevelProgress()
    {
        StartCoroutine(ILevelProgress());
    }

    //进度条完成
    private IEnumerator ILevelProgress()
    {
        yield return new WaitForSeconds(0.25f);
        // Sets the scrollbar to 1, the end of its 0 to 1 range, a quarter second after
        // LevelProgress is called.
        GameObject.Find("Canvas").transform.Find("Level").Find("Slide").Find("Scrollbar Vertical").GetComponent<Scrollbar>().value = 1;
    }
    #endregion

    #region 血量游戏
    //初始化血量
    public void InitHealth(int num)
    {
        //清除缓存的血量贴片
        if (healthCache != null)
        {
            // Destroys the previous pips before new ones are built, so repeated calls do not stack
            // pips.
            for (int i = 0; i < healthCache.Length; i++)
            {
                Destroy(healthCache[i]);
            }
        }
        // healthCount indexes the last pip, which ModifyHealth removes first; num 0 gives an empty
        // array and -1.
        healthCount = num - 1;
        health = new GameObject[num];
        // Kept so the next InitHealth destroys these pips, even without ClearHealth first.
        healthCache = health;
        for (int i = 0; i < num; i++)
        {
            // Pips go into Health-1 to Health-5 in groups of five, each group with its own prefab.
            // For num 7, five go to Health-1 and two to Health-2. Entries from index 25 on stay
            // null.
            if (i < 5)
            {
                health[i] = Instantiate(healthPrefabs[0], GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("HealthPart").Find("Health-1").transform);
            }
            else if (i < 10)
            {
                health[i] = Instantiate(healthPrefabs[1], GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("HealthPart").Find("Health-2").transform);
            }
            else if (i < 15)
            {
                health[i] = Instantiate(healthPrefabs[2], GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("HealthPart").Find("Health-3").transform);
            }
            else if (i < 20)
            {
                health[i] = Instantiate(healthPrefabs[3], GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("HealthPart").Find("Health-4").transform);
            }
            else if (i < 25)
            {
                health[i] = Instantiate(healthPrefabs[4], GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("HealthPart").Find("Health-5").transform);
            }

        }
    }

    //外部道具删除血量
    public void ModifyHealth()
    {
        // Removes pips from the end: with healthCount 6, calls remove index 6, then 5, and so on.
        // A call when healthCount is -1 indexes outside the array.
        Destroy(health[healthCount]);
        healthCount--;
    }

    //清除血量贴片
    public void ClearHealth()
    {
        // Destroys every pip in the current array; the array and healthCount are not reset, which
        // InitHealth does on its next call.
        for (int i = 0; i < health.Length; i++)
        {
            Destroy(health[i]);
        }
    }
    #endregion

    #region 新电影场景
    //关卡开始UI加载
    public void LevelLoad()
    {
        // Maps 1 to 6 choose Level_1 to Level_6 and their HUD panels, named as the scene hierarchy
        // has them; any other number loads nothing.
        switch (GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().level)
        {
            case 1:
                SceneManager.LoadScene("Level_1");
                GameObject.Find("Canvas").transform.Find("LevelOne").gameObject.SetActive(true);
                break;
            case 2:
                SceneManager.LoadScene("Level_2");
                GameObject.Find("Canvas").transform.Find("LevelTwo").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Condition").gameObject.SetActive(true);
                break;
            case 3:
                SceneManager.LoadScene("Level_3");
                GameObject.Find("Canvas").transform.Find("LevelThree").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Condition2").gameObject.SetActive(true);
                break;
            case 4:
                SceneManager.LoadScene("Level_4");
                GameObject.Find("Canvas").transform.Find("LevelFour").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").Find("Timer").gameObject.SetActive(true);
                break;
            case 5:
                SceneManager.LoadScene("Level_5");
                GameObject.Find("Canvas").transform.Find("LevelFives").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Condition2").gameObject.SetActive(true);
                break;
            case 6:
                SceneManager.LoadScene("Level_6");
                GameObject.Find("Canvas").transform.Find("LevelSix").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Condition").gameObject.SetActive(true);
                break;
        }
    }
    #endregion

    #region 设置对象
    //语言更换按钮
    public void ChangeLangButton(string lang)
    {
        // Unknown codes keep the default of 2, the same as US. For example, "JP" selects the
        // button One4.
        int num = 2;
        switch (lang)
        {
            case "CH":
                num = 1;
                break;
            case "US":
                num = 2;
                break;
            case "KR":
                num = 3;
                break;
            case "JP":
                num = 4;
                break;
            case "FR":
                num = 5;
                break;
            case "GR":
                num = 6;
                break;
            case "RU":
                num = 7;
                break;
            case "SP":
                num = 8;
                break;
            case "IT":
                num = 9;
                break;
        }

        // The chosen language's button is disabled to mark it and stored in
        // Localization.lastLangButton.
        transform.Find("Setting").Find("Background").Find("One" + num).GetComponent<Button>().interactable = false;
        Localization.lastLangButton = transform.Find("Setting").Find("Background").Find("One" + num).GetComponent<Button>();
    }

    //音效更换按钮
    public void ChangeSound(int mode)
    {
        // Only saves the setting; Update reads it back and sets the volume on the next frame.
        Data.init.SetSound(mode);
    }

    //音乐设置按钮
    public void ChangeMusic(int mode)
    {
        // Only saves the setting; Update turns the Main Camera's volume to 1 or 0 from it each
        // frame.
        Data.init.SetMusic(mode);
    }

    //震动设置按钮
    public void ChangeVibrate(int mode)
    {
        // Only saves the setting; each shock method checks it before vibrating.
        Data.init.SetVibrate(mode);
    }

    //结算界面车辆死亡
    public void CarDie()
    {
        // Stops the spawner through Enemy.generic_point, then hides the children of the Car-tagged
        // object only when it has five or fewer; with more, none are hidden.
        Enemy.generic_point.isPlay = false;
        int childCount = GameObject.FindWithTag("Car").transform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            if (childCount <= 5)
            {
                GameObject.FindWithTag("Car").transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region 游戏启动
    //启动闯关模式
    public void StartLevelGame()
    {
        ui.joystickStatus = true;
        IsGamePaused = false;
        // Undoes StopLevelGame: a time scale of 1 lets WaitForSeconds coroutines such as
        // ScoreEvent and Countdown continue.
        Time.timeScale = 1;
        reviveCount = 0;

        GameObject allChildren = GameObject.FindWithTag("Car").gameObject;
        // Music is switched back on only when it is still off and the pause itself turned it off.
        if (Data.init.GetMusic() == 0 && music == true)
        {
            ChangeMusic(1);
            music = false;
        }
        // Car sounds are replayed only if the pause stopped them and sound is still enabled.
        if (Data.init.GetSound() == 1 && musics == true)
        {
            for (int i = 0; i < allChildren.transform.childCount; i++)
            {
                allChildren.transform.GetChild(i).GetComponent<AudioSource>().Play();
            }
            musics = false;
        }
        // The combo display comes back only if a combo is in progress.
        if (GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.activeSelf == false && ComboEffects.combo.comboNum > 0)
        {
            GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(true);
        }
    }

    //停止闯关模式
    public void StopLevelGame()
    {
        ui.joystickStatus = false;
        GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
        IsGamePaused = true;
        // A time scale of 0 also freezes every WaitForSeconds coroutine until StartLevelGame sets
        // it back to 1.
        Time.timeScale = 0;

        GameObject allChildren = GameObject.FindWithTag("Car").gameObject;
        // Music is turned off through the saved setting, which Update then applies to the camera;
        // the music flag remembers to turn it back on.
        if (Data.init.GetMusic() == 1)
        {
            ChangeMusic(0);
            music = true;
        }
        if (Data.init.GetSound() == 1)
        {
            for (int i = 0; i < allChildren.transform.childCount; i++)
            {
                allChildren.transform.GetChild(i).GetComponent<AudioSource>().Stop();
            }
            musics = true;
        }
        if (GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.activeSelf == true)
        {
            GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
        }
    }

    //关闭游戏
    public void CloseGame()
    {
        // Application.Quit ends the player; in the editor the call is ignored.
        Application.Quit();
    }

    //刷新车库金额
    public void RefreshLevelMoney()
    {
        // Writes the whole amount into the single money label on the level screen, not into the
        // rolling digit slots.
        transform.Find("Level").Find("Money").Find("MoneyText").GetComponent<Text>().text = Data.init.GetMoney().ToString();
    }
    #endregion


    #region SDK

    public void OpenRank()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("Type", "openrank");
        // Logs the event before asking SDKobj to show the leaderboard.
        SDKobj.instance.LogEvent("Openrank", dic);
        SDKobj.instance.ShowLeaderboard();
    }

    IEnumerator ScreenShot()
    {
        // Waiting for the end of the frame lets ReadPixels capture the fully rendered screen.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        // RGB24 keeps no alpha channel, and ReadPixels copies the whole screen into the texture
        // before Apply.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        string destination = Path.Combine(Application.persistentDataPath, "New.png");
        // Encodes the texture as PNG and writes it to New.png in persistentDataPath, replacing any
        // file already there.
        File.WriteAllBytes(destination, tex.EncodeToPNG());
    }

    #endregion
}
