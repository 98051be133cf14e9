/*
 * Loads the buff table from BUFF.json in streaming assets when the object wakes and parses it with
 * JsonUtility into the static buff field. It then adds 25 to the UIManager loading bar and clears
 * its isLevelLoad flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Buff : MonoBehaviour
{

    /// <summary>
    /// Stays null until load has parsed the file.
    /// </summary>
    public static Buff_class buff;


    private string content;//字符串类型content.
    private WWW load_type;

    //一开始进入游戏的时候加载一些数据
    void Awake()
    {
        StartCoroutine(load());//协同程序加载
    }

    IEnumerator load()
    {


        //第一步首先读取本地存储的json格式的buff数据   

        string path = Application.streamingAssetsPath + "/BUFF.json";
        if (Application.platform == RuntimePlatform.Android)//判断平台
        {
            //安卓下的读取文件方式
            load_type = new WWW(path);
        }
        else
        {//window下的读取方式
            load_type = new WWW("file://" + path);
        }
        yield return load_type;//读取完毕回执施行下一句语句
        content = load_type.text;//内容
        buff = JsonUtility.FromJson<Buff_class>(content);//转换成类对象
        yield return null;

        GameObject.Find("Canvas").GetComponent<UIManager>().loadingBarV += 25;

        GameObject.Find("Canvas").GetComponent<UIManager>().isLevelLoad = false;

    }

}
