/*
 * Fills each Text in uiText with the localized string whose ID matches the LangId on that Text's
 * LocalizationUI component. The column is chosen by the language code from
 * Data.init.GetLanguage(). Start runs this once, and because load is public it can be called again
 * to re-apply the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageLocalization : MonoBehaviour
{
    public Text[] uiText;
    
    private void Start()
    {
        load();
    }

    public void load()
    {
        for (int i = 0; i < uiText.Length; i++)
        {
            // Every row is checked, not just the first match, so if two rows share an ID the later
            // one is the text that stays.
            for (int j = 0; j < Localization.init.Language.Count; j++)
            {
                // Row IDs are stored as strings and parsed on every comparison, so an ID that is
                // not a plain integer makes int.Parse throw.
                if (uiText[i].GetComponent<LocalizationUI>().LangId == int.Parse(Localization.init.Language[j].ID))
                {
                    // A code outside these nine cases matches nothing, and the Text keeps whatever
                    // it already showed.
                    switch (Data.init.GetLanguage())
                    {
                        case "CH":
                            uiText[i].text = Localization.init.Language[j].CH;
                            break;
                        case "US":
                            uiText[i].text = Localization.init.Language[j].US;
                            break;
                        case "KR":
                            uiText[i].text = Localization.init.Language[j].KR;
                            break;
                        case "JP":
                            uiText[i].text = Localization.init.Language[j].JP;
                            break;
                        case "FR":
                            uiText[i].text = Localization.init.Language[j].FR;
                            break;
                        case "GR":
                            uiText[i].text = Localization.init.Language[j].GR;
                            break;
                        case "RU":
                            uiText[i].text = Localization.init.Language[j].RU;
                            break;
                        case "SP":
                            uiText[i].text = Localization.init.Language[j].SP;
                            break;
                        case "IT":
                            uiText[i].text = Localization.init.Language[j].IT;
                            break;
                    }
                }
            }
        }
    }
}
