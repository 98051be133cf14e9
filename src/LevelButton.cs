/*
 * Opens and fills a level's detail panel when a level button is clicked, and picks that level's
 * task text by language code. Click copies this button's values into the LevelButton on the
 * panel's own Button, so later code that reads that panel, such as the ad reward in SuccessPlay,
 * sees the chosen level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public string levelName { get; set; }
    public int level { get; set; }
    public int levelNum { get; set; }
    /// <summary>
    /// Task text per language, indexed through GetLanguage, so it needs nine entries to cover IT.
    /// </summary>
    public string[] taskDes { get; set; }
    public string rewardDes { get; set; }
    public bool watchAD { get; set; }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each lookup starts from an active object named Canvas and walks Level/LevelNote by child
    /// name, so a renamed child makes Find return null and the call throws.
    /// </summary>
    public void Click()
    {
        GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").gameObject.GetComponent<Animator>().Play("LevelNote");
        GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Text").GetComponent<Text>().text = levelName;
        // The panel's Button carries this same class, and level and levelNum are copied onto it
        // here.
        GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().level = level;
        GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button").GetComponent<LevelButton>().levelNum = levelNum;
        GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Text (1)").GetComponent<Text>().text = GetLanguage(Data.init.GetLanguage());
        GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Text (1)").Find("Text (1)").GetComponent<Text>().text = rewardDes;

        GameObject.Find("Canvas").transform.Find("Level").Find("BG").gameObject.SetActive(true);
        UIManager.ui.ChangeLockLevel(levelNum);

        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().clickClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
    }

    public string GetLanguage(string lang)
    {
        // The codes map to slots in order, from CH=0 to IT=8. Any other code keeps the default 2,
        // the same slot as KR. For example, "FR" returns taskDes[4].
        int times = 2;
        switch (lang)
        {
            case "CH":
                times = 0;
                break;
            case "US":
                times = 1;
                break;
            case "KR":
                times = 2;
                break;
            case "JP":
                times = 3;
                break;
            case "FR":
                times = 4;
                break;
            case "GR":
                times = 5;
                break;
            case "RU":
                times = 6;
                break;
            case "SP":
                times = 7;
                break;
            case "IT":
                times = 8;
                break;
        }
        return taskDes[times];
    }
}
