/*
 * Drives the upgrade panel for four player stats, indexed 0 damage, 1 distance, 2 attack speed and
 * 3 crit. SwitchUpGrade selects a stat and restyles its button. RefreshInfo fills the title,
 * description, coin count, price and button state for the selected stat, and CheckUpGradeStatus
 * updates every stat's affordability marker before refreshing. UpGradeSkill spends coins, raises
 * the level, saves, and updates the game, meter coins and the upgrade achievement. Hide and Show
 * slide the panel vertically, and isHide keeps repeated calls from starting extra tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpGrade : MonoBehaviour
{

    public Image[] upGradeBtnImages;    //按钮组
    /// <summary>
    /// Holds two sprites per button: index i*2 is the normal look and i*2+1 the selected look, so
    /// it needs twice as many entries as upGradeBtnImages.
    /// </summary>
    public Sprite[] upGradeBtnSprites;  //背景图
    /// <summary>
    /// One marker per stat; CheckUpGradeStatus always indexes 0 to 3.
    /// </summary>
    public GameObject[] tips;           //可升级提示

    public Text upGradeTitle;       //标题
    public Text upGradeDesc;        //描述
    public Text coins;              //金币
    public GameObject coinAnimation;
    public GameObject upGradeLock;      //不满足升级条件锁
    public Button upGradeBtn;           //升级按钮
    public Material upGradeBtnLight;    //升级提示光

    /// <summary>
    /// Starts at -1 so the same-index guard does not skip the SwitchUpGrade(0) in Start.
    /// RefreshInfo needs a value from 0 to 3, so Start switches before it calls Refresh.
    /// </summary>
    private int upGradeIndex = -1;  //激活的升级
    private bool isHide = false;

    // Start is called before the first frame update
    void Start()
    {
        SwitchUpGrade(0);
        Refresh();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //刷新可升级状态
    public void Refresh()
    {
        CheckUpGradeStatus();
    }

    //隐藏自己
    public void Hide() 
    {
        if (!isHide)
        {
            // Moves the panel's anchored Y to -45 over 0.3 s; Show moves it back to 46.
            ShortcutExtensions46.DOAnchorPosY(transform.GetComponent<RectTransform>(), -45, 0.3f).SetEase(Ease.InCirc);
            isHide = true;
        } 
    }

    //显示自己
    public void Show()
    {
        if (isHide)
        {
            ShortcutExtensions46.DOAnchorPosY(transform.GetComponent<RectTransform>(), 46, 0.3f).SetEase(Ease.OutCirc);
            isHide = false;
        }
    }

    public bool GetHideStatus() 
    {
        return isHide;
    }

    #region 事件区
    //切换升级 0伤害 1距离 2攻速 3暴击
    public void SwitchUpGrade(int index) 
    {
        // Show runs even when the same stat is clicked again, so clicking any button reopens a
        // hidden panel.
        Show();
        //防止切换多次
        if (upGradeIndex == index) return;

        upGradeIndex = index;
        for (int i = 0; i < upGradeBtnImages.Length; i++) 
        {
            if (i == index) 
            {
                upGradeBtnImages[i].sprite = upGradeBtnSprites[i * 2 + 1];
                upGradeBtnImages[i].material = upGradeBtnLight;
                RefreshInfo(i);
            }   
            else 
            {
                upGradeBtnImages[i].sprite = upGradeBtnSprites[i * 2];
                upGradeBtnImages[i].material = null;
            }
        }
    }

    //升级函数
    public void UpGradeSkill()
    {
        double _upGradePrice = GetUpGradePrice(upGradeIndex);
        // Nothing happens when coins fall short; RefreshInfo normally disables the button in that
        // case.
        if (GlobalVariable.player.playerCoins >= _upGradePrice)
        {
            coinAnimation.GetComponent<ParticleSystem>().Play();
            GlobalVariable.player.playerCoins -= _upGradePrice;
            UpGradeLevel(upGradeIndex);
            //保存数据
            GameDataManger.SetPlayerInfo();
            // Refreshes every marker and the selected stat, since the new price and lower balance
            // can change whether each stat is affordable.
            CheckUpGradeStatus();
            //刷新升级界面
            RefreshInfo(upGradeIndex);
            //游戏中获得技能
            if (!GlobalVariable.isGameOver)
            {
                GameManage.Instance.InGameUpGrade();
            }
            GameManage.Instance.RefreshMeterCoins();
            // Reaching the cap disables the button here; RefreshInfo also locks it on every later
            // refresh.
            if (GetPlayerLevel(upGradeIndex) == "MAX")
            {
                upGradeBtn.interactable = false;
            }
            //检测成就状态
            GlobalVariable.achievement.achievement_upGrade++;
            // 6 is the upgrade achievement, ACHIEVEMENT_UPGRADE.
            GameManage.Instance.CheckAchievement(6);
            GameDataManger.SetAchievement();
        }
    }
    #endregion

    #region 工具方法
    //检测升级状态
    public void CheckUpGradeStatus()
    {
        for (int i = 0; i < 4; i++)
        {
            if (GlobalVariable.player.playerCoins >= GetUpGradePrice(i) && GetPlayerLevel(i) != "MAX")
            {
                tips[i].SetActive(true);
            }
            else
            {
                tips[i].SetActive(false);
            }
        }
        //刷新数据
        RefreshInfo(upGradeIndex);
    }

    //刷新描述
    private void RefreshInfo(int i)
    {
        upGradeTitle.text = GlobalVariable.UPGRADE_TITLE[i] + " <color=#00FF00>[" + GetPlayerLevel(i) + "]</color>";
        upGradeDesc.text = GlobalVariable.UPGRADE_DESC[i] + "<color=#CCBC00>" + GetPlayerStatusNumerical(i) + "</color>";
        coins.text = MathTools.FormatNumber(GlobalVariable.player.playerCoins);
        // Expects the button to hold a child Icon with a child Text for the price; the price is
        // still shown at MAX.
        upGradeBtn.transform.Find("Icon").Find("Text").GetComponent<Text>().text = MathTools.FormatNumber(GetUpGradePrice(i));
        if (GetPlayerLevel(i) == "MAX")
        {
            upGradeBtn.interactable = false;
            upGradeLock.SetActive(true);
        }
        else if (GlobalVariable.player.playerCoins >= GetUpGradePrice(i))
        {
            upGradeBtn.interactable = true;
            upGradeLock.SetActive(false);
        }
        else
        {
            upGradeBtn.interactable = false;
            upGradeLock.SetActive(true);
        }
    }

    //获取玩家当前等级
    private string GetPlayerLevel(int index)
    {
        string _level = "1";
        switch (index) 
        {
            // Damage and attack speed cap at 999, distance and crit at 30; an index outside 0 to 3
            // returns "1".
            case 0: _level = GlobalVariable.player.playerDamageLevel >= 999 ? "MAX" : GlobalVariable.player.playerDamageLevel.ToString();break;
            case 1: _level = GlobalVariable.player.playerDisatanceLevel >= 30 ? "MAX" : GlobalVariable.player.playerDisatanceLevel.ToString();break;
            case 2: _level = GlobalVariable.player.playerTimeLevel >= 999 ? "MAX" : GlobalVariable.player.playerTimeLevel.ToString();break;
            case 3: _level = GlobalVariable.player.playerCritLevel >= 30 ? "MAX" : GlobalVariable.player.playerCritLevel.ToString();break;
        }
       return _level;
    }

    //升级
    private void UpGradeLevel(int index)
    {
        switch (index)
        {
            case 0: GlobalVariable.player.playerDamageLevel++; break;
            case 1: GlobalVariable.player.playerDisatanceLevel++; break;
            case 2: GlobalVariable.player.playerTimeLevel++; break;
            case 3: GlobalVariable.player.playerCritLevel++; break;
        }
    }
 
    //技能数值计算
    private string GetPlayerStatusNumerical(int index)
    {
        string _numerical = string.Empty;
        switch (index)
        {
            // Shows a percentage per level, e.g. crit level 10 gives "20%"; an unknown index
            // yields an empty string.
            case 0: _numerical = GlobalVariable.player.playerDamageLevel * 7 + "%"; break;
            case 1: _numerical = GlobalVariable.player.playerDisatanceLevel * 5 + "%"; break;
            case 2: _numerical = GlobalVariable.player.playerTimeLevel * 6 + "%"; break;
            case 3: _numerical = GlobalVariable.player.playerCritLevel * 2 + "%"; break;
        }
        return _numerical;
    }

    //价格计算
    private double GetUpGradePrice(int index)
    {
        // Mathf.Pow computes the price as a float, which is then widened to double; an unknown
        // index costs 0. Crit level 3 costs 400 * 1.5^2 = 900.
        double _price = 0;
        switch (index)
        {
            // Price is 200 at level 1 and grows by half each level: 300 at level 2 and
            // 200 * 1.5^4 = 1012.5 at level 5. Crit starts at 400.
            case 0: _price = GlobalVariable.player.playerDamageLevel >= 2 ? 200 * Mathf.Pow(1.5f, GlobalVariable.player.playerDamageLevel - 1) : 200; break;
            case 1: _price = GlobalVariable.player.playerDisatanceLevel >= 2? 200 * Mathf.Pow(1.5f, GlobalVariable.player.playerDisatanceLevel - 1) : 200; break;
            case 2: _price = GlobalVariable.player.playerTimeLevel >= 2 ? 200 * Mathf.Pow(1.5f, GlobalVariable.player.playerTimeLevel - 1) : 200; break;
            case 3: _price = GlobalVariable.player.playerCritLevel >= 2 ? 400 * Mathf.Pow(1.5f, GlobalVariable.player.playerCritLevel - 1) : 400; break;
        }
        return _price;
    }
    #endregion
}
