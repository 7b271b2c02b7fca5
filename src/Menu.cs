/*
 * Main menu controller: Init fills the coin, best-distance and offline-income labels, toggles the
 * no-ads and rank buttons by ad status, and shows pending unlock and achievement states. Pausing
 * and resuming the app stores and reads an offline time stamp, which is used to award an offline
 * bonus.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Menu : MonoBehaviour {
    public Text coins;
    public Text bestMeter;
    public Text offlineMinMoney;

    public GameObject achievementActive;
    public GameObject achievementDefault;
    public GameObject noads;
    public GameObject rank;
    public GameObject unlockContent;
    public GameObject offLineBouns;

    public GameObject[] bgEffects;

    public RectTransform sceneChange;

    double offlineReward;

    // Use this for initialization
    void Start () {
        Init();

        bgEffects[Random.Range(0, bgEffects.Length)].SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void Init() {
        // Per-minute offline rate from the best distance: 0 m gives 0/200+1 = 1, which is below 2,
        // so 5; 1000 m gives 6, so 50+50*6 = 350.
        offlineReward = GlobalVariable.player.gameMeter / 200 + 1 < 2 ? 5 : 50 + 50 * (GlobalVariable.player.gameMeter / 200 + 1);
        coins.text = MathTools.FormatNumber(GlobalVariable.player.playerCoins);
        bestMeter.text = GlobalVariable.player.gameMeter + " m";
        offlineMinMoney.text = MathTools.FormatNumber(offlineReward) + " / Min";

        noads.SetActive(GlobalVariable.adStatus);
        rank.SetActive(!GlobalVariable.adStatus);

        CheckUnlock();
        CheckAchievementStatus();

        RenderSettings.fog = false;
    }

    void OnApplicationPause(bool pauseStatus) {
        // Pausing saves the leave time. On resume, a gap of 5 minutes or more is rounded to whole
        // minutes and passed to RewardCoins before the panel is enabled, so its OnEnable shows the
        // computed amount. The time is then saved again so the same gap is not paid twice.
        if (pauseStatus) {
            GameDataManger.SetOffLineTime();
        }
        else {
            System.DateTime leaveTime = GameDataManger.GetOffLineTime();
            System.TimeSpan ts = System.DateTime.Now - leaveTime;
            if (ts.TotalMinutes >= 5) {
                int time = System.Convert.ToInt32(ts.TotalMinutes);
                offLineBouns.GetComponent<OFFLineBouns>().RewardCoins(time);
                offLineBouns.SetActive(true);
            }
            GameDataManger.SetOffLineTime();
        }
    }

    //Refresh Menu
    public void Refresh() {
        Init();
    }

    public void CheckAchievementStatus() {
        achievementDefault.SetActive(!GlobalVariable.isAchievementActive);
        achievementActive.SetActive(GlobalVariable.isAchievementActive);
    }

    public void CheckUnlock() {
        List<UnlockSkin> unlockList = GameManage.Instance.GetUnlockMessage();

        print("unlockList==>" + unlockList.Count);

        // Only the first pending unlock is shown; RefreshUnlock removes that entry and calls this
        // again to show the next one.
        if (unlockList.Count > 0) {
            unlockContent.SetActive(true);
            unlockContent.GetComponent<Unlock>().Init(unlockList[0]);
        }

    }

    public void RefreshUnlock() {
        GameManage.Instance.GetUnlockMessage().RemoveAt(0);
        CheckUnlock();
    }

    public void SceneIn() {
        sceneChange.gameObject.SetActive(true);   

        // Shrinks the overlay to zero regardless of time scale, then hides it and restores the
        // 1500 size for the next transition.
        sceneChange.DOSizeDelta(Vector2.zero, 0.3f).SetDelay(0).SetEase(Ease.OutSine).SetUpdate(true).
                OnComplete(() => { sceneChange.gameObject.SetActive(false); sceneChange.sizeDelta = new Vector2(1500f, 1500f); });
    }

    public void NoAds() {
        // Starts the remove-ads purchase and logs a click event.
        NativeInterface.BuyProduction("com.cynetia.ghosthunt.game.noads","NoAds");
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("ProductName", "Remove Ads");
        NativeInterface.TrackEvent(TrackEventID.InAppPurchase_Click, dic);
    }

    public void Rank() {
        NativeInterface.ShowRank();
    }
}
