// Stand-in for the localization plugin (global class Language, enum LanguageCode): strings per language from Resources/Languages/<CODE>.json.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum LanguageCode { N, EN, DE, IT, ES, RU, UK, FR, ZH_CN, ZH_TW }

public static class Language
{
    private static LanguageCode current = LanguageCode.EN;
    private static readonly Dictionary<LanguageCode, Dictionary<string, string>> sheets = new Dictionary<LanguageCode, Dictionary<string, string>>();

    public static LanguageCode CurrentLanguage()
    {
        return current;
    }

    public static void SwitchLanguage(string langCode)
    {
        LanguageCode code;
        if (!string.IsNullOrEmpty(langCode) && System.Enum.TryParse(langCode.Replace('-', '_'), true, out code) && code != LanguageCode.N)
        {
            current = code;
        }
    }

    // The current language's text; English where it has none; the key itself where neither has it.
    public static string Get(string key)
    {
        if (key == null)
        {
            return "";
        }
        string text;
        if (Sheet(current).TryGetValue(key, out text) || Sheet(LanguageCode.EN).TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    private static Dictionary<string, string> Sheet(LanguageCode code)
    {
        Dictionary<string, string> sheet;
        if (sheets.TryGetValue(code, out sheet))
        {
            return sheet;
        }
        sheet = new Dictionary<string, string>();
        var asset = Resources.Load("Languages/" + code) as TextAsset;
        if (asset != null)
        {
            try
            {
                sheet = JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text,
                    new JsonSerializerOptions { AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                Debug.LogError("Language: cannot read Languages/" + code + ": " + e.Message);
            }
        }
        sheets[code] = sheet;
        return sheet;
    }
}
