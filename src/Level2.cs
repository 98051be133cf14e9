/*
 * Runs a count-based challenge for the Level_2 and Level_6 scenes. Start picks the scene's UI
 * panel and reads the goal from the level table, and in Level_6 only it also starts a countdown
 * coroutine. Update watches the public person count. Once the count reaches conditionNum while the
 * car still has health, Update switches the panel to its next stage, restores the car's speed and
 * settles the control mode, and levelStatus makes this happen once. Success and Fail each close
 * the level's panels, stop the countdown and open the Settlement screen; Success also pays and
 * records the reward. The static level2 field lets other code reach the live instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Level2 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance, and reading it before any
    /// Awake has run gives null.
    /// </summary>
    public static Level2 level2;
    /// <summary>
    /// Progress count that Update compares with conditionNum; nothing in this class changes it, so
    /// its value comes from outside.
    /// </summary>
    public int person;
    public GameObject player;
    public Text level2text;
    public int persons;
    public int advlimit;
    /// <summary>
    /// Goal taken from the first task's ConditionNum in Start; it stays 0 in any scene other than
    /// Level_2 or Level_6.
    /// </summary>
    public int conditionNum;
    /// <summary>
    /// Index into ReadLevel.level.Level, read from the LevelButton in Start; level + 1 is the next
    /// entry, and the last level is the one where totalLevelNum equals level + 1.
    /// </summary>
    public int level;
    /// <summary>
    /// The reward that Success paid, which SuccessPlay multiplies for the victory ad.
    /// </summary>
    public int level2Money;

    private Text countDownText;
    /// <summary>
    /// Countdown length in seconds, read from the second task in Level_6 only.
    /// </summary>
    public int timer;
    private int seconds;
    private int min;
    /// <summary>
    /// Guards Update so its stage switch runs once; Success also sets it so Update cannot run that
    /// switch after a win.
    /// </summary>
    private bool levelStatus;
    /// <summary>
    /// Seconds added to the countdown on its next tick, then reset to 0; a negative value takes
    /// time away. For example, at 1:10 with timeR -15 the tick gives 10 - 1 - 15 = -6, which
    /// borrows a minute and shows 0:54.
    /// </summary>
    public int timeR;

    public GameObject level_3;

    public GameObject A;
    public GameObject B;

    void Awake()
    {
        level2 = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        levelStatus = false;
        // Scenes are compared with the struct that GetSceneByName returns, so only a loaded scene
        // with exactly this name matches; in any other scene only the player lookup below runs.
        if(SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2"))
        {
            // The chosen level index is kept on the LevelButton under Canvas/Level/LevelNote, and
            // every later table lookup here and in Success uses it.
            level = GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum;
            level2text = GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Condition").Find("Timer").GetComponent<Text>();
            // The label starts at 0 of the goal; for example, a ConditionNum of 5 shows "0 / 5".
            level2text.text = 0 + " / " + ReadLevel.level.Level[level].Task[0].ConditionNum.ToString();
            conditionNum = ReadLevel.level.Level[level].Task[0].ConditionNum;
            // The {A} placeholder in text entry 16 is replaced with 0 for both the load and the
            // unload caption.
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", "0");
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").transform.Find("Uninstall").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", "0");
            // Only the load button starts usable; the unload button stays disabled until Success
            // or Fail enables both again.
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable = true;
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").transform.Find("Uninstall").GetComponent<Button>().interactable = false;
        } else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
        {
            // Level_6 shows the countdown in its Timer text and puts the progress in the Condition
            // Text instead.
            countDownText = GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Condition").Find("Timer").GetComponent<Text>();
            level = GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum;
            level2text = GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Condition").Find("Text").GetComponent<Text>();
            level2text.text = 0 + " / " + ReadLevel.level.Level[level].Task[0].ConditionNum.ToString();
            conditionNum = ReadLevel.level.Level[level].Task[0].ConditionNum;
            // The second task's ConditionNum is the countdown length in seconds that Timer
            // receives.
            timer = ReadLevel.level.Level[level].Task[1].ConditionNum;
            StartCoroutine(Timer(timer));
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", "0");
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").transform.Find("Uninstall").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", "0");
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable = true;
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").transform.Find("Uninstall").GetComponent<Button>().interactable = false;
        }
        // Found by tag after the scene branches, so Update can later set this object's speed.
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once per level, when three things hold: the count has reached the goal, the car
        // health on GameHolder is above zero, and levelStatus is still false.
        if (person >= conditionNum && GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth>0 && levelStatus == false)
        {
            // Hides both main panels and the condition label, shows the secondary stage, hides A
            // and B, then activates the SafePoint under the camera before calling Safe on
            // SafePoint's static instance.
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2"))
            {
                GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").gameObject.SetActive(false);

                GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Secondary").transform.Find("A").gameObject.SetActive(true);

                GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Condition").gameObject.SetActive(false);
                A.SetActive(false);
                B.SetActive(false);
                GameObject.Find("Main Camera").transform.Find("SafePoint").gameObject.SetActive(true);
                SafePoint.safe.Safe();
            } else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
            {
                GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").gameObject.SetActive(false);

                GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Secondary").transform.Find("A").gameObject.SetActive(true);

                GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Condition").gameObject.SetActive(false);
                A.SetActive(false);
                B.SetActive(false);
                GameObject.Find("Main Camera").transform.Find("SafePoint").gameObject.SetActive(true);
                SafePoint.safe.Safe();
            }

            // Restores the player's speed from the vehicle table entry whose ID matches the saved
            // car, and an upgraded car adds element 2 of its upgrade info. For example,
            // MovingSpeed 12 with an upgrade value of 3 gives 15. If no entry matches, the speed
            // is left as it was.
            int id = Data.init.GetPlayerCar();
            for (int i = 0; i < GetVehicle.GetVehicle_table.Vehicle.Count; i++)
            {
                if (GetVehicle.GetVehicle_table.Vehicle[i].ID == id)
                {
                    if (Data.init.GetIsUpgrade(id))
                    {
                        player.GetComponent<Player>().playeSpeed = GetVehicle.GetVehicle_table.Vehicle[i].MovingSpeed + Data.init.GetUpgradeInfo(id)[2];
                    }
                    else
                    {
                        player.GetComponent<Player>().playeSpeed = GetVehicle.GetVehicle_table.Vehicle[i].MovingSpeed;
                    }
                }
            }

            // Mode 0 is kept only when the player is in mode 0 and joystickStatus is false; every
            // other combination saves and sets mode 1. Either way, joystickStatus ends up true.
            if (GameObject.FindWithTag("Player").GetComponent<Player>().controlMode == 0 && UIManager.ui.joystickStatus == false)
            {
                Data.init.SetControlMode(0);
                // This line looks the player up by name while the check above uses the tag, so
                // both lookups must resolve to the same object for the saved mode and the live
                // mode to agree.
                GameObject.Find("Player").GetComponent<Player>().controlMode = 0;
                UIManager.ui.joystickStatus = true;
            }
            else
            {
                Data.init.SetControlMode(1);
                GameObject.Find("Player").GetComponent<Player>().controlMode = 1;
                UIManager.ui.joystickStatus = true;
            }

            // Set last so the block above cannot run a second time.
            levelStatus = true;
        }
    }

    /// <summary>
    /// Win path: undoes the stage switch from Update, shows Victory on the Settlement screen, pays
    /// the reward and records the clear, then hides the player and the joystick. The lines that
    /// name both LevelTwo and LevelSix run in either scene, so both panels must exist under Canvas.
    /// </summary>
    public void Success()
    {
        // These children are reached through transform.Find, which also finds inactive objects, so
        // they can be hidden whether or not Challenge Interface is active.
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().missionCompleteClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
        A.SetActive(true);
        B.SetActive(true);
        // Reverses the SafePoint activation that Update performed.
        GameObject.Find("Main Camera").transform.Find("SafePoint").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Secondary").transform.Find("A").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Secondary").transform.Find("A").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Secondary").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Secondary").gameObject.SetActive(false);
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2"))
        {
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelTwo").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("Challenge Interface").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Secondary").transform.Find("A").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Secondary").transform.Find("B").gameObject.SetActive(false);

            
        } else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
        {
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelSix").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("Challenge Interface").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Secondary").transform.Find("A").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Secondary").transform.Find("B").gameObject.SetActive(false);
        }

        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").transform.Find("Uninstall").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").transform.Find("Uninstall").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable = true;
        // Victory is shown and Fail is hidden, and the victory button is made clickable.
        GameObject.Find("Canvas").transform.Find("Settlement").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").transform.Find("Image (1)").Find("Button").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Fail").gameObject.SetActive(false);
        // Field 1 of the stored level info is a clear count, read here before it is incremented
        // below, so 0 means this is the first win. A first win pays FirstReward[0], moves the
        // current level to level + 2 and unlocks levels; any later win pays Reward[0]. For
        // example, a stored count of 0 pays the first reward and saves 1, so the next win takes
        // the else branch.
        if (int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level].ID)[1]) == 0)
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").transform.Find("Fraction2").GetComponent<Text>().text = "+"+ ReadLevel.level.Level[level].FirstReward[0].Num;
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").transform.Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + ReadLevel.level.Level[level].FirstReward[0].Num;
            // The caption uses text 33 on the first clear and text 34 on repeat clears.
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").transform.Find("Image (1)").Find("Button").Find("Text").GetComponent<Text>().text = ReturnLang(33);
            level2Money = ReadLevel.level.Level[level].FirstReward[0].Num;
            Data.init.AddMoney(ReadLevel.level.Level[level].FirstReward[0].Num);
            Data.init.SetCurrentLevel(level+2);
            UIManager.ui.UlockLevel();
        } else
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").transform.Find("Fraction2").GetComponent<Text>().text = "+" + ReadLevel.level.Level[level].Reward[0].Num;
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").transform.Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + ReadLevel.level.Level[level].Reward[0].Num;
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").transform.Find("Image (1)").Find("Button").Find("Text").GetComponent<Text>().text = ReturnLang(34);
            level2Money = ReadLevel.level.Level[level].Reward[0].Num;
            Data.init.AddMoney(ReadLevel.level.Level[level].Reward[0].Num);
        }
        Data.init.UpdateLevelInfo(ReadLevel.level.Level[level].ID, int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level].ID)[1]) + 1);
        // Writes the next level's entry back with its own count, which leaves the number
        // unchanged and unlocks it; the last level has no next one.
        if (level + 1 < ReadLevel.level.Level.Count) Data.init.UpdateLevelInfo(ReadLevel.level.Level[level+1].ID, int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level+1].ID)[1]));
        // GameHolder's playerDeath is pointed at this object's transform on both a win and a loss.
        GameObject.Find("Canvas").GetComponent<GameHolder>().playerDeath = transform;
        // Deactivated by tag; after this, GameObject.Find and FindWithTag no longer return the
        // player, because they skip inactive objects.
        GameObject.FindWithTag("Player").SetActive(false);
        GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
        UIManager.ui.joystickStatus = false;
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").gameObject.SetActive(false);
        UIManager.ui.ClearHealth();
        // Stops the countdown coroutine so it cannot reach Fail after a win.
        StopAllCoroutines();
        
        // Keeps Update from redoing the stage switch on later frames where person is still at or
        // above the goal.
        levelStatus = true;
        
        // At the last level "One more game" and "Next Pass" are hidden. Otherwise both are shown.
        if (UIManager.ui.totalLevelNum == (level + 1))
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Next Pass").gameObject.SetActive(false);
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Next Pass").gameObject.SetActive(true);
        }
        UIManager.ui.CarDie();
    }


    /// <summary>
    /// Returns text entry id in the language whose code Data has saved; id indexes
    /// Localization.init.Language directly. Any code not listed in the switch leaves the result
    /// null.
    /// </summary>
    public string ReturnLang(int id)
    {
        string res = null;
        switch (Data.init.GetLanguage())
        {
            case "CH":
                res = Localization.init.Language[id].CH;
                break;
            case "US":
                res = Localization.init.Language[id].US;
                break;
            case "KR":
                res = Localization.init.Language[id].KR;
                break;
            case "JP":
                res = Localization.init.Language[id].JP;
                break;
            case "FR":
                res = Localization.init.Language[id].FR;
                break;
            case "GR":
                res = Localization.init.Language[id].GR;
                break;
            case "RU":
                res = Localization.init.Language[id].RU;
                break;
            case "SP":
                res = Localization.init.Language[id].SP;
                break;
            case "IT":
                res = Localization.init.Language[id].IT;
                break;
        }
        return res;
    }


    /// <summary>
    /// Counts down countDown seconds, ticking once per second on the Level_6 label as
    /// minutes:seconds without zero padding and applying timeR on each tick. When time runs out, it
    /// hides both main panels, deactivates the player and calls Fail. It uses its own locals min
    /// and seconds rather than the fields of the same names.
    /// </summary>
    IEnumerator Timer(int countDown)
    {
        // Splits the time into minutes and leftover seconds. For a whole number of minutes, one is
        // taken off min because the inner loop then counts a full 60. For example, 120 gives min 1
        // with seconds 0, which becomes 60 and first shows 1:59, while 90 gives min 1 and seconds
        // 30 and first shows 1:29.
        int min = countDown / 60;
        int seconds = countDown % 60;
        if ((countDown % 60) == 0)
        {
            min--;
        }

        while (min >= 0)
        {
            // When seconds is 0, whether at the start or after a minute has run out, it is
            // refilled to 60 for the current minute.
            if (seconds == 0)
            {
                seconds = 60;
            }
            while (seconds > 0)
            {
                seconds--;
                seconds += timeR;
                // Carry and borrow keep seconds in range after timeR is applied: a value below 0
                // borrows a minute and a value above 60 adds one. For example, 10 - 1 + 55 = 64
                // becomes one more minute and 4 seconds.
                if (seconds < 0)
                {
                    min--;
                    seconds += 60;
                }
                else if (seconds > 60)
                {
                    min++;
                    seconds -= 60;
                }
                timeR = 0;
                countDownText.text = min + ":" + seconds;
                // Each tick waits one scaled second, so a time scale of 0 pauses the countdown.
                yield return new WaitForSeconds(1f);
            }
            // When a minute's seconds run out, the label shows m:00 before min drops; the loop
            // ends after minute 0, so the last value shown is 0:00.
            countDownText.GetComponent<Text>().text = min.ToString() + ":00";
            min--;
        }
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").gameObject.SetActive(false);
        // Looked up by name, so the player must still be active here for Find to return it.
        GameObject.Find("Player").SetActive(false);
        Fail();

    }

    /// <summary>
    /// Loss path, reached from Timer or from outside. Like Success, it restores A and B, closes
    /// both level panels and plays a clip, but it plays the failed clip, shows the Fail screen,
    /// pays nothing and always hides Next Pass.
    /// </summary>
    public void Fail()
    {
        A.SetActive(true);
        B.SetActive(true);
        GameObject.Find("Main Camera").transform.Find("SafePoint").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Secondary").transform.Find("A").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Secondary").transform.Find("A").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").transform.Find("Combo").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").transform.Find("LowHealth").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").transform.Find("Uninstall").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").transform.Find("Uninstall").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().missionFailedClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
        GameObject.Find("Canvas").GetComponent<GameHolder>().playerDeath = transform;
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").gameObject.SetActive(false);
        // Stops the countdown; when Fail is called from Timer itself, this also ends that
        // coroutine.
        StopAllCoroutines();
        GameObject.Find("Canvas").transform.Find("Settlement").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Fail").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
        UIManager.ui.joystickStatus = false;
        GameObject.Find("Canvas").transform.Find("LevelTwo").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelSix").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Secondary").transform.Find("A").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Secondary").transform.Find("B").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Secondary").transform.Find("A").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Secondary").transform.Find("B").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Next Pass").gameObject.SetActive(false);
        UIManager.ui.ClearHealth();
        // At the last level the "One more game" option is also hidden on the failure screen;
        // otherwise it is shown.
        if (UIManager.ui.totalLevelNum == (level + 1))
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(false);
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(true);
        }
        UIManager.ui.CarDie();
    }
}
