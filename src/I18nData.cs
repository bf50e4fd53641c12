/*
 * Loads the English and Spanish string tables from JSON text assets on Awake and answers key
 * lookups for a language code. The first instance becomes I18nData.instance, and any later
 * instance destroys its own game object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class I18nData : MonoBehaviour
{
    public static I18nData instance;
    public Dictionary<string, string> es;
    public Dictionary<string, string> en;

    bool isReady = false;
    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
        en = LoadLocalizedText("en.json");
        es = LoadLocalizedText("es.json");
    }

    public Dictionary<string, string> LoadLocalizedText(string fileName)
    {
        Dictionary<string, string> new_loc = new Dictionary<string, string>();
        // Resources.Load takes a path under a Resources folder without an extension, so en.json
        // becomes I18n/en.
        string filePath = "I18n/" + fileName;
        filePath = filePath.Replace(".json", string.Empty);
        TextAsset targetFile = Resources.Load<TextAsset>(filePath);

        if (targetFile != null)
        {
            string dataAsJson = targetFile.text;

            LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

            for (int i = 0; i < loadedData.items.Length; i++)
            {
                // Dictionary.Add throws on a duplicate key, so each key may appear only once per
                // file.
                new_loc.Add(loadedData.items[i].key, loadedData.items[i].value);
            }
        }
        else
        {
            Debug.LogError("Cannot find file! " + filePath);
        }
        // This is set even when the file is missing, in which case the returned table is empty.
        isReady = true;
        return new_loc;
    }

    public string GetLocalizedValue(string key, string lang)
    {


        // A key with no entry comes back unchanged, so a missing es entry for start returns start.
        // Any code other than es reads the English table.
        string returnValue = key;

        Dictionary<string, string> language;

        switch (lang)
        {
            case "es":
                language = es;
                break;
            case "en":
                language = en;
                break;
            default:
                language = en;
                break;
        }

        if (language.ContainsKey(key))
        {
            returnValue = language[key];
        }
        return returnValue;
    }

    public bool GetIsReady()
    {
        return isReady;
    }
}
