/*
 * Loads Level.json from streaming assets at wake and parses it into the static level table that
 * other scripts index. It then passes the level IDs to Data and advances the loading bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReadLevel : MonoBehaviour
{

    public static Level_class level;
    private string content;
    WWW load_type;


    void Awake() {

        StartCoroutine(load());
    }
    IEnumerator load(){

        string path = Application.streamingAssetsPath + "/Level.json";
        if (Application.platform == RuntimePlatform.Android){
            load_type = new WWW(path);
        }
        else{
            load_type = new WWW("file://" + path);
        }
        yield return load_type;
        content = load_type.text;
        level = JsonUtility.FromJson<Level_class>(content);

        int[] cache = new int[level.Level.Count];
        for (int i = 0; i < cache.Length; i++) {

            cache[i] = level.Level[i].ID;
        }
        
        yield return null;

        Data.init.InitLevelList(cache);
        GameObject.Find("Canvas").GetComponent<UIManager>().loadingBarV += 25f;
        GameObject.Find("Canvas").GetComponent<UIManager>().isLevelLoad = false;

    }
}
