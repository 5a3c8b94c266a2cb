/*
 * Saves and loads values as JSON strings in PlayerPrefs under a key; a missing key loads as the
 * type's default.
 */
using System.Text.Json;
using UnityEngine;

public static class GameSave
{
    public static T Load<T>(string key)
    {
        return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(key)) : default;
    }

    public static void Save<T>(string key, T value)
    {
        PlayerPrefs.SetString(key, JsonSerializer.Serialize(value));
    }
}
