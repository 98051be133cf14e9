/*
 * Runs the ad red packet on the main screen. Update pops up the Bag button after a random idle
 * interval, Play asks SDKobj for a rewarded video, and isPlayAds either starts a 15-minute
 * countdown through Success or re-enables the button. The countdown coroutine writes the time into
 * the Time texts under Bag and Bags, and for the last ten seconds it turns them red and starts the
 * Text blink. When it ends it sets isTimerEnd, which Update consumes to hide both panels and
 * restore their colours. isTimer, the static isTimer1 and isTimer2 together decide whether the
 * idle interval runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonAd : MonoBehaviour
{

    /// <summary>
    /// Seconds handed to Timer; Success sets it to 900.
    /// </summary>
    int timer;
    public bool isTimer = false;//计时器是否正在计时
    /// <summary>
    /// Static, so every instance shares it; BagOpen shows the Bag only while it is true.
    /// </summary>
    public static bool isTimer1 = false;
    bool isTimer2 = false;
    /// <summary>
    /// Idle seconds before the Bag appears again: 3 or 5 at start, 15 or 20 after a successful
    /// view.
    /// </summary>
    float timer1;
    /// <summary>
    /// Unscaled seconds counted toward timer1, reset to 0 each time the Bag is shown.
    /// </summary>
    float timer2;


    Text timertext;
    Text timetext;

    int timeR;
    int countDown;

    bool isTimerEnd;
    bool isBagShow;

    /// <summary>
    /// True while Timer runs; together with isBagShow it makes Update hold the Bag animator in
    /// idle.
    /// </summary>
    bool isCounting;

    bool isPlay;

    /// <summary>
    /// Until the first successful view, Adanimation also clears the animator's isidle flag.
    /// </summary>
    bool isFirstAd = true;

    void Awake()
    {

        isTimer1 = this;

    }


    // Use this for initialization
    void Start()
    {

        isTimer1 = false;
        // Random.Range with int arguments excludes the upper bound, so bs is 0 or 1 and one branch
        // always runs.
        int bs = Random.Range(0, 2);

        if (bs == 0)
        {
            timer1 = 3;
        }
        else if (bs == 1)
        {
            timer1 = 5;
        }

        // Before any reward the Bag shows its Double child; its Time child takes over during a
        // countdown.
        GameObject.Find("Canvas").transform.Find("Bag").transform.Find("Double").gameObject.SetActive(true);

        GameObject.Find("Canvas").transform.Find("Bag").transform.Find("Time").gameObject.SetActive(false);

        timertext = GameObject.Find("Canvas").transform.Find("Bag").transform.Find("Time").GetComponent<Text>();
        timetext = GameObject.Find("Canvas").transform.Find("Bags").transform.Find("Time").GetComponent<Text>();




    }

    // Update is called once per frame
    void Update()
    {
        if (isTimer)
        {
            GameObject.Find("Canvas").transform.Find("Bag").transform.Find("Double").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("Bag").transform.Find("Time").gameObject.SetActive(true);

            // Restores the Bag to its pre-reward state: button usable, both panels hidden, Double
            // shown again.
            if (isTimerEnd)
            {
                isTimer = false;
                isTimer1 = false;
                isTimer2 = false;
                GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Button>().interactable = true;
                GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("Bag").gameObject.SetActive(false);
                timertext.color = Color.white;
                timetext.color = Color.white;
                GameObject.Find("Canvas").transform.Find("Bag").transform.Find("Double").gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.Find("Bag").transform.Find("Time").gameObject.SetActive(false);

                // Alpha goes back to 1 because the Text blink can stop with the Bag, Bags and
                // texts partly faded.
                Color color2 = timertext.color;
                Color color3 = timetext.color;
                Color color1 = GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Image>().color;
                Color color4 = GameObject.Find("Canvas").transform.Find("Bags").GetComponent<Image>().color;
                color2.a = 1;
                color3.a = 1;
                color1.a = 1;
                color4.a = 1;
                timertext.color = color2;
                timetext.color = color3;
                GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Image>().color = color1;
                GameObject.Find("Canvas").transform.Find("Bags").GetComponent<Image>().color = color4;

                isTimerEnd = false;
            }
        }
        else if (!isTimer1 || !isTimer2)
        {
            // Unscaled time keeps the interval running when Time.timeScale is 0. Once Adanimation
            // sets both flags, this branch stops until BagOpen1 or the end of a countdown clears
            // one of them.
            timer2 += Time.unscaledDeltaTime;

            if (timer2 > timer1)
            {
                // The Bag only pops up while Main and its MainPart are both active; otherwise
                // timer2 keeps growing and the Bag appears on the first frame they are.
                if (GameObject.Find("Canvas").transform.Find("Main").transform.Find("MainPart").gameObject.activeSelf && GameObject.Find("Canvas").transform.Find("Main").gameObject.activeSelf)
                {
                    Adanimation();

                    timer2 = 0f;
                }
            }
        }

        // During a countdown with the Bag shown, this keeps its animator in idle instead of the
        // pop-up state.
        if (GameObject.Find("Canvas").transform.Find("Main").gameObject.activeSelf && isBagShow && isCounting)
        {
            GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Animator>().SetBool("isbag", false);
            GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Animator>().SetBool("isidle", true);
        }
    }

    public void BagOpen()
    {
        if (isTimer1)
        {
            // Started by name, so the string must match the Yanshi method; the Bag appears 0.3 s
            // later.
            StartCoroutine("Yanshi");

        }
    }

    public void BagOpen1()
    {
        isTimer1 = false;
    }

    IEnumerator Yanshi()
    {
        yield return new WaitForSeconds(0.3f);
        GameObject.Find("Canvas").transform.Find("Bag").gameObject.SetActive(true);
    }

    IEnumerator Yanshi1()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject.Find("Canvas").transform.Find("Bag").gameObject.SetActive(false);
    }

    public void BagClose()
    {
        StartCoroutine("Yanshi1");
    }


    IEnumerator Timer(int countDown)
    {
        isCounting = true;
        // For 900 the remainder is 0, so min drops to 14 and seconds becomes 60 below. The first
        // display is then 14:59 and the loops wait exactly 900 one-second steps. Without the
        // decrement the display would start at 15:59 and run a minute long.
        int min = countDown / 60;
        int seconds = countDown % 60;
        if ((countDown % 60) == 0)
        {
            min--;
        }
        while (min >= 0)
        {
            if (seconds == 0) seconds = 60;
            while (seconds > 0)
            {
                seconds--;
                seconds = seconds + timeR;
                // Borrows or carries a minute when timeR pushes seconds outside 0 to 60.
                if (seconds < 0)
                {
                    min--;
                    seconds = seconds + 60;
                }
                else if (seconds > 60)
                {
                    min++;
                    seconds = seconds - 60;
                }
                timeR = 0; //timeR的用途是大多数部分状况下显示都正确，可以减去服务器延迟的时间。
                if (min < 10)
                {
                    if (seconds < 10)
                    {
                        timertext.text = "0" + min + ":0" + seconds;
                        timetext.text = "0" + min + ":0" + seconds;
                    }
                    else
                    {
                        timertext.text = "0" + min + ":" + seconds;
                        timetext.text = "0" + min + ":" + seconds;
                    }
                }
                else
                {
                    if (seconds < 10)
                    {
                        timertext.text = min + ":0" + seconds;
                        timetext.text = min + ":0" + seconds;
                    }
                    else
                    {
                        timertext.text = min + ":" + seconds;
                        timetext.text = min + ":" + seconds;
                    }
                }
                yield return new WaitForSeconds(1f);
                // Checked after the one-second wait, so the red blink starts once 00:10 has been
                // shown for a second, and isPlay keeps it running until the countdown ends.
                if ((min * 60 + seconds) == 10)
                {
                    timertext.color = Color.red;
                    timetext.color = Color.red;
                    isPlay = true;

                    StartCoroutine("Text");
                }
            }
            // Seconds is 0 here, so this repeats the m:00 already shown; min-- then moves to the
            // next minute, and the loop ends after 00:00.
            if (min < 10)
            {
                timertext.GetComponent<Text>().text = "0" + min + ":00";
                timetext.GetComponent<Text>().text = "0" + min + ":00";
            }
            else
            {
                timertext.GetComponent<Text>().text = min + ":00";
                timetext.GetComponent<Text>().text = min + ":00";
            }
            min--;
        }
        // Clearing isPlay ends the Text blink; isTimerEnd lets Update reset the panels.
        isPlay = false;
        isTimerEnd = true;
        isBagShow = false;
        isCounting = false;
    }

    IEnumerator Text()
    {
        // timer runs from 1 down by 0.1 every 0.05 s. In the upper half, alpha drops 0.16 per
        // step; in the lower half it rises; at 0 it wraps to 1. One fade-out and fade-in takes
        // about half a second.
        float timer = 1;

        while (isPlay)
        {
            Color color2 = timertext.color;
            Color color3 = timetext.color;
            Color color1 = GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Image>().color;
            Color color4 = GameObject.Find("Canvas").transform.Find("Bags").GetComponent<Image>().color;
            if (timer >= 0.5f)
            {
                color2.a -= 0.16f;
                color3.a -= 0.16f;
                color1.a -= 0.16f;
                color4.a -= 0.16f;
            }
            else
            {
                color2.a += 0.16f;
                color3.a += 0.16f;
                color1.a += 0.16f;
                color4.a += 0.16f;
            }
            timertext.color = color2;
            timetext.color = color3;
            GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Image>().color = color1;
            GameObject.Find("Canvas").transform.Find("Bags").GetComponent<Image>().color = color4;
            timer -= 0.1f;
            yield return new WaitForSeconds(0.05f);

            if (timer <= 0)
            {
                timer = 1;
            }
        }
    }


    //点击红包时调用，播放广告
    public void Play()
    {

        Dictionary<string, string> Message = new Dictionary<string, string>();

        Message.Add("Type", "double");
        Message.Add("double_count", "0");
        SDKobj.instance.LogEvent("WatchAdvert", Message);

        // The button stays disabled until isPlayAds reports a result, and the loading ring covers
        // the wait.
        GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Button>().interactable = false;
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(true);
        SDKobj.instance.PlayVideoAds(0, isPlayAds);
    }

    //看完广告调用
    public void Success()
    {
        Dictionary<string, string> Message = new Dictionary<string, string>();

        Message.Add("Type", "double_money");
        SDKobj.instance.LogEvent("WatchSuccessAdvert", Message);
        timer = 900;
        isFirstAd = false;
        StartCoroutine(Timer(timer));
        isTimer = true;
        // Setting all three flags stops the idle interval in Update until the countdown ends.
        isTimer1 = true;
        isTimer2 = true;
        // After the countdown the Bag waits 15 or 20 unscaled seconds before popping up again.
        int bs = Random.Range(0, 2);

        if (bs == 0)
        {
            timer1 = 15;
        }
        else if (bs == 1)
        {
            timer1 = 20;
        }
        GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Animator>().SetBool("isbag", false);
    }

    //没看广告调用
    public void Fail()
    {
        GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Button>().interactable = true;
    }

    //广告播放结束后的回调
    public void isPlayAds(int code, int aattri)
    {
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(false);
        // Code 2 grants the reward, code 1 shows WatchFail and then re-enables the button, and
        // code 3 only re-enables it. Any other code just hides the ring.
        if (code == 2)
        {
            Success();
            print("播放成功");
        }
        else if (code == 1)
        {
            GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(true);
            Fail();
        } 
        else if (code == 3)
        {
            Fail();
        }
    }

    //广告红包出现
    public void Adanimation()
    {
        GameObject.Find("Canvas").transform.Find("Bag").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Animator>().Play("Bag");
        GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Animator>().SetBool("isbag", true);
        if (isFirstAd)
        {
            GameObject.Find("Canvas").transform.Find("Bag").GetComponent<Animator>().SetBool("isidle", false);
        }
        // Setting both flags stops Update from counting timer2 while the Bag is up.
        isTimer1 = true;
        isTimer2 = true;
        isBagShow = true;
    }
}
