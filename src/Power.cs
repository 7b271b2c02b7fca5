using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The power bar: the light drains it and it refills while the light is off. Empty overloads the
/// hero until it is full again. Also times the super light and coins feast buffs.
/// </summary>
public class Power : MonoBehaviour {
    public Image powerBar;

    [Header("Tuning")]
    public float baseLightTime = 3f;
    public float refillTime = 2f;
    public float buffTime = 5f;
    public float lowPower = 0.3f;

    float lightDuration = 3f;
    float power = 1;
    float lightTime;
    float coinsTime;
    bool isAttack;
    bool isOverload;

    void Update()
    {
        if (GlobalVariable.isGameOver)
        {
            return;
        }

        float dt = Time.deltaTime;
        // UnActive* call back StopLight / StopCoins, which only clear the timers.
        if (lightTime > 0 && (lightTime -= dt) <= 0)
        {
            GameManage.Instance.UnActiveSuperLight();
        }
        if (coinsTime > 0 && (coinsTime -= dt) <= 0)
        {
            GameManage.Instance.UnActiveCoinsReward();
        }

        float last = power;
        power = Mathf.Clamp01(power + (!isAttack ? dt / refillTime : lightTime > 0 ? 0 : -dt / lightDuration));
        powerBar.fillAmount = power;
        if (last >= lowPower && power < lowPower)
        {
            GameManage.Instance.LowPowerActive();
        }
        else if (last < lowPower && power >= lowPower)
        {
            GameManage.Instance.HighPowerActive();
        }

        if (isAttack && power <= 0)
        {
            // Overload turns the light off through HeroController.AttackCD, which calls StopAttack.
            isAttack = false;
            isOverload = true;
            GameManage.Instance.ShowGameStatusTips("OVERLOAD", Color.red);
            GameManage.Instance.Overload();
        }
        else if (isOverload && power >= 1)
        {
            isOverload = false;
            GameManage.Instance.RecoveryPower();
        }
    }

    public void LoadPowerTime()
    {
        InGamePowerUpGrade();
        // A run that ended in overload or low power must not leave the hero locked or dimmed.
        if (isOverload)
        {
            GameManage.Instance.RecoveryPower();
        }
        if (power < lowPower)
        {
            GameManage.Instance.HighPowerActive();
        }
        isAttack = isOverload = false;
        lightTime = coinsTime = 0;
        power = powerBar.fillAmount = 1;
    }

    public void StartAttack()
    {
        isAttack = true;
    }

    public void StopAttack()
    {
        isAttack = false;
    }

    public void ActiveLight()
    {
        lightTime = buffTime;
    }

    public void StopLight()
    {
        lightTime = 0;
    }

    public void ActiveCoins()
    {
        GlobalVariable.coinsFeastStatus = true;
        coinsTime = buffTime;
    }

    public void StopCoins()
    {
        GlobalVariable.coinsFeastStatus = false;
        coinsTime = 0;
    }

    /// <summary>
    /// The light lasts 6 % longer per attack-speed level; the current fill is kept.
    /// </summary>
    public void InGamePowerUpGrade()
    {
        lightDuration = baseLightTime * (1 + 0.06f * (GlobalVariable.player.playerTimeLevel - 1));
    }
}
