/*
 * Stores integers in PlayerPrefs with a SHA-256 check value so altered values are detected.
 * SaveSafe writes the plain value plus a Base64 hash of its decimal text under a hashed companion
 * key. LoadSafe recomputes the hash of what it reads and, on mismatch, resets the key to the
 * default and returns it.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

public static class PlayerPrefsUtil
{
    public static string SecureValue(int value)
    {
        byte[] tmpSource;
        byte[] tmpHash;
        // Hashes the decimal text, so 1 is hashed as the one-character string "1".
        tmpSource = System.Text.Encoding.UTF8.GetBytes(value.ToString());
        System.Security.Cryptography.HashAlgorithm sha = new System.Security.Cryptography.SHA256Managed();
        tmpHash = sha.ComputeHash(tmpSource);
        return Convert.ToBase64String(tmpHash);
    
    }
    public static string SecureValue(string value)
    {
        byte[] tmpSource;
        byte[] tmpHash;
        tmpSource = System.Text.Encoding.UTF8.GetBytes(value);
        System.Security.Cryptography.HashAlgorithm sha = new System.Security.Cryptography.SHA256Managed();
        tmpHash = sha.ComputeHash(tmpSource);
        return Convert.ToBase64String(tmpHash);             

    }          

    public static void SaveSafe(string key_name, int value)
    {
        PlayerPrefs.SetInt(key_name, value);
        // The companion key is the hash of key_name with a fixed suffix, so each key gets its own
        // check entry.
        PlayerPrefs.SetString(SecureValue(key_name + "_PREFS_SALT_PLACEHOLDER"), SecureValue(value));
        PlayerPrefs.Save();
    }

    public static int LoadSafe(string key_name, int default_value)
    {
        int r = PlayerPrefs.GetInt(key_name, default_value );
        // A missing check entry yields "ERROR", which never equals a 44-character Base64 SHA-256
        // string, so a value written by plain PlayerPrefs.SetInt, or a key never saved, falls to
        // the reset branch.
        if (SecureValue(r) == PlayerPrefs.GetString(SecureValue(key_name + "_PREFS_SALT_PLACEHOLDER"), "ERROR"))
        {
            return r;
        }
        else
        {
            // corrupted player prefs
            SaveSafe(key_name, default_value);
            return default_value;
        }
    }
}
