/*
 * Runs a rewarded-ad flow that pauses a level and then resumes it after an on-screen countdown.
 * Each Click_Button variant logs an analytics event, disables its panel's Play button, stops the
 * level, shows a loading ring and requests a video ad with isPlayAds as the result callback.
 * isPlayAds passes the recognised results to Fail, which sets a deadline four seconds ahead.
 * Update turns that deadline into a 3-2-1 display and then calls UIManager.StartLevelGame. One
 * second later Recover re-enables the Play buttons, and ReturnLang picks a localized string by the
 * saved language code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level_AD : MonoBehaviour
{
    /// <summary>
    /// True from Fail until the countdown reaches zero; Update does nothing while it is false.
    /// </summary>
    private bool start;
    /// <summary>
    /// Deadline for the countdown, set four seconds ahead by Fail and pushed back again by Update
    /// while WatchFail is open.
    /// </summary>
    private DateTime time;
    public Sprite[] timer;
    private VideoAdsCallback videoAdsCallback;

    // Start is called before the first frame update
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
        if (start == true)
        {
            int level = GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum;
            // Seconds is the truncated whole-second part, so a deadline 3.9 s away reads 3 and one
            // 0.4 s past reads 0.
            TimeSpan remaining = time - DateTime.Now;
            // While the WatchFail panel is open the deadline is reset every frame, so the full
            // four-second countdown begins only once that panel closes.
            if (GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.activeSelf == true)
            {
                time = DateTime.Now;
                time = time.AddSeconds(4);
                return;
            }
            // Traced from Fail, Seconds reads 3, 2, 1 and 0 in turn, about one second each,
            // showing Countdown3, Countdown2 and Countdown and then resuming the level. Within one
            // second the activation calls repeat every frame, which simply leaves the object
            // active.
            if (remaining.Seconds <= 3)
            {
                if (remaining.Seconds == 3)
                {
                    GameObject.Find("Canvas").transform.Find("Countdown3").gameObject.SetActive(true);
                    // A sound setting of 0 stops the clip right after the object is activated,
                    // keeping the countdown silent.
                    if (Data.init.GetSound() == 0)
                    {
                        GameObject.Find("Canvas").transform.Find("Countdown3").GetComponent<AudioSource>().Stop();
                    }
                }
                if (remaining.Seconds == 2)
                {
                    GameObject.Find("Canvas").transform.Find("Countdown3").gameObject.SetActive(false);
                    GameObject.Find("Canvas").transform.Find("Countdown2").gameObject.SetActive(true);
                    if (Data.init.GetSound() == 0)
                    {
                        GameObject.Find("Canvas").transform.Find("Countdown2").GetComponent<AudioSource>().Stop();
                    }
                }
                if (remaining.Seconds == 1)
                {
                    GameObject.Find("Canvas").transform.Find("Countdown2").gameObject.SetActive(false);
                    GameObject.Find("Canvas").transform.Find("Countdown").gameObject.SetActive(true);
                    if (Data.init.GetSound() == 0)
                    {
                        GameObject.Find("Canvas").transform.Find("Countdown").GetComponent<AudioSource>().Stop();
                    }
                }
                // Zero, or a deadline already passed while the app was away, ends the countdown.
                // Clearing start first stops later frames from calling StartLevelGame again.
                if (remaining.Seconds <= 0)
                {
                    start = false;
                    GameObject.Find("Canvas").GetComponent<UIManager>().StartLevelGame();
                    GameObject.Find("Canvas").transform.Find("Countdown").gameObject.SetActive(false);
                    GameObject.Find("Canvas").transform.Find("Countdown2").gameObject.SetActive(false);
                    GameObject.Find("Canvas").transform.Find("Countdown3").gameObject.SetActive(false);
                    // Started by name, so renaming Recover breaks this call without a compile
                    // error.
                    StartCoroutine("Recover");
                }
            }
        }
    }

    /// <summary>
    /// Re-enables the Play buttons of all four panels one second after the level resumes, whichever
    /// Click_Button variant disabled one.
    /// </summary>
    IEnumerator Recover()
    {
        yield return new WaitForSeconds(1f);
        GameObject.Find("Canvas").transform.Find("LevelOne").Find("Play").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").transform.Find("LevelThree").Find("Play").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").transform.Find("LevelFour").Find("Play").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").transform.Find("LevelFives").Find("Play").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Click_Button_3, _4 and _5 repeat this sequence for the LevelThree, LevelFour and LevelFives
    /// panels, each with its own event type. The Play button disabled here stays disabled until
    /// Recover runs after the countdown.
    /// </summary>
    public void Click_Button()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Type", "reduce_time");
        param.Add("reduce_time_count", "0");
        SDKobj.instance.LogEvent("WatchAdvert", param);
        GameObject.Find("Canvas").transform.Find("LevelOne").Find("TimeOne").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelOne").Find("Play").GetComponent<Button>().interactable = false;
        GameObject.Find("Canvas").GetComponent<UIManager>().StopLevelGame();
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(true);
        // The isPlayAds callback is what links the ad result back to the countdown; a code other
        // than 1, 2 or 3 only hides the ring, so the level stays stopped and the Play button stays
        // disabled.
        SDKobj.instance.PlayVideoAds(0, isPlayAds);
    }

    public void Click_Button_3()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Type", "reduce_destruction_amount");
        param.Add("reduce_destruction_amount_count", "0");
        SDKobj.instance.LogEvent("WatchAdvert", param);
        GameObject.Find("Canvas").transform.Find("LevelThree").Find("TimeThree").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelThree").Find("Play").GetComponent<Button>().interactable = false;
        GameObject.Find("Canvas").GetComponent<UIManager>().StopLevelGame();
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(true);
        SDKobj.instance.PlayVideoAds(0, isPlayAds);
    }

    public void Click_Button_4()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Type", "reduce_destruction_amount_and_time");
        param.Add("reduce_destruction_amount_and_time_count", "0");
        SDKobj.instance.LogEvent("WatchAdvert", param);
        GameObject.Find("Canvas").transform.Find("LevelFour").Find("TimeFour").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelFour").Find("Play").GetComponent<Button>().interactable = false;
        GameObject.Find("Canvas").GetComponent<UIManager>().StopLevelGame();
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(true);
        SDKobj.instance.PlayVideoAds(0, isPlayAds);
    }

    public void Click_Button_5()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Type", "reduce_combo_amount");
        param.Add("reduce_combo_amount_count", "0");
        SDKobj.instance.LogEvent("WatchAdvert", param);
        GameObject.Find("Canvas").transform.Find("LevelFives").Find("TimeFives").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("LevelFives").Find("Play").GetComponent<Button>().interactable = false;
        GameObject.Find("Canvas").GetComponent<UIManager>().StopLevelGame();
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(true);
        SDKobj.instance.PlayVideoAds(0, isPlayAds);
    }

    /// <summary>
    /// Ad result callback. The ring is hidden whatever the code is. Codes 1, 2 and 3 all start the
    /// countdown that resumes the level, and code 1 also opens WatchFail, which holds the countdown
    /// until that panel closes.
    /// </summary>
    public void isPlayAds(int code, int aattri)
    {
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(false);
        if (code == 2)
        {
            print("播放成功");
            Fail();
        }
        else if (code == 1)
        {
            GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(true);
            Fail();
        }
        else if(code == 3)
        {
            Fail();
        }
    }

    /// <summary>
    /// Calling this again while a countdown is running restarts it from four seconds.
    /// </summary>
    public void Fail()
    {
        start = true;
        time = DateTime.Now;
        time = time.AddSeconds(4);
    }

    /// <summary>
    /// Deactivates the given object after a 0.2-second delay.
    /// </summary>
    IEnumerator Close(GameObject obj)
    {
        yield return new WaitForSeconds(0.2f);
        obj.SetActive(false);
    }

    /// <summary>
    /// Shows the WatchFail panel for 0.1 seconds, then hides it again.
    /// </summary>
    IEnumerator CloseWatchFail()
    {
        GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(false);
    }

    /// <summary>
    /// Reads the field of the Localization entry at id that matches the saved language code; any
    /// code outside the nine listed leaves the result null.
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
            default:
                break;
        }
        return lang;
    }
    /// <summary>
    /// Its parameter list matches isPlayAds.
    /// </summary>
    public delegate void VideoAdsCallback(int code, int attri);
}
