/*
 * Runs a level's timed challenge. Start reads the level index and picks a target time from
 * ReadLevel data, shortened by Income[0] when the level button's watchAD flag is set. It shows
 * that target as m:ss and starts Timer, which counts elapsed time up once per second until it
 * reaches the target. Then End swaps the gameplay UI for the settlement screen, and Pass plays the
 * victory sound and picks the first-clear or repeat reward, doubled when ButtonAd.isTimer is set.
 * Pass credits the reward, records the clear and shows next-level buttons unless this is the last
 * level. Fail sets up the losing panel instead.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CountDown : MonoBehaviour {

    public static CountDown countdown;

    /// <summary>
    /// Target seconds at start; each tick Timer rewrites it to the seconds still remaining.
    /// </summary>
    public int timer;
    /// <summary>
    /// Holds the seconds already elapsed, written each tick by Timer so a restarted Timer can
    /// resume the clock display.
    /// </summary>
    private int reviveTime;
    private Text countDownText;
    private Text countDownText_target;
    public int level;
    /// <summary>
    /// Seconds removed from the count on the next tick and then cleared. A positive value makes the
    /// timer finish earlier.
    /// </summary>
    public int timeR;
    public bool a;
    /// <summary>
    /// Reward amount set by Pass and exposed read-only through countDownMoney.
    /// </summary>
    public int b;
    public int countDownMoney { get { return b; } }
    private int count;
    private bool daojishi = false;

    /// <summary>
    /// Maps the nine language codes that ReturnLang switches on to the indices 0–8.
    /// </summary>
    private static Dictionary<string, int> um = new Dictionary<string, int>()
    {
        {"CH",0 },
        {"US",1 },
        {"KR",2 },
        {"JP",3 },
        {"FR",4 },
        {"GR",5 },
        {"RU",6 },
        {"SP",7 },
        {"IT",8 }
    };

    private void Awake()
    {
        countdown = this;
    }

    // Use this for initialization
    void Start()
    {
        // Shows the Bags panel when ButtonAd.isTimer is set; Pass and Fail hide it again.
        if(GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer==true)
        {
            GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(true);
        }
        // level is read from the LevelButton only in the Level_1 scene; elsewhere it keeps its
        // assigned value.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_1"))
        {
            GameObject.Find("Canvas").transform.Find("LevelOne").Find("TimeOne").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("LevelOne").gameObject.SetActive(true);
            level = GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum;

        }
        if (GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().watchAD == true)
        {
           
            // Example: ConditionNum 120 and Income[0] 30 give a 90-second target. The AdDes
            // message is shown and hidden again after 2 seconds by Close.
            timer = ReadLevel.level.Level[level].Task[0].ConditionNum - ReadLevel.level.Level[level].Income[0];
            GameObject.Find("Canvas").transform.Find("LevelOne").Find("TimeOne").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("LevelOne").Find("TimeOne").Find("Text").GetComponent<Text>().text = ReadLevel.level.Level[level].AdDes;
            StartCoroutine("Close", GameObject.Find("Canvas").transform.Find("LevelOne").Find("TimeOne").gameObject);
            countDownText = GameObject.Find("Canvas").transform.Find("LevelOne").Find("Secondary").Find("Text").GetComponent<Text>();
            countDownText_target = GameObject.Find("Canvas").transform.Find("LevelOne").Find("Secondary").Find("Timer").GetComponent<Text>();
            // Text_target reads timer and writes to countDownText_target, so both must be set
            // before this call.
            Text_target();

            StartCoroutine(Timer(timer));


        }
        else
        {          
            timer = ReadLevel.level.Level[level].Task[0].ConditionNum;
            countDownText = GameObject.Find("Canvas").transform.Find("LevelOne").Find("Secondary").Find("Text").GetComponent<Text>();
            countDownText_target = GameObject.Find("Canvas").transform.Find("LevelOne").Find("Secondary").Find("Timer").GetComponent<Text>();
            Text_target();
            StartCoroutine(Timer(timer));
            
        }
    }

    /// <summary>
    /// Returns the localized string for id in the language Data reports, or null when the code
    /// matches none of the nine cases.
    /// </summary>
    public string ReturnLang(int id)
    {
        string lang = null;
        switch (Data.init.GetLanguage())
        {
            case "CH":
                lang = Localization.init.Language[id].CH;
                break;
            case "US":
                lang = Localization.init.Language[id].US;
                break;
            case "KR":
                lang = Localization.init.Language[id].KR;
                break;
            case "JP":
                lang = Localization.init.Language[id].JP;
                break;
            case "FR":
                lang = Localization.init.Language[id].FR;
                break;
            case "GR":
                lang = Localization.init.Language[id].GR;
                break;
            case "RU":
                lang = Localization.init.Language[id].RU;
                break;
            case "SP":
                lang = Localization.init.Language[id].SP;
                break;
            case "IT":
                lang = Localization.init.Language[id].IT;
                break;
        }
        return lang;
    }


    IEnumerator Close(GameObject obj)
    {
        yield return new WaitForSeconds(2.0f);
        obj.SetActive(false);
    }

    /// <summary>
    /// Restarts Timer with the stored timer; since the value differs from the start target, Timer
    /// restores the elapsed display from reviveTime.
    /// </summary>
    public void CountdownFail()
    {
        StartCoroutine("Timer", timer);
        print(count + "aaaaaaaaaaaaa");
    }

    /// <summary>
    /// A fresh start passes exactly the start target and begins at 0:00. Any other value counts as
    /// a resume, and the clock is rebuilt from reviveTime, e.g. 75 becomes 1:15.
    /// </summary>
    IEnumerator Timer(int countDown)
    {
        int min = 0;
        int seconds = 0;


        if (GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().watchAD == true)
        {
            if (countDown != (ReadLevel.level.Level[level].Task[0].ConditionNum - ReadLevel.level.Level[level].Income[0]))
            {
                if (reviveTime>= 60)
                {
                    min = reviveTime/ 60;
                    seconds = reviveTime% 60;
                }
                else
                {
                    seconds = reviveTime;
                }
            }
        }
        else
        {
            if(countDown != ReadLevel.level.Level[level].Task[0].ConditionNum)
            {
                if (reviveTime >= 60)
                {
                    min = reviveTime / 60;
                    seconds = reviveTime % 60;
                }
                else
                {
                    seconds = reviveTime;
                }
            }

        }
        // Restores the full target. Example: target 90 with 30 seconds played leaves timer 60 and
        // reviveTime 30, and 60 + 30 gives 90 again.
        countDown = timer + reviveTime;

        while (true)
        {
            // Each tick adds one elapsed second before anything is displayed, so the first shown
            // value is 0:01.
            seconds++;
            countDown-= timeR;
            Debug.Log(countDown + "pppppppppppppppppppppppppppppppppppp");
           
            timeR = 0;

            if (seconds >= 0)
            {
                if (seconds < 0 && min > 0)
                {
                    min--;
                    seconds += 60;
                }
                else if (seconds < 0 && min == 0)
                {
                    seconds = 0;
                }
            }


            // Carries a full minute, e.g. 0:59 becomes 1:00. Because seconds was just incremented,
            // a zero value here can only come from 60.
            if (seconds % 60 == 0)
            {
                min++;
                seconds = 0;
            }


            if (seconds.Equals(0))
            {
                countDownText.text = min + ":00";
            }
            else
            {
                // Pads single-digit seconds, e.g. 1:05.
                if (seconds < 10)
                {
                    countDownText.text = min + ":0" + seconds;
                }
                else
                {
                    countDownText.text = min + ":" + seconds;
                }
            }

            // Checked before the wait, so the final time stays on screen and End and Pass run at
            // once. Example: a 90-second target stops at 1:30.
            if (seconds+ min*60 >= countDown)
            {
                break;
            }

            yield return new WaitForSeconds(1);

            // Stores the remaining seconds in timer and the elapsed seconds in reviveTime, the
            // pair CountdownFail and the next Timer run use to resume.
            timer = countDown - (min * 60 + seconds);
            reviveTime = countDown - timer;

        }
        // End opens the settlement screen first, and Pass then fills its Victory panel.
        End();
        Pass();
    }
    void Text_target()
    {
        // Splits the target into minutes and seconds. Example: 90 gives "1:30" and 65 gives
        // "1:05".
        int v = timer / 60;
        int m = timer % 60;
        if(m>=10)
        {
            countDownText_target.text = v + ":" + m;
            if (m >= 60)
            {
                m -= 60;
                v++;
            }
        }else
        {
            countDownText_target.text = v + ":0" + m;
        }
    }

    public void End()
    {
        

        // Turns off joystick input and records this transform as playerDeath before swapping the
        // gameplay panels for Settlement.
        UIManager.ui.joystickStatus = false;
        GameObject.Find("Canvas").GetComponent<GameHolder>().playerDeath = transform;
        GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Settlement").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("LevelOne").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth").gameObject.SetActive(false);


    }

    //游戏通关了

    public void Pass()
    {
        // Reports the finished level number to the SDK as a string.
        SDKobj.instance.FinishLevel(GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum.ToString());
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().missionCompleteClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
        GameObject.Find("Canvas").GetComponent<GameHolder>().playerDeath = transform;
        GameHolder.gh.player.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").transform.Find("Image (1)").Find("Button"). GetComponent<Button>().interactable=true;
        // Element [1] of the level info is parsed as a clear count, and 0 selects the first-clear
        // reward.
        if (int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level].ID)[1]) == 0)
        {

            if(GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer==true)
            {
                // Example: a FirstReward Num of 50 pays 100 when ButtonAd.isTimer is set.
                b = ReadLevel.level.Level[level].FirstReward[0].Num * 2;
            }
            else
            {
                b = ReadLevel.level.Level[level].FirstReward[0].Num;
            }
            
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + b;
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + b;
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").transform.Find("Image (1)").Find("Button").Find("Text").GetComponent<Text>().text = ReturnLang(33);
            
            Data.init.AddMoney(b);
            // Stores level + 2 as the current level, e.g. index 0 stores 2, then asks UIManager to
            // refresh unlocked levels.
            Data.init.SetCurrentLevel(level + 2);
            UIManager.ui.UlockLevel();

            
        }
        else
        {
            if (GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer == true)
            {
                b = ReadLevel.level.Level[level].Reward[0].Num * 2;
            }
            else
            {
                b = ReadLevel.level.Level[level].Reward[0].Num;
            }

            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + b;
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + b;
            GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").transform.Find("Image (1)").Find("Button").Find("Text").GetComponent<Text>().text = ReturnLang(34);

            Data.init.AddMoney(b);
        }
        // Raises the clear count by one, so later wins on this level take the repeat-reward
        // branch.
        Data.init.UpdateLevelInfo(ReadLevel.level.Level[level].ID, int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level].ID)[1])+1);
        // Writes the next level's current count back, which also unlocks it; the last level has
        // no next one.
        if (level + 1 < ReadLevel.level.Level.Count) Data.init.UpdateLevelInfo(ReadLevel.level.Level[level+1].ID, int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level+1].ID)[1]));
        // level is zero-based, so level + 1 equal to totalLevelNum means the last level, which
        // gets no replay or next-level buttons.
        if (UIManager.ui.totalLevelNum== level+1)
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Next Pass").gameObject.SetActive(false);
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Next Pass").gameObject.SetActive(true);
        }
        GameObject.Find("Canvas").transform.Find("Settlement").Find("Fail").gameObject.SetActive(false);
    }


    /// <summary>
    /// Reports the failure, plays the failure sound and shows the Fail panel. It pays no reward and
    /// always hides Next Pass, and it offers One more game unless this is the last level.
    /// </summary>
    public void Fail()
    {

        SDKobj.instance.FailLevel(GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum.ToString());
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().missionFailedClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
        GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Settlement").Find("Fail").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Next Pass").gameObject.SetActive(false);
        if (UIManager.ui.totalLevelNum == level + 1)
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(false);
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(true);
        }

    }
}
