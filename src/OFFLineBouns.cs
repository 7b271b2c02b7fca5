/*
 * Offline reward panel: RewardCoins computes the payout before the panel is enabled, and OnEnable
 * shows it with its tripled value. OffLineRewardCallBack triples the stored amount after a video,
 * and RewardMoney pays it out and closes the panel. All amounts are capped at double.MaxValue.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OFFLineBouns : MonoBehaviour {
    public Transform panel;
    public Text rewardCoins;
    public Text claimCoins;
    public Text tripleCoins;

    public GameObject getEffect;
    public GameObject getReward;
    public GameObject adReward;

    double rewardMoney;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable() {
        getEffect.SetActive(false);
        // Resets the triple option each time the panel opens, because OffLineRewardCallBack
        // disables it.
        adReward.GetComponent<Button>().interactable = true;
        adReward.transform.Find("Black").gameObject.SetActive(false);
        panel.DOLocalMoveY(0, 0.2f).SetEase(Ease.InOutBounce);
        rewardCoins.text = MathTools.FormatNumber(rewardMoney);      
        claimCoins.text = rewardCoins.text;
        if (rewardMoney * 3 < double.MaxValue) {
            tripleCoins.text = MathTools.FormatNumber(rewardMoney * 3);
        }
        else {
            tripleCoins.text = MathTools.FormatNumber(double.MaxValue);
        }
    }

    /// <summary>
    /// 计算基础收益
    /// </summary>
    public void RewardCoins(int time) {
        // Same rate as the menu label, multiplied by minutes: 1000 m over 30 minutes gives 350*30
        // = 10500.
        rewardMoney = GlobalVariable.player.gameMeter / 200 + 1 < 2 ? 5 : 50 + 50 * (GlobalVariable.player.gameMeter / 200 + 1);
        if (rewardMoney * time >= double.MaxValue) {
            rewardMoney = double.MaxValue;
        }
        else {
            rewardMoney *= time;
        }
    }
    public void RewardMoney() {

        GlobalVariable.player.playerCoins += rewardMoney;
        SoundManage.Instance.ResultGet();

        //Save
        GameDataManger.SetPlayerInfo();

        // Claim stays disabled through the effect and the slide out after a 1.5 s delay. It is
        // re-enabled as the panel hides and the menu refreshes.
        getReward.GetComponent<Button>().interactable = false;
        getEffect.SetActive(true);
        panel.DOLocalMoveY(900, 0.2f).SetEase(Ease.InOutBounce).SetDelay(1.5f).OnComplete(() => {
            getReward.GetComponent<Button>().interactable = true;
            gameObject.SetActive(false);
            GameManage.Instance.RefreshMenu();
        });

    }

    //Triple
    public void GetTripleReward() {
        if (!ADInterface.GetVideoAdStatus()) {
            GameManage.Instance.ShowGameTips();
            return;
        }

        ADInterface.ShowVideoAD("OffLineTriple");
    }

    public void OffLineRewardCallBack() {
        // Only the stored amount grows here; coins are added when the player claims through
        // RewardMoney.
        adReward.GetComponent<Button>().interactable = false;
        adReward.transform.Find("Black").gameObject.SetActive(true);

        if (rewardMoney * 3 < double.MaxValue) {
            rewardMoney = rewardMoney * 3f;
        }
        else {
            rewardMoney = double.MaxValue;
        }
    }
}
