// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in PlayerPrefs.json in the working directory.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    const string Path = "PlayerPrefs.json";
    static Dictionary<string, JsonElement> prefs;

    static Dictionary<string, JsonElement> Prefs => prefs ??= File.Exists(Path)
        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Path))
        : new Dictionary<string, JsonElement>();

    static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out JsonElement v) ? v.Deserialize<T>() : defaultValue;

    /// <summary>
    /// Each Set writes the whole file at once. Unity keeps changes in memory until Save or
    /// application quit.
    /// </summary>
    static void Set<T>(string key, T value)
    {
        Prefs[key] = JsonSerializer.SerializeToElement(value);
        Save();
    }

    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static void SetInt(string key, int value) => Set(key, value);
    public static void SetFloat(string key, float value) => Set(key, value);
    public static void SetString(string key, string value) => Set(key, value);
    public static bool HasKey(string key) => Prefs.ContainsKey(key);

    public static void DeleteAll()
    {
        Prefs.Clear();
        Save();
    }

    public static void Save() => File.WriteAllText(Path, JsonSerializer.Serialize(Prefs));
}
