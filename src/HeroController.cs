/*
 * Drives the player character: it turns touches on the screen into the attack light and a yaw
 * turn, and switches its buff, death and power visuals on and off. GameManage calls the public
 * methods to apply power states such as cooldown, low power and the two buffs, and Touch reports
 * attack start and stop back through GameManage. The attack light's size and the material tints
 * come from config data and the selected or trial gem.
 */
using System.Globalization;
using UnityEngine;
using DG.Tweening;

public class HeroController : MonoBehaviour {
    public GameObject attack_light;
    public GameObject heroBody;
    public GameObject shadow;
    public GameObject lighting;
    public GameObject goldChest;

    public Material halo_meterial;
    public Material rune_meterial;
    public Material light_material;

    Vector3 startVector;
    /// <summary>
    /// True while a press that began inside the touch band is held. Only then can touch drags turn
    /// the hero.
    /// </summary>
    bool mouse_down;

    /// <summary>
    /// Set by AttackCD and cleared by Recovery. While it is set, holding the screen cannot bring
    /// the attack light back.
    /// </summary>
    bool isAttackCD;
    bool isLowPower;

    #region UnityFunc
	// Use this for initialization
	void Start () {
        GetComponent<Animator>().SetBool("MoveAttack", true);
    }
	
	// Update is called once per frame
	void Update () {
        if (GlobalVariable.isGameOver || Time.timeScale <= 0)
        {
            return;
        }

        Touch();
    }
    #endregion

