/*
 * Persists player settings and progress in PlayerPrefs behind one instance that Awake publishes
 * through the static init. Each scalar getter and setter first writes a default when its key is
 * absent, so a read never falls back to PlayerPrefs' own default. Garage, upgrade and level
 * progress each live in one string of comma-separated entries, with colons splitting an entry's
 * fields and the id as its first field. The Init methods create and extend those strings, so they
 * must run before the other list methods read them.
 */
using System.Globalization;
using UnityEngine;

public class Data : MonoBehaviour
{

    /// <summary>
    /// Holds whichever instance ran Awake last and stays null until one has.
    /// </summary>
    public static Data init { get; private set; }

    void Awake()
    {
        init = this;
    }

    //-------------------------- Setting -------------------------//

    public int GetVibrate()
    {
        // Vibrate and ControlMode default to 0, while Sound and Music below default to 1.
        if (!PlayerPrefs.HasKey("Vibrate"))
        {
            PlayerPrefs.SetInt("Vibrate", 0);
        }

        return PlayerPrefs.GetInt("Vibrate");
    }

    public void SetVibrate(int mode)
    {
        if (!PlayerPrefs.HasKey("Vibrate"))
        {
            PlayerPrefs.SetInt("Vibrate", 0);
        }

        PlayerPrefs.SetInt("Vibrate", mode);
    }

    public int GetControlMode()
    {
        if (!PlayerPrefs.HasKey("ControlMode"))
        {
            PlayerPrefs.SetInt("ControlMode", 0);
        }

        return PlayerPrefs.GetInt("ControlMode");
    }

    public void SetControlMode(int mode)
    {
        if (!PlayerPrefs.HasKey("ControlMode"))
        {
            PlayerPrefs.SetInt("ControlMode", 0);
        }

        PlayerPrefs.SetInt("ControlMode", mode);
    }

    //--------------------- Sound ---------------------//

