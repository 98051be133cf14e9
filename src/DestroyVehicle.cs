/*
 * Runs a destroy-the-vehicles challenge for the Level_3 and Level_4 scenes. Start reads the level
 * index from the level button and sets the kill target from ReadLevel data, plus a countdown on
 * Level_4, lowering both by the Income values when an ad was watched. Each UpdateDestroyCount call
 * raises the kill count and a streak counter, shown with digit sprites, that resets three seconds
 * after the latest kill, and then calls Successmount, which opens the end point once the target is
 * met and stops the countdown. Success pays the reward and records progress, while Fail, which
 * Timer calls when time runs out, shows the failure screen. levelStatus is set in Start and
 * cleared by Successmount or Fail, so completion fires once, and all UI is found by name under the
 * Canvas object each time it is used.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// Awake stores this instance in the static destroyvehicle field, so other scripts reach the
/// challenge through DestroyVehicle.destroyvehicle; if several instances exist, the last one to
/// wake is the one stored.
/// </summary>
public class DestroyVehicle : MonoBehaviour
{
    //本挑战类
    public static DestroyVehicle destroyvehicle;
    //获取ui文本
    private Text countText;
    private Text countDownText;
    /// <summary>
    /// Kills counted so far; Start resets it to 0 and only UpdateDestroyCount raises it, never past
    /// maxCount because of the guard there.
    /// </summary>
    public int destroyCount { get; private set; }
    //目标摧毁数量
    public int maxCount;
    private Text countText1;
    /// <summary>
    /// Digit sprites indexed by digit value: UpdateDestroyCount shows num directly below 10 and as
    /// tishi[num / 10] plus tishi[num % 10] from 10 up, so indexes 0 to 9 are used while num stays
    /// under 100.
    /// </summary>
    public Sprite[] tishi;
    //级数
    public int level = 0;
    //计时
    int timer;
    //第三第四关提示
    public bool levelStatus = false;
    /// <summary>
    /// Seconds added to the countdown on its next tick, or taken away if negative; Timer applies it
    /// once and sets it back to 0. The private timer field above holds the seconds left, rewritten
    /// by Timer after each one-second wait, and is what CountdownFail restarts from.
    /// </summary>
    public int timeR;
    /// <summary>
    /// Kill streak shown by the digit images; each counted kill adds 1 and the Num coroutine sets
    /// it back to 0 three seconds after the latest kill.
    /// </summary>
    public int num;
    /// <summary>
    /// Coin amount worked out by Success and read through destMoney; it holds whatever Success last
    /// paid.
    /// </summary>
    public int a;
    public int destMoney { get { return a; } }
    int count = 0;
    int count1 = 0;
    public GameObject Level_3;
    private Text hintText;
    private void Awake()
    {
        destroyvehicle = this;
    }

    /// <summary>
    /// Runs once when the scene starts; the ad branch differs from the plain branch only in
    /// subtracting Income from both targets and in showing the level's AdDes hint for two seconds,
    /// while the same panels are enabled otherwise.
    /// </summary>
    void Start()
    {
        //检测背包是否打开 
        if (GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer)
        {
            // Opens the Bags panel when ButtonAd reports isTimer; Fail and Success both hide it
            // again.
            GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(true);
        }
        // Set before any kill can reach Successmount, so the first time destroyCount reaches
        // maxCount the completion block runs; Successmount and Fail both clear it.
        levelStatus = true;
        // level is the index into ReadLevel.level.Level used throughout this class; it comes from
        // the LevelButton under Canvas/Level/LevelNote, so that object must exist when the scene
        // starts.
        level = GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum;
        //看过广告
        if (GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().watchAD)
        {
            //检测当前运行的场景是否为第三关
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3"))
            {
                //关闭倒计时的ui
                GameObject.Find("Canvas").transform.Find("LevelThree").Find("TimeThree").gameObject.SetActive(false);
                //开启本挑战的ui界面
                GameObject.Find("Canvas").transform.Find("LevelThree").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Condition2").Find("Timer").gameObject.SetActive(true);
                //开启倒计时界面
                GameObject.Find("Canvas").transform.Find("LevelThree").Find("TimeThree").gameObject.SetActive(true);
                // The TimeThree panel was switched off and on again just above; here it gets the
                // level's AdDes text, and Close hides it two seconds later.
                GameObject.Find("Canvas").transform.Find("LevelThree").Find("TimeThree").Find("Text").GetComponent<Text>().text = ReadLevel.level.Level[level].AdDes;
                // Started by name, so StopAllCoroutines in Fail or Success also cancels it if the
                // level ends within the two seconds.
                StartCoroutine("Close", GameObject.Find("Canvas").transform.Find("LevelThree").Find("TimeThree").gameObject);
                // Moves the Destroy3 streak display to x = 126 in local space, keeping its y and
                // z.
                Vector3 a = GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").GetComponent<RectTransform>().transform.localPosition;
                a.x = 126f;
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").GetComponent<RectTransform>().transform.localPosition = a;
            }
            destroyCount = 0;
            // With an ad the kill target is lowered by Income[0]: ConditionNum 20 and Income 5
            // give maxCount 15. If Income is not below ConditionNum the target is 0 or less, and
            // the first UpdateDestroyCount call completes the challenge without counting a kill.
            maxCount = ReadLevel.level.Level[level].Task[0].ConditionNum - ReadLevel.level.Level[level].Income[0];
            // Only Level_4 gets a countdown; every other scene, Level_3 included, takes the else
            // branch and uses the LevelThree counter text.
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
            {
                Vector3 a = GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").GetComponent<RectTransform>().transform.localPosition;
                a.x = 126f;
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").GetComponent<RectTransform>().transform.localPosition = a;
                //关闭倒计时的ui
                GameObject.Find("Canvas").transform.Find("LevelFour").Find("TimeFour").gameObject.SetActive(false);
                //开启本挑战的ui界面
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").gameObject.SetActive(true);
                //开启倒计时界面
                GameObject.Find("Canvas").transform.Find("LevelFour").Find("TimeFour").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelFour").Find("TimeFour").Find("Text").GetComponent<Text>().text = ReadLevel.level.Level[level].AdDes;
                StartCoroutine("Close", GameObject.Find("Canvas").transform.Find("LevelFour").Find("TimeFour").gameObject);
                // Countdown length in seconds, likewise lowered by Income[1]: 180 minus 30 gives
                // 150, first shown as 2:29.
                timer = ReadLevel.level.Level[level].Task[1].ConditionNum - ReadLevel.level.Level[level].Income[1];
                countText = GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").Find("Timer").GetComponent<Text>();
                // Shows 0/maxCount before any kill; UpdateDestroyCount rewrites it after each
                // counted kill.
                countText.text = 0 + "/" + maxCount;
                countText1 = GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").GetComponent<Text>();
                countText1.text = "毁坏警车".ToString();
                // countDownText is assigned only in the Level_4 paths and Timer writes to it on
                // every tick, so Timer must only be started in that scene.
                countDownText = GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").Find("Text").GetComponent<Text>();
                // Started by name so Successmount can stop it with StopCoroutine("Timer") once the
                // target is met.
                StartCoroutine("Timer", timer);
            }
            else
            {
                //获取ui文本
                countText = GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Condition2").Find("Timer").GetComponent<Text>();
                countText.text = 0 + "/" + maxCount;
            }
        }
        else//没有看广告
        {
            //检测当前运行的场景是否为第三关
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3"))
            {
                //关闭倒计时的ui
                GameObject.Find("Canvas").transform.Find("LevelThree").Find("TimeThree").gameObject.SetActive(false);
                //开启本挑战的ui界面
                GameObject.Find("Canvas").transform.Find("LevelThree").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Condition2").Find("Timer").gameObject.SetActive(true);
                Vector3 a = GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").GetComponent<RectTransform>().transform.localPosition;
                a.x = 126f;
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").GetComponent<RectTransform>().transform.localPosition = a;
            }
            destroyCount = 0;
            // Without the ad the kill target is the full Task[0] value.
            maxCount = ReadLevel.level.Level[level].Task[0].ConditionNum;
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
            {
                Vector3 a = GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").GetComponent<RectTransform>().transform.localPosition;
                a.x = 126f;
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").GetComponent<RectTransform>().transform.localPosition = a;
                //关闭倒计时的ui
                GameObject.Find("Canvas").transform.Find("LevelFour").Find("TimeFour").gameObject.SetActive(false);
                //开启本挑战的ui界面
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").gameObject.SetActive(true);
                // Without the ad the full Task[1] value is the countdown: 180 seconds first shows
                // 2:59.
                timer = ReadLevel.level.Level[level].Task[1].ConditionNum;
                countText = GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").Find("Timer").GetComponent<Text>();
                countText.text = 0 + "/" + maxCount;
                countText1 = GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").GetComponent<Text>();
                countText1.text = "毁坏警车".ToString();
                countDownText = GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").Find("Text").GetComponent<Text>();
                StartCoroutine("Timer", timer);
            }
            else
            {
                //获取ui文本
                countText = GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Condition2").Find("Timer").GetComponent<Text>();
                countText.text = 0 + "/" + maxCount;
            }
        }
    }
    //倒计时提示
    IEnumerator Close(GameObject obj)
    {
        // Two-second delay before hiding the hint panel that Start passes in.
        yield return new WaitForSeconds(2);
        obj.SetActive(false);
    }

    // 计时
    IEnumerator Timer(int countDown)
    {
        //将读取的时间（秒）转换为分钟:秒种
        int min = countDown / 60;
        // countDown is split into whole minutes and leftover seconds: 90 gives min 1 and seconds
        // 30, so the first tick shows 1:29.
        int seconds = countDown % 60;
        // A whole number of minutes starts at the minute below, because seconds is then refilled
        // to 60: 120 seconds first shows 1:59.
        if ((countDown % 60) == 0)
        {
            min--;
        }
        //如果分钟不小于0
        while (min >= 0)
        {
            //如果秒等于0
            if (seconds == 0)
            {
                //将秒钟变为60
                seconds = 60;
            }
            //如果秒钟不为0 
            while (seconds > 0)
            {
                //秒数减减
                seconds--;
                // timeR is folded into the tick before normalising, so an adjustment set by other
                // code shows on the next displayed second: at 0:55 a timeR of 10 gives 54 + 10 =
                // 64, carried to 1:4.
                seconds += timeR;
                // Fail is called as soon as the total left reaches zero or below, either by the
                // normal count (at 0:1 the next tick gives 0) or by a negative timeR larger than
                // what is left.
                if (min * 60 + seconds <= 0)
                {
                    Fail();
                }
                // A negative timeR can push seconds below 0, and one minute is borrowed: at 1:5 a
                // timeR of -10 gives 4 - 10 = -6, shown as 0:54. Only a single minute is carried
                // either way, and a value of exactly 60 is not carried.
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
                // Cleared after use so one adjustment affects a single tick only.
                timeR = 0;
                //显示倒计时的时间
                countDownText.text = min + ":" + seconds;
                //等待一秒后继续执行
                yield return new WaitForSeconds(1.0f);
                //时间等于分钟乘60加上秒钟 即全部换算为秒
                timer = min * 60 + seconds;
                // timer and countDown both take the total seconds left after each wait, so
                // CountdownFail restarts from the latest completed tick; seconds are not
                // zero-padded, so 1:5 is shown rather than 1:05.
                countDown = timer;
            }
            //显示倒计时的时间
            countDownText.GetComponent<Text>().text = min.ToString() + ":00";
            // Once seconds reach 0 the minute is used up; min drops and the outer loop refills
            // seconds to 60, so 1:0 is followed by 0:59.
            min--;
        }
        Fail();
    }

    //暂停后重置时间
    public void CountdownFail()
    {
        // Restarts Timer from the timer field, the seconds left as of the last completed tick.
        StartCoroutine("Timer", timer);
    }
    // 挑战失败
    public void Fail()
    {
        // Only the Level_3 and Level_4 scenes stop their streak animation and report the level
        // number to SDKobj.FailLevel; the UI steps after these checks run in any scene.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3"))
        {
            GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").GetComponent<Animator>().SetBool("isPlay3", false);
            SDKobj.instance.FailLevel(GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum.ToString());
        }
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
        {
            GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").GetComponent<Animator>().SetBool("isPlay4", false);
            SDKobj.instance.FailLevel(GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum.ToString());
        }
        //点击“终点”后胜利关闭
        GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("AEnd3").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("AEnd4").gameObject.SetActive(false);
        //关闭低血量警告图片
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth").gameObject.SetActive(false);
        //关闭摄像机中心安全标识
        GameObject.Find("Main Camera").transform.Find("SafePoint").gameObject.SetActive(false);
        //关闭连击特效
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
        //失败音效
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().missionFailedClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
        GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(false);
        // playerDeath is pointed at this object's transform before the player is deactivated;
        // deactivating GameHolder.gh.player also makes UpdateDestroyCount ignore any later kills.
        GameObject.Find("Canvas").GetComponent<GameHolder>().playerDeath = transform;
        GameHolder.gh.player.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Challenge Interface").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelThree").Find("A").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelFour").Find("A").gameObject.SetActive(false);
        // Settlement is shown with Fail on and Victory off, so the screen is in its failure state
        // whatever it showed before.
        GameObject.Find("Canvas").transform.Find("Settlement").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Settlement").Find("Fail").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelFour").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelThree").gameObject.SetActive(false);
        UIManager.ui.joystickStatus = false;
        UIManager.ui.ClearHealth();
        // On the last level the retry button is hidden on the fail screen, otherwise shown.
        if (UIManager.ui.totalLevelNum == level + 1)
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(false);
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game").gameObject.SetActive(true);
        }
        GameObject.Find("Canvas").transform.Find("Settlement").Find("Next Pass").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
        // Clearing levelStatus keeps a later Successmount call from opening the end point after
        // failure; the StopAllCoroutines at the end then cancels Timer, Num and any pending Close
        // on this component.
        levelStatus = false;
        UIManager.ui.CarDie();
        GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("TextThree").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("TextFour").gameObject.SetActive(false);
        //停止协程
        StopAllCoroutines();
    }
    //记录摧毁数量
    public void UpdateDestroyCount()
    {
        // A kill counts only while the target is not yet met and the player object is active, so
        // nothing is counted after Fail deactivates the player or once destroyCount equals
        // maxCount.
        if (destroyCount < maxCount && GameHolder.gh.player.activeSelf)
        {
            destroyCount++;
            num++;
            if (num > 0)
            {
                if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3"))
                {
                    // Turns on the streak animation and its label, language entry 42; Num turns
                    // the animation off again.
                    GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").GetComponent<Animator>().SetBool("isPlay3", true);
                    GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").Find("Text").GetComponent<Text>().text = ReturnLang(42);
                    // One digit image is used for 1 to 9; from 10 the second image is enabled and
                    // the number is split into tens and units, so 13 shows tishi[1] and tishi[3].
                    if (num < 10)
                    {
                        GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").Find("Image (2)").gameObject.SetActive(false);
                        GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").Find("Image (1)").GetComponent<Image>().sprite = tishi[num];
                    }
                    else if (num >= 10)
                    {
                        GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").Find("Image (2)").gameObject.SetActive(true);
                        GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").Find("Image (1)").GetComponent<Image>().sprite = tishi[num / 10];
                        GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").Find("Image (2)").GetComponent<Image>().sprite = tishi[num % 10];
                    }
                    // Each kill restarts Num, so num is reset three seconds after the latest kill.
                    StopCoroutine("Num");
                    StartCoroutine("Num");
                }
                else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
                {
                    GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").GetComponent<Animator>().SetBool("isPlay4", true);
                    GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").Find("Text").GetComponent<Text>().text = ReturnLang(42);
                    if (num < 10)
                    {
                        GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").Find("Image (2)").gameObject.SetActive(false);
                        GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").Find("Image (1)").GetComponent<Image>().sprite = tishi[num];
                    }
                    else if (num >= 10)
                    {
                        GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").Find("Image (2)").gameObject.SetActive(true);
                        GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").Find("Image (1)").GetComponent<Image>().sprite = tishi[num / 10];
                        GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").Find("Image (2)").GetComponent<Image>().sprite = tishi[num % 10];
                    }
                    StopCoroutine("Num");
                    StartCoroutine("Num");
                }
            }
            // Rewritten only for counted kills, as destroyCount/maxCount.
            countText.text = destroyCount + "/" + maxCount;
        }
        // Called even when the kill was not counted, so a target of 0 or less completes on the
        // first call, while repeated calls after completion do nothing because levelStatus is
        // false.
        Successmount();
    }
    IEnumerator Num()
    {
        yield return new WaitForSeconds(3);
        // Resetting num here makes the next kill start the displayed streak again from 1.
        num = 0;
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3"))
        {
            GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Destroy3").GetComponent<Animator>().SetBool("isPlay3", false);
        }
        else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
        {
            GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Destroy4").GetComponent<Animator>().SetBool("isPlay4", false);
        }
    }

    // 挑战完成提示
    public void Successmount()
    {
        //当摧毁数量》=
        if (destroyCount >= maxCount && levelStatus)
        {
            // Target met while the challenge is still running: for the current scene the kill
            // condition is hidden, the end point A is enabled with the camera SafePoint and its
            // Safe call, and hint text 31 and the AEnd marker are shown.
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3"))
            //关闭挑战条件
            {
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Condition2").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("Condition2").Find("Timer").gameObject.SetActive(false);
                //开启“终点”
                GameObject.Find("Canvas").transform.Find("LevelThree").Find("A").gameObject.SetActive(true);
                GameObject.Find("Main Camera").transform.Find("SafePoint").gameObject.SetActive(true);
                SafePoint.safe.Safe();
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("TextThree").gameObject.SetActive(true);
                hintText = GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("TextThree").GetComponent<Text>();
                hintText.text = ReturnLang(31);
                GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("AEnd3").gameObject.SetActive(true);
            }
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
            {
                //关闭挑战条件
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").Find("Timer").gameObject.SetActive(false);
                //开启“终点”
                GameObject.Find("Canvas").transform.Find("LevelFour").Find("A").gameObject.SetActive(true);
                GameObject.Find("Main Camera").transform.Find("SafePoint").gameObject.SetActive(true);
                SafePoint.safe.Safe();

                // countText is pointed from the counter to the Condition2 label and emptied; later
                // kills cannot rewrite it, because destroyCount has reached maxCount and the guard
                // in UpdateDestroyCount fails.
                countText = GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("Condition2").GetComponent<Text>();
                countText.text = null;

                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("TextFour").gameObject.SetActive(true);
                hintText = GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("TextFour").GetComponent<Text>();
                hintText.text = ReturnLang(31);
                GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("AEnd4").gameObject.SetActive(true);
            }

            // Stopping the countdown here means Timer can no longer call Fail once the target is
            // met; clearing levelStatus makes this block run once.
            StopCoroutine("Timer");
            levelStatus = false;

        }

    }

    #region 挑战成功
    /// <summary>
    /// Reports FinishLevel for the two challenge scenes, resets the player's warning ring, plays
    /// the victory clip and builds the Victory screen before paying out and saving progress.
    /// </summary>
    public void Success()
    {
        //统计
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3"))
        {
            SDKobj.instance.FinishLevel(GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum.ToString());
        }
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
        {
            SDKobj.instance.FinishLevel(GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum.ToString());
        }
        // 关闭角色身上的警告提示
        GameObject.Find("Player").transform.Find("Warning").gameObject.SetActive(false);
        GameObject.Find("Player").transform.Find("Warning").transform.Find("Circle").gameObject.SetActive(false);
        GameObject.Find("Player").transform.Find("Warning").transform.Find("BigCircle").gameObject.GetComponent<Image>().fillAmount = 0;
        //关闭“终点”
        GameObject.Find("Canvas").transform.Find("LevelThree").transform.Find("AEnd3").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelFour").transform.Find("AEnd4").gameObject.SetActive(false);
        //关闭低血量警告图片
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth").gameObject.SetActive(false);
        //关闭连击特效
        GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
        //胜利音效
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().missionCompleteClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
        GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").gameObject.SetActive(true);

        GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").transform.Find("Image (1)").Find("Button").GetComponent<Button>().interactable = true;

        // Element 1 of the stored level info is the value that the UpdateLevelInfo call below
        // raises by 1 on each success; while it is 0 the first-clear reward applies, doubled when
        // ButtonAd.isTimer is set, so a FirstReward of 100 pays 200.
        if (int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level].ID)[1]) == 0)
        {
            if (GameObject.Find("Canvas").GetComponent<ButtonAd>().isTimer)
            {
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
            // The first clear also sets the current level to level + 2 and unlocks it; level + 1
            // is the value compared with totalLevelNum for the last level, so level + 2 is the one
            // after this level in that numbering.
            Data.init.SetCurrentLevel(level + 2);
            UIManager.ui.UlockLevel();
        }
        else
        {
            // Repeat clears pay Reward instead, with the same doubling, and leave the current
            // level unchanged.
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
        // Writes back this level's value plus 1, so the next Success on this level takes the
        // repeat branch.
        Data.init.UpdateLevelInfo(ReadLevel.level.Level[level].ID, int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level].ID)[1]) + 1);
        // Writes the next level's count back, which also unlocks it; the last level has no next one.
        if (level + 1 < ReadLevel.level.Level.Count) Data.init.UpdateLevelInfo(ReadLevel.level.Level[level + 1].ID, int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level + 1].ID)[1]));
        // On the last level both the retry and next buttons are hidden; otherwise both are shown.
        if (UIManager.ui.totalLevelNum == level + 1)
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
        UIManager.ui.joystickStatus = false;
        GameObject.Find("Canvas").GetComponent<GameHolder>().playerDeath = transform;
        GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Settlement").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("LevelFour").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelThree").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelThree").Find("A").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelFour").Find("A").gameObject.SetActive(false);
        // Stops Timer, Num and any Close before the health and car cleanup calls.
        StopAllCoroutines();
        UIManager.ui.ClearHealth();
        UIManager.ui.CarDie();
    }
    #endregion
    #region 语言
    /// <summary>
    /// Looks up entry id in Localization.init.Language and returns the column for the stored
    /// language code; a code outside the nine cases returns null.
    /// </summary>
    public string ReturnLang(int id)
    {
        string name = null;
        switch (Data.init.GetLanguage())
        {
            case "CH":
                name = Localization.init.Language[id].CH;
                break;
            case "US":
                name = Localization.init.Language[id].US;
                break;
            case "KR":
                name = Localization.init.Language[id].KR;
                break;
            case "JP":
                name = Localization.init.Language[id].JP;
                break;
            case "FR":
                name = Localization.init.Language[id].FR;
                break;
            case "GR":
                name = Localization.init.Language[id].GR;
                break;
            case "RU":
                name = Localization.init.Language[id].RU;
                break;
            case "SP":
                name = Localization.init.Language[id].SP;
                break;
            case "IT":
                name = Localization.init.Language[id].IT;
                break;
        }
        return name;
    }
    #endregion
}
