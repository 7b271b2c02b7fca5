/*
 * Builds the achievement list from Config and runs the claim effect for a row. Init, run once from
 * Start, instantiates one AchievementItem per condition tier of each configured achievement, and
 * the row places itself under the claim, in-progress or completed container. OnEnable clears the
 * pending-achievement flag and saves it. A row starts ClaimReward when its reward is taken.
 */
using System.Collections;
using UnityEngine;

public class Achievements : MonoBehaviour
{
    public GameObject achievementItem;
    public Transform claim;
    public Transform inProgress;
    public Transform completed;
    public ParticleSystem getCoinsAnimation;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    //页面开启事件
    void OnEnable()
    {
        //成就状态
        if (GlobalVariable.isAchievementActive)
        {
            GlobalVariable.isAchievementActive = false;
            GameDataManger.SetAchievementActive();
            GameManage.Instance.CheckAchievementUI();
        }
    }

    //初始化成就
    public void Init()
    {
        for (int i = 0; i < Config.achievementProperty.Count; i++)
        {
            // Tier j gets the id "type name plus j", such as ACHIEVEMENT_KILL0, and its condition
            // and reward from the parallel arrays at index j.
            for (int conditionCount = Config.achievementProperty[i].completedCondition.Length, j = 0; j < conditionCount; j++)
            {
                GameObject _achievementItem = Instantiate(achievementItem);
                _achievementItem.GetComponent<AchievementItem>().Init(
                    Config.achievementProperty[i].achievementType.ToString() + j,
                   Config.achievementProperty[i].baseDesc,
                   Config.achievementProperty[i].completedCondition[j],
                   Config.achievementProperty[i].completedReward[j],
                   Config.achievementProperty[i].achievementType,
                   claim,
                   inProgress,
                   completed);
                // Reset after Init has reparented the row, because SetParent keeps the world scale
                // and would otherwise leave a different local scale.
                _achievementItem.transform.localScale = Vector3.one;
            }
        }
    }

    //奖励协程逻辑
    public IEnumerator ClaimReward(Transform childTransform) 
    {
        // The single shared particle system is moved under the claimed row and pinned to its
        // right-middle edge before it plays.
        getCoinsAnimation.transform.SetParent(childTransform);
        getCoinsAnimation.GetComponent<RectTransform>().anchorMin = new Vector2(1,0.5f);
        getCoinsAnimation.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0.5f);
        getCoinsAnimation.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-100, 0, -720);
        getCoinsAnimation.Play();
        // WaitForSeconds uses scaled time, so this one-second delay stalls while Time.timeScale is
        // 0.
        yield return new WaitForSeconds(1);
        childTransform.SetParent(completed);
    }
}
