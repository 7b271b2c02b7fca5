/*
 * Displays one achievement tier as a UI row and moves it between three section containers
 * according to its saved state. Achievements creates each row and calls Init with the tier's fixed
 * data and the three parents. RefreshUI then reads GameDataManger to pick the claim, completed or
 * in-progress look and reparents the row, and OnEnable repeats this whenever the screen reopens.
 * ClaimReward pays the coins, saves, and hands the row to the Achievements coroutine that plays
 * the coin effect and moves the row to the completed section.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class AchievementItem : MonoBehaviour
{
    [Header("成就状态 代表领取进度")]
    public GameObject claim;
    public GameObject inProgress;
    public GameObject completed;

    [Header("奖励coin")]
    public GameObject coins;

    [Header("描述元素")]
    public Text achievementDesc;
    public Text coinsRewardCount;
    public Image achievementProgress;

    //显示在对应版块
    private Transform claimParent;
    private Transform inProgressParent;
    private Transform completedParent;

    //固定的成就属性
    private string achievement_id = null;
    private string achievement_desc;
    private int completedCondition;
    private int completedReward;
    private AchievementType achievementType;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    //成就界面开启执行
    private void OnEnable()
    {
        if (achievement_id != null && achievement_id.Length > 0)
        {
            RefreshUI(achievement_id);
        }
        
    }

    //传递参数
    public void Init(string id,string desc,int condition,int reward,AchievementType type,  Transform ready, Transform inProgress, Transform completed)
    {
        this.achievement_id = id;
        this.achievement_desc = desc;
        this.completedCondition = condition;
        this.completedReward = reward;
        this.achievementType = type;
        //根据状态分配层级
        this.claimParent = ready;
        this.inProgressParent = inProgress;
        this.completedParent = completed;
        //创建描述
        achievementDesc.text = achievement_desc.Replace("#", "<color=#00FF00>" + completedCondition + "</color>");
        //创建奖励
        coinsRewardCount.text = completedReward.ToString();
        // Each "#" in the description has already been replaced with the condition in green. This
        // first refresh places the new row in a section, and until it runs the row has no parent.
        RefreshUI(this.achievement_id);
    }

    //刷新UI
    public void RefreshUI(string id)
    {
        if (GameDataManger.GetAchievementExist(id))
        {
            // Existing with status true means finished but not yet paid (claim section); existing
            // with status false means already claimed, which ClaimReward sets.
            if (GameDataManger.GetAchievementStatus(id))
            {
                inProgress.SetActive(false);
                completed.SetActive(false);
                claim.SetActive(true);
                transform.SetParent(claimParent);
            }
            else
            {
                inProgress.SetActive(false);
                // The coins marker is hidden only in this branch; the claim branch leaves it as it
                // was.
                coins.SetActive(false);
                completed.SetActive(true);
                claim.SetActive(false);
                transform.SetParent(completedParent);
            }
        }
        else {
            inProgress.SetActive(true);
            completed.SetActive(false);
            claim.SetActive(false);
            transform.SetParent(inProgressParent);
            // The fill is the counter over the tier's target, e.g. 30 toward a condition of 100
            // gives 0.3; a type missing from the switch keeps 0 and shows an empty bar.
            int _currentValue = 0;
            switch (achievementType) 
            {
                case AchievementType.ACHIEVEMENT_KILL: _currentValue = GlobalVariable.achievement.achievement_kill; break;
                case AchievementType.ACHIEVEMENT_BOSS: _currentValue = GlobalVariable.achievement.achievement_boss; break;
                case AchievementType.ACHIEVEMENT_BOX: _currentValue = GlobalVariable.achievement.achievement_box; break;        
                case AchievementType.ACHIEVEMENT_RUNE: _currentValue = GlobalVariable.achievement.achievement_rune; break;
                case AchievementType.ACHIEVEMENT_METER: _currentValue = GlobalVariable.achievement.achievement_meter; break;
                case AchievementType.ACHIEVEMENT_SPRITE: _currentValue = GlobalVariable.achievement.achievement_sprite; break;
                case AchievementType.ACHIEVEMENT_UPGRADE: _currentValue = GlobalVariable.achievement.achievement_upGrade; break;
            }
            achievementProgress.fillAmount = (float)_currentValue / completedCondition;
        }
    }

    public void ClaimReward() 
    {
        GlobalVariable.player.playerCoins += completedReward;
        GameDataManger.SetAchievementStatus(achievement_id, false);
        GameDataManger.SetPlayerInfo();
        // Relies on the Achievements component sitting exactly four parents above the row. The
        // coroutine runs on this row's MonoBehaviour, so deactivating the row stops it before the
        // one-second move to the completed section.
        StartCoroutine(transform.parent.parent.parent.parent.GetComponent<Achievements>().ClaimReward(transform));
        GameManage.Instance.RefreshMenu();
        SoundManage.Instance.AchievementGet();
        completed.SetActive(true);
        coins.SetActive(false);
        claim.SetActive(false);
    }
}
