using System;
using UnityEngine;

/// <summary>
/// Reads and writes the saved data in PlayerPrefs. The Set methods save what GlobalVariable holds.
/// </summary>
public static class GameDataManger
{
    public static PlayerData GetPlayerInfo()
    {
        return PlayerPrefs.HasKey("PlayerInfo") ? JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString("PlayerInfo")) : new PlayerData();
    }

    public static void SetPlayerInfo()
    {
        SetString("PlayerInfo", JsonUtility.ToJson(GlobalVariable.player));
    }

    public static AchievementData GetAchievement()
    {
        return PlayerPrefs.HasKey("Achievement") ? JsonUtility.FromJson<AchievementData>(PlayerPrefs.GetString("Achievement")) : new AchievementData();
    }

    public static void SetAchievement()
    {
        SetString("Achievement", JsonUtility.ToJson(GlobalVariable.achievement));
    }

    /// <summary>
    /// A tier (id such as ACHIEVEMENT_KILL0) is stored once reached: 1 while its reward waits, 0 once claimed.
    /// </summary>
    public static bool GetAchievementExist(string id)
    {
        return PlayerPrefs.HasKey(id);
    }

    public static bool GetAchievementStatus(string id)
    {
        return PlayerPrefs.GetInt(id, 0) == 1;
    }

    public static void SetAchievementStatus(string id, bool status)
    {
        SetBool(id, status);
    }

    public static bool GetAchievementActive()
    {
        return PlayerPrefs.GetInt("AchievementActive", 0) == 1;
    }

    public static void SetAchievementActive()
    {
        SetBool("AchievementActive", GlobalVariable.isAchievementActive);
    }

    // Ticks of DateTime.Now as a string; the host moves it back to fake time away.
    public static void SetOffLineTime()
    {
        SetString("OffLineTime", DateTime.Now.Ticks.ToString());
    }

    public static DateTime GetOffLineTime()
    {
        return PlayerPrefs.HasKey("OffLineTime") ? new DateTime(long.Parse(PlayerPrefs.GetString("OffLineTime"))) : DateTime.Now;
    }

    public static bool GetMusicStatus()
    {
        return PlayerPrefs.GetInt("MusicStatus", 1) == 1;
    }

    public static void SetMusicStatus()
    {
        SetBool("MusicStatus", GlobalVariable.musicStatus);
    }

    public static bool GetSoundStatus()
    {
        return PlayerPrefs.GetInt("SoundStatus", 1) == 1;
    }

    public static void SetSoundStatus()
    {
        SetBool("SoundStatus", GlobalVariable.soundStatus);
    }

    public static bool GetAdStatus()
    {
        return PlayerPrefs.GetInt("AdStatus", 1) == 1;
    }

    // Saved after the no-ads purchase has turned adStatus off.
    public static void SetAdStatus()
    {
        SetBool("AdStatus", GlobalVariable.adStatus);
    }

    static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
