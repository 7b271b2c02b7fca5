/*
 * Shows the free-coin offer panel and prices its reward from the player's upgrade levels each time
 * the panel opens. The reward is paid when the rewarded video reports back through
 * CoinsRewardCallBack.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FreeCoins : MonoBehaviour
{
    public Transform panel;
    public ParticleSystem coinsParticle;
    public Text rewardContent;
    public Button getReward;

    private string defaultText;
    private double rewardCoins;

    //初始化保存默认内容
    private void Awake()
    {
        // Kept once so that each OnEnable fills "%" in the original template rather than in text
        // that was already filled.
        defaultText = rewardContent.text;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //开启时执行
    private void OnEnable()
    {
        getReward.interactable = true;
        SoundManage.Instance.FreeCoins();
        panel.DOScale(Vector3.one, 0.2f).SetEase(Ease.InElastic);
        //计算效果
        int level = (GlobalVariable.player.playerDamageLevel + GlobalVariable.player.playerDisatanceLevel + GlobalVariable.player.playerTimeLevel + GlobalVariable.player.playerCritLevel - 4);
        float baseLevel;
        int levelCount = level / 20;
        baseLevel = 1.2f - 0.02f * levelCount;  //伤害、防御、攻速、暴击每升20级 增长率降低0.02
        if (baseLevel < 1.02f) baseLevel = 1.02f;
        rewardCoins = 200 * Mathf.Pow(baseLevel, level);
        rewardContent.text = defaultText.Replace("%", MathTools.FormatNumber(rewardCoins));
    }

    //关闭面板
    public void Close() 
    {
        panel.DOScale(new Vector3(0,1,1), 0.2f).SetEase(Ease.OutQuart).OnComplete(()=> 
        {
            gameObject.SetActive(false);
        });
    }

    //激励广告领取金币
    public void GetFreeCoins() 
    {
        //广告检测
        if (!ADInterface.GetVideoAdStatus()) 
        {
            GameManage.Instance.ShowGameTips();
            return;
        }
        ADInterface.ShowVideoAD("FreeCoins");
    }

    //奖励回调
    public void CoinsRewardCallBack() 
    {
        coinsParticle.Play();
        // The button stays disabled until the next OnEnable re-enables it, and the panel closes
        // itself after two seconds.
        getReward.interactable = false;
        GlobalVariable.player.playerCoins += rewardCoins;
        GameDataManger.SetPlayerInfo();
        GameManage.Instance.RefreshMenu();
        Invoke("Close", 2.0f);
    }
}
