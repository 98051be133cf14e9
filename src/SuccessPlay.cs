/*
 * Runs a rewarded video ad on the victory screen and, when it completes, multiplies the level's
 * coin reward. Player logs a WatchAdvert event, shows the LoadingRing and starts the video through
 * SDKobj with isPlayAds as the callback. The callback hides the ring and routes the result code.
 * Success reads the chosen level from the LevelNote panel button that LevelButton.Click filled,
 * then asks Data for that level's info to choose double or fourfold. It then updates the Victory
 * texts and adds coins from the reward source of the active scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SuccessPlay : MonoBehaviour
{
    /// <summary>
    /// Index into ReadLevel.level.Level, refreshed from the LevelNote button's levelNum each time
    /// Success runs.
    /// </summary>
    int level;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Player()
    {

        // Analytics parameters for the ad request; addmoney_count is always "0" here.
        Dictionary<string, string> datas = new Dictionary<string, string>();
        datas.Add("Type", "addmoney");
        datas.Add("addmoney_count", "0");

        SDKobj.instance.LogEvent("WatchAdvert", datas);

        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(true);
        // isPlayAds receives the outcome code and an attribute value that it ignores.
        SDKobj.instance.PlayVideoAds(0, isPlayAds);
    }

    /**
	 * 广告播放完成回调（2：达成条件，1 : 未完成播放    ，3 : token失败） 
	 * 
	 * 广告播放回调信息
	 * @codes 广告播放返回的code
	 * @attri  广告播放成功的 返还类型（目前没用）
	 *    */
    public void isPlayAds(int code, int aattri)
    {
        // The ring is hidden for every code. Codes other than 1, 2 and 3 do nothing more.
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(false);
        if (code == 2)
        {
            Success();
            print("播放成功");

        }
        else if (code == 1)
        {
            // Code 1 shows WatchFail and then calls Fail. Code 3 only calls Fail, whose body is
            // empty.
            GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(true);
            Fail();
        }
        else if (code == 3)
        {
            Fail();
        }
       
    }

    /// <summary>
    /// Shows WatchFail for one second and then hides it. It runs only if started with
    /// StartCoroutine.
    /// </summary>
    IEnumerator CloseWatchFail()
    {
        GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(false);
    }


    void Success()
    {


        // Relies on LevelButton.Click having set levelNum on this button. If it was never set, the
        // default 0 selects the first entry.
        level = GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum;
        // Disables the Victory panel's Image (1)/Button before any coins are added.
        GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Victory").transform.Find("Image (1)").Find("Button").GetComponent<Button>().interactable = false;
        // Element 1 of the level info, parsed as an int, picks the multiplier: 1 gives double,
        // anything else gives fourfold. A non-numeric value makes int.Parse throw.
        if (int.Parse(Data.init.GetLevelInfo(ReadLevel.level.Level[level].ID)[1]) == 1)
        {


            Dictionary<string, string> datas = new Dictionary<string, string>();
            datas.Add("Type", "double_addmoney");
            SDKobj.instance.LogEvent("WatchSuccessAdvert", datas);

            // Level_2 and Level_6 share Level2's reward. In any other scene the button is disabled
            // and the event is logged, but no coins are added.
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_1"))
            {
                // The texts show twice the scene's reward, but only one extra reward is added. For
                // example, countDownMoney 50 shows "+100" and adds 50.
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + CountDown.countdown.countDownMoney * 2;
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + CountDown.countdown.countDownMoney * 2;
                Data.init.AddMoney(CountDown.countdown.countDownMoney);
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3"))
            {
                // Level_3 and Level_4 both take their reward from DestroyVehicle's destMoney.
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + DestroyVehicle.destroyvehicle.destMoney * 2;
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + DestroyVehicle.destroyvehicle.destMoney * 2;
                Data.init.AddMoney(DestroyVehicle.destroyvehicle.destMoney);
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
            {
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + DestroyVehicle.destroyvehicle.destMoney * 2;
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + DestroyVehicle.destroyvehicle.destMoney * 2;
                Data.init.AddMoney(DestroyVehicle.destroyvehicle.destMoney);
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_5"))
            {
                // Level_5 takes its reward from Combo's ComboMoney.
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + Combo.combo.ComboMoney * 2;
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + Combo.combo.ComboMoney * 2;
                Data.init.AddMoney(Combo.combo.ComboMoney);
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2") || SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
            {
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + Level2.level2.level2Money * 2;
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + Level2.level2.level2Money * 2;
                Data.init.AddMoney(Level2.level2.level2Money);
            }
        }
        else
        {
            // The fourfold branch shows four times the reward and adds three times it. For
            // example, destMoney 30 shows "+120" and adds 90.
            Dictionary<string, string> datas = new Dictionary<string, string>();
            datas.Add("Type", "fourfold_addmoney");
            SDKobj.instance.LogEvent("WatchSuccessAdvert", datas);


            // The scene checks mirror the double branch, so a scene not listed here changes no
            // text and adds no coins.
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_1"))
            {
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + CountDown.countdown.countDownMoney * 4;
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + CountDown.countdown.countDownMoney * 4;
                Data.init.AddMoney(CountDown.countdown.countDownMoney * 3);
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_3"))
            {
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + DestroyVehicle.destroyvehicle.destMoney * 4;
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + DestroyVehicle.destroyvehicle.destMoney * 4;
                Data.init.AddMoney(DestroyVehicle.destroyvehicle.destMoney * 3);
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
            {
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + DestroyVehicle.destroyvehicle.destMoney * 4;
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + DestroyVehicle.destroyvehicle.destMoney * 4;
                Data.init.AddMoney(DestroyVehicle.destroyvehicle.destMoney * 3);
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_5"))
            {
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + Combo.combo.ComboMoney * 4;
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + Combo.combo.ComboMoney * 4;
                Data.init.AddMoney(Combo.combo.ComboMoney * 3);
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2") || SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
            {
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Fraction2").GetComponent<Text>().text = "+" + Level2.level2.level2Money * 4;
                GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory").Find("Image (1)").Find("Text").GetComponent<Text>().text = "+" + Level2.level2.level2Money * 4;
                Data.init.AddMoney(Level2.level2.level2Money * 3);
            }
        }
    }

    /// <summary>
    /// Empty: both failure codes end here with no further effect.
    /// </summary>
    void Fail()
    {

    }
}
