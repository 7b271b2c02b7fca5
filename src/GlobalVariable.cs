using System;
using UnityEngine;

/// <summary>
/// Saved player progress, kept in PlayerPrefs by GameDataManger as JSON.
/// </summary>
[Serializable]
public class PlayerData
{
    public string playerHeroArray = "0#";
    public string playerJewelArray = "0#";
    public double playerCoins;
    public int gameMeter;
    public int playerHeroIndex;
    public int playerJewelIndex;
    public int playerDamageLevel = 1;
    public int playerDisatanceLevel = 1;
    public int playerTimeLevel = 1;
    public int playerCritLevel = 1;
}

/// <summary>
/// Saved achievement counters, one per AchievementType.
/// </summary>
[Serializable]
public class AchievementData
{
    public int achievement_kill;
    public int achievement_boss;
    public int achievement_box;
    public int achievement_rune;
    public int achievement_meter;
    public int achievement_sprite;
    public int achievement_upGrade;
}

/// <summary>
/// The gem tried through a video for the current run; 0 means none.
/// </summary>
public class TrialData
{
    public int gemTrialIndex;
}

/// <summary>
/// Game-wide state. Saved values are loaded through GameDataManger on first read.
/// </summary>
public static class GlobalVariable
{
    static PlayerData _player;
    static AchievementData _achievement;
    static bool? _isAchievementActive;
    static bool? _adStatus;
    static bool? _musicStatus;
    static bool? _soundStatus;

    public static TrialData trial;
    public static bool isGameOver;
    public static bool isBossFight;
    public static bool isNewRecord;
    public static bool coinsFeastStatus;
    public static int currentGameLevel;

    public static Vector3 CAMERA_DEFAULT = new Vector3(0, 3.5f, -37);
    public static Vector3 CAMERA_ROTATION = new Vector3(20, 0, 0);

    public static string[] UPGRADE_TITLE = { "DAMAGE", "DISTANCE", "ATTACK SPEED", "CRIT" };
    public static string[] UPGRADE_DESC = { "Light damage: ", "Light range: ", "Light time: ", "Crit chance: " };

    // Every field is set here, defaults too (the compiler drops default-value initialisers), so
    // running the static constructor again starts a fresh game that reloads from PlayerPrefs.
    static GlobalVariable()
    {
        _player = null;
        _achievement = null;
        _isAchievementActive = null;
        _adStatus = null;
        _musicStatus = null;
        _soundStatus = null;
        trial = new TrialData();
        isGameOver = true;
        isBossFight = false;
        isNewRecord = false;
        coinsFeastStatus = false;
        currentGameLevel = 1;
    }

    public static PlayerData player
    {
        get { return _player ?? (_player = GameDataManger.GetPlayerInfo()); }
    }

    public static AchievementData achievement
    {
        get { return _achievement ?? (_achievement = GameDataManger.GetAchievement()); }
    }

    public static bool isAchievementActive
    {
        get { return (_isAchievementActive ?? (_isAchievementActive = GameDataManger.GetAchievementActive())).Value; }
        set { _isAchievementActive = value; }
    }

    // true: ads are shown; the no-ads purchase turns it off for good.
    public static bool adStatus
    {
        get { return (_adStatus ?? (_adStatus = GameDataManger.GetAdStatus())).Value; }
        set { _adStatus = value; }
    }

    public static bool musicStatus
    {
        get { return (_musicStatus ?? (_musicStatus = GameDataManger.GetMusicStatus())).Value; }
        set { _musicStatus = value; }
    }

    public static bool soundStatus
    {
        get { return (_soundStatus ?? (_soundStatus = GameDataManger.GetSoundStatus())).Value; }
        set { _soundStatus = value; }
    }
}
