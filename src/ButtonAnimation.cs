/*
 * Press animations and ad rewards for main-screen buttons. Click and the three close methods
 * shrink the button's RectTransform in a short coroutine and restore it. They then activate every
 * openUI entry and deactivate every closeUI entry. The two ad buttons show LoadingRing and request
 * a video from SDKobj. Their callbacks grant 100 money through Data.init on code 2 and hide the
 * reward panels, or show a WatchFail panel on code 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//主页面上按钮的一些动画
public class ButtonAnimation : MonoBehaviour
{

    /// <summary>
    /// Activated once the press animation has finished.
    /// </summary>
    public GameObject[] openUI;
    /// <summary>
    /// Deactivated right after openUI is shown.
    /// </summary>
    public GameObject[] closeUI;

    // Use this for initialization
    void Start()
    {

    }

    public void Click()
    {
        StartCoroutine(Scale());


    }

    /// <summary>
    /// scale falls by 0.01 per step from 1 to about 0.9. For the first steps the button takes that
    /// scale down to 0.95; after that, maxS climbs back from 0.95. The button dips and recovers
    /// over about eleven steps of at least 0.01 s each.
    /// </summary>
    IEnumerator Scale()
    {
        float scale = 1f;
        float maxS = 0.95f;
        while (scale >= 0.9)
        {
            if (scale >= 0.95f)
            {
                GetComponent<RectTransform>().localScale = new Vector2(scale, scale);
            }
            else
            {
                GetComponent<RectTransform>().localScale = new Vector2(maxS, maxS);
                maxS += 0.01f;
            }
            scale -= 0.01f;
            yield return new WaitForSeconds(0.01f);
        }
        // Sets exactly 1 so the float steps leave no leftover shrink.
        GetComponent<RectTransform>().localScale = new Vector2(1, 1);

        // The panels swap only after the animation, so the press stays visible on the button.
        for (int i = 0; i < openUI.Length; i++)
        {
            openUI[i].SetActive(true);
        }

        for (int i = 0; i < closeUI.Length; i++)
        {
            closeUI[i].SetActive(false);
        }


    }

    //关卡界面双倍广告按钮
    public void ADButton(GameObject obj)
    {
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(true);
        // isPlayAds runs when the SDK reports the result, and the loading ring stays up until
        // then.
        SDKobj.instance.PlayVideoAds(0, isPlayAds);

        Dictionary<string, string> Message = new Dictionary<string, string>();

        Message.Add("Type", "ADButton");
        Message.Add("ADButton_count", "0");
        SDKobj.instance.LogEvent("WatchAdvert", Message);
    }

    public void isPlayAds(int code, int aattri)
    {
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(false);
        // Code 2 means the video was watched: the end-screen reward panels close and 100 money is
        // added. Code 1 only shows WatchFail. The ring is hidden on every code.
        if (code == 2)
        {

            GameObject.Find("Canvas").transform.Find("End Interface").Find("BG").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("End Interface").Find("Banknote").gameObject.SetActive(false);


            Data.init.AddMoney(100);

            print("播放成功");

            Dictionary<string, string> Message = new Dictionary<string, string>();

            Message.Add("Type", "AddMoney");
            SDKobj.instance.LogEvent("WatchSuccessAdvert", Message);
        }
        else if (code == 1)
        {
            GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(true);
        }
    }

    //车库界面双倍广告按钮
    public void GarageADButton(GameObject obj)
    {
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(true);
        // Same flow as ADButton, but the result goes to isPlayGarageAds, which updates the Garage
        // screen.
        SDKobj.instance.PlayVideoAds(0, isPlayGarageAds);

        Dictionary<string, string> Message = new Dictionary<string, string>();

        Message.Add("Type", "GarageADButton");
        Message.Add("GarageADButton_count", "0");
        SDKobj.instance.LogEvent("WatchAdvert", Message);


    }

    public void isPlayGarageAds(int code, int aattri)
    {
        GameObject.Find("Canvas").transform.Find("LoadingRing").gameObject.SetActive(false);
        if (code == 2)
        {

            // Garage is looked up as its own object, not under Canvas.
            GameObject.Find("Garage").transform.Find("Fail").gameObject.SetActive(false);
            GameObject.Find("Garage").transform.Find("BG").gameObject.SetActive(false);

            Data.init.AddMoney(100);
            // The Money label is rewritten from Data.init.GetMoney so it shows the new total.
            GameObject.Find("Garage").transform.Find("Money").Find("Text").GetComponent<Text>().text = Data.init.GetMoney().ToString();

            Dictionary<string, string> Message = new Dictionary<string, string>();

            Message.Add("Type", "AddMoney");
            SDKobj.instance.LogEvent("WatchSuccessAdvert", Message);
            print("播放成功");
        }
        else if (code == 1)
        {
            GameObject.Find("Garage").transform.Find("WatchFail").gameObject.SetActive(true);
        }
    }

    IEnumerator CloseWatchFail()
    {
        GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("Canvas").transform.Find("WatchFail").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("End Interface").Find("BG").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("End Interface").Find("Banknote").gameObject.SetActive(false);

    }

    IEnumerator CloseGarageWatchFail()
    {
        GameObject.Find("Garage").transform.Find("WatchFail").gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        GameObject.Find("Garage").transform.Find("WatchFail").gameObject.SetActive(false);
        GameObject.Find("Garage").transform.Find("Fail").gameObject.SetActive(false);
        GameObject.Find("Garage").transform.Find("BG").gameObject.SetActive(false);
    }

    //主界面隐藏和显示按钮
    public void MainHideAndShow()
    {
        Animator anim = GameObject.Find("Canvas").transform.Find("Main").Find("MainPart").GetComponent<Animator>();
        // The animator's isShow flag records the current state. When it is set, the hide clip
        // plays and the flag clears, so the next tap plays the show clip.
        if (anim.GetBool("isShow"))
        {
            anim.Play("MainpartSubset");
            anim.SetBool("isShow", false);
        }
        else
        {
            anim.Play("MainpartSubset2");
            anim.SetBool("isShow", true);
        }

    }

    public void GarageBankNoteClose()
    {
        GameObject.Find("Garage").transform.Find("Fail").gameObject.GetComponent<Animator>().Play("FailColse");
        StartCoroutine(LevelNoteScale());
    }

    public void BankNoteClose()
    {
        GameObject.Find("Canvas").transform.Find("End Interface").Find("Banknote").gameObject.GetComponent<Animator>().Play("BanknoteColse");
        StartCoroutine(LevelNoteScale());
    }

    public void LevelNoteClose()
    {
        GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").gameObject.GetComponent<Animator>().Play("ShutDown");
        StartCoroutine(LevelNoteScale());
    }

    /// <summary>
    /// Shared by the three close methods.
    /// </summary>
    IEnumerator LevelNoteScale()
    {
        float scale = 1f;
        float maxS = 0.95f;
        while (scale >= 0.9)
        {
            if (scale >= 0.95f)
            {
                GetComponent<RectTransform>().localScale = new Vector2(scale, scale);
            }
            else
            {
                GetComponent<RectTransform>().localScale = new Vector2(maxS, maxS);
                maxS += 0.01f;
            }
            scale -= 0.01f;
            yield return new WaitForSeconds(0.01f);
        }
        GetComponent<RectTransform>().localScale = new Vector2(1, 1);
        // The extra 0.2 s gives the close clip started by the caller time to play before the
        // panels swap.
        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < openUI.Length; i++)
        {
            openUI[i].SetActive(true);
        }

        for (int i = 0; i < closeUI.Length; i++)
        {
            closeUI[i].SetActive(false);
        }
    }
}
