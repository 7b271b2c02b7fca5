/*
 * Drives the main menu through a scripted Session and checks what it shows, reading visible texts
 * from Show and saved values from GlobalVariable after Restart. Each test seeds the save with
 * Saved, then issues tap, wait, down, up and background commands in order and asserts on texts,
 * object presence or the command log. Covers number formatting, upgrade pricing and the max level,
 * in-run upgrades, achievement claiming, the offline bonus, audio switches and persistence across
 * restarts.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Returns the first object with exactly this name, or null when there is none, so Assert.Null
    /// means the object is gone.
    /// </summary>
    static GameObject On(string name) => Engine.AllObjects().Find(g => g.name == name);
    /// <summary>
    /// Counts the list's direct children, one per row.
    /// </summary>
    static int Rows(string list) => On(list).transform.childCount;

    [Fact]
    public void MenuShowsProgressAndNoAdsOrRank()
    {
        Session game = new Session();
        game.Saved(p => { p.playerCoins = 1234567; p.gameMeter = 450; });
        var s = game.Show();
        // 1,234,567 coins shows as 1.23M; a 450 m best gives 200 per minute offline, against 5 per
        // minute at 0 m.
        Assert.Equal("1.23M", s["Coins"]);
        Assert.Equal("450 m", s["BestMeter"]);
        Assert.Equal("200 / Min", s["OfflineRate"]);
        Assert.NotNull(On("NoAds"));
        Assert.Null(On("Rank"));
    }

    [Fact]
    public void UpgradeSpendsSavesAndStopsAtMax()
    {
        Session game = new Session();
        game.Saved(p => p.playerCoins = 350);
        // With 350 coins the attack speed tip shows but the crit tip does not.
        Assert.NotNull(On("AttackSpeedTip"));
        Assert.Null(On("CritTip"));
        var s = game.Show("tap Distance", "tap UpGrade");
        // 350 coins minus the 150 left (checked after Restart) means level 2 cost 200;
        // UpGradeCoins shows the 150 left and Icon/Text the 300 price of level 3, which is
        // unaffordable, hence no tip and the lock.
        Assert.Equal("DISTANCE <color=#00FF00>[2]</color>", s["UpGradeTitle"]);
        Assert.Equal("Light range: <color=#CCBC00>10%</color>", s["UpGradeDesc"]);
        Assert.Equal("150", s["UpGradeCoins"]);
        Assert.Equal("300", s["Icon/Text"]);
        Assert.Null(On("DamageTip"));
        Assert.NotNull(On("UpGradeLock"));
        // With the lock on there is no UpGrade button, so the tap is logged as missing and nothing
        // is spent.
        game.Do("tap UpGrade");
        Assert.True(game.Said("no button to tap: UpGrade"));
        // Restart reloads the save, proving the coins, the level and the upgrade achievement count
        // were written.
        game.Restart();
        Assert.Equal(150, GlobalVariable.player.playerCoins);
        Assert.Equal(2, GlobalVariable.player.playerDisatanceLevel);
        Assert.Equal(1, GlobalVariable.achievement.achievement_upGrade);

        // Buying the last crit level leaves enough coins for the next price: the tip must still go.
        game.Saved(p => { p.playerCoins = 1e8; p.playerCritLevel = 29; });
        Assert.Equal("CRIT <color=#00FF00>[29]</color>", game.Show("tap Crit")["UpGradeTitle"]);
        Assert.NotNull(On("CritTip"));
        // One more purchase takes crit from 29 to 30, shown as MAX with a 60% chance.
        s = game.Show("tap UpGrade");
        Assert.Equal("CRIT <color=#00FF00>[MAX]</color>", s["UpGradeTitle"]);
        Assert.Equal("Crit chance: <color=#CCBC00>60%</color>", s["UpGradeDesc"]);
        Assert.Null(On("CritTip"));
        game.Do("tap UpGrade");
        Assert.True(game.Said("no button to tap: UpGrade"));
    }

    [Fact]
    public void InRunUpgradeLengthensTheLightAtOnce()
    {
        Session game = new Session();
        game.Saved(p => p.playerCoins = 1e5);
        // Reads the panel position on every call, so each assertion sees the current value.
        Func<float> y = () => On("UpGradePanel").transform.anchoredPosition.y;
        game.Do("tap Play", "wait 1");
        Assert.Equal(-45, y());
        game.Do("tap AttackSpeed");
        // Five purchases take attack speed from level 1 to 6.
        for (int i = 0; i < 5; i++) game.Do("tap UpGrade");
        // Level 6: the light lasts 3.9 s instead of 3 s.
        game.Do("down 360 640", "wait 0.5");
        Assert.Equal(-45, y());
        // 0.5 + 3 = 3.5 s of holding shows no status yet, and 4.5 s shows OVERLOAD, which brackets
        // the 3.9 s.
        Assert.False(game.Show("wait 3").ContainsKey("StatusTips"));
        Assert.Equal("OVERLOAD", game.Show("wait 1")["StatusTips"]);
        game.Do("up", "tap Crit", "wait 0.5");
        Assert.Equal(46, y());
    }

    [Fact]
    public void ReachedTierLightsBadgeAndClaimPays()
    {
        Session game = new Session();
        game.Saved(p => p.playerCoins = 1e5);
        game.Do("tap Play", "tap Damage");
        for (int i = 0; i < 5; i++) game.Do("tap UpGrade");
        // Five damage purchases complete the first upgrade tier, announced in the run a second
        // later.
        Assert.Equal("Upgrade <color=#00FF00>5</color> times completed!", game.Show("wait 1")["GameMessage/Text"]);
        game.Do("tap Pause", "tap Home", "wait 1");
        Assert.NotNull(On("AchievementActive"));
        double coins = GlobalVariable.player.playerCoins;
        // Opening Achievements clears the menu badge.
        game.Do("tap Achievements", "wait 0.5");
        Assert.NotNull(On("AchievementDefault"));
        Assert.Null(On("AchievementActive"));
        // One row to claim, 20 still in progress, none completed.
        Assert.Equal(new[] { 1, 20, 0 }, new[] { Rows("ClaimList"), Rows("InProgressList"), Rows("CompletedList") });
        game.Do("tap Claim", "wait 0.5");
        // The claim pays 100 at once, but the row stays in ClaimList for the first 0.5 s and is in
        // CompletedList 0.6 s later.
        Assert.Equal(coins + 100, GlobalVariable.player.playerCoins);
        Assert.Equal(1, Rows("ClaimList"));
        game.Do("wait 0.6");
        Assert.Equal(new[] { 0, 1 }, new[] { Rows("ClaimList"), Rows("CompletedList") });
        game.Restart("tap Achievements", "wait 0.5");
        // After a restart the reward is not paid again and the row stays completed.
        Assert.Equal(coins + 100, GlobalVariable.player.playerCoins);
        Assert.Equal(new[] { 0, 1 }, new[] { Rows("ClaimList"), Rows("CompletedList") });
    }

    [Fact]
    public void OfflineBonusAfterFiveMinutesPaysOnce()
    {
        Session game = new Session();
        game.Saved(p => p.gameMeter = 450);
        // Four minutes in the background shows no panel; ten minutes at 200 per minute gives
        // 2.00K.
        game.Do("background 4");
        Assert.Null(On("OffLinePanel"));
        Assert.Equal("2.00K", game.Show("background 10", "wait 1")["OffLineReward"]);
        // Two taps on Collect still pay once: the coins end at 2.00K.
        game.Do("tap Collect", "tap Collect", "wait 2");
        Assert.Null(On("OffLinePanel"));
        Assert.Equal("2.00K", game.Show()["Coins"]);
        Player.Quit();
        // After Quit the saved OffLineTime parses as a tick count; moving it six minutes back
        // makes the next Start see 200 × 6 = 1.20K, while coins stay at the 2000 already
        // collected.
        PlayerPrefs.SetString("OffLineTime", (long.Parse(PlayerPrefs.GetString("OffLineTime")) - 6 * TimeSpan.TicksPerMinute).ToString());
        PlayerPrefs.Save();
        game.Start();
        Assert.Equal(2000, GlobalVariable.player.playerCoins);
        Assert.Equal("1.20K", game.Show()["OffLineReward"]);
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundAndKeepThem()
    {
        Session game = new Session();
        game.Do("tap Settings", "wait 0.5");
        game.log.Clear();
        // Two Music taps in a row log only the button sound and one stop of the menu music.
        game.Do("tap Music", "tap Music", "wait 0.5");
        Assert.Equal(new[] { "[audio] play btnIn", "[audio] stop menuBGM" }, game.log);
        game.log.Clear();
        // With sound off, turning music back on plays the menu music and no button sound.
        game.Do("tap Sound", "wait 0.5", "tap Music", "wait 0.5");
        Assert.Equal(new[] { "[audio] play menuBGM" }, game.log);
        game.Do("tap Music", "wait 0.5");
        game.log.Clear();
        // Both switches are still off after the restart, and entering a run logs no audio.
        game.Restart("tap Play", "wait 1");
        Assert.False(GlobalVariable.musicStatus || GlobalVariable.soundStatus);
        Assert.DoesNotContain(game.log, l => l.StartsWith("[audio]"));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        Session game = new Session();
        // "0#1#" marks gems 0 and 1 as owned, which GetGemList returns after the restart.
        game.Saved(p => { p.playerCoins = 1e5; p.gameMeter = 450; p.playerJewelArray = "0#1#"; });
        game.Do("tap Crit");
        for (int i = 0; i < 5; i++) game.Do("tap UpGrade");
        game.Do("tap Settings", "wait 0.5", "tap Music", "tap Sound", "wait 0.5");
        game.Restart();
        var s = game.Show("tap Crit");
        // Five crit purchases from 100,000 leave 94,720, so together they cost 5,280.
        Assert.Equal("94.72K", s["Coins"]);
        Assert.Equal("CRIT <color=#00FF00>[6]</color>", s["UpGradeTitle"]);
        Assert.Equal("450 m", s["BestMeter"]);
        Assert.Equal(new[] { 0, 1 }, GameManage.Instance.GetGemList());
        Assert.False(GlobalVariable.musicStatus || GlobalVariable.soundStatus);
        // The upgrade tier reached before the restart still lights the badge and leaves one row to
        // claim.
        Assert.NotNull(On("AchievementActive"));
        game.Do("tap Achievements", "wait 0.5");
        Assert.Equal(1, Rows("ClaimList"));
    }
}
