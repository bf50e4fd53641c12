/*
 * Serializable shapes that JsonUtility fills from a language file: an items array of key and value
 * strings.
 */
using System;

[Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}

[Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}
