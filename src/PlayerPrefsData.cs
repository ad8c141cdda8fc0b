using System;
using UnityEngine;

/// <summary>
/// PlayerPrefs keyed by PrefsKey (the key's name is the PlayerPrefs key).
/// </summary>
public static class PlayerPrefsData
{
    public static int GetInt(PrefsKey key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key.ToString(), defaultValue);
    }

    public static string GetString(PrefsKey key, string defaultValue)
    {
        return PlayerPrefs.GetString(key.ToString(), defaultValue);
    }

    public static void SaveData(PrefsKey key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
    }

    public static void SaveData(PrefsKey key, int value)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
    }

    public static void SaveAll()
    {
        PlayerPrefs.Save();
    }

    public static bool HasKey(PrefsKey key)
    {
        return PlayerPrefs.HasKey(key.ToString());
    }

    /// <summary>
    /// Reads progress JSON as SetPlayerProgressData writes it; "" or bad text gives zeroed progress.
    /// Both arrays get one slot per GameType.
    /// </summary>
    public static PlayerProgressData GetPlayerProgressData(string rawData)
    {
        PlayerProgressData data = null;
        try
        {
            data = LitJson.JsonMapper.ToObject<PlayerProgressData>(rawData);
        }
        catch (Exception ex)
        {
            Debug.LogError("Unable to read player progress data " + ex.Message);
        }
        if (data == null)
        {
            data = new PlayerProgressData();
        }
        int count = Enum.GetNames(typeof(GameType)).Length;
        Array.Resize(ref data.totalMatches, count);
        Array.Resize(ref data.winMatches, count);
        return data;
    }
}