    #region Action
    void Touch()
    {
        // Attack only works inside a vertical band. Its top is height / 1.2, and its bottom is
        // height / 15 when the upgrade panel is hidden or height / 8 when it is shown. For a
        // 1920-pixel screen that is 128–1600 or 240–1600.
        if(Input.GetMouseButton(0))
        {
            if(Input.mousePosition.y < Screen.height / 1.2f)
            {
                if(Input.mousePosition.y > Screen.height / (GameManage.Instance.GetUpGradeHideStatus() ? 15f : 8f) && !isAttackCD && !attack_light.activeInHierarchy)
                {
                    attack_light.SetActive(true);

                    GameManage.Instance.StartPower();
                    GameManage.Instance.HideUpGrade();
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            startVector = Input.mousePosition;

            if(Input.mousePosition.y < Screen.height / 1.2f)
            {
                if(Input.mousePosition.y > Screen.height /( GameManage.Instance.GetUpGradeHideStatus() ? 15f : 8f))
                {
                    mouse_down = true;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            startVector = Vector3.zero;
            mouse_down = false;

            // During a cooldown, AttackCD has already switched the light off and stopped power, so
            // release does nothing more.
            if (!isAttackCD)
            {
                attack_light.SetActive(false);
                EnemyManage.Instance.StopAllMonsterHitAnim();
                GameManage.Instance.StopPower();
            }
        }

        if (mouse_down)
        {
            // The turn reads touch deltas only, so mouse input can attack but never turns the
            // hero. Each pixel of horizontal drag turns it 0.4 degrees.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    Vector2 point = Input.GetTouch(0).deltaPosition;
                    transform.Rotate(0, point.x * 0.4f, 0);
                }
            }
        }
    }

    void AttackReady()
    {
        attack_light.SetActive(true); 
    }

    public void AttackCD()
    {
        isAttackCD = true;
        attack_light.SetActive(false);

        EnemyManage.Instance.StopAllMonsterHitAnim();
        GameManage.Instance.StopPower();
    }

    public void ActiveSuperDamage()
    {
        lighting.SetActive(true);
        lighting.transform.Find("buff_sd_appear").gameObject.SetActive(true);
        Invoke("DelaySuperDamageEffect", 1.5f);
    }

    void DelaySuperDamageEffect()
    {
        lighting.transform.Find("buff_sd_appear").gameObject.SetActive(false);
        lighting.transform.Find("buff_sd").gameObject.SetActive(true);
    }

    public void StopSuperDamage()
    {
        lighting.transform.Find("buff_sd").gameObject.SetActive(false);
        lighting.SetActive(false);
    }

    public void ActiveGoldChest()
    {
        goldChest.SetActive(true);
        goldChest.transform.Find("buff_coin_appear").gameObject.SetActive(true);
        Invoke("DelayGoldChest", 1.5f);
    }

    void DelayGoldChest()
    {
        goldChest.transform.Find("buff_coin_appear").gameObject.SetActive(false);
        goldChest.transform.Find("buff_coin").gameObject.SetActive(true);
    }

    public void StopGoldChest()
    {
        goldChest.transform.Find("buff_coin").gameObject.SetActive(false);
        goldChest.SetActive(false);
    }

    public void Recovery()
    {
        isAttackCD = false;
    }

    public void LowPower()
    {
        // The flag stops a second endless yoyo fade from stacking on the rune material.
        if (!isLowPower)
        {
            rune_meterial.DOFade(0.1f, 0.2f).SetLoops(-1, LoopType.Yoyo);
            isLowPower = true;
        }
    }

    public void HighPower()
    {
        if(isLowPower)
        {
            // Kills the looping fade and then sets the rune colour again from the table, indexed
            // by the trial gem or, when that is 0, the player's gem.
            rune_meterial.DOKill(true);
            rune_meterial.SetColor("_Color", GameManage.Instance.rune[(GlobalVariable.trial.gemTrialIndex != 0) ? GlobalVariable.trial.gemTrialIndex : GlobalVariable.player.playerJewelIndex]);
            isLowPower = false;
        }
    }

    public void StopMove()
    {
        GetComponent<Animator>().SetBool("FootAttack", true);
    }

    public void ContinueMove()
    {
        GetComponent<Animator>().SetBool("FootAttack", false);
    }

    public void Dead()
    {
        // Also turns off both buffs through GameManage so no buff effect stays on the hidden body.
        SoundManage.Instance.HeroDie();
        GameManage.Instance.UnActiveSuperLight();
        GameManage.Instance.UnActiveCoinsReward();
        heroBody.SetActive(false);
        shadow.SetActive(false);

        attack_light.SetActive(false);
    }

    public void ReSet()
    {
        heroBody.SetActive(true);
        shadow.SetActive(true);

        // Faces the hero forward again after touch turns in the last run.
        transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    public void InitLightRange()
    {
        // Config strings have the form "x#y". InvariantCulture keeps '.' as the decimal point on
        // any device locale.
        float x = float.Parse(Config.playerProperty.initialAttackRangeValue.Split('#')[0], CultureInfo.InvariantCulture);
        float y = float.Parse(Config.playerProperty.initialAttackRangeValue.Split('#')[1], CultureInfo.InvariantCulture);

        float inX = float.Parse(Config.playerProperty.upgradeAttackRangeValue.Split('#')[0], CultureInfo.InvariantCulture);
        float inY = float.Parse(Config.playerProperty.upgradeAttackRangeValue.Split('#')[1], CultureInfo.InvariantCulture);
        // Each distance upgrade level above 1 adds the upgrade step. For example, an initial
        // "1.5#2" and step "0.1#0.2" at level 3 give (1.7, 2.4, 3).
        attack_light.transform.localScale = new Vector3(x + inX * (GlobalVariable.player.playerDisatanceLevel - 1), y + inY * (GlobalVariable.player.playerDisatanceLevel - 1), 3);

        halo_meterial.SetColor("_TintColor", GameManage.Instance.halo[(GlobalVariable.trial.gemTrialIndex != 0) ? GlobalVariable.trial.gemTrialIndex : GlobalVariable.player.playerJewelIndex]);
        rune_meterial.SetColor("_Color", GameManage.Instance.rune[(GlobalVariable.trial.gemTrialIndex != 0) ? GlobalVariable.trial.gemTrialIndex : GlobalVariable.player.playerJewelIndex]);
        light_material.SetColor("_TintColor", GameManage.Instance.light[(GlobalVariable.trial.gemTrialIndex != 0) ? GlobalVariable.trial.gemTrialIndex : GlobalVariable.player.playerJewelIndex]);
    }
    #endregion
}
