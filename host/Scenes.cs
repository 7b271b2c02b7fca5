// The two scene files of the game, which are not in the sources, built in code: scene 0 (the loading
// screen) and scene 1 (the game). Art is a blank placeholder: sprites, materials and clips carry a name
// only. Objects keep the child names that the scripts Find and the depths they climb.
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Loading screen: a root camera and a Canvas with the Logo component, whose fields point at a
    /// progress bar image at zero fill, a progress label and a Start button.
    /// </summary>
    public static void Logo()
    {
        Obj("Main Camera").AddComponent<Camera>();
        GameObject canvas = Obj("Canvas");
        Logo logo = canvas.AddComponent<Logo>();
        logo.progress = Obj("Progress", canvas);
        logo.progressBar = Image("ProgressBar", logo.progress);
        logo.progressBar.fillAmount = 0;
        logo.progressText = Label("ProgressText", canvas, "Loading...0%");
        logo.startBtn = Btn("Start", canvas, logo.StartGame).gameObject;
        Label("Text", logo.startBtn, "TAP TO START");
        // The Start button is built with its label, then deactivated, so it begins hidden under
        // the Canvas.
        logo.startBtn.SetActive(false);
    }

    /// <summary>
    /// Order matters where a later step looks up an earlier object: the Monster and Boss templates
    /// must be created by the enemy Pool call before Find adds their Animators.
    /// </summary>
    public static void Game()
    {
        Camera camera = Obj("Main Camera").AddComponent<Camera>();
        camera.fieldOfView = 64;
        camera.transform.position = GlobalVariable.CAMERA_DEFAULT;
        camera.transform.eulerAngles = GlobalVariable.CAMERA_ROTATION;

        GameObject prefabs = Obj("Prefabs");
        // Prefabs is made inactive at once, so every template parented under it (hero, pooled
        // objects, achievement row, Scene) is inactive in the hierarchy.
        prefabs.SetActive(false);

        SoundManage sound = Obj("SoundManage").AddComponent<SoundManage>();
        sound.music = sound.gameObject.AddComponent<AudioSource>();
        sound.effect = sound.gameObject.AddComponent<AudioSource>();
        // Every public AudioClip field of SoundManage gets a clip named after the field, so a new
        // clip field needs no change here.
        foreach (FieldInfo field in typeof(SoundManage).GetFields())
            if (field.FieldType == typeof(AudioClip)) field.SetValue(sound, new AudioClip(field.Name));

        GameManage game = Obj("GameManage").AddComponent<GameManage>();
        Obj("EnemyManage").AddComponent<EnemyManage>();
        Obj("ItemManage").AddComponent<ItemManage>();
        game.scensObject = new GameObject[] { Obj("Scene", prefabs) };
        game.defaultFog = Color.gray;
        game.bossFightFog = new Color(0.4f, 0.1f, 0.1f);
        // Colors() returns a new array on each call, so halo, rune and light never share one
        // array.
        game.halo = Colors();
        game.rune = Colors();
        game.light = Colors();
        game.heroObject = Hero(prefabs);
        // Pool creates each named template under Prefabs; spawning asks the pool by these names,
        // as EnemyManage does with "Monster" and "Boss".
        game.messagePool = Pool("MessagePool", prefabs, "DeadTipsNormal", "DeadTipsCoins");
        game.itemPool = Pool("ItemPool", prefabs, "Sprite", "Rune", "Box", "BestLine", "CheckPoint", "DeadLine");
        game.enemyPool = Pool("EnemyPool", prefabs, "Monster", "Boss");
        // EnemyManage.Spawn reads the Animator of each spawned Monster or Boss and sets its Hit
        // flag every frame, so both templates need one.
        foreach (GameObject enemy in new[] { Find(prefabs, "Monster"), Find(prefabs, "Boss") }) enemy.AddComponent<Animator>();
        foreach (string tips in new[] { "DeadTipsNormal", "DeadTipsCoins" })
        {
            // AutoDespawn.AutoHideMove looks up children named Text and Title; only DeadTipsCoins
            // gets a Title, created and then hidden, and its Text starts empty while
            // DeadTipsNormal shows DEAD.
            Find(prefabs, tips).AddComponent<AutoDespawn>();
            Label("Text", Find(prefabs, tips), tips == "DeadTipsNormal" ? "DEAD" : "");
            if (tips == "DeadTipsCoins") Label("Title", Find(prefabs, tips), "CRIT").gameObject.SetActive(false);
        }

        GameObject canvas = Obj("Canvas");
        GameObject menuUI = Obj("Menu", canvas);
        // Menu starts shown and GameUI hidden; the Play button swaps them before
        // GameManage.GameStart.
        GameObject gameUI = Obj("GameUI", canvas);
        gameUI.SetActive(false);

        // Panels over the menu and the run.
        GameObject shop = Panel("ShopPanel", canvas);
        // Panel builds each of these inactive; the Shop, Achievements, FreeCoins and Settings
        // buttons below open theirs with SetActive(true).
        GameObject achievements = Panel("AchievementsPanel", canvas);
        GameObject freeCoins = Panel("FreeCoinsPanel", canvas);
        GameObject setting = Panel("SettingPanel", canvas);
        GameObject offLine = Panel("OffLinePanel", canvas);
        GameObject unlock = Panel("UnlockPanel", canvas);
        GameObject pause = Panel("PausePanel", canvas);
        GameObject settlement = Panel("SettlementPanel", canvas);
        game.settlement = settlement;

        // Menu.
        Menu menu = menuUI.AddComponent<Menu>();
        game.menu = menu;
        // These labels start empty, and the host's show command skips empty text until something
        // writes to them.
        menu.coins = Label("Coins", menuUI);
        menu.bestMeter = Label("BestMeter", menuUI);
        menu.offlineMinMoney = Label("OfflineRate", menuUI);
        Btn("Play", menuUI, () =>
        {
            menuUI.SetActive(false);
            gameUI.SetActive(true);
            GameManage.Instance.GameStart();
        });
        Btn("Shop", menuUI, () => shop.SetActive(true));
        Button achievementBtn = Btn("Achievements", menuUI, () => achievements.SetActive(true));
        // AchievementActive and AchievementDefault are both children of the Achievements button
        // and both start active.
        menu.achievementActive = Obj("AchievementActive", achievementBtn.gameObject);
        menu.achievementDefault = Obj("AchievementDefault", achievementBtn.gameObject);
        Btn("FreeCoins", menuUI, () => freeCoins.SetActive(true));
        Btn("Settings", menuUI, () => setting.SetActive(true));
        menu.noads = Btn("NoAds", menuUI, menu.NoAds).gameObject;
        menu.rank = Btn("Rank", menuUI, menu.Rank).gameObject;
        menu.unlockContent = unlock;
        menu.offLineBouns = offLine;
        menu.bgEffects = new GameObject[] { Obj("BgEffect0", menuUI, false), Obj("BgEffect1", menuUI, false) };
        menu.sceneChange = Obj("SceneChange", canvas, false).transform;
        menu.sceneChange.sizeDelta = new Vector2(1500, 1500);

        // Upgrades, under the menu and the run alike.
        GameObject upGradeObject = Obj("UpGradePanel", canvas);
        // UpGradePanel sits directly under the Canvas beside Menu and GameUI, not inside either,
        // so hiding one of those leaves it in place.
        UpGrade upGrade = upGradeObject.AddComponent<UpGrade>();
        game.upGrade = upGrade;
        upGradeObject.transform.anchoredPosition = new Vector2(0, 46);
        string[] skills = { "Damage", "Distance", "AttackSpeed", "Crit" };
        upGrade.upGradeBtnImages = new Image[4];
        upGrade.upGradeBtnSprites = new Sprite[8];
        upGrade.tips = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Each pass gets its own copy of the counter; the lambdas would otherwise all capture
            // the single variable i and see 4 once the loop ends.
            int index = i;
            Button skill = Btn(skills[i], upGradeObject, () => upGrade.SwitchUpGrade(index));
            upGrade.upGradeBtnImages[i] = skill.image;
            // Even slot i*2 holds the plain sprite and odd slot i*2+1 the Selected one; for Crit,
            // i = 3 gives slots 6 and 7.
            upGrade.upGradeBtnSprites[i * 2] = new Sprite(skills[i]);
            upGrade.upGradeBtnSprites[i * 2 + 1] = new Sprite(skills[i] + "Selected");
            // Each skill's tip is an inactive child of its own button.
            upGrade.tips[i] = Obj(skills[i] + "Tip", skill.gameObject, false);
        }
        upGrade.upGradeTitle = Label("UpGradeTitle", upGradeObject);
        upGrade.upGradeDesc = Label("UpGradeDesc", upGradeObject);
        upGrade.coins = Label("UpGradeCoins", upGradeObject);
        upGrade.coinAnimation = Obj("CoinAnimation", upGradeObject);
        upGrade.coinAnimation.AddComponent<ParticleSystem>();
        upGrade.upGradeLock = Obj("UpGradeLock", upGradeObject);
        upGrade.upGradeBtn = Btn("UpGrade", upGradeObject, upGrade.UpGradeSkill);
        Label("Text", Obj("Icon", upGrade.upGradeBtn.gameObject));
        upGrade.upGradeBtnLight = new Material("upGradeLight");

        // The run's UI.
        Power power = Obj("Power", gameUI).AddComponent<Power>();
        // Power's bar Image is on the Power object itself, not on a child.
        power.powerBar = power.gameObject.AddComponent<Image>();
        game.power = power;
        Meter meter = Obj("Meter", gameUI).AddComponent<Meter>();
        meter.meterText = Label("Distance", meter.gameObject);
        meter.coinsText = Label("GameCoins", meter.gameObject);
        meter.progress = Image("MeterProgress", meter.gameObject);
        game.meter = meter;
        Btn("Pause", gameUI, () => pause.SetActive(true));

        // Messages.
        game.gameMessage = Obj("GameMessage", canvas).transform;
        // Anchored at top centre and raised 60 above it, so Player.Visible counts GameMessage and
        // its Text as not shown until its y drops to 0 or below.
        game.gameMessage.anchorMin = game.gameMessage.anchorMax = new Vector2(0.5f, 1);
        game.gameMessage.anchoredPosition = new Vector2(0, 60);
        Label("Text", game.gameMessage.gameObject);
        game.gameStatusTips = Label("StatusTips", canvas);
        // Scale zero hides StatusTips from Player.Visible; GameEvent below is hidden the same way
        // by its x scale of 0.
        game.gameStatusTips.rectTransform.localScale = Vector3.zero;
        game.gameEvent = Obj("GameEvent", canvas).transform;
        game.gameEvent.localScale = new Vector3(0, 1, 1);
        Label("Text", game.gameEvent.gameObject);
        game.gameTips = Obj("GameTips", canvas, false).transform;
        game.gameTips.anchoredPosition = new Vector2(0, 220);
        // GameTips starts inactive and fully transparent through a CanvasGroup, with its message
        // text already set.
        game.gameTips.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        Label("Text", game.gameTips.gameObject, "No video available, try again later");

        // Pause.
        Pause pausePanel = pause.AddComponent<Pause>();
        pausePanel.panel = Obj("Panel", pause).transform;
        pausePanel.readyText = Label("Ready", pause);
        // The Ready label's Text is disabled, so show skips it although its object is active.
        pausePanel.readyText.enabled = false;
        pausePanel.gameUI = gameUI;
        pausePanel.menuUI = menuUI;
        Btn("Resume", pausePanel.panel.gameObject, pausePanel.ClosePause);
        Btn("Home", pausePanel.panel.gameObject, pausePanel.Menu);

        // Settings.
        Setting settings = setting.AddComponent<Setting>();
        settings.panel = Obj("Panel", setting).transform;
        settings.switchON = new Sprite("switchON");
        settings.switchOFF = new Sprite("switchOFF");
        // The switch Image is a child of its button, not the button's own Image, so Player's show
        // command lists it by sprite name once it has a sprite; Setting keeps its RectTransform.
        settings.musicSprite = Image("MusicSwitch", Btn("Music", settings.panel.gameObject, settings.SwitchMusic).gameObject).rectTransform;
        settings.soundSprite = Image("SoundSwitch", Btn("Sound", settings.panel.gameObject, settings.SwitchSound).gameObject).rectTransform;
        Btn("Close", settings.panel.gameObject, settings.Close);

        // Free coins.
        FreeCoins free = freeCoins.AddComponent<FreeCoins>();
        free.panel = Obj("Panel", freeCoins).transform;
        free.coinsParticle = Obj("CoinsParticle", free.panel.gameObject).AddComponent<ParticleSystem>();
        free.rewardContent = Label("FreeCoinsReward", free.panel.gameObject, "Watch a video for % coins");
        free.getReward = Btn("Watch", free.panel.gameObject, free.GetFreeCoins);
        Btn("Close", free.panel.gameObject, free.Close);

        // Offline bonus.
        OFFLineBouns bonus = offLine.AddComponent<OFFLineBouns>();
        RectTransform bonusPanel = Obj("Panel", offLine).transform;
        // The offline bonus panel starts 900 units up from its anchor.
        bonusPanel.anchoredPosition = new Vector2(0, 900);
        bonus.panel = bonusPanel;
        bonus.rewardCoins = Label("OffLineReward", bonus.panel.gameObject);
        bonus.getEffect = Obj("GetEffect", bonus.panel.gameObject, false);
        bonus.getReward = Btn("Collect", bonus.panel.gameObject, bonus.RewardMoney).gameObject;
        // Collect and Triple each carry their own coin label; Black is an inactive child of
        // Triple.
        bonus.claimCoins = Label("CollectCoins", bonus.getReward);
        bonus.adReward = Btn("Triple", bonus.panel.gameObject, bonus.GetTripleReward).gameObject;
        bonus.tripleCoins = Label("TripleCoins", bonus.adReward);
        Obj("Black", bonus.adReward, false);

        // Gem unlocked by distance.
        Unlock unlockPanel = unlock.AddComponent<Unlock>();
        unlockPanel.panel = Obj("Panel", unlock).transform;
        // Names run hero0, and gem0 to gem4, one per entry of the five in Config.gemProperty.
        unlockPanel.heroSpriteList = Sprites("hero", 1);
        unlockPanel.gemsSpriteList = Sprites("gem", 5);
        unlockPanel.icon = Image("UnlockIcon", unlockPanel.panel.gameObject);
        Label("UnlockTitle", unlockPanel.panel.gameObject, "NEW GEM UNLOCKED");
        Btn("Use", unlockPanel.panel.gameObject, unlockPanel.Use);
        Btn("Close", unlockPanel.panel.gameObject, unlockPanel.Close);

        Shop(shop);
        Achievements(achievements, prefabs);

        // Result.
        Settlement result = settlement.AddComponent<Settlement>();
        GameObject resultPanel = Obj("Panel", settlement);
        result.roundMeter = Label("RoundMeter", resultPanel);
        result.bestMeter = Label("Best", resultPanel);
        result.newRecord = Label("NewRecord", resultPanel, "NEW RECORD").gameObject;
        result.gameUI = gameUI;
        result.menuUI = menuUI;
        // Mask is a child of JackPot, itself a child of the result panel; the five items go under
        // Mask.
        GameObject mask = Obj("Mask", Obj("JackPot", resultPanel));
        result.jackPot = new JackPotItem[5];
        for (int i = 0; i < 5; i++)
        {
            Text item = Label("JackPot" + i, mask, "x" + (i + 1));
            // Items stack 100 apart from y -300: JackPot0 ("x1") at -300 up to JackPot4 ("x5") at
            // 100.
            item.rectTransform.anchoredPosition = new Vector2(0, -300 + 100 * i);
            result.jackPot[i] = item.gameObject.AddComponent<JackPotItem>();
        }
        Btn("Home", resultPanel, result.Home);
    }

    static void Shop(GameObject shop)
    {
        // HeroChange is added to the ShopPanel itself; the Lock object groups Trial, Trialed,
        // TrialLock and Buy.
        HeroChange heroChange = shop.AddComponent<HeroChange>();
        heroChange.title = Label("ShopTitle", shop);
        heroChange.name = Label("SkinName", shop);
        heroChange.quality = Label("Quality", shop);
        heroChange.qualityImageBg = Image("QualityBg", shop);
        heroChange.unlockCondition = Label("UnlockCondition", shop);
        heroChange.unlockPrice = Label("UnlockPrice", shop);
        Button select = Btn("Select", shop, heroChange.Select);
        heroChange.selectModule = select.gameObject;
        Label("Text", select.gameObject);
        heroChange.lockModule = Obj("Lock", shop);
        heroChange.trialBtn = Btn("Trial", heroChange.lockModule, heroChange.Trail);
        heroChange.trialed = Label("Trialed", heroChange.lockModule, "TRIAL IN USE").gameObject;
        heroChange.trialLock = Label("TrialLock", heroChange.lockModule, "ANOTHER GEM ON TRIAL").gameObject;
        Btn("Buy", heroChange.lockModule, heroChange.UnlockSkin);
        heroChange.heroShow = Obj("HeroShow", shop);
        // HeroShow starts active and GemsShow inactive; the HeroTab and GemTab buttons call
        // ChangeFunction with true and false.
        heroChange.gemsShow = Obj("GemsShow", shop, false);
        heroChange.leftBtn = Btn("Left", shop, () => heroChange.Move(false)).gameObject;
        heroChange.rightBtn = Btn("Right", shop, () => heroChange.Move(true)).gameObject;
        heroChange.heroBtn = Btn("HeroTab", shop, () => heroChange.ChangeFunction(true));
        heroChange.gemBtn = Btn("GemTab", shop, () => heroChange.ChangeFunction(false));
        // Back lets HeroChange react first, then hides the panel.
        Btn("Back", shop, () =>
        {
            heroChange.Back();
            shop.SetActive(false);
        });
        heroChange.select = new Sprite("select");
        heroChange.selected = new Sprite("selected");
        heroChange.heroSelected = new Sprite("heroSelected");
        heroChange.heroUnSelected = new Sprite("heroUnSelected");
        heroChange.gemSelected = new Sprite("gemSelected");
        heroChange.gemUnSelected = new Sprite("gemUnSelected");
        // One hero model for the single entry of Config.heroProperty; the loop below makes Gem0 to
        // Gem4 for its five gems.
        heroChange.heroModelList = new RectTransform[] { Obj("Hero0", heroChange.heroShow).transform };
        heroChange.gemsModelList = new RectTransform[5];
        for (int i = 0; i < 5; i++) heroChange.gemsModelList[i] = Obj("Gem" + i, heroChange.gemsShow).transform;
        heroChange.lights = new ParticleSystem[] { Obj("Light", heroChange.heroShow).AddComponent<ParticleSystem>() };
        // qualityColors is private, so reflection sets it; GetField returns null for a missing or
        // renamed field, and SetValue then throws.
        typeof(HeroChange).GetField("qualityColors", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(heroChange,
            new Color[] { Color.white, Color.green, Color.blue, new Color(1, 0.5f, 0), Color.red });
    }

    static void Achievements(GameObject panel, GameObject prefabs)
    {
        Achievements achievements = panel.AddComponent<Achievements>();
        // A row sits four parents below Achievements: list, content, scroll, panel.
        GameObject content = Obj("Content", Obj("Scroll", panel));
        achievements.claim = Obj("ClaimList", content).transform;
        achievements.inProgress = Obj("InProgressList", content).transform;
        achievements.completed = Obj("CompletedList", content).transform;
        achievements.getCoinsAnimation = Obj("GetCoins", panel).AddComponent<ParticleSystem>();
        Btn("Close", panel, () => panel.SetActive(false));

        // The row template lives under the inactive Prefabs and is handed to Achievements as
        // achievementItem; its Claim button calls that row's own ClaimReward.
        GameObject row = Obj("AchievementItem", prefabs);
        AchievementItem item = row.AddComponent<AchievementItem>();
        item.achievementDesc = Label("Desc", row);
        item.achievementProgress = Image("Progress", row);
        item.inProgress = Obj("InProgress", row);
        item.claim = Btn("Claim", row, item.ClaimReward).gameObject;
        item.completed = Label("Completed", row, "COMPLETED").gameObject;
        item.coins = Obj("Reward", row);
        item.coinsRewardCount = Label("RewardCount", item.coins);
        achievements.achievementItem = row;
    }

    static GameObject Hero(GameObject prefabs)
    {
        GameObject hero = Obj("Hero", prefabs);
        // The hero template sits at z -30, under Prefabs.
        hero.transform.position = new Vector3(0, 0, -30);
        hero.AddComponent<Animator>();
        HeroController controller = hero.AddComponent<HeroController>();
        // attack_light starts inactive; EnemyManage.IsInLight returns false until it is active in
        // the hierarchy, and reads its localScale x and y as the light's width and length.
        controller.attack_light = Obj("attack_light", hero, false);
        controller.heroBody = Obj("heroBody", hero);
        controller.shadow = Obj("shadow", hero);
        // lighting and goldChest start inactive, each with two inactive effect children.
        controller.lighting = Obj("lighting", hero, false);
        Obj("buff_sd_appear", controller.lighting, false);
        Obj("buff_sd", controller.lighting, false);
        controller.goldChest = Obj("goldChest", hero, false);
        Obj("buff_coin_appear", controller.goldChest, false);
        Obj("buff_coin", controller.goldChest, false);
        controller.halo_meterial = new Material("halo");
        controller.rune_meterial = new Material("rune");
        controller.light_material = new Material("light");
        return hero;
    }

    static SpawnPool Pool(string name, GameObject prefabs, params string[] prefabNames)
    {
        // The pool object is a scene root, while its templates go under Prefabs.
        SpawnPool pool = Obj(name).AddComponent<SpawnPool>();
        foreach (string prefab in prefabNames) pool.Add(Obj(prefab, prefabs));
        return pool;
    }

    static Color[] Colors()
    {
        return new Color[] { Color.white, Color.green, Color.blue, new Color(1, 0.5f, 0), Color.red };
    }

    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        // Names are the base plus the index: Sprites("gem", 3) gives gem0, gem1 and gem2.
        for (int i = 0; i < count; i++) sprites[i] = new Sprite(name + i);
        return sprites;
    }

    static GameObject Find(GameObject parent, string name)
    {
        // Transform.Find returns null for a missing child, so this throws instead of returning
        // null.
        return parent.transform.Find(name).gameObject;
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays false keeps the new object's local values relative to its parent;
        // activity is set only after parenting.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static GameObject Panel(string name, GameObject parent)
    {
        return Obj(name, parent, false);
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        // Default text is empty, which Player's show command skips.
        label.text = text;
        return label;
    }

    static Image Image(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<Image>();
    }

    static Button Btn(string name, GameObject parent, UnityAction onClick)
    {
        GameObject go = Obj(name, parent);
        // Every button gets an Image as well; show logs images only on objects without a Button,
        // so button images are never listed by sprite.
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }
}
