/*
 * Drives a passenger load-and-unload panel in the Level_2 and Level_6 scenes, with all counts kept
 * on the shared Level2.level2 object: persons is the load in transit, person the total delivered
 * and conditionNum the goal. Passenger sizes the load from the player's vehicle and swaps the Load
 * button off and the Uninstall button on. Unloading_passengers adds the load to the total and
 * swaps them back. Watch enlarges the current load and raises advlimit, which later loads also
 * use. ALeave and BLeave restore the player's speed from the vehicle table, refresh the panel
 * labels and save a control mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level_button : MonoBehaviour
{
    private int level;

    // Start is called before the first frame update
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Load size is SeatNum plus upgrade slot 3 (truncated to int) plus Income[0] times advlimit;
    /// for example 4 seats, an upgrade of 2, an Income[0] of 3 and an advlimit of 1 give 9. The
    /// value replaces persons rather than adding to it.
    /// </summary>
    public void Passenger()
    {
        int palyerID = Data.init.GetPlayerCar();
        // The button swaps sit inside the loop, so they run once per vehicle row, and not at all
        // when the vehicle table is empty; a later row with the same ID would overwrite the load
        // set by an earlier one.
        for (int i = 0; i < GetVehicle.GetVehicle_table.Vehicle.Count; i++)
        {
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable = false;
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable = false;
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").transform.Find("Uninstall").GetComponent<Button>().interactable = true;
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").transform.Find("Uninstall").GetComponent<Button>().interactable = true;
            if (GetVehicle.GetVehicle_table.Vehicle[i].ID == palyerID)
            {
                if (Data.init.GetIsUpgrade(palyerID) == true)
                {
                    Level2.level2.persons = GetVehicle.GetVehicle_table.Vehicle[i].SeatNum + (int)Data.init.GetUpgradeInfo(palyerID)[3] + ReadLevel.level.Level[Level2.level2.level].Income[0] * Level2.level2.advlimit;
                }
                else
                {
                    Level2.level2.persons = GetVehicle.GetVehicle_table.Vehicle[i].SeatNum + ReadLevel.level.Level[Level2.level2.level].Income[0] * Level2.level2.advlimit;
                }
            }
        }
        // Caps the load at what the goal still needs: with person 15 and conditionNum 20, a load
        // of 9 becomes 5, so unloading it lands exactly on the goal.
        if (Level2.level2.person + Level2.level2.persons >= Level2.level2.conditionNum)
        {
            Level2.level2.persons = Level2.level2.conditionNum - Level2.level2.person;
        }
        // Only the active scene's Load label is refreshed, and only when its Uninstall button is
        // interactable, which the loop above has just set when the table is not empty; text 16 has
        // its {A} placeholder replaced by the load.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2"))
        {
            if (GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").transform.Find("Uninstall").GetComponent<Button>().interactable == true)
            {
                GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", Level2.level2.persons.ToString());
            }
        }
        else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
        {
            if (GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").transform.Find("Uninstall").GetComponent<Button>().interactable == true)
            {
                GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", Level2.level2.persons.ToString());
            }
        }
    }

    //点击离开按钮
    public void ALeave()
    {
        int palyerID = Data.init.GetPlayerCar();
        Enemy.generic_point.isPlay = true;
        //转换成指定速度
        for (int i = 0; i < GetVehicle.GetVehicle_table.Vehicle.Count; i++)
        {
            // Speed becomes MovingSpeed plus upgrade slot 2 for an upgraded vehicle, else
            // MovingSpeed alone; BLeave repeats this formula.
            if (GetVehicle.GetVehicle_table.Vehicle[i].ID == palyerID)
            {
                if (Data.init.GetIsUpgrade(palyerID) == true)
                {
                    Level2.level2.player.GetComponent<Player>().playeSpeed = GetVehicle.GetVehicle_table.Vehicle[i].MovingSpeed + Data.init.GetUpgradeInfo(palyerID)[2];
                }
                else
                {
                    Level2.level2.player.GetComponent<Player>().playeSpeed = GetVehicle.GetVehicle_table.Vehicle[i].MovingSpeed;
                }
            }
        }
        // Main1 is hidden 0.2 seconds later by the Close coroutine, started by name with the panel
        // as its argument, so renaming Close breaks this call without a compile error.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2"))
        {
            StartCoroutine("Close", GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").gameObject);
        }
        else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
        {
            StartCoroutine("Close", GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").gameObject);
        }
        // Both panels are checked regardless of the active scene. A disabled Load button means a
        // load from Passenger is still aboard, so the Uninstall label shows its size and
        // Secondary/B is shown; otherwise B is hidden.
        if (GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable == false)
        {
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").transform.Find("Uninstall").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", Level2.level2.persons.ToString());
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Secondary").Find("B").gameObject.SetActive(true);
        }
        else if (GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable == true)
        {
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Secondary").Find("B").gameObject.SetActive(false);
        }
        if (GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable == false)
        {
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").transform.Find("Uninstall").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", Level2.level2.persons.ToString());
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Secondary").Find("B").gameObject.SetActive(true);
        }
        else if (GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable == true)
        {
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Secondary").Find("B").gameObject.SetActive(false);
        }
        // Mode 0 is kept only while joystickStatus is still false; mode 0 with joystickStatus
        // already true falls to the else branch and is saved as 1. Both branches leave
        // joystickStatus true. The check reads the object tagged Player, while the writes go to
        // the object named Player.
        if (GameObject.FindWithTag("Player").GetComponent<Player>().controlMode == 0 && !UIManager.ui.joystickStatus)
        {
            Data.init.SetControlMode(0);
            GameObject.Find("Player").GetComponent<Player>().controlMode = 0;
            UIManager.ui.joystickStatus = true;
        }
        else
        {
            Data.init.SetControlMode(1);
            GameObject.Find("Player").GetComponent<Player>().controlMode = 1;
            UIManager.ui.joystickStatus = true;
        }
    }

    /// <summary>
    /// Shows Secondary/A when nothing is aboard and Secondary/B otherwise, for the active scene
    /// only, then restores the speed and refreshes all four Load and Uninstall labels in both
    /// panels with the current load.
    /// </summary>
    public void BLeave()
    {
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2"))
        {
            if (Level2.level2.persons == 0)
            {
                GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Secondary").Find("A").gameObject.SetActive(true);
            }
            else
            {
                GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Secondary").Find("B").gameObject.SetActive(true);
            }
        }
        else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
        {
            if (Level2.level2.persons == 0)
            {
                GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Secondary").Find("A").gameObject.SetActive(true);
            }
            else
            {
                GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Secondary").Find("B").gameObject.SetActive(true);
            }
        }

        //转换成原本的速度
        int playerID = Data.init.GetPlayerCar();
        for (int i = 0; i < GetVehicle.GetVehicle_table.Vehicle.Count; i++)
        {
            if (GetVehicle.GetVehicle_table.Vehicle[i].ID != playerID)
            {
                continue;
            }
            if (Data.init.GetIsUpgrade(playerID) == true)
            {
                Level2.level2.player.GetComponent<Player>().playeSpeed = GetVehicle.GetVehicle_table.Vehicle[i].MovingSpeed + Data.init.GetUpgradeInfo(playerID)[2];
            }
            else
            {
                Level2.level2.player.GetComponent<Player>().playeSpeed = GetVehicle.GetVehicle_table.Vehicle[i].MovingSpeed;
            }
        }

        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").transform.Find("Uninstall").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", Level2.level2.persons.ToString());
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").transform.Find("Uninstall").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", Level2.level2.persons.ToString());
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", Level2.level2.persons.ToString());
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", Level2.level2.persons.ToString());


        // Same control-mode choice as ALeave, with the current mode printed before it is saved.
        if (GameObject.FindWithTag("Player").GetComponent<Player>().controlMode == 0 && !UIManager.ui.joystickStatus)
        {
            print(GameObject.FindWithTag("Player").GetComponent<Player>().controlMode);
            Data.init.SetControlMode(0);
            GameObject.Find("Player").GetComponent<Player>().controlMode = 0;
            UIManager.ui.joystickStatus = true;
        }
        else
        {
            print(GameObject.FindWithTag("Player").GetComponent<Player>().controlMode);
            Data.init.SetControlMode(1);
            GameObject.Find("Player").GetComponent<Player>().controlMode = 1;
            UIManager.ui.joystickStatus = true;
        }
    }
    /// <summary>
    /// Adds Income[0] to the current load and raises advlimit, so every later Passenger load also
    /// gains Income[0] for each watch: after two watches a new load includes 2 times Income[0].
    /// </summary>
    public void Watch()
    {
        Level2.level2.persons += ReadLevel.level.Level[Level2.level2.level].Income[0];
        Level2.level2.advlimit++;
        // Same cap as Passenger: persons 9 plus an Income[0] of 3 gives 12, which with person 15
        // and conditionNum 20 drops to 5.
        if (Level2.level2.person + Level2.level2.persons >= Level2.level2.conditionNum)
        {
            Level2.level2.persons = Level2.level2.conditionNum - Level2.level2.person;
        }
        // The Load label is refreshed only while a load is aboard, which is when the Load button
        // is disabled.
        if (GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable == false)
        {
            GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", Level2.level2.persons.ToString());
        }
        if (GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable == false)
        {
            GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", Level2.level2.persons.ToString());
        }
        // In Level_6 each watch also sets timeR to Income[1] of the current level.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
        {
            Level2.level2.timeR = ReadLevel.level.Level[Level2.level2.level].Income[1];
        }
    }
    /// <summary>
    /// Moves the load into the delivered total, shows person over conditionNum in the counter text
    /// and empties the load.
    /// </summary>
    public void Unloading_passengers()
    {
        Level2.level2.person += Level2.level2.persons;
        Level2.level2.level2text.text = Level2.level2.person + " / " + Level2.level2.conditionNum.ToString();
        Level2.level2.persons = 0;
        // These checks run before the button swap below, so they still see the loaded state; the
        // Uninstall label therefore shows the zeroed load.
        if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_2"))
        {
            if (GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable == false)
            {
                GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").transform.Find("Uninstall").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", Level2.level2.persons.ToString());
            }
        }
        else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_6"))
        {
            if (GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable == false)
            {
                GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").transform.Find("Uninstall").Find("Text (1)").GetComponent<Text>().text = ReturnLang(16).Replace("{A}", Level2.level2.persons.ToString());
            }
        }
        // Restores the button state that Passenger changes, Uninstall off and Load on, in both
        // panels.
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main2").transform.Find("Uninstall").GetComponent<Button>().interactable = false;
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main2").transform.Find("Uninstall").GetComponent<Button>().interactable = false;
        GameObject.Find("Canvas").transform.Find("LevelTwo").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas").transform.Find("LevelSix").transform.Find("Main1").transform.Find("Load").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Deactivates the given object after 0.2 seconds; ALeave starts it by name.
    /// </summary>
    IEnumerator Close(GameObject obj)
    {
        yield return new WaitForSeconds(0.2f);
        obj.SetActive(false);
    }

    /// <summary>
    /// Same lookup as in Level_AD: the field of the Localization entry at id that matches the saved
    /// language code, or null for any other code. Each caller here calls Replace on that result
    /// directly.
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
}
