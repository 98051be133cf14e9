/*
 * Shares a screenshot, or opens a feedback email, through Android intent choosers, and also quits
 * the app. While a flow runs, isProcessing blocks any new one. The lock lifts only after
 * OnApplicationFocus reports that the game has focus again. In the editor, the Android calls are
 * skipped and only the waits and the lock run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Share : MonoBehaviour
{
    public GameObject waitObject;   // 截屏并分享前，打开一个等待图片
    private bool isProcessing;          // 是否正在执行截屏和分享过程
    private bool isFocus;               // 分享面板是否开启，即游戏界面是否得到关注
    string shareDefaultText = "https://play.google.com/store/apps/details?id=com.example.game";

    /// <summary>
    /// Each access makes a new UnityPlayer class handle and reads its current activity, which is
    /// needed for the content resolver and for startActivity.
    /// </summary>
    static AndroidJavaObject currentActivity 
    {
        get { 
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
           
            return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    void Awake(){
        waitObject.SetActive(false);
    }
    /// <summary>
    /// A tap while a share or mail flow is running is ignored.
    /// </summary>
    public void OnShareNative()
    {
        if (!isProcessing)
            StartCoroutine(TakeScreenshot());
    }
      //退出按钮
    public void OnQuitGame()
    {
        
        Application.Quit();
    }
    public void OnConnect(){
        if (!isProcessing)
            StartCoroutine(SendMailAndroid());
    }

    private System.Collections.IEnumerator TakeScreenshot()
    {
        Dictionary<string, string> TakeScreenShot = new Dictionary<string, string>();
        TakeScreenShot.Add("Type", "takescreenshot");
        SDKobj.instance.LogEvent("Takescreenshot", TakeScreenShot);
        isProcessing = true;
        // ReadPixels reads the frame being rendered, so it has to wait until rendering of this
        // frame ends. Called earlier, it could capture an unfinished image.
        yield return new WaitForEndOfFrame();
        //获取插件包存储文件夹路径
        string destination = Path.Combine(Application.persistentDataPath, "Combo.png");
        switch (UnityEngine.Random.Range(0,3)) {
            case 0:
                destination = Path.Combine(Application.persistentDataPath, "Combo.png");
                break;
            case 1:
                destination = Path.Combine(Application.persistentDataPath, "Combo.png");
                break;
            case 2:
                destination = Path.Combine(Application.persistentDataPath, "Combo.png");
                break;
        }
        // Each share captures the current screen anew and writes it over the last Combo.png.
        // 1 创建图片数据文件
        int width = Screen.width;
        int height = Screen.height;
        // Matches the full screen size, with no alpha and no mipmaps, so ReadPixels can copy the
        // whole screen to pixel (0,0).
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // 2. 边长渲染边存储图片 render ahead
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        //3存储截屏图片
        File.WriteAllBytes(destination, tex.EncodeToPNG());
        // The PNG bytes are already written, so the texture is freed at once.
        Destroy(tex);
        yield return new WaitForSeconds(0.3f);

        if (!Application.isEditor)
        {
            //4.从本地读取图片
            WWW www = new WWW("file://" + destination);
            // Polls each frame until the file reload finishes, which keeps the game running.
            while (!www.isDone)
                yield return null;
            Texture2D picture = www.texture;
            // The reloaded image is re-encoded to PNG and passed through a Base64 encode and
            // Android's Base64 decode. This gives the Java byte array that BitmapFactory decodes.
            byte[] bytes = new AndroidJavaObject("android.util.Base64").CallStatic<byte[]>("decode", Convert.ToBase64String(picture.EncodeToPNG()), 0);
            AndroidJavaObject bitmap = new AndroidJavaObject("android.graphics.BitmapFactory").CallStatic<AndroidJavaObject>("decodeByteArray", bytes, 0, bytes.Length);
            AndroidJavaClass bitmapClass = new AndroidJavaClass("android.graphics.Bitmap$CompressFormat");
            AndroidJavaObject compress = bitmapClass.GetStatic<AndroidJavaObject>("JPEG");
            AndroidJavaObject byteArrayOutputStream = new AndroidJavaObject("java.io.ByteArrayOutputStream");
            // Compresses the bitmap as JPEG at quality 100 into an in-memory stream.
            bitmap.Call<bool>("compress", compress, 100, byteArrayOutputStream);
            // Inserts the bitmap into the device's image store through the activity's content
            // resolver. The returned URI string becomes the stream attached to the intent.
            string path = new AndroidJavaClass("android.provider.MediaStore$Images$Media").CallStatic<string>("insertImage", currentActivity.Call<AndroidJavaObject>("getContentResolver"), bitmap, picture.name, string.Empty);
            Destroy(picture);
            www.Dispose();
            AndroidJavaObject uri = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", path);


            // 4. sharingIntent．setType(@"image/*")
            //分享Intent
            AndroidJavaObject sharingIntent = new AndroidJavaObject("android.content.Intent");
            sharingIntent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
            sharingIntent.Call<AndroidJavaObject>("setType", "image/*");

            sharingIntent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uri);
            // 在此将图片和文本一起发送
            sharingIntent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT",shareDefaultText);

            string shareText = "Share to";
            // Any of the three Chinese system languages gets a Chinese chooser title. Every other
            // language keeps the English default.
            switch (Application.systemLanguage) {
                case SystemLanguage.Chinese:
                    shareText = "分享到";
                    break;
                case SystemLanguage.ChineseSimplified:
                    shareText = "分享到";
                    break;
                case SystemLanguage.ChineseTraditional:
                    shareText = "分享到";
                    break;
            }
            // createChooser is static on Intent and is reached here through the intent object's
            // class. Starting the chooser moves focus away from the game.
            AndroidJavaObject createChooser = sharingIntent.CallStatic<AndroidJavaObject>("createChooser", sharingIntent, shareText);
            currentActivity.Call("startActivity", createChooser);

            // Gives the chooser time to take focus, so isFocus has turned false before the wait
            // below. Without this pause, the lock could lift right away.
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitUntil(() => isFocus);        // 面板关闭后解除过程锁定
        isProcessing = false;
    }


    /// <summary>
    /// An earlier share flow that shows waitObject while it runs. It writes no file and passes the
    /// encoded PNG bytes straight to Uri.parse.
    /// </summary>
    private System.Collections.IEnumerator TakeScreenshot_Old()
    {
        isProcessing = true;
        waitObject.SetActive(true);
        yield return new WaitForEndOfFrame();

        // 1 创建图片数据文件
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // 2. 边长渲染边存储图片 render ahead
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        yield return new WaitForSeconds(0.3f);

        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", tex.EncodeToPNG());
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Can you beat my score?");

            intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "分享你的数据");
            currentActivity.Call("startActivity", chooser);

            yield return new WaitForSeconds(1f);
        }

        yield return new WaitUntil(() => isFocus);        // 面板关闭后解除过程锁定
        isProcessing = false;
        waitObject.SetActive(false);
    }

    // When the app focus is changed.
    void OnApplicationFocus(bool focusStatus)
    {
        // Tracks whether the game window has focus, which is the condition the share and mail
        // coroutines wait on before they release the lock.
        isFocus = focusStatus;
    }   

    /// <summary>
    /// Opens a chooser for sending a feedback email with a fixed recipient, subject and body, and
    /// keeps waitObject shown until focus returns.
    /// </summary>
    private System.Collections.IEnumerator SendMailAndroid()
    {
        isProcessing = true;
        waitObject.SetActive(true);

        if (!Application.isEditor)
        {
            // 1 创建系统的Intent服务类
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

            // 2. 设置分享模式 intent .action = "ACTION_SEND"
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            // 3. 设置发送邮件目标用户 intent.setExtra("String: addres_email", "AStringArray: String")
            string[] mailto = new string[1] { "feedback@support.example" };
            // EXTRA_EMAIL expects a string array, so the single recipient is wrapped in a
            // one-element array.
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_EMAIL"), mailto); // 用EXTRA_EMAIL关键字

            // 便捷设置邮件的主题 intent.putExtra("String: title", "String: content")
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "[USERFEED]Android Test Feedback"); // 用EXTRA_SUBJECT关键字

            // 5. 便捷设置初始邮件中的内容 intent.putExtra("String: contentType", "String: content")
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "We will get your suggestion!"); // 用EXTRA_TEXT关键字

            // 6. 便捷设置邮件内容类型 intent.type = "plain/text"
            intentObject.Call<AndroidJavaObject>("setType", "plain/text");

            // 7. 开启指定的设置了分享模式的需求 activity
            // 获得Activity
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Send your idea!");
            currentActivity.Call("startActivity", chooser);

            yield return new WaitForSeconds(1f);
        }

        yield return new WaitUntil(() => isFocus);        // 面板关闭后解除过程锁定
        isProcessing = false;
        waitObject.SetActive(false);
    }
}
