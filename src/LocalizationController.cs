/*
 * Picks the game language at startup and loads the terms, EULA and privacy-policy link strings for
 * it. CheckAndChangeLanguage maps Unity system languages to language codes and switches to the
 * system language's code, or "EN" when it has none. A stored "language" preference that contains a
 * Chinese script code then overrides that choice and sets the matching flag. Finally it parses a
 * JSON text resource from a folder named by Language.CurrentLanguage() and copies three strings
 * into the static fields.
 */
using System.Collections.Generic;
using UnityEngine;
using Core.Managers;
using Core.Data;
using A4;
using Selrelia;
using SimpleJSON;

/// <summary>
/// Controls game localizations
/// </summary>
public static class LocalizationController {
    
    /// <summary>
    /// Language keys
    /// </summary>
    private const string CHINESE_TRADITIONAL_CODE = "zh-Hant";
    private const string CHINESE_SIMPLIFIED_CODE = "zh-Hans";
    private const string LOCALIZ_KEY_CH_SM = "ZH_CN";
    private const string LOCALIZ_KEY_CH_TD = "ZH_TW";

    public static string TosString;
    public static string EulaString;
    public static string PrivatePolicyString;
    public static bool IsChineseSimplified;
    public static bool IsChineseTraditional;
    private static Dictionary<SystemLanguage, string> _languagesCode = new Dictionary<SystemLanguage, string>();

    public static void CheckAndChangeLanguage() {

        // The map is static and filled with Add, which throws on a key that is already present, so
        // this method can run only once per app run.
        _languagesCode.Add(SystemLanguage.English, "EN");
        _languagesCode.Add(SystemLanguage.German, "DE");
        _languagesCode.Add(SystemLanguage.Italian, "IT");
        _languagesCode.Add(SystemLanguage.Spanish, "ES");
        _languagesCode.Add(SystemLanguage.Russian, "RU");
        _languagesCode.Add(SystemLanguage.Ukrainian, "UK");
        _languagesCode.Add(SystemLanguage.French,  "FR");
        _languagesCode.Add(SystemLanguage.ChineseSimplified, LOCALIZ_KEY_CH_SM);
        _languagesCode.Add(SystemLanguage.ChineseTraditional, LOCALIZ_KEY_CH_TD);


        string iOsNativeLanguage = PlayerPrefs.GetString("language");
        Debug.Log("ios systen native language:  " + iOsNativeLanguage);
        SystemLanguage systemLang = Application.systemLanguage;
        // System languages missing from the map, such as Japanese, fall back to "EN".
        if (_languagesCode.ContainsKey(systemLang)) {
            Language.SwitchLanguage(_languagesCode[systemLang]);
        } else {
            Language.SwitchLanguage("EN");
        }

        // Runs after the system-language switch, so a match here wins. For example, "zh-Hans-CN"
        // contains "zh-Hans" and selects simplified. Traditional is tested only when simplified is
        // not found. Any other value keeps the system choice and leaves both flags false.
        if (!string.IsNullOrEmpty(iOsNativeLanguage)) {
            if (iOsNativeLanguage.Contains(CHINESE_SIMPLIFIED_CODE)) {
                Language.SwitchLanguage(LOCALIZ_KEY_CH_SM);
                IsChineseSimplified = true;
            } else if (iOsNativeLanguage.Contains(CHINESE_TRADITIONAL_CODE)) {
                Language.SwitchLanguage(LOCALIZ_KEY_CH_TD);
                IsChineseTraditional = true;
            }
        }


        // The path takes the active code, for example "TermsData/DE/terms_strings", so a folder
        // must exist for every code the language can switch to.
        TextAsset bundle = Resources.Load("TermsData/" + Language.CurrentLanguage() + "/terms_strings") as TextAsset;
        JSONNode _node = JSONNode.Parse(bundle.text);

        TosString = (string)_node["zalrizo_inlineLink_tos"];
        EulaString = (string)_node["zalrizo_inlineLink_eula"];
        PrivatePolicyString = (string)_node["zalrizo_inlineLink_privacyPolicy"];

    }
}
