/*
 * Loads localized text tables from the config bundle into one dictionary keyed by text ID. It
 * serves strings in the current Language. An empty translation falls back to Chinese, and an
 * unknown ID comes back unchanged. Language is filled from GetNowLanguage only while it is still
 * None, and ChangeLanguage broadcasts OnLanguageChanged_NoArgs. A separate array holds the most
 * recently loaded table for prefix lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum MultiLanguageType
{
    None,
    Chinese,
    English,
    German,
    Russian,
    French,
    Japanese,
    Korean,
}

public interface ILanguageData
{
    Multi_Language_Text[] GetLanguages();
}

public class LanguageManager : Singleton<LanguageManager>
{
    private Dictionary<string, Multi_Language_Text> _LanguageData = new Dictionary<string, Multi_Language_Text>();
    /// <summary>
    /// Holds only the last table that loaded successfully. After ReloadAllLanguage, prefix lookups
    /// search that single table and not the merged dictionary.
    /// </summary>
    private Multi_Language_Text[] _StreamingLanguageDataCatch = new Multi_Language_Text[0];
    public MultiLanguageType Language;


    public void Init()
    {
        RefreshLanguageBySystem();
        ReloadAllLanguage();
    }

    public void ReloadAllLanguage()
    {
        // For IDs found in several tables, the first table loaded wins. The dictionary is never
        // cleared, so calling this again adds only new IDs.
        LoadLanguageInfo<LanguagesGA>("LanguagesGA");
        LoadLanguageInfo<LanguageData>("LanguageText");
        LoadLanguageInfo<AnswerLanguage>("AnswerLanguage");
        LoadLanguageInfo<GuideLanguageText>("GuideLanguageText");
        LoadLanguageInfo<OhterLanguageText>("OhterLanguageText");
        LoadLanguageInfo<DialoguePopLanguages>("DialoguePopLanguages");
        LoadLanguageInfo<OhterLanguageText_UI_Msg>("OhterLanguageText_UI_Msg");
    }

    private void LoadLanguageInfo<T>(string fileName) where T : ILanguageData
    {
        var streamingFile = LocalConfigsCtrl.LoadConfigFromAB<T>(fileName);
        if (streamingFile != null)
        {
            // Assigned before the null check. A null table therefore leaves the cache null, and
            // GetLanguageData by prefix then returns false.
            _StreamingLanguageDataCatch = streamingFile.GetLanguages();

            var datas = streamingFile.GetLanguages();

            if(datas == null)
            {
                Debug.LogError("missing language "+ fileName );
                return;
            }

            foreach (var data in datas)
            {
                if (data == null)
                {
                    Debug.LogError("Finfd Error Language "+data);
                    continue;
                }
                // Existing IDs are kept rather than overwritten.
                if (_LanguageData.ContainsKey(data.ID) == false)
                {
                    _LanguageData[data.ID] = data;
                }
            }
        }
    }

    /// <summary>
    /// languageFrom is inclusive and languageTo is exclusive, and each integer is used as a string
    /// prefix. For example, 10 to 12 queries "10" and "11", and "10" also matches IDs such as
    /// "100". Overlapping prefixes can therefore add the same entry twice. Returns false only when
    /// nothing matched at all.
    /// </summary>
    public bool GetLanguageData(int languageFrom, int languageTo, out LanguageData data)
    {
        data = new LanguageData();
        List<Multi_Language_Text> datas = new List<Multi_Language_Text>();
        for (int i = languageFrom; i < languageTo; i++)
        {
            if (GetLanguageData(i.ToString(), out Multi_Language_Text[] newData))
            {
                foreach (var item in newData)
                {
                    datas.Add(item);
                }
            }
        }
        if (datas.Count == 0)
        {
            return false;
        }
        data.languageText = datas.ToArray();
        return true;
    }

    public bool GetLanguageData(string languagePrefix, out Multi_Language_Text[] data)
    {
        data = null;
        if (_StreamingLanguageDataCatch != null)
        {
            data = _StreamingLanguageDataCatch.Where(x => x.ID.StartsWith(languagePrefix)).ToArray();
            // Returns true even when no ID matches, giving an empty array.
            return true;
        }
        return false;
    }

    public void AppendLanguageInfo(LanguageData append)
    {
        foreach (var data in append.languageText)
        {
            // Unlike loading, appending overwrites entries that already exist.
            _LanguageData[data.ID] = data;
        }
    }

    string ReplaceHTMLMarks(string origin)
    {
        var result = origin.Replace("</n>", "\n");
        return result;
    }

    public string GetText(int id)
    {
        return GetText(id.ToString());
    }
    
    public string GetText(string id)
    {
        return GetText(id, Language);
    }

    public string GetText(string id, MultiLanguageType type)
    {
        _LanguageData.TryGetValue(id, out var data);
        if (data == null)
        {
            // An unknown ID is returned as the text itself.
            return id;
        }
        return ReplaceHTMLMarks(data.Get(type));
    }

    public void ChangeLanguage(MultiLanguageType type)
    {
        Language = type;
        EventCentre.Broadcast(GameEventType.OnLanguageChanged_NoArgs);
    }

    public void RefreshLanguageBySystem()
    {
        // An explicitly set Language is kept, and only None is replaced.
        if (Language != MultiLanguageType.None)
        {
            return;
        }
        Language = GetNowLanguage();
    }

    public MultiLanguageType GetNowLanguage()
    {
        // Always reports Chinese, whatever the device setting.
        return MultiLanguageType.Chinese;
    }
}

[Serializable]
public class Multi_Language_Text
{
    public string ID;
    public string Chinese;
    public string English;
    public string German;
    public string Russian;
    public string French;
    public string Japanese;
    public string Korean;

    /// <summary>
    /// A null argument means the manager's current Language. None and unlisted values keep the
    /// Chinese default.
    /// </summary>
    public string Get(MultiLanguageType? type = null)
    {
        if (type == null)
        {
            type = Singleton<LanguageManager>.Instance.Language;
        }
        string result = Chinese;
        switch (type)
        {
            case MultiLanguageType.Chinese:
                result = Chinese;
                break;
            case MultiLanguageType.English:
                result = English;
                break;
            case MultiLanguageType.German:
                result = German;
                break;
            case MultiLanguageType.Russian:
                result = Russian;
                break;
            case MultiLanguageType.French:
                result = French;
                break;
            case MultiLanguageType.Japanese:
                result = Japanese;
                break;
            case MultiLanguageType.Korean:
                result = Korean;
                break;
            default:
                break;
        }

        // For example, English with an empty English field recurses once with Chinese and returns
        // the Chinese text. Chinese never recurses further.
        if (type != MultiLanguageType.Chinese && string.IsNullOrEmpty(result))
        {
            return Get(MultiLanguageType.Chinese);
        }
        return result;
    }
}
