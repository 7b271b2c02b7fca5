/*
 * Checks live play in a run: the start distance and level from the saved best, touch and swipe
 * control of the light beam, monster kills and their pay, the power bar and buffs, and the sprite,
 * rune and distance markers. Item looks up active pooled items by clone name and Hero finds the
 * hero controller; tests use them after a run has started.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests
{
    /// <summary>
    /// Returns the first active pool child named name plus "(Clone)", or null, so inactive pooled
    /// copies count as absent.
    /// </summary>
    static Transform Item(string name)
    {
        Transform pool = GameManage.Instance.itemPool.transform;
        for (int i = 0; i < pool.childCount; i++)
            if (pool.GetChild(i).name == name + "(Clone)" && pool.GetChild(i).gameObject.activeSelf) return pool.GetChild(i);
        return null;
    }

    static HeroController Hero()
    {
        return UnityEngine.Object.FindObjectOfType<HeroController>();
    }

    [Fact]
    public void RunStartsAtTheBestBandAndLevelsUpAtEachCheckpoint()
    {
        Session game = new Session();
        game.Saved(p => { p.gameMeter = 450; p.playerDamageLevel = 20; });
        // A 450 m best starts the run at 400 m, on level 3.
        Assert.Equal("400 m", game.Show("tap Play")["Distance"]);
        Assert.Equal(3, GlobalVariable.currentGameLevel);
        // Holding for 5 s adds 10 m, so 2 m per second.
        Assert.Equal("410 m", game.Show("down 360 640", "wait 5")["Distance"]);
        game.Do("wait 100");
        Assert.True(game.Until(() => GlobalVariable.currentGameLevel == 4));
        var shown = game.Show("wait 0.5");
        // At the next checkpoint the level is 4, the distance reads 60x m and the 200 m reach
        // achievement is announced.
        Assert.StartsWith("60", shown["Distance"]);
        Assert.Equal("Reach <color=#00FF00>200</color> m completed!", shown["GameMessage/Text"]);
    }

    [Fact]
    public void FingerInTheBandLightsSwipeTurnsAndRangeGrowsWithLevel()
    {
        // Runs under German culture, where the decimal separator is a comma; the checks below must
        // still hold.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Session game = new Session();
        game.Saved(p => p.playerDisatanceLevel = 11);
        game.Do("tap Play", "tap Damage", "down 360 100");
        HeroController hero = Hero();
        GameObject beam = hero.attack_light;
        // At distance level 11 the beam's scale is 3 by 9.
        Assert.Equal(3, beam.transform.localScale.x, 3);
        Assert.Equal(9, beam.transform.localScale.y, 3);
        // The first touch, right after opening the Damage panel, does not light the beam.
        Assert.False(beam.activeSelf);
        // A touch at y 1100 is outside the band: no light and no turn.
        game.Do("up", "down 360 1100", "swipe 100");
        Assert.False(beam.activeSelf);
        Assert.Equal(0, hero.transform.eulerAngles.y, 3);
        game.Do("up", "down 360 200", "swipe 100");
        Assert.True(beam.activeSelf);
        Assert.True(GameManage.Instance.GetUpGradeHideStatus());
        // A touch at y 200 lights the beam and hides the upgrade panel, and a 100 swipe turns the
        // hero to 40°.
        Assert.Equal(40, hero.transform.eulerAngles.y, 3);
        game.Do("up");
        Assert.False(beam.activeSelf);
        // The same y 100 touch that failed at first now lights the beam.
        game.Do("down 360 100");
        Assert.True(beam.activeSelf);
    }

    [Fact]
    public void LitMonstersDiePayingByLevelAndOneReachingTheHeroEndsTheRun()
    {
        Session game = new Session();
        game.Saved(p => { p.gameMeter = 450; p.playerCritLevel = 30; p.playerDamageLevel = 5; });
        game.Do("tap Play", "down 360 640");
        var seen = new HashSet<string>();
        // 50 half-second steps cover 25 s of holding; "(Clone)" is stripped so every spawned
        // copy's text is collected under one name.
        for (int i = 0; i < 50; i++)
            foreach (var text in game.Show("wait 0.5")) seen.Add(text.Key.Replace("(Clone)", "") + ": " + text.Value);
        Assert.Contains("DeadTipsNormal/Text: DEAD", seen);
        // With crit 30 and damage 5 from a 450 m start, kills show both +252 and +361 and a CRIT
        // title.
        Assert.Contains("DeadTipsCoins/Text: +252", seen);
        Assert.Contains("DeadTipsCoins/Text: +361", seen);
        Assert.Contains("Title: CRIT", seen);
        Assert.Contains("StatusTips: COINS FEAST", seen);
        // Released for 15 s, a monster reaches the hero: the death sound plays and the run is
        // over.
        game.Do("up", "wait 15");
        Assert.True(game.Said("[audio] play heroDie"));
        Assert.True(GlobalVariable.isGameOver);
    }

    [Fact]
    public void PowerDrainsOverloadsRecoversAndSuperLightHoldsIt()
    {
        Session game = new Session();
        game.Do("tap Play", "down 360 640", "wait 1.5");
        Image bar = UnityEngine.Object.FindObjectOfType<Power>().powerBar;
        HeroController hero = Hero();
        // Holding drains the bar to half in 1.5 s; the rune fades as it empties, and OVERLOAD near
        // 3 s keeps the light off until between 4.5 and 5.1 s, when the rune is opaque again.
        Assert.Equal(0.5, bar.fillAmount, 1);
        game.Do("wait 1");
        Assert.True(hero.rune_meterial.color.a < 1);
        Assert.Equal("OVERLOAD", game.Show("wait 1")["StatusTips"]);
        Assert.False(hero.attack_light.activeSelf);
        game.Do("wait 1");
        Assert.False(hero.attack_light.activeSelf);
        game.Do("wait 0.6");
        Assert.True(hero.attack_light.activeSelf);
        Assert.Equal(1, hero.rune_meterial.color.a);

        Assert.True(game.Until(() => GlobalVariable.coinsFeastStatus));
        game.Do("up", "wait 4.9");
        Assert.True(GlobalVariable.coinsFeastStatus);
        game.Do("wait 0.2");
        // Once seen, a coins feast is still on 4.9 s later and over 0.2 s after that.
        Assert.False(GlobalVariable.coinsFeastStatus);

        game.Do("down 360 640");
        Assert.True(game.Until(() => hero.lighting.activeSelf && hero.attack_light.activeSelf));
        float fill = bar.fillAmount;
        game.Do("wait 4.8");
        // Super light freezes the bar for 4.8 s; by 5.3 s it has ended and the bar drains again.
        Assert.Equal(fill, bar.fillAmount);
        game.Do("wait 0.5");
        Assert.False(hero.lighting.activeSelf);
        Assert.True(bar.fillAmount < fill);
    }

    [Fact]
    public void SpriteBuffsRunePaysAndMarkersScrollTowardsTheHero()
    {
        Session game = new Session();
        game.Do("tap Play");
        // No best yet, so no BestLine marker.
        Assert.Null(Item("BestLine"));
        Assert.True(game.Until(() => Item("Sprite") != null));
        Assert.True(game.Until(() => Item("Sprite") == null));
        // An untouched sprite passes by without counting.
        Assert.Equal(0, GlobalVariable.achievement.achievement_sprite);

        game.Do("down 360 640");
        Assert.True(game.Until(() => GlobalVariable.achievement.achievement_sprite == 1));
        var shown = game.Show("wait 0.5");
        // Catching a sprite under the held light grants one of two buffs.
        Assert.Contains(shown["StatusTips"], new[] { "SUPER LIGHT", "COINS FEAST" });
        Assert.Equal("Catch <color=#00FF00>1</color> sprites completed!", shown["GameMessage/Text"]);

        Assert.True(game.Until(() => GlobalVariable.achievement.achievement_rune == 1));
        Assert.Equal("+20", game.Show()["DeadTipsCoins(Clone)/Text"]);
        // Markers sit at z = −30 + (marker m − current m) / 4; e.g. at 120 m the 200 m checkpoint
        // is at −30 + 80 / 4 = −10.
        Assert.Equal(-30 + (200 - GameManage.Instance.GetMeter()) / 4, Item("CheckPoint").position.z, 0.1);

        game.Do("up");
        Assert.True(game.Until(() => GlobalVariable.isGameOver));
        // The death line sits at the hero's z of −30.
        Assert.Equal(-30, Item("DeadLine").position.z, 3);
        game.Do("wait 3.5", "tap Home", "tap Play");
        // On the next run the best line is placed by the same rule, from the saved best.
        Assert.Equal(-30 + GlobalVariable.player.gameMeter / 4f, Item("BestLine").position.z, 0.1);
    }
}
