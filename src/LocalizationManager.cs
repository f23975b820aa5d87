using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts for the player's language from Resources/Localization/&lt;LanguageType&gt;. The file is read on
/// the first request and again when the language changes; an unknown key comes back as itself.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance = null;

    private Dictionary<string, string> localizedText;
    private LanguageType loadedLanguage;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    public string GetLocalizedValue(string key)
    {
        LanguageType tmpLanguage = M_DataManager.Instance.dbUser.nowLanguage;
        if (localizedText == null || loadedLanguage != tmpLanguage)
        {
            LoadLocalizedText(tmpLanguage);
        }

        string tmpValue;
        if (localizedText.TryGetValue(key, out tmpValue))
        {
            return tmpValue;
        }
        return key;
    }

    private void LoadLocalizedText(LanguageType tmpLanguage)
    {
        J_LocalizationItem[] tmpItems = JsonHelper.FromJson<J_LocalizationItem>((Resources.Load("Localization/" + tmpLanguage) as TextAsset).text);
        localizedText = new Dictionary<string, string>();
        for (int i = 0; i < tmpItems.Length; i++)
        {
            localizedText[tmpItems[i].key] = tmpItems[i].value;
        }
        loadedLanguage = tmpLanguage;
    }
}
