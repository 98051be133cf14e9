/*
 * Runs a combo-count level objective: hits reported through SetCombo build a chain, and each time
 * the chain reaches a set size it is turned into one completed combo. Start reads the per-combo
 * size and the required combo total from ReadLevel and sets up the LevelFives panel. FixedUpdate
 * then calls Refresh each physics step. Refresh converts chains, plays the numbered pop-up and
 * calls Successmount, which opens the end-of-level state once the total is met. Success and Fail
 * build the settlement screen, and Success also pays rewards and writes level progress through
 * Data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Combo : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the active instance as Combo.combo; a second
    /// instance would overwrite it.
    /// </summary>
    public static Combo combo;
    /// <summary>
    /// Mirrors the current chain length held in number. FixedUpdate sets it back to 0 whenever
    /// comboNum is 0.
    /// </summary>
    public static int Double_Hit = 1;
    /// <summary>
    /// Time of the last SetCombo call (or of Start); the next hit must come within 5 seconds of it
    /// to extend the chain.
    /// </summary>
    private DateTime lastTime;
    private DateTime nowTime;
    private Text combonumText;
    private Text comboTotalText;
    /// <summary>
    /// True from Start until Successmount fires. While true, FixedUpdate keeps calling Refresh.
    /// </summary>
    private bool levelStatus;
    /// <summary>
    /// Hits in the current chain that have not yet been turned into a completed combo. Refresh
    /// takes comboNum_ off it each time one is counted.
    /// </summary>
    private int comboNum;
    /// <summary>
    /// Combos completed since the pop-up last timed out; its digits are drawn from tishi. Num
    /// resets it to 0.
    /// </summary>
    private int num;
    public int a;
    /// <summary>
    /// Read-only view of a, the reward granted by the last Success call.
    /// </summary>
    public int ComboMoney { get { return a; } }
    /// <summary>
    /// Completed combos so far, compared against totalComboNum_.
    /// </summary>
    private int totalComboNum;
    /// <summary>
    /// Digit sprites indexed by value, so the pop-up can show num as one or two images.
    /// </summary>
    public Sprite[] tishi;
    public int level;
    /// <summary>
    /// Chain length needed for one combo, taken from the level's first task.
    /// </summary>
    public int comboNum_;
    /// <summary>
    /// Number of combos needed to clear the level. It is lowered by Income[0] when the ad path is
    /// taken.
    /// </summary>
    public int totalComboNum_;
    /// <summary>
    /// Chain length that, unlike comboNum, is not reduced when a combo is counted. It is only
    /// cleared when comboNum reaches 0.
    /// </summary>
    private int number;
    public GameObject Level_3;
    private Text hintText;
    void Awake()
    {
        // Awake runs before any Start, so the static reference exists before other scripts' Start
        // methods use it.
        combo = this;
    }
    // Use this for initialization
    void Start()
    {
        // The Bags object is shown only while ButtonAd reports isTimer; Success and Fail hide it
        // again.
        if (GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer)
        {
            GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(true);
        }
        // Moves the Destroy5 pop-up to x = 126 in local space while keeping its y and z.
        Vector3 vec = GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Destroy5").GetComponent<RectTransform>().transform.localPosition;
        vec.x = 126f;
        GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Destroy5").GetComponent<RectTransform>().transform.localPosition = vec;
        // Hidden by default; only the watchAD branch below shows it again, for two seconds.
        GameObject.Find("Canvas").transform.Find("LevelFives").Find("TimeFives").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelFives").Find("Condition2").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("TextFives").gameObject.SetActive(false);
        levelStatus = true;
        // The level index picked on the level button; it indexes ReadLevel.level.Level here and
        // throughout Success.
        level = GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum;
        // The two branches differ in the target and the ad banner. The watchAD branch lowers the
        // target and shows the AdDes text.
        if (GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().watchAD)
        {
            comboNum_ = ReadLevel.level.Level[level].Task[0].ComboNum;
            // Lowers the target by the first Income value, e.g. ConditionNum 10 with Income[0] 3
            // gives a target of 7.
            totalComboNum_ = ReadLevel.level.Level[level].Task[0].ConditionNum - ReadLevel.level.Level[level].Income[0];
            combonumText = GameObject.Find("Canvas").transform.Find("LevelFives").Find("Condition2").GetComponent<Text>();
            comboTotalText = GameObject.Find("Canvas").transform.Find("LevelFives").Find("Condition2").Find("Timer").GetComponent<Text>();
            GameObject.Find("Canvas").transform.Find("LevelFives").Find("TimeFives").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("LevelFives").Find("TimeFives").Find("Text").GetComponent<Text>().text = ReadLevel.level.Level[level].AdDes;
            // Hides the TimeFives banner after two seconds.
            StartCoroutine("Close", GameObject.Find("Canvas").transform.Find("LevelFives").Find("TimeFives").gameObject);
            // Starts the 5-second hit window from level start, so the first hit counts only if it
            // lands within 5 seconds.
            lastTime = DateTime.Now;
            comboTotalText.text = 0 + " / " + totalComboNum_.ToString();
            combonumText.text = "Combo x" + comboNum_ + ":";//Display the total number of Combo
        }
        else
        {
            comboNum_ = ReadLevel.level.Level[level].Task[0].ComboNum;
            // Without the ad, the full ConditionNum is required.
            totalComboNum_ = ReadLevel.level.Level[level].Task[0].ConditionNum;
            combonumText = GameObject.Find("Canvas").transform.Find("LevelFives").Find("Condition2").GetComponent<Text>();
            comboTotalText = GameObject.Find("Canvas").transform.Find("LevelFives").Find("Condition2").Find("Timer").GetComponent<Text>();
            lastTime = DateTime.Now;
            comboTotalText.text = 0 + " / " + totalComboNum_.ToString();
            combonumText.text = "Combo x" + comboNum_ + ":";//Display the total number of Combo
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Waits two seconds, then deactivates the given object.
    /// </summary>
    IEnumerator Close(GameObject obj)
    {
        yield return new WaitForSeconds(2f);
        obj.SetActive(false);
    }
    private void FixedUpdate()
    {
        // Stops once the level is won, because Successmount clears levelStatus. It also stops once
        // the count passes the target.
        if (totalComboNum <= totalComboNum_ && levelStatus)
        {
            Refresh();
            comboTotalText.text = (totalComboNum).ToString() + " / " + totalComboNum_.ToString();
        }
        // When Refresh has just used up the whole chain, or SetCombo broke it, number and
        // Double_Hit drop to 0 as well.
        if (comboNum == 0)
        {
            number = 0;
            Double_Hit = 0;
        }
    }
    /// <summary>
    /// Turns at most one full chain per call into a completed combo. Larger leftovers are handled
    /// on later FixedUpdate steps.
    /// </summary>
    private void Refresh()
    {
        nowTime = DateTime.Now;
        if (comboNum >= comboNum_ && levelStatus)
        {
            totalComboNum++;
            num++;
            if (num > 0)
            {
                GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Destroy5").GetComponent<Animator>().SetBool("isPlay5", true);
                GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Destroy5").Find("Text").GetComponent<Text>().text = ReturnLang(43);
                // One digit below 10, e.g. num 7 shows tishi[7] and hides the second image.
                if (num < 10)
                {
                    GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Destroy5").Find("Image (2)").gameObject.SetActive(false);
                    GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Destroy5").Find("Image (1)").GetComponent<Image>().sprite = tishi[num];
                }
                else if (num >= 10)
                {
                    GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Destroy5").Find("Image (2)").gameObject.SetActive(true);
                    // Two digits from 10 up, e.g. num 12 shows tishi[1] then tishi[2].
                    GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Destroy5").Find("Image (1)").GetComponent<Image>().sprite = tishi[(num / 10)];
                    GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Destroy5").Find("Image (2)").GetComponent<Image>().sprite = tishi[(num % 10)];
                }
                // The previous combo's Num is stopped, so only the run started below waits its 3
                // seconds, then stops the animation and sets num back to 0.
                StopCoroutine("Num");
            }
            StartCoroutine("Num");
            comboTotalText.text = (totalComboNum).ToString() + " / " + totalComboNum_.ToString();
            // Extra hits carry over: with comboNum_ 5 and comboNum 6, one combo is counted and
            // comboNum becomes 1.
            comboNum = comboNum - comboNum_;
        }
        // Checked on every Refresh, whether or not a combo was just counted.
        Successmount();
    }
    /// <summary>
    /// Runs three seconds after the latest counted combo. It then ends the pop-up animation and
    /// resets num, so the next combo shows 1 again.
    /// </summary>
    IEnumerator Num()
    {
        yield return new WaitForSeconds(3f);
        GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Destroy5").GetComponent<Animator>().SetBool("isPlay5", false);
        num = 0;
    }
    /// <summary>
    /// Fires once: it needs the target met, player health above 0 and levelStatus still true, and
    /// then it clears levelStatus. It does not pay rewards; that is left to Success.
    /// </summary>
    public void Successmount()
    {
        if (totalComboNum >= totalComboNum_ && GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth > 0 && levelStatus)
        {
            GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("Condition2").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelFives").Find("A").gameObject.SetActive(true);
            GameObject.Find("Main Camera").transform.Find("SafePoint").gameObject.SetActive(true);
            SafePoint.safe.Safe();
            // Cleared here so FixedUpdate stops calling Refresh and this block cannot run a second
            // time.
            levelStatus = false;
            GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("TextFives").gameObject.SetActive(true);
            hintText = (GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("TextFives")).GetComponent<Text>();
            hintText.text = ReturnLang(31);
            GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("AEnd5").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Closes the level as a win. It reports to the SDK, swaps the play UI for the Victory panel,
    /// pays the reward, updates saved level info and ends the run.
    /// </summary>
    public void Success()
    {
        SDKobj.instance.FinishLevel(GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum.ToString());
        GameObject.Find("Player").transform.Find("Warning").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(false);
        GameObject.Find("Player").transform.Find("Warning").transform.Find("Circle").gameObject.SetActive(false);
        GameObject.Find("Player").transform.Find("Warning").transform.Find("BigCircle").gameObject.GetComponent<Image>().fillAmount = 0;
        GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("AEnd5").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelFives").Find("A").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().missionCompleteClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
        GameObject.Find("Canvas").transform.Find("Settlement").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").transform.Find("Image (1)").Find("Button").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Fail").gameObject.SetActive(false);
        // Field 1 of the saved level info is treated as a clear count: 0 means a first clear,
        // which pays FirstReward and advances progress.
        if (int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level].ID)[1]) == 0)
        {
            if (GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer)
            {
                // While ButtonAd's timer is on the reward is doubled, e.g. a FirstReward of 50
                // pays 100.
                a = ReadLevel.level.Level[level].FirstReward[0].Num * 2;
            }
            else
            {
                a = ReadLevel.level.Level[level].FirstReward[0].Num;
            }
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + a;
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + a;
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").transform.Find("Image (1)").Find("Button").Find("Text").GetComponent<Text>().text = ReturnLang(33);
            Data.init.AddMoney(a);
            // Passes level + 2 and then refreshes the unlocked levels through UIManager; this
            // happens only on a first clear.
            Data.init.SetCurrentLevel(level + 2);
            UIManager.ui.UlockLevel();
        }
        else
        {
            if (GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer)
            {
                a = ReadLevel.level.Level[level].Reward[0].Num * 2;
            }
            else
            {
                a = ReadLevel.level.Level[level].Reward[0].Num;
            }
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + a;
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + a;
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").transform.Find("Image (1)").Find("Button").Find("Text").GetComponent<Text>().text = ReturnLang(34);
            Data.init.AddMoney(a);
        }      
        // Adds one to this level's stored count, so the next win takes the Reward branch.
        Data.init.UpdateLevelInfo(ReadLevel.level.Level[level].ID, int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level].ID)[1]) + 1);
        // Writes the next level's count back, which also unlocks it; on the last level, where
        // totalLevelNum equals level + 1, there is no next one.
        if (level + 1 < ReadLevel.level.Level.Count) Data.init.UpdateLevelInfo(ReadLevel.level.Level[level + 1].ID, int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level + 1].ID)[1]));
        UIManager.ui.joystickStatus = (false);
        GameObject.Find("Canvas").GetComponent<GameHolder>().playerDeath = transform;
        GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);//close joystick
        GameObject.Find("Canvas").transform.Find("LevelFives").gameObject.SetActive(false);
        // On the last level neither the replay nor the next-level button is offered.
        if(UIManager.ui.totalLevelNum == level + 1)
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Next Pass").gameObject.SetActive(false);
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Next Pass").gameObject.SetActive(true); 
        }
        // Stops Num and Close so a pending Num cannot touch the pop-up or num after the level has
        // ended.
        StopAllCoroutines();
        GameObject.Find("Canvas").transform.Find("Challenge Interface").gameObject.SetActive(false);
        UIManager.ui.ClearHealth();
        UIManager.ui.CarDie();//car death
        GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("TextFives").gameObject.SetActive(false);
    }
    /// <summary>
    /// Closes the level as a loss. It reports to the SDK, plays the failure clip, deactivates the
    /// player and shows the Fail panel, and it pays nothing and writes no level info.
    /// </summary>
    public void Fail()
    {
        SDKobj.instance.FailLevel(GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum.ToString());
        GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("AEnd5").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth").gameObject.SetActive(false);
        GameObject.Find("Main Camera").transform.Find("SafePoint").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelFives").Find("A").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().missionFailedClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
        GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
        UIManager.ui.joystickStatus = (false);
        GameObject.Find("Canvas").GetComponent<GameHolder>().playerDeath = transform;
        // The player object is deactivated here; Success leaves it active.
        GameHolder.gh.player.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Settlement").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Settlement").Find("Fail").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelFives").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").gameObject.SetActive(false);
        // After a defeat the next-level button is always hidden. The replay button is hidden on
        // the last level and shown otherwise.
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Next Pass").gameObject.SetActive(false);
        if(UIManager.ui.totalLevelNum == level + 1)
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(false);
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(true);
        }
        UIManager.ui.ClearHealth();
        UIManager.ui.CarDie();//car death
        GameObject.Find("Canvas").transform.Find("LevelFives").transform.Find("TextFives").gameObject.SetActive(false);
    }
    /// <summary>
    /// Looks up entry id in the localization table in the saved language. A language code other
    /// than the nine listed returns null, and id must be a valid index into Language.
    /// </summary>
    public string ReturnLang(int id)
    {
        string language = null;
        switch (Data.init.GetLanguage())
        {
            case "CH": language = Localization.init.Language[id].CH; break;
            case "US": language = Localization.init.Language[id].US; break;
            case "KR": language = Localization.init.Language[id].KR; break;
            case "JP": language = Localization.init.Language[id].JP; break;
            case "FR": language = Localization.init.Language[id].FR; break;
            case "GR": language = Localization.init.Language[id].GR; break;
            case "RU": language = Localization.init.Language[id].RU; break;
            case "SP": language = Localization.init.Language[id].SP; break;
            case "IT": language = Localization.init.Language[id].IT; break;
        }
        return language;
    }
    /// <summary>
    /// Called once per hit. A hit within 5 seconds of the previous one extends the chain; a later
    /// hit breaks it.
    /// </summary>
    public void SetCombo()
    {
        nowTime = DateTime.Now;
        // E.g. hits at 0 s, 3 s and 7 s: the 3 s hit extends the chain, and the 7 s hit is 4 s
        // after it, so it extends the chain too.
        if ((nowTime - lastTime).TotalSeconds <= 5)
        {
            comboNum++;
            number++;
            Double_Hit = number;
            lastTime = DateTime.Now;
        }
        else
        {
           // After a gap longer than 5 seconds the chain goes back to 0 rather than 1. The timer
           // still restarts, so the next quick hit begins a new chain.
           comboNum = 0;
           lastTime = DateTime.Now;
        }
    }
}
