/*
 * Translates UI Text objects through I18nData, using keys taken from the Text names. On Awake, the
 * first instance becomes I18n.instance, the language comes from the saved Language preference or
 * from the system language, and the listed texts are translated. SetLang changes the language,
 * saves it and translates the texts again.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class I18n : MonoBehaviour
{

    public static I18n instance = null;

    [SerializeField]
    public List<Text> i18n_txt;
    public List<Text> i18n_auto;

    private string defaultLang = "en";
    private string gameLang = string.Empty;

    void Awake()
    {
        // Later instances keep running but do not replace the static instance.
        if (!instance)
        {
            instance = this;
        }

        if (PlayerPrefs.HasKey("Language"))
        {
            gameLang = PlayerPrefs.GetString("Language");
        }
        else
        {
            // This may already save the language and translate through SetLang; the save below
            // also covers the fallback to the default language.
            CheckAndSetUserLanguage();
            PlayerPrefs.SetString("Language", gameLang);
            PlayerPrefs.Save();
        }

        translateTexts();
    }

    void Start()
    {

    }

    public void findTexts()
    {
        i18n_auto.Clear();
        i18n_auto.AddRange(FindObjectsOfType<Text>());
    }

    public void translateTexts(bool auto_loaded = false)
    {
        foreach (Text txt in i18n_txt)
        {
            if (txt != null)
            {
                // For a Text named title_i18n the key is title; a name shorter than five
                // characters makes Substring throw.
                string key = txt.name.Substring(0, txt.name.Length - 5); // 5 es por el sufijo _i18n
                txt.text = Get(key);
            }
        }
        // i18n_auto is filled only by findTexts, so findTexts must be called first for this branch
        // to do anything.
        if (auto_loaded)
        {
            foreach (Text txt in i18n_auto)
            {
                // Found texts without the suffix are not translation keys and are left as they are.
                if (txt != null && txt.name.EndsWith("_i18n"))
                {
                    string key = txt.name.Substring(0, txt.name.Length - 5); // 5 es por el sufijo _i18n
                    txt.text = Get(key);
                }
            }
        }
    }

    void translateTexts(string lang)
    {
        foreach (Text txt in i18n_txt)
        {
            string key = txt.name.Substring(0, txt.name.Length - 5); // 5 es por el sufijo _i18n
            txt.text = Get(key, lang);
        }
    }

    /// <summary>
    /// English and Spanish map to en and es, and Unknown maps to the default. Any other system
    /// language leaves gameLang empty, so it falls back to en and the method returns false.
    /// </summary>
    bool CheckAndSetUserLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                SetLang("en");
                break;
            case SystemLanguage.Spanish:
                SetLang("es");
                break;
            case SystemLanguage.Unknown:
                SetLang(defaultLang);
                break;
        }

        if (gameLang.Length > 0)
        {
            return true;
        }
        else
        {
            gameLang = defaultLang;
            return false;
        }
    }

    public void SetLang(string val)
    {
        gameLang = val;
        PlayerPrefs.SetString("Language", gameLang);
        translateTexts();
    }

    public string getCurrentLang()
    {
        return gameLang;
    }

    public string Get(string key) {
        return Get(key, gameLang);
    }

    public string Get(string key, string lang)
    {

        // Keys are lowercased before the lookup. A null or empty key returns the fixed text
        // "missing key" instead.
        if (key != null && key != string.Empty)
        {
            return I18nData.instance.GetLocalizedValue(key.ToLower(), lang);
        }
        else
        {
            return "missing key";
        }
    }
}
