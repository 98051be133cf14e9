/*
 * Tags a Text with the numeric ID that Localization looks up.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationUI : MonoBehaviour
{
    public int LangId;
}