    public int GetSound()
    {
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 1);
        }

        return PlayerPrefs.GetInt("Sound");
    }

    public void SetSound(int mode)
    {
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 1);
        }

        PlayerPrefs.SetInt("Sound", mode);
    }

    //---------------------- Music ---------------------//

    public int GetMusic()
    {
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", 1);
        }

        return PlayerPrefs.GetInt("Music");
    }

    public void SetMusic(int mode)
    {
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", 1);
        }

        PlayerPrefs.SetInt("Music", mode);
    }

    //-------------------------- Money -------------------------//

    public int GetMoney()
    {
        // Money starts at 0 the first time it is read or changed.
        if (!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 0);
        }

        return PlayerPrefs.GetInt("Money");
    }

    public void SetMoney(int money)
    {
        if (!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 0);
        }

        PlayerPrefs.SetInt("Money", money);
    }

    public void AddMoney(int addValue)
    {
        if (!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 0);
        }

        int money = PlayerPrefs.GetInt("Money");

        // Reads the stored total and writes back the sum: with 50 stored, AddMoney(20) stores 70.
        PlayerPrefs.SetInt("Money", money + addValue);
    }

    public void TakeMoney(int takeValue)
    {
        if (!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 0);
        }

        // With 50 stored, TakeMoney(20) stores 30.
        int money = PlayerPrefs.GetInt("Money") - takeValue;

        PlayerPrefs.SetInt("Money", money);
    }

    //-------------------------- Score -------------------------//

    /// <summary>
    /// 用於取得分數
    /// </summary>
    public int GetScore()
    {
        if (!PlayerPrefs.HasKey("Score"))
        {
            PlayerPrefs.SetInt("Score", 0);
        }

        return PlayerPrefs.GetInt("Score");
    }
    /// <summary>
    /// 用於更新分數
    /// </summary>
    /// <param name="Score">分數</param>
    public int UpdateScore(int Score)
    {
        if (!PlayerPrefs.HasKey("Score"))
        {
            PlayerPrefs.SetInt("Score", 0);
        }

        // Only a higher score replaces the stored one, so Score keeps the best result and the
        // return value is that best, not the argument: with 120 stored, UpdateScore(90) leaves 120
        // and returns 120.
        if (PlayerPrefs.GetInt("Score") < Score)
        {
            PlayerPrefs.SetInt("Score", Score);
        }

        return PlayerPrefs.GetInt("Score");
    }

    //--------------- Application Setting ----------------//
    //--------------------- Language -------------------//

    public void SetLanguage(string language)
    {
        if (!PlayerPrefs.HasKey("Language"))
        {
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified ||
                Application.systemLanguage == SystemLanguage.ChineseTraditional ||
                Application.systemLanguage == SystemLanguage.Chinese)
            {
                PlayerPrefs.SetString("Language", "CH");
            }
            else
            {
                PlayerPrefs.SetString("Language", "US");
            }
        }

        PlayerPrefs.SetString("Language", language);
    }

    /// <summary>
    /// Returns the saved language; while none is saved, the system language decides the default
    /// and saves it: CH for Chinese, US for any other.
    /// </summary>
    public string GetLanguage()
    {
        if (!PlayerPrefs.HasKey("Language"))
        {
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified ||
                Application.systemLanguage == SystemLanguage.ChineseTraditional ||
                Application.systemLanguage == SystemLanguage.Chinese)
            {
                PlayerPrefs.SetString("Language", "CH");
            }
            else
            {
                PlayerPrefs.SetString("Language", "US");
            }
        }

        return PlayerPrefs.GetString("Language");
    }


    //------------------------- Player list -----------------------//

    public void ChangePlayerCar(int carID)
    {
        if (!PlayerPrefs.HasKey("PlayerCar"))
        {
            // 1001 is the default car, the same id the garage list marks as owned from the start.
            PlayerPrefs.SetInt("PlayerCar", 1001);
        }

        PlayerPrefs.SetInt("PlayerCar", carID);
    }


    public int GetPlayerCar()
    {
        if (!PlayerPrefs.HasKey("PlayerCar"))
        {
            PlayerPrefs.SetInt("PlayerCar", 1001);
        }

        return PlayerPrefs.GetInt("PlayerCar");
    }


    //-------------------------- Garage -------------------------//

    public void InitGarageList(int[] carID)
    {
        // Builds the list once and afterwards only grows it, so stored entries keep their flags.
        // The first entry is always 1001 owned, carID[0] is not read, and every later id starts
        // unowned: {1001, 1002, 1003} gives "1001:true,1002:false,1003:false".
        if (!PlayerPrefs.HasKey("GarageList"))
        {
            string InitString = "1001:true";

            for (int i = 1; i < carID.Length; i++)
            {
                InitString = InitString + "," + carID[i] + ":false";
            }

            PlayerPrefs.SetString("GarageList", InitString);
        }
        else
        {
            string[] UpdateData = PlayerPrefs.GetString("GarageList").Split(",".ToCharArray());

            // The list is extended only when carID holds more ids than there are stored entries,
            // and new ids are taken by position, not matched by value.
            if (UpdateData.Length < carID.Length)
            {
                string UpdateString = PlayerPrefs.GetString("GarageList");

                // Starts at the stored count, so only the new ids are appended; with 3 stored and 5
                // ids it appends carID[3] and carID[4].
                for (int i = UpdateData.Length; i < carID.Length; i++)
                {
                    UpdateString = UpdateString + "," + carID[i] + ":false";
                }

                PlayerPrefs.SetString("GarageList", UpdateString);
            }
        }
    }

    public bool GetGarageIsBuy(int id)
    {
        // Returns the flag of the first entry whose text contains the id's digits; an id with no
        // entry counts as not bought.
        string[] Entries = PlayerPrefs.GetString("GarageList").Split(",".ToCharArray());

        for (int i = 0; i < Entries.Length; i++)
        {
            if (Entries[i].Contains(id.ToString()))
            {
                if (Entries[i].Contains("true"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    public bool GarageBuy(int id)
    {
        string[] Entries = PlayerPrefs.GetString("GarageList").Split(",".ToCharArray());

        // Rebuilds the string with the first entry fixed as 1001:true and every later entry
        // copied, turning false into true in each entry that contains the id's digits. It returns
        // true whether or not any entry matched.
        string FinalString = "1001:true";

        for (int i = 1; i < Entries.Length; i++)
        {
            if (Entries[i].Contains(id.ToString()))
            {
                Entries[i] = Entries[i].Replace("false", "true");
            }

            FinalString = FinalString + "," + Entries[i];
        }

        PlayerPrefs.SetString("GarageList", FinalString);

        return true;
    }


    //-------------------------- Upgrade -------------------------//

    public void InitUpgradeList(int[] carID)
    {
        if (!PlayerPrefs.HasKey("UpgradeList"))
        {
            // Unlike the garage list, car 1001 starts without an upgrade here.
            string InitString = "1001:false";

            for (int i = 1; i < carID.Length; i++)
            {
                InitString = InitString + "," + carID[i] + ":false";
            }

            PlayerPrefs.SetString("UpgradeList", InitString);
        }
        else
        {
            string[] UpdateData = PlayerPrefs.GetString("UpgradeList").Split(",".ToCharArray());

            if (UpdateData.Length < carID.Length)
            {
                string UpdateString = PlayerPrefs.GetString("UpgradeList");

                for (int i = UpdateData.Length; i < carID.Length; i++)
                {
                    UpdateString = UpdateString + "," + carID[i] + ":false";
                }

                PlayerPrefs.SetString("UpgradeList", UpdateString);
            }
        }
    }

    public bool GetIsUpgrade(int id)
    {
        // An upgraded entry reads id:true:v1:v2:v3:v4 and a plain one id:false; a missing id also
        // yields false.
        string[] Entries = PlayerPrefs.GetString("UpgradeList").Split(",".ToCharArray());

        for (int i = 0; i < Entries.Length; i++)
        {
            if (Entries[i].Contains(id.ToString()))
            {
                if (Entries[i].Contains("true"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    public float[] GetUpgradeInfo(int id)
    {
        string[] Entries = PlayerPrefs.GetString("UpgradeList").Split(",".ToCharArray());

        for (int i = 0; i < Entries.Length; i++)
        {
            if (Entries[i].Contains(id.ToString()))
            {
                if (Entries[i].Contains("true"))
                {
                    string[] Fields = Entries[i].Split(":".ToCharArray());

                    // Skips the id and the true flag: "1002:true:1.5:2:3:4" yields {1.5, 2, 3, 4}.
                    // A plain or missing entry returns null.
                    float[] Values = new float[Fields.Length - 2];

                    for (int j = 0; j < Fields.Length - 2; j++)
                    {
                        // Values are written and read with the invariant culture's "." decimal
                        // separator, which the ":" and "," separators leave whole.
                        Values[j] = float.Parse(Fields[j + 2], CultureInfo.InvariantCulture);
                    }

                    return Values;
                }
                else
                {
                    return null;
                }
            }
        }

        return null;
    }

    public bool UpgradeCar(int id, float v1, float v2, float v3, float v4)
    {
        string[] Entries = PlayerPrefs.GetString("UpgradeList").Split(",".ToCharArray());

        string FinalString = string.Empty;

        for (int i = 0; i < Entries.Length; i++)
        {
            if (Entries[i].Contains(id.ToString()))
            {
                // A first upgrade swaps false for true and the four values, so "1002:false" with
                // 1, 2, 3, 4 becomes "1002:true:1:2:3:4"; a later upgrade rebuilds the entry from
                // the id, replacing the old values.
                if (Entries[i].Contains("false"))
                {
                    Entries[i] = Entries[i].Replace("false", string.Format(CultureInfo.InvariantCulture, "true:{0}:{1}:{2}:{3}", v1, v2, v3, v4));
                }
                else
                {
                    Entries[i] = id.ToString() + string.Format(CultureInfo.InvariantCulture, ":true:{0}:{1}:{2}:{3}", v1, v2, v3, v4);
                }
            }

            // Entries are rejoined in their stored order, with no comma before the first; the
            // method returns true whatever matched.
            if (i != 0)
            {
                FinalString = FinalString + "," + Entries[i];
            }
            else
            {
                FinalString = Entries[i];
            }


        }

        PlayerPrefs.SetString("UpgradeList", FinalString);

        return true;
    }


    //-------------------------- Level -------------------------//

    public void InitLevelList(int[] levelID)
    {
        if (!PlayerPrefs.HasKey("LevelList"))
        {
            // Level entries read id:flag:value; level 1001 starts true and every other level
            // false, all with value 0, and levelID[0] is not read.
            string InitString = "1001:true:0";

            for (int i = 1; i < levelID.Length; i++)
            {
                InitString = InitString + "," + levelID[i] + ":false:0";
            }

            PlayerPrefs.SetString("LevelList", InitString);
        }
        else
        {
            string[] UpdateData = PlayerPrefs.GetString("LevelList").Split(",".ToCharArray());

            if (UpdateData.Length < levelID.Length)
            {
                string UpdateString = PlayerPrefs.GetString("LevelList");

                for (int i = UpdateData.Length; i < levelID.Length; i++)
                {
                    UpdateString = UpdateString + "," + levelID[i] + ":false:0";
                }

                PlayerPrefs.SetString("LevelList", UpdateString);
            }
        }
    }

    public string[] GetLevelInfo(int id)
    {
        string[] Entries = PlayerPrefs.GetString("LevelList").Split(",".ToCharArray());

        for (int i = 0; i < Entries.Length; i++)
        {
            if (Entries[i].Contains(id.ToString()))
            {
                // Returns the fields after the id, so "1003:true:0" yields {"true", "0"}; null
                // when no entry contains the id's digits.
                string[] Fields = Entries[i].Split(":".ToCharArray());

                string[] Values = new string[Fields.Length - 1];

                for (int j = 0; j < Fields.Length - 1; j++)
                {
                    Values[j] = Fields[j + 1];
                }

                return Values;
            }
        }

        return null;
    }

    public void UpdateLevelInfo(int id, int v1)
    {
        string[] Entries = PlayerPrefs.GetString("LevelList").Split(",".ToCharArray());

        string FinalString = string.Empty;

        for (int i = 0; i < Entries.Length; i++)
        {
            // An entry already true is rebuilt as id:true:v1, replacing its old value, while one
            // still holding false has that word replaced by true and v1.
            if (Entries[i].Contains(id.ToString()))
            {
                if (Entries[i].Contains("false"))
                {
                    Entries[i] = Entries[i].Replace("false", "true:" + v1);
                }
                else
                {
                    Entries[i] = id.ToString() + ":true:" + v1;
                }
            }

            if (i != 0)
            {
                FinalString = FinalString + "," + Entries[i];
            }
            else
            {
                FinalString = Entries[i];
            }
        }

        PlayerPrefs.SetString("LevelList", FinalString);
    }

    public int GetCurrentLevel()
    {
        // CurrentLevel defaults to 1 when unset.
        if (!PlayerPrefs.HasKey("CurrentLevel"))
        {
            PlayerPrefs.SetInt("CurrentLevel", 1);
        }

        return PlayerPrefs.GetInt("CurrentLevel");
    }

    public void SetCurrentLevel(int level)
    {
        if (!PlayerPrefs.HasKey("CurrentLevel"))
        {
            PlayerPrefs.SetInt("CurrentLevel", 1);
        }

        // CurrentLevel only ever rises: with 4 stored, SetCurrentLevel(3) changes nothing and
        // SetCurrentLevel(6) stores 6.
        if (GetCurrentLevel() < level)
        {
            PlayerPrefs.SetInt("CurrentLevel", level);
        }
    }
}
