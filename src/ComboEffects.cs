/*
 * Tracks a kill-combo counter and drives its display under the "Challenge Interface/Combo" child.
 * SetCombo is called per kill: within 5 seconds of the previous kill it bumps comboNum, stamps
 * lastTime and calls Combe, which shows the one- or two-digit count from the sprite array and
 * restarts the scale-pop coroutine. Update measures quiet time from the same lastTime. After 3
 * seconds it starts the TimeoutCombo alpha flashing once, guarded by isPlay. After more than 5
 * seconds it stops the flashing, restores full alpha, zeroes the count and hides the display.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ComboEffects : MonoBehaviour
{
    /// <summary>
    /// Time of the last kill accepted by SetCombo; both the 3-second flash and the 5-second reset
    /// in Update count from it. It starts as DateTime.MinValue, so the very first kill falls
    /// outside the 5-second window and only starts the clock.
    /// </summary>
    private DateTime lastTime;
    private DateTime nowTime;

    /// <summary>
    /// Static handle assigned in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static ComboEffects combo;
    private DateTime time;

    //连击数量
    public int comboNum;

    //连击数字图片
    public Sprite[] obj;
    /// <summary>
    /// True while TimeoutCombo should keep flashing; it stops Update from starting the coroutine
    /// again every frame and is also that coroutine's loop condition.
    /// </summary>
    public bool isPlay = false;

    private void Awake()
    {
        combo = this;
    }

    // Update is called once per frame
    void Update()
    {
        nowTime = DateTime.Now;
       // Example: 3.2 seconds after the last kill with no flash running, the flash starts once and
       // then runs until the 5-second reset or the next kill.
       if ((nowTime - lastTime).TotalSeconds >= 3 && isPlay==false)
        {
            isPlay = true;
            StartCoroutine("TimeoutCombo");
        }
        // Both checks run every frame. Past 5 seconds the first block restarts TimeoutCombo and
        // this block stops it in the same frame, and ResetColor then undoes the one alpha step the
        // coroutine ran before its first yield.
        if ((nowTime - lastTime).TotalSeconds > 5)
        {
            isPlay = false;
            StopCoroutine("TimeoutCombo");
            ResetColor();
            comboNum = 0;
            // Hides the whole combo panel, then also turns off the tens-digit image so the next
            // combo starts in single-digit layout.
            transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(false);
            transform.Find("Challenge Interface").Find("Combo").Find("Image (4)").gameObject.SetActive(false);
        }
    }

    //on kill event to add combo number
    public void SetCombo()
    {
        nowTime = DateTime.Now;
        // Uses the same 5-second window as the reset in Update, so a kill counts as long as the
        // panel has not been cleared.
        if ((nowTime - lastTime).TotalSeconds <= 5)
        {
            // Cancels any running flash and restores full alpha so the new count appears solid.
            isPlay = false;
            StopCoroutine("TimeoutCombo");
            //将渐变颜色设为不透明
            ResetColor();
            //连击 +1
            comboNum++;
            lastTime = DateTime.Now;
            // Combe reads comboNum, so it must run after the increment.
            Combe();

        }else
        {
            // Outside the window the kill only opens a new window. Example: kills at 0 s, 2 s and
            // 3 s give counts 0, 1 and 2, so the panel first shows "1" on the second kill.
            comboNum = 0;
            lastTime = DateTime.Now;
        }
    }

    /*
     *连击数量发生变化
     */
    public void Combe()
    {
        // Counts 1–9 use Image (3) alone, and 10–99 put tens in Image (3) and units in Image (4).
        // obj is indexed by digit value, so it needs at least ten sprites. Counts of 100 or more
        // leave the digits unchanged but can still update maxCombo.
        int num = comboNum;

        //如果没有显示连击数量则开启显示
        if (transform.Find("Challenge Interface").Find("Combo").gameObject.activeSelf == false)
        {
            transform.Find("Challenge Interface").Find("Combo").gameObject.SetActive(true);
        }

        //对连击数量设置
        //1-9
        if (num <= 9 && num > 0)
        {
            //隐藏连击个位(2位)
            transform.Find("Challenge Interface").Find("Combo").Find("Image (4)").gameObject.SetActive(false);
            //显示连击个位(1位)
            transform.Find("Challenge Interface").Find("Combo").Find("Image (3)").GetComponent<Image>().sprite = obj[comboNum];
            //如果数量大于 2
            if (num > 2)
            {
                //开始动画
                transform.Find("Challenge Interface").Find("Combo").GetComponent<Animator>().Play("ComboNumber");
            }
            //停止协程
            StopCoroutine("ComboAnimation");
            //重新开启新协程
            StartCoroutine("ComboAnimation");
        }
        //十位数的
        else if (num >= 10 && num < 100)
        {
            //显示连击两位数(2位)
            transform.Find("Challenge Interface").Find("Combo").Find("Image (4)").gameObject.SetActive(true);
            //设置十位数字
            transform.Find("Challenge Interface").Find("Combo").Find("Image (3)").GetComponent<Image>().sprite = obj[comboNum / 10];
            //设置个位数字
            transform.Find("Challenge Interface").Find("Combo").Find("Image (4)").GetComponent<Image>().sprite = obj[comboNum % 10];
            //开始动画
            transform.Find("Challenge Interface").Find("Combo").GetComponent<Animator>().Play("ComboNumber");
            //停止协程
            StopCoroutine("ComboAnimation");
            //重新开启新协程
            StartCoroutine("ComboAnimation");
        }
        // Records a new best only at multiples of 5 and only in MainScene. Example: with maxCombo
        // 5, a combo that reaches 12 records 10.
        if (num % 5 == 0 && SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene")&&num>GameHolder.gh.maxCombo)
        {
            GameHolder.gh.maxCombo = num;
        }
    }

    /// <summary>
    /// Waits for end of frame so ReadPixels reads the finished frame, then saves the whole screen
    /// as Combo.png in persistentDataPath, replacing any earlier file.
    /// </summary>
    IEnumerator ScreenShot()
    {
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        //将图片信息读出存到Texture2D里
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        //用于存储截图的地址
        string destination = System.IO.Path.Combine(Application.persistentDataPath, "Combo.png");
        System.IO.File.WriteAllBytes(destination, tex.EncodeToPNG());
        // Destroys the temporary texture so repeated captures do not keep textures alive.
        Destroy(tex);
    }



    /// <summary>
    /// Pops both digits to scale 2 and shrinks them by 0.1 every 0.05 s, about ten steps or half a
    /// second, then moves the Combo panel's local x to -250.
    /// </summary>
    IEnumerator ComboAnimation()
    {

        //全局数字放大2倍
        transform.Find("Challenge Interface").Find("Combo").Find("Image (3)").GetComponent<Image>().transform.localScale = new Vector3(2, 2, 2);
        // Image (4) is scaled even when hidden, so both digits stay in step if the count later
        // reaches two digits.
        transform.Find("Challenge Interface").Find("Combo").Find("Image (4)").GetComponent<Image>().transform.localScale = new Vector3(2, 2, 2);
        //当数字变大后，开始还原大小
        while (transform.Find("Challenge Interface").Find("Combo").Find("Image (3)").GetComponent<Image>().transform.localScale.x > 1)
        {
            //数字合适缩小
            Vector3 number = transform.Find("Challenge Interface").Find("Combo").Find("Image (3)").GetComponent<Image>().transform.localScale;
            number.x -= 0.1f;
            number.y -= 0.1f;
            number.z -= 0.1f;
            transform.Find("Challenge Interface").Find("Combo").Find("Image (3)").GetComponent<Image>().transform.localScale = number;

            Vector3 number1 = transform.Find("Challenge Interface").Find("Combo").Find("Image (4)").GetComponent<Image>().transform.localScale;
            number1.x -= 0.1f;
            number1.y -= 0.1f;
            number1.z -= 0.1f;
            transform.Find("Challenge Interface").Find("Combo").Find("Image (4)").GetComponent<Image>().transform.localScale = number1;

            // Restarting this coroutine from Combe on each kill begins the pop again from scale 2.
            yield return new WaitForSeconds(.05f);
        }
        // Float steps of 0.1 may stop slightly above or below 1, so the scale is set exactly to 1
        // here.
        transform.Find("Challenge Interface").Find("Combo").Find("Image (3)").GetComponent<Image>().transform.localScale = new Vector3(1, 1, 1);
        transform.Find("Challenge Interface").Find("Combo").Find("Image (4)").GetComponent<Image>().transform.localScale = new Vector3(1, 1, 1);
        //父物体向左移动
        Vector3 CV = transform.Find("Challenge Interface").Find("Combo").GetComponent<Image>().transform.localPosition;
        CV.x = -250;
        transform.Find("Challenge Interface").Find("Combo").GetComponent<Image>().transform.localPosition = CV;
    }

    /// <summary>
    /// Sets alpha to 1 on the Combo background and its three child images while keeping their RGB.
    /// This undoes any partial fade left by TimeoutCombo.
    /// </summary>
    private void ResetColor()
    {
        Color container = transform.Find("Challenge Interface").Find("Combo").GetComponent<Image>().color;
        Color container2 = transform.Find("Challenge Interface").Find("Combo").Find("Image (2)").GetComponent<Image>().color;
        Color container3 = transform.Find("Challenge Interface").Find("Combo").Find("Image (3)").GetComponent<Image>().color;
        Color container4 = transform.Find("Challenge Interface").Find("Combo").Find("Image (4)").GetComponent<Image>().color;
        container.a = 1;
        container2.a = 1;
        container3.a = 1;
        container4.a = 1;
        transform.Find("Challenge Interface").Find("Combo").GetComponent<Image>().color = container;
        transform.Find("Challenge Interface").Find("Combo").Find("Image (2)").GetComponent<Image>().color = container2;
        transform.Find("Challenge Interface").Find("Combo").Find("Image (3)").GetComponent<Image>().color = container3;
        transform.Find("Challenge Interface").Find("Combo").Find("Image (4)").GetComponent<Image>().color = container4;

    }

    /// <summary>
    /// 倒计时Combo的渐变方法
    /// </summary>
    /// <returns></returns>
    IEnumerator TimeoutCombo()
    {
        // timer drops 0.1 every 0.05 s step. While it is at least 0.5, all four alphas fall by
        // 0.16, and below that they rise by 0.16, so each half-second cycle dims the panel and
        // brings it back.
        float timer = 1;
        //渐变的颜色
        while (isPlay == true)
        {

            Color container = transform.Find("Challenge Interface").Find("Combo").GetComponent<Image>().color;
            Color container2 = transform.Find("Challenge Interface").Find("Combo").Find("Image (2)").GetComponent<Image>().color;
            Color container3 = transform.Find("Challenge Interface").Find("Combo").Find("Image (3)").GetComponent<Image>().color;
            Color container4 = transform.Find("Challenge Interface").Find("Combo").Find("Image (4)").GetComponent<Image>().color;
            if (timer >= 0.5)
            {
                container.a -= 0.16f;
                container2.a -= 0.16f;
                container3.a -= 0.16f;
                container4.a -= 0.16f;
            }
            else
            {
                container.a += 0.16f;
                container2.a += 0.16f;
                container3.a += 0.16f;
                container4.a += 0.16f;
            }

            transform.Find("Challenge Interface").Find("Combo").GetComponent<Image>().color = container;
            transform.Find("Challenge Interface").Find("Combo").Find("Image (2)").GetComponent<Image>().color = container2;
            transform.Find("Challenge Interface").Find("Combo").Find("Image (3)").GetComponent<Image>().color = container3;
            transform.Find("Challenge Interface").Find("Combo").Find("Image (4)").GetComponent<Image>().color = container4;
            timer -= 0.1f;
            yield return new WaitForSeconds(0.05f);
            // Wrapping back to 1 starts the next fade-out half; the loop ends only when isPlay is
            // cleared.
            if (timer <= 0)
            {
                timer = 1;
            }
        }
    }

}
