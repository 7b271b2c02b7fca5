/*
 * Plays runs to their end states and checks the results: boss fights and boxes, the game-over
 * screen and its reel, gem unlocks at checkpoints, and pausing. Runs are driven by holding a touch
 * with down or by leaving the hero untouched, and game.Until reports whether a condition came
 * true, with an optional limit. Best distance, owned gems and the equipped gem are checked again
 * after Restart to show what was saved.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests
{
    /// <summary>
    /// True when any object with exactly this name exists.
    /// </summary>
    static bool Shown(string name) => Engine.AllObjects().Any(g => g.name == name);

    [Fact]
    public void BossAt80mThenEvery100mLeavesABox()
    {
        Session game = new Session();
        // Damage level 50 with a touch held from the start of the run.
        game.Saved(p => p.playerDamageLevel = 50);
        game.Do("tap Play", "down 360 640");
        Assert.True(game.Until(() => GlobalVariable.isBossFight, 45));
        // During the boss fight no monster is present; the boss comes at 80 m with the camera at a
        // 66 field of view.
        Assert.False(Shown("Monster(Clone)"));
        Assert.True(game.Until(() => Shown("Boss(Clone)"), 3));
        Assert.Equal("80 m", game.Show()["Distance"]);
        Assert.Equal(66, Camera.main.fieldOfView);

        Assert.True(game.Until(() => GlobalVariable.achievement.achievement_boss == 1, 10));
        Assert.True(game.Until(() => Shown("Box(Clone)"), 3));
        Assert.False(GlobalVariable.isBossFight);
        // Killing the boss drops a box; the fight ends, and collecting the box pays +100, shown as
        // a floating tip.
        Assert.True(game.Until(() => GlobalVariable.achievement.achievement_box == 1, 20));
        game.Do("show");
        Assert.True(game.Said("DeadTipsCoins(Clone)/Text: +100"));
        // Monsters return after the fight, and the next boss comes 100 m later, at 180 m.
        Assert.True(game.Until(() => Shown("Monster(Clone)"), 5));

        Assert.True(game.Until(() => GlobalVariable.isBossFight, 60));
        Assert.Equal("180 m", game.Show()["Distance"]);
    }

    [Fact]
    public void GameOverKeepsOnlyABetterDistance()
    {
        Session game = new Session();
        GameObject result = GameManage.Instance.settlement;
        game.Do("tap Play");
        // Untouched, the run ends within 25 s at 31 m; as the first best it is submitted and
        // marked NEW RECORD.
        Assert.True(game.Until(() => result.activeSelf, 25));
        Assert.True(game.Said("[leaderboard] submit 31"));
        var shown = game.Show();
        Assert.Equal("31 m", shown["RoundMeter"]);
        Assert.Equal("31 m", shown["Best"]);
        Assert.Equal("NEW RECORD", shown["NewRecord"]);

        // The reel: each text wraps once, then it stops.
        var items = result.GetComponent<Settlement>().jackPot.Select(j => (RectTransform)j.transform).ToArray();
        int[] wraps = new int[items.Length];
        // 60 frames of 0.0333 s cover about 2 s; a drop in y between two frames counts as a wrap.
        for (int f = 0; f < 60; f++)
        {
            float[] before = items.Select(t => t.anchoredPosition.y).ToArray();
            game.Do("wait 0.0333");
            for (int i = 0; i < items.Length; i++) if (items[i].anchoredPosition.y < before[i]) wraps[i]++;
        }
        Assert.All(wraps, w => Assert.Equal(1, w));

        shown = game.Show("tap Home", "wait 1");
        Assert.Equal("31 m", shown["BestMeter"]);
        // Back in the menu only the best distance remains and the run texts are gone.
        Assert.False(shown.ContainsKey("Distance") || shown.ContainsKey("RoundMeter"));

        game.Saved(p => p.gameMeter = 390);
        // Cleared so the submit check below sees only this run.
        game.log.Clear();
        game.Do("tap Play");
        result = GameManage.Instance.settlement;
        Assert.True(game.Until(() => result.activeSelf, 25));
        shown = game.Show();
        Assert.Equal("31 m", shown["RoundMeter"]);
        Assert.Equal("390 m", shown["Best"]);
        // Against a saved best of 390, the same 31 m run shows no NEW RECORD, submits nothing, and
        // 390 survives the restart.
        Assert.False(shown.ContainsKey("NewRecord") || game.Said("submit"));
        game.Restart();
        Assert.Equal(390, GlobalVariable.player.gameMeter);
    }

    [Fact]
    public void PassedGemsUnlockAtTheCheckpointAndPopUpInTheMenu()
    {
        Session game = new Session();
        game.Saved(p => { p.gameMeter = 990; p.playerDamageLevel = 50; });
        game.Do("tap Play", "down 360 640");
        // From a 990 m best, reaching level 6 passes a checkpoint that unlocks new gems.
        Assert.True(game.Until(() => GlobalVariable.currentGameLevel == 6, 120));
        Assert.Equal("New Gem Unlock", game.Show("wait 0.5")["GameEvent/Text"]);

        game.Do("up", "tap Pause", "wait 1", "tap Home", "wait 1");
        Unlock popup = UnityEngine.Object.FindObjectOfType<Unlock>();
        Assert.Equal("gem1", popup.icon.sprite.name);
        // The menu popup shows each unlocked gem in turn: Use equips gem 1 and moves on to gem 2.
        game.Do("tap Use", "wait 1");
        Assert.Equal("gem2", popup.icon.sprite.name);
        Assert.False(game.Show("tap Close", "wait 1").ContainsKey("UnlockTitle"));

        game.Restart();
        // Both gems are owned, gem 1 is equipped and the popup does not come back.
        Assert.Equal("0#1#2#", GlobalVariable.player.playerJewelArray);
        Assert.Equal(1, GlobalVariable.player.playerJewelIndex);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Unlock>());
    }

    [Fact]
    public void PauseStopsTimeResumeCountsDownHomeSavesNothing()
    {
        Session game = new Session();
        game.Do("tap Play", "wait 5", "tap Pause", "wait 0.5");
        string meter = game.Show()["Distance"];
        // While paused, five more seconds leave the distance unchanged.
        Assert.Equal(meter, game.Show("wait 5")["Distance"]);

        game.Do("tap Resume", "wait 0.3");
        // After Resume the count shows 3, 2, 1, 0 a second apart with the distance frozen; after
        // 4.8 s it is gone and the distance moves.
        foreach (string n in new[] { "3", "2", "1", "0" })
        {
            var counting = game.Show();
            Assert.Contains(">" + n + "<", counting["Ready"]);
            Assert.Equal(meter, counting["Distance"]);
            game.Do("wait 1");
        }
        var shown = game.Show("wait 0.5");
        Assert.False(shown.ContainsKey("Ready"));
        Assert.NotEqual(meter, shown["Distance"]);

        shown = game.Show("tap Pause", "wait 1", "tap Home", "wait 1");
        // Going home from a pause keeps no best: 0 m, before and after the restart.
        Assert.Equal("0 m", shown["BestMeter"]);
        Assert.False(shown.ContainsKey("Distance"));
        game.Restart();
        Assert.Equal(0, GlobalVariable.player.gameMeter);
    }
}
