/*
 * Loads Language.json from StreamingAssets into a shared table, writes each registered Text's
 * string for the current language, and lets the player switch language at runtime. Start reads the
 * saved language and runs load. When parsing ends, load adds 25 to UIManager's loading bar and
 * clears its isLanguageLoad flag. ChangeLang saves the new code, rewrites the same Text elements
 * and disables the matching language button, re-enabling the one disabled before. Matching
 * compares the LangId on each Text's LocalizationUI with each entry's ID parsed as an int.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Root object for JsonUtility; the JSON array must be named Language to fill this field.
/// </summary>
[Serializable]
public class Language_returns
{
    public List<LanguageText_struct> Language;
}

public class Localization : MonoBehaviour
{
    /// <summary>
    /// Static, so every Localization shares it. It stays null until load finishes, and ChangeLang
    /// dereferences it, so ChangeLang must not run before then.
    /// </summary>
    public static Language_returns init = null;

    public static string content;
    /// <summary>
    /// Each element needs a LocalizationUI component, or the ID comparison throws.
    /// </summary>
    public Text[] uiText;

    public string langLocation { get; set; }
    /// <summary>
    /// Static, so the disabled button is remembered across language changes and instances.
    /// </summary>
    public static Button lastLangButton { get; set; }

    WWW load_type;
    // Start is called before the first frame update
    void Start()
    {
        langLocation = Data.init.GetLanguage();
        StartCoroutine(load());
    }

    IEnumerator load()
    {
        string path = Application.streamingAssetsPath + "/Language.json";

        if (Application.platform == RuntimePlatform.Android)
        {
            load_type = new WWW(path);
        }
        else
        {
            load_type = new WWW("file://" + path);
        }

        // Suspends the coroutine until the request finishes, so content is read only after the
        // file has loaded.
        yield return load_type;

        content = load_type.text;
        init = JsonUtility.FromJson<Language_returns>(content);

        for (int i = 0; i < uiText.Length; i++)
        {
            // Every entry is checked for every Text, and the ID is parsed on each pass, so a
            // non-numeric ID throws. If two entries share an ID, the later one wins. An unknown
            // language code leaves the text unchanged.
            for (int j = 0; j < init.Language.Count; j++)
            {
                if (uiText[i].GetComponent<LocalizationUI>().LangId == int.Parse(init.Language[j].ID))
                {
                    switch (langLocation)
                    {
                        case "CH":
                            uiText[i].text = init.Language[j].CH;
                            break;
                        case "US":
                            uiText[i].text = init.Language[j].US;
                            break;
                        case "KR":
                            uiText[i].text = init.Language[j].KR;
                            break;
                        case "JP":
                            uiText[i].text = init.Language[j].JP;
                            break;
                        case "FR":
                            uiText[i].text = init.Language[j].FR;
                            break;
                        case "GR":
                            uiText[i].text = init.Language[j].GR;
                            break;
                        case "RU":
                            uiText[i].text = init.Language[j].RU;
                            break;
                        case "SP":
                            uiText[i].text = init.Language[j].SP;
                            break;
                        case "IT":
                            uiText[i].text = init.Language[j].IT;
                            break;
                    }
                }
            }
        }

        GameObject.Find("Canvas").GetComponent<UIManager>().loadingBarV += 25f;
        GameObject.Find("Canvas").GetComponent<UIManager>().isLanguageLoad = false;
    }

    public void ChangeLang(string lang)
    {
        Data.init.SetLanguage(lang);
        // Re-enables the button of the previous language so that only the newly chosen one stays
        // disabled.
        if(lastLangButton != null)
        {
            lastLangButton.interactable = true;
        }
        // Buttons are named One1 to One9 in order from CH to IT. The index stays 2 (US) if the
        // code is unknown or no Text matches any entry, and then "One2" is disabled.
        int index = 2;

        for (int i = 0; i < uiText.Length; i++)
        {
            for (int j = 0; j < init.Language.Count; j++)
            {
                if (uiText[i].GetComponent<LocalizationUI>().LangId == int.Parse(init.Language[j].ID))
                {
                    switch (lang)
                    {
                        case "CH":
                            uiText[i].text = init.Language[j].CH;
                            index = 1;
                            break;
                        case "US":
                            uiText[i].text = init.Language[j].US;
                            index = 2;
                            break;
                        case "KR":
                            uiText[i].text = init.Language[j].KR;
                            index = 3;
                            break;
                        case "JP":
                            uiText[i].text = init.Language[j].JP;
                            index = 4;
                            break;
                        case "FR":
                            uiText[i].text = init.Language[j].FR;
                            index = 5;
                            break;
                        case "GR":
                            uiText[i].text = init.Language[j].GR;
                            index = 6;
                            break;
                        case "RU":
                            uiText[i].text = init.Language[j].RU;
                            index = 7;
                            break;
                        case "SP":
                            uiText[i].text = init.Language[j].SP;
                            index = 8;
                            break;
                        case "IT":
                            uiText[i].text = init.Language[j].IT;
                            index = 9;
                            break;
                    }
                }
            }

        }

        // The path is relative to this object, so Setting/Background must sit under it.
        lastLangButton = transform.Find("Setting").Find("Background").Find("One" + index).GetComponent<Button>();
        lastLangButton.interactable = false;

    }
}
