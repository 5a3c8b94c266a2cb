/*
 * Reads and writes PlayerPrefs integers under the enum key names, so CurrentDay is stored as
 * "CurrentDay"; a missing key reads as 0. Save writes PlayerData.CheckPointLevel under
 * "CheckPointLevel" and then flushes PlayerPrefs to disk.
 */
using UnityEngine;

public enum PlayerPrefsKeys
{
    CurrentLevel,
    CurrentDay
}

public class PlayerData
{
    public int CheckPointLevel;
}

public static class PlayerPrefsController
{
    public static PlayerData PlayerData = new PlayerData();

    public static bool IsKeyExists(PlayerPrefsKeys key)
    {
        return PlayerPrefs.HasKey(key.ToString());
    }

    public static int GetInt(PlayerPrefsKeys key)
    {
        return PlayerPrefs.GetInt(key.ToString());
    }

    public static void SetInt(PlayerPrefsKeys key, int value)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
    }

    public static void Save()
    {
        PlayerPrefs.SetInt(nameof(PlayerData.CheckPointLevel), PlayerData.CheckPointLevel);
        PlayerPrefs.Save();
    }
}
