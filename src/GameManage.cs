/*
 * Runs the game loop for a run, from its start through boss fights and game over back to the menu,
 * and pays out coins when monsters and items die. Update advances the distance counter while no
 * boss fight or game over is in progress, and uses it to trigger sprite and rune spawns, boss
 * fights and checkpoint level-ups. BossFight, BossFightOver and GameOver move the camera and fog
 * with DOTween, and their follow-up steps run only when those tweens complete. State shared with
 * other scripts lives in GlobalVariable, such as the game-over and boss flags and the current
 * level. The hero and UI panels reach this object through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene singleton: Awake stores the instance, so other scripts must not read Instance before this
/// object has woken.
/// </summary>
public class GameManage : MonoBehaviour {
    private static GameManage _instance;

    /// <summary>
    /// Holds the three copies of the first scene prefab that GameStart places once and then reuses
    /// on later runs.
    /// </summary>
    GameObject[] currentScene = new GameObject[3];

    [Header("GameScene")]
    public GameObject[] scensObject;
    /// <summary>
    /// Gap along z between the scene copies, which puts them at z = 0, 80 and 160.
    /// </summary>
    int scene_distance = 80;

    [Header("UI")]
    public Power power;
    public Meter meter;
    public Menu menu;
    public UpGrade upGrade;

    [Header("GameUIObject")]
    public GameObject settlement;

    [Header("Hero")]
    public GameObject heroObject;

    [Header("Pool")]
    public SpawnPool messagePool;
    public SpawnPool itemPool;
    public SpawnPool enemyPool;

    HeroController hero;
    /// <summary>
    /// Distance travelled. Update adds 2 per second (0.5 × 4), so a level of 200 takes 100 seconds
    /// of play.
    /// </summary>
    float scene_meter;
    bool itemSpriteIsShow;
    bool itemRuneIsShow;

    [Header("GameMessage")]
    public RectTransform gameMessage;
    public Text gameStatusTips;
    public RectTransform gameEvent;
    public RectTransform gameTips;

    [Header("Fog Color")]
    public Color defaultFog;

    [Header("Fog Color")]
    public Color bossFightFog;
    public float fogChangeTime = 1.5f;

    /// <summary>
    /// Stops LevelUp from firing on every frame once the checkpoint distance is passed. LevelUp
    /// clears it again after raising the level.
    /// </summary>
    bool isCheckPoint;
    bool sceneIsLoad;
    /// <summary>
    /// Distance at which the next boss fight starts; bossIndex counts the bosses and also places
    /// the rune item 20 before each multiple of 100.
    /// </summary>
    int bossFightMeter;

    /// <summary>
    /// Distance at which the current run began, which GetRoundMeter subtracts.
    /// </summary>
    float roundMeter;

    int bossIndex;

    float spriteCreateTime;

    /// <summary>
    /// Owned hero and gem indices, parsed from the player's '#'-separated save strings by
    /// ReloadHeroAndGems.
    /// </summary>
    List<int> heroArray = new List<int>();
    List<int> gemArray = new List<int>();

    /// <summary>
    /// Colour tables indexed by gem index, which HeroController uses to tint its halo, rune and
    /// light materials.
    /// </summary>
    [Header("Halo Color")]
    public Color[] halo;
    public Color[] rune;
    public Color[] light;

    /// <summary>
    /// Unlocks gathered during play, returned by GetUnlockMessage. Nothing in this class clears it.
    /// </summary>
    private List<UnlockSkin> unlockList = new List<UnlockSkin>();

    public static GameManage Instance {
        get {
            return _instance;
        }
    }

    void Awake ()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start () {
        SoundManage.Instance.PlayMenuBGM();
        ReloadHeroAndGems();
    }

    /// <summary>
    /// Rebuilds both lists from the save strings. For example, "0#3#" gives [0, 3], and a string
    /// without any '#' leaves the list empty. Each entry goes through int.Parse, which throws on a
    /// non-numeric entry.
    /// </summary>
    public void ReloadHeroAndGems()
    {
        heroArray.Clear();
        gemArray.Clear();

        if(GlobalVariable.player.playerHeroArray.Contains("#"))
        {
            string[] heroArrayString = GlobalVariable.player.playerHeroArray.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
            for(int i = 0; i < heroArrayString.Length; i++)
            {
                heroArray.Add(int.Parse(heroArrayString[i]));
            }
        }

        if(GlobalVariable.player.playerJewelArray.Contains("#"))
        {
            string[] gemArrayString = GlobalVariable.player.playerJewelArray.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
            for(int i = 0; i < gemArrayString.Length; i++)
            {
                gemArray.Add(int.Parse(gemArrayString[i]));
            }
        }
    }

	// Update is called once per frame
	void Update () {
		// The distance freezes during a boss fight, so no checkpoint or new boss can trigger until
		// BossFightOver clears the flag.
		if(GlobalVariable.isGameOver || GlobalVariable.isBossFight)
        {
            return;
        }

        scene_meter += Time.deltaTime * 0.5f * 4f;

        // The distance achievement counter follows the run only while it beats the saved best
        // distance.
        if(scene_meter > GlobalVariable.player.gameMeter)
        {
            GlobalVariable.achievement.achievement_meter = (int)scene_meter;
        }

        spriteCreateTime -= Time.deltaTime;
        // The sprite spawns once per countdown. ResetItemSpriteStatus re-arms it with a new 3–5
        // second delay (Random.Range with int arguments excludes 6).
        if (spriteCreateTime <= 0 && !itemSpriteIsShow)
        {
            ItemManage.Instance.CreateSprite();
            itemSpriteIsShow = true;
        }

        if (!itemRuneIsShow && scene_meter >= 20 + bossIndex * 100)
        {
            ItemManage.Instance.CreateRuneItem();
            itemRuneIsShow = true;
        }

        // Monsters are cleared before BossFight starts its 2-second camera move. The flag set
        // afterwards keeps this block from running again on later frames.
        if(scene_meter >= bossFightMeter && !GlobalVariable.isBossFight)
        {
            EnemyManage.Instance.ClearAllMonster(false);
            BossFight();
            GlobalVariable.isBossFight = true;
        }

        // Checkpoint at 200 × level. For example, level 3 levels up at distance 600.
        if (scene_meter >= 200 * GlobalVariable.currentGameLevel && !isCheckPoint)
        {
            isCheckPoint = true;
            LevelUp();
        }
    }

    public void GameStart()
    {
        // The first run builds the scenery and the hero, and later runs only reset the hero. The
        // hero has to exist before InitLightRange and the best-line position below use it.
        SceneChangeEffect();

        if (!sceneIsLoad)
        {
            for (int i = 0; i < 3; i++)
            {
                currentScene[i] = Instantiate(scensObject[0]);
                currentScene[i].transform.position = new Vector3(0, 0, scene_distance * i);
            }

            sceneIsLoad = true;
            hero = Instantiate(heroObject).GetComponent<HeroController>();
        }
        else
        {
            hero.ReSet();
        }

        hero.InitLightRange();

        // A run resumes at the start of the level holding the best distance. For a best of 450,
        // the level is 450/200 + 1 = 3, the counter starts at 400, the boss comes at 80 + 400 =
        // 480, bossIndex is 4 and the rune item appears at 420.
        GlobalVariable.currentGameLevel = GlobalVariable.player.gameMeter / 200 + 1;
        GlobalVariable.isGameOver = false;
        GlobalVariable.isBossFight = false;

        scene_meter = (GlobalVariable.currentGameLevel - 1) * 200;
        roundMeter = scene_meter;

        bossFightMeter = 80 + (GlobalVariable.currentGameLevel - 1) * 200;
        bossIndex = bossFightMeter / 100;

        EnemyManage.Instance.StartGame();
        ResetItemRuneStatus();

        power.LoadPowerTime();
        meter.Init();
        upGrade.Hide();
        spriteCreateTime = Random.Range(3, 6);

        if (GlobalVariable.player.gameMeter > 0)
        {
            // Marks the saved best inside its level. With a best of 450, 450 % 200 = 50 and 50 / 4
            // = 12.5 units ahead, so 4 distance units equal 1 world unit.
            ItemManage.Instance.CreateBestLine(hero.transform.position.z + GlobalVariable.player.gameMeter % 200 / 4f);
        }

        ItemManage.Instance.CreateCheckPoint(hero.transform.position.z + 50);
        SoundManage.Instance.PlayGameBGM();

        RenderSettings.fog = true;
    }

    public void StartPower()
    {
        power.StartAttack();
    }

    public void StopPower()
    {
        power.StopAttack();
    }

    public void ActiveSuperLight()
    {
        power.ActiveLight();
        hero.ActiveSuperDamage();
    }

    public void UnActiveSuperLight()
    {
        hero.StopSuperDamage();
        power.StopLight();
    }

    public void ActiveCoinsReward()
    {
        power.ActiveCoins();
        hero.ActiveGoldChest();
    }

    public void UnActiveCoinsReward()
    {
        hero.StopGoldChest();
        power.StopCoins();
    }

    public void Overload()
    {
        hero.AttackCD();
    }

    public void RecoveryPower()
    {
        hero.Recovery();
    }

    public void LowPowerActive()
    {
        hero.LowPower();
    }

    public void HighPowerActive()
    {
        hero.HighPower();
    }

    public void HeroDead()
    {
        hero.Dead();
        GameOver();
    }

    public void RefreshMeterCoins()
    {
        meter.RefreshUI();
    }

    public void HideUpGrade()
    {
        upGrade.Hide();
    }

    public bool GetUpGradeHideStatus()
    {
        return upGrade.GetHideStatus();
    }

    public void InGameUpGrade()
    {
        power.InGamePowerUpGrade();
    }

    /// <summary>
    /// The hero's death visuals are reused to leave the run. Clearing with true and the instant
    /// GameInit reset skip the game-over camera tween and the settlement panel.
    /// </summary>
    public void PauseToMenu()
    {
        hero.Dead();
        GlobalVariable.isGameOver = true;
        EnemyManage.Instance.ClearAllMonster(true);
        GameInit();
        RenderSettings.fog = false;
    }

    public void SceneChangeEffect()
    {
        menu.SceneIn();
    }

    public Vector3 GetHeroPosition()
    {
        return hero.transform.position;
    }

    /// <summary>
    /// A crit always pays coins. Without a crit, coins are paid only during the coins feast, and
    /// otherwise only a plain pooled tip is shown.
    /// </summary>
    public void MonsterDead(Vector3 position, bool isCrit)
    {
        if (isCrit)
        {
            SoundManage.Instance.Crit();
            CoinsAdd(position, 10, 190, 1.9f, true);
        }
        else
        {
            if (GlobalVariable.coinsFeastStatus)
            {
                CoinsAdd(position, 7, 133, 1.9f, false);
            }
            else
            {
                messagePool.Spawn("DeadTipsNormal", position + new Vector3(0, 1f, 0), Quaternion.Euler(new Vector3(45, 0, 0))).GetComponent<AutoDespawn>().AutoHide(messagePool);
            }
        }
    }

    public void ItemDead(Vector3 position, bool isCoins, bool isBox)
    {
        if (isCoins)
        {
            // A box pays 100 at level 1, 1900 at level 2 and then grows by 2× per level. A plain
            // coin item pays 20, then 380, then grows by 1.9×.
            CoinsAdd(position, isBox ? 100 : 20, isBox ? 1900 : 380, isBox ? 2f : 1.9f, false);
        }
    }

    private void CoinsAdd(Vector3 position, int initialCoins, int basicCoins, float coefficient, bool isShowTitle)
    {
        // Level 1 pays initialCoins, level 2 pays basicCoins, and higher levels pay basicCoins ×
        // coefficient^(level−2). For example, a crit at level 4 pays 190 × 1.9² = 685.9.
        double gotCoins = GlobalVariable.currentGameLevel > 1 ? (GlobalVariable.currentGameLevel == 2 ? basicCoins : basicCoins * Mathf.Pow(coefficient, GlobalVariable.currentGameLevel - 2)) : initialCoins;

        messagePool.Spawn("DeadTipsCoins", position + new Vector3(0, 1f, 0), Quaternion.Euler(new Vector3(0, 0, 0))).GetComponent<AutoDespawn>().AutoHideMove(messagePool, "+" + MathTools.FormatNumber(gotCoins), isShowTitle);
        GlobalVariable.player.playerCoins += gotCoins;

        meter.RefreshUI();
        upGrade.Refresh();
    }

    public float GetMeter()
    {
        return scene_meter;
    }

    public List<int> GetHeroList()
    {
        return heroArray;
    }

    public List<int> GetGemList()
    {
        return gemArray;
    }

    public void ResetItemSpriteStatus()
    {
        itemSpriteIsShow = false;
        spriteCreateTime = Random.Range(3, 6);
    }

    public void ResetItemRuneStatus()
    {
        itemRuneIsShow = false;
    }

    /// <summary>
    /// Distance covered since this run's start. For example, a run started at 400 and now at 430
    /// gives 30.
    /// </summary>
    public float GetRoundMeter()
    {
        return scene_meter - roundMeter;
    }

    public void LevelUp()
    {
        // The counter is set to the full checkpoint distance before the distance achievement is
        // checked, so the check does not depend on frame timing. The level rises only after the
        // unlock check, which still compares against the current distance.
        GlobalVariable.achievement.achievement_meter = GlobalVariable.currentGameLevel * 200;
        CheckAchievement(4);

        CheckUnlockHeroAndGem();

        GlobalVariable.currentGameLevel++;
        meter.ResetPosition();
        isCheckPoint = false;
    }

    public void GameOver()
    {
        ItemManage.Instance.CreateDeadLine();
        GlobalVariable.isGameOver = true;

        EnemyManage.Instance.ClearAllMonster(false);

        GlobalVariable.isNewRecord = false;
        // A new best is submitted and flagged only when it beats the saved distance. The player
        // data is saved either way.
        if (GlobalVariable.player.gameMeter < (int)Instance.GetMeter())
        {
            GlobalVariable.player.gameMeter = (int)Instance.GetMeter();
            NativeInterface.SubmitScore(GlobalVariable.player.gameMeter.ToString());
            GlobalVariable.isNewRecord = true;
        }

        GameDataManger.SetPlayerInfo();
        GlobalVariable.trial.gemTrialIndex = 0;

        Camera.main.DOFieldOfView(58, 2f);
        Camera.main.transform.DOMove(new Vector3(1.5f, 2.2f, -34), 2f);
        // The settlement panel appears 1 second after the 2-second camera move ends, and the fog
        // returns to its default at the same moment.
        Camera.main.transform.DORotate(new Vector3(35, -30, 0), 2f).OnComplete(()=>
        {
            Invoke("ShowSettlement", 1f);
            FogColorChange(true);
        }
        );
    }

    public void BossFight()
    {
        FogColorChange(false);

        SoundManage.Instance.BossFight();
        hero.StopMove();
        Camera.main.transform.DOMove(new Vector3(0.2f, 4.8f, -32.9f), 2f);

        Camera.main.DOFieldOfView(66, 2f);
        // The boss is created only after the camera has finished turning.
        Camera.main.transform.DORotate(new Vector3(50, -4.8f, 0), 2f).OnComplete(()=>
        {
            EnemyManage.Instance.CreateBoss();
        });
    }

    public void BossFightOver()
    {
        bossIndex++;
        // Later bosses come every 100. For example, bossIndex 4 becomes 5 and the next boss is at
        // 580.
        bossFightMeter = 80 + 100 * bossIndex;
        Camera.main.transform.DOMove(GlobalVariable.CAMERA_DEFAULT, 2f);
        Camera.main.DOFieldOfView(64, 2f);
        SoundManage.Instance.BossDie();
        // Normal play, including the distance counter in Update, resumes only after the camera is
        // back in place.
        Camera.main.transform.DORotate(GlobalVariable.CAMERA_ROTATION, 2f).OnComplete(()=>
        {
            GlobalVariable.isBossFight = false;
            EnemyManage.Instance.StartGame();
            ItemManage.Instance.CreateBox();
            ResetItemRuneStatus();
            FogColorChange(true);
            hero.ContinueMove();
        });
    }

    public void ShowSettlement()
    {
        settlement.SetActive(true);
    }

    /// <summary>
    /// Zero-length tweens snap the camera straight back to its default pose.
    /// </summary>
    public void GameInit()
    {
        messagePool.DespawnAll();
        itemPool.DespawnAll();
        enemyPool.DespawnAll();

        Camera.main.transform.DOMove(GlobalVariable.CAMERA_DEFAULT, 0);
        Camera.main.DOFieldOfView(64, 0);
        Camera.main.transform.DORotate(GlobalVariable.CAMERA_ROTATION, 0);

        RefreshMenu();
    }

    public void RefreshMenu()
    {
        menu.Refresh();
        upGrade.Refresh();
        upGrade.Show();
    }

    public void ShowAchievementReach(int achievementIndex, AchievementType type)
    {
        string desc = string.Empty;

        for(int i = 0; i < Config.achievementProperty.Count; i++)
        {
            if(Config.achievementProperty[i].achievementType == type)
            {
                // Uses the first config entry of the matching type and puts the tier's threshold,
                // coloured green, in place of '#'. If no entry matches, only " completed!" is
                // shown.
                desc = Config.achievementProperty[i].baseDesc.Replace("#", "<color=#00FF00>" + Config.achievementProperty[i].completedCondition[achievementIndex] + "</color>");
                break;
            }
        }

        gameMessage.Find("Text").GetComponent<Text>().text = desc + " completed!";
        // Slides the banner in to y = -60, plays the sound, then slides it back to 60 after 2
        // seconds.
        gameMessage.DOAnchorPosY(-60, 0.2f).SetEase(Ease.InOutBounce).OnComplete(()=> 
        {
            SoundManage.Instance.AchievementCompleted();
            gameMessage.DOAnchorPosY(60, 0.2f).SetEase(Ease.InOutBounce).SetDelay(2f);
        });
    }

    /// <summary>
    /// Tiers are stored under the achievement type name followed by the tier number. The loop skips
    /// recorded tiers and tests only the first unrecorded one, then returns whether or not it was
    /// met, so at most one tier is awarded per call.
    /// </summary>
    public void CheckAchievement(int achievementIndex)
    {
        for (int j = 0; j < Config.achievementProperty[achievementIndex].completedReward.Length; j++)
        {
            if (GameDataManger.GetAchievementExist(Config.achievementProperty[achievementIndex].achievementType.ToString() + j))
            {
                continue;
            }

            int achievementIndexValue = 0;
            // Indices 0–6 select a counter. Any other index leaves the value at 0.
            switch (achievementIndex)
            {
                case 0:
                    achievementIndexValue = GlobalVariable.achievement.achievement_kill;
                    break;
                case 1:
                    achievementIndexValue = GlobalVariable.achievement.achievement_boss;
                    break;
                case 2:
                    achievementIndexValue = GlobalVariable.achievement.achievement_box;
                    break;
                case 3:
                    achievementIndexValue = GlobalVariable.achievement.achievement_rune;
                    break;
                case 4:
                    achievementIndexValue = GlobalVariable.achievement.achievement_meter;
                    break;
                case 5:
                    achievementIndexValue = GlobalVariable.achievement.achievement_sprite;
                    break;
                case 6:
                    achievementIndexValue = GlobalVariable.achievement.achievement_upGrade;
                    break;
            }

            if (achievementIndexValue >= Config.achievementProperty[achievementIndex].completedCondition[j])
            {
                GameDataManger.SetAchievementStatus(Config.achievementProperty[achievementIndex].achievementType.ToString() + j, true);
                ShowAchievementReach(j, Config.achievementProperty[achievementIndex].achievementType);
                GlobalVariable.isAchievementActive = true;
                GameDataManger.SetAchievementActive();
            }
            return;
        }
    }

    public void CheckAchievementUI()
    {
        menu.CheckAchievementStatus();
    }

    public void ShowGameStatusTips(string tips, Color color)
    {
        gameStatusTips.text = tips;
        gameStatusTips.color = color;

        // Fades in for 0.2 s, scales up for 0.2 s, holds for 2 s and fades out for 0.5 s.
        // Resetting the scale to zero afterwards lets the next call scale in from nothing.
        Sequence titleShow = DOTween.Sequence();
        titleShow.Append(gameStatusTips.DOFade(1, 0.2f));
        titleShow.Append(gameStatusTips.rectTransform.DOScale(1, 0.2f).SetEase(Ease.InElastic));
        titleShow.AppendInterval(2f);
        titleShow.Append(gameStatusTips.DOFade(0, 0.5f));
        titleShow.OnComplete(() =>
        {
            gameStatusTips.rectTransform.localScale = Vector3.zero;
        });
    }

    public List<UnlockSkin> GetUnlockMessage()
    {
        return unlockList;
    }

    public void RefreshUnlockContent()
    {
        menu.RefreshUnlock();
    }

    public void ShowGameTips()
    {
        gameTips.gameObject.SetActive(true);

        gameTips.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        // Rises to y = 350, then after 1 second moves on to 420 while fading out, and finally
        // parks at y = 220 hidden, ready for the next call.
        gameTips.DOAnchorPosY(350, 0.5f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            gameTips.DOAnchorPosY(420, 0.5f).SetDelay(1f).OnStart(()=>
            {
                gameTips.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(() =>
                {
                    gameTips.anchoredPosition = new Vector2(0, 220);
                    gameTips.gameObject.SetActive(false);
                });
            });
        });
    }

    /// <summary>
    /// isLeave true fades back to the default fog and false fades to the boss fog, each over 2
    /// seconds.
    /// </summary>
    private void FogColorChange(bool isLeave)
    {
        if (isLeave)
        {
            DOTween.To(() => RenderSettings.fogColor, x => RenderSettings.fogColor = x, defaultFog, 2f);
            return;
        }

        DOTween.To(() => RenderSettings.fogColor, x => RenderSettings.fogColor = x, bossFightFog, 2f);
    }

    private void CheckUnlockHeroAndGem()
    {
        for(int i = 0; i < Config.gemProperty.Count; i++)
        {
            // Gems with an unlock distance of 0 or less are never unlocked by distance.
            if (Config.gemProperty[i].unlockMeter <= 0)
                continue;

            // Owned gems are skipped, so each gem is announced only once per save.
            if(scene_meter >= Config.gemProperty[i].unlockMeter && !gemArray.Contains(i))
            {
                if (unlockList != null && unlockList.Count > 0)
                {
                    unlockList.Add(new UnlockSkin(false, i));
                    // Appending the index with "#" keeps the stored format that ReloadHeroAndGems
                    // splits on. The reload stops the same gem from being unlocked twice.
                    GlobalVariable.player.playerJewelArray = GlobalVariable.player.playerJewelArray  + i + "#";
                    GameDataManger.SetPlayerInfo();
                    ReloadHeroAndGems();
                }
                else
                {
                    unlockList.Add(new UnlockSkin(false, i));
                    GlobalVariable.player.playerJewelArray = GlobalVariable.player.playerJewelArray + i + "#";
                    GameDataManger.SetPlayerInfo();
                    ReloadHeroAndGems();
                }

                gameEvent.Find("Text").GetComponent<Text>().text = "New Gem Unlock";
                // The banner scales open over 0.3 s and closes again after 2 seconds.
                gameEvent.DOScaleX(1, 0.3f).SetEase(Ease.InElastic).OnComplete(() =>
                {
                    gameEvent.DOScaleX(0, 0.3f).SetEase(Ease.OutSine).SetDelay(2f);
                });
            }
        }
    }
}
