/*
 * Checks the features that use phone services: the gem shop, gem trials, paid gems, reward videos,
 * interstitials, the no-ads purchase and the leaderboard. Store, ad and analytics results are read
 * from StoreBilling, AdNetwork, Analytics and the Session log; a purchase meant to succeed sets
 * StoreBilling.paysNextPurchase first, and one without it is logged as unpaid. Restart then checks
 * what was saved.
 */
using PhoneServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhoneTests
{
    /// <summary>
    /// Two pause and resume cycles, each resume followed by five seconds of play; together they
    /// make one interstitial.
    /// </summary>
    static readonly string[] TwoPauses = { "tap Pause", "wait 1", "tap Resume", "wait 5", "tap Pause", "wait 1", "tap Resume", "wait 5" };

    [Fact]
    public void ShopBrowsesSelectsAndRecentresOnTheEquippedGem()
    {
        Session game = new Session();
        // Owns gems 0 and 2; the shop opens on gem 0, the first, so the left button is hidden.
        game.Saved(p => p.playerJewelArray = "0#2#");
        var shown = game.Show("tap Shop", "wait 1", "tap GemTab");
        HeroChange shop = Object.FindObjectOfType<HeroChange>();
        Assert.Equal("GEM SELECT", shown["ShopTitle"]);
        Assert.Equal("SELECTED", shown["Select/Text"]);
        Assert.False(shop.leftBtn.activeSelf);
        // Gem 1 is not owned, so it shows its 400 m condition and price instead of the select
        // button.
        shown = game.Show("tap Right", "wait 1");
        Assert.Equal("Reached 400 m", shown["UnlockCondition"]);
        Assert.Equal("$ 0.99", shown["UnlockPrice"]);
        Assert.False(shop.selectModule.activeSelf);
        shown = game.Show("tap Right", "wait 1", "tap Select");
        Assert.Equal("SELECTED", shown["Select/Text"]);
        // Two more steps reach gem 4, the last, so the right button hides.
        game.Do("tap Right", "wait 1", "tap Right", "wait 1");
        Assert.False(shop.rightBtn.activeSelf);
        shown = game.Show("tap Back", "tap Shop", "wait 1");
        Assert.Equal("Sapphire", shown["SkinName"]);
        // Reopening centres the equipped gem 2: x = 450 × (i − 2) puts it at 0 with neighbours at
        // ±450, and it is scaled to 120.
        for (int i = 0; i < 5; i++) Assert.Equal(450 * (i - 2), shop.gemsModelList[i].anchoredPosition.x);
        Assert.Equal(120, shop.gemsModelList[2].localScale.x);
        game.Restart();
        Assert.Equal(2, GlobalVariable.player.playerJewelIndex);
    }

    [Fact]
    public void TrialColoursTheNextRunAndCanBeTakenAgainAfterIt()
    {
        Session game = new Session();
        // Trying gem 1 records index 1 as the trial gem.
        var shown = game.Show("tap Shop", "wait 1", "tap GemTab", "tap Right", "wait 1", "tap Trial");
        Assert.Equal("TRIAL IN USE", shown["Trialed"]);
        Assert.Equal(1, GlobalVariable.trial.gemTrialIndex);
        game.Do("tap Back", "tap Play", "wait 1");
        HeroController hero = Object.FindObjectOfType<HeroController>();
        // The next run uses entry 1 of GameManage's halo, rune and light colour tables.
        Assert.Equal(GameManage.Instance.halo[1], hero.halo_meterial.GetColor("_TintColor"));
        Assert.Equal(GameManage.Instance.rune[1], hero.rune_meterial.GetColor("_Color"));
        Assert.Equal(GameManage.Instance.light[1], hero.light_material.GetColor("_TintColor"));
        // Forty untouched seconds outlast the run, which ends within 25 s in ResultTests; going
        // home clears the trial, so it can be taken again.
        game.Do("wait 40", "tap Home", "wait 1");
        Assert.Equal(0, GlobalVariable.trial.gemTrialIndex);
        shown = game.Show("tap Shop", "wait 1", "tap GemTab", "tap Right", "wait 1", "tap Trial");
        Assert.Equal("TRIAL IN USE", shown["Trialed"]);
    }

    [Fact]
    public void BuyingAGemChangesNothingUntilPaid()
    {
        Session game = new Session();
        // Three steps right reach gem 3; unpaid, the owned list stays "0#".
        game.Do("tap Shop", "wait 1", "tap GemTab", "tap Right", "wait 1", "tap Right", "wait 1", "tap Right", "wait 1", "tap Buy");
        Assert.True(game.Said("[store] purchase gem3: unpaid"));
        Assert.Equal("0#", GlobalVariable.player.playerJewelArray);
        StoreBilling.paysNextPurchase = true;
        // Once paid, Buy equips the gem at once and sends a Payment event named Ruby.
        Assert.Equal("SELECTED", game.Show("tap Buy")["Select/Text"]);
        Assert.Contains(Analytics.events, e => e.name == "Payment" && e.values["name"] == "Ruby");
        game.Restart();
        Assert.Equal(3, GlobalVariable.player.playerJewelIndex);
        Assert.Equal("0#3#", GlobalVariable.player.playerJewelArray);
    }

    [Fact]
    public void FreeCoinsPaysTheRewardForAVideoAndCloses()
    {
        Session game = new Session();
        // At starting levels a video is worth 200 coins; once it finishes the coins show and the
        // panel closes.
        Assert.Equal("Watch a video for 200 coins", game.Show("tap FreeCoins", "wait 1")["FreeCoinsReward"]);
        var shown = game.Show("tap Watch", "wait 3");
        Assert.Equal("200", shown["Coins"]);
        Assert.False(shown.ContainsKey("FreeCoinsReward"));
        game.Restart();
        Assert.Equal(200, GlobalVariable.player.playerCoins);
    }

    [Fact]
    public void FreeCoinsRewardFollowsTheLevelsAndNeedsAVideo()
    {
        Session game = new Session();
        game.Saved(p => { p.playerDamageLevel = 11; p.playerDisatanceLevel = 11; p.playerTimeLevel = 11; p.playerCritLevel = 11; });
        AdNetwork.videoLoaded = false;
        var shown = game.Show("tap FreeCoins", "wait 1", "tap Watch");
        // All four levels at 11 price the reward at 75.74K; with no video loaded, Watch shows a
        // tip and pays nothing.
        Assert.Equal("Watch a video for 75.74K coins", shown["FreeCoinsReward"]);
        Assert.Equal("No video available, try again later", shown["GameTips/Text"]);
        Assert.Equal(0, GlobalVariable.player.playerCoins);
        game.Saved(p => p.playerDamageLevel = 171);
        // Raising only damage to 171 gives 10.49K, lower than at level 11.
        Assert.Equal("Watch a video for 10.49K coins", game.Show("tap FreeCoins", "wait 1")["FreeCoinsReward"]);
    }

    [Fact]
    public void OfflineBonusTriplesOnceByVideo()
    {
        Session game = new Session();
        // Ten minutes at the starting 5 per minute gives 50.
        Assert.Equal("50", game.Show("background 10", "wait 1")["CollectCoins"]);
        game.Do("tap Triple");
        OFFLineBouns bonus = Object.FindObjectOfType<OFFLineBouns>();
        // After Triple the button is covered by its Black child and no longer interactable;
        // collecting pays 3 × 50 = 150.
        Assert.True(bonus.adReward.transform.Find("Black").gameObject.activeSelf);
        Assert.False(bonus.adReward.GetComponent<Button>().interactable);
        game.Do("tap Collect", "wait 3");
        Assert.Equal(150, GlobalVariable.player.playerCoins);
    }

    [Fact]
    public void EverySecondPauseShowsAnInterstitialUntilNoAds()
    {
        Session game = new Session();
        game.Do("tap Play", "wait 1");
        game.Do(TwoPauses);
        Assert.Equal(1, AdNetwork.interstitialShown);
        StoreBilling.paysNextPurchase = true;
        game.Do("tap Pause", "wait 1", "tap Home", "wait 1", "tap NoAds", "tap Play", "wait 1");
        game.Do(TwoPauses);
        // Once NoAds is paid, the same two cycles add no interstitial, so the count stays 1.
        Assert.Equal(1, AdNetwork.interstitialShown);
    }

    [Fact]
    public void NoAdsIsSavedOnlyWhenPaidAndRankShowsTheBest()
    {
        Session game = new Session();
        Menu menu = GameManage.Instance.menu;
        game.Do("tap NoAds");
        // An unpaid NoAds purchase leaves ads on and the button shown.
        Assert.True(game.Said("noads: unpaid"));
        Assert.True(GlobalVariable.adStatus && menu.noads.activeSelf);
        StoreBilling.paysNextPurchase = true;
        game.Restart("tap NoAds");
        // Each Restart runs its commands after reloading: first the paid purchase, then a full run
        // and the Rank button, which logs the saved best.
        game.Restart("tap Play", "wait 40", "tap Home", "wait 1", "tap Rank");
        menu = GameManage.Instance.menu;
        Assert.False(GlobalVariable.adStatus || menu.noads.activeSelf);
        Assert.True(menu.rank.activeSelf);
        Assert.True(game.Said("[leaderboard] " + GlobalVariable.player.gameMeter));
    }
}
