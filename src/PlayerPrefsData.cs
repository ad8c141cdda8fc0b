public static class PlayerPrefsData
{
    public static int GetInt(PrefsKey key, int defaultValue) => default;
    public static string GetString(PrefsKey key, string defaultValue) => default;
    public static void SaveData(PrefsKey key, string value) { }
    public static void SaveData(PrefsKey key, int value) { }
    public static void SaveAll() { }
    public static bool HasKey(PrefsKey key) => default;
    public static PlayerProgressData GetPlayerProgressData(string rawData) => default;
}
