using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game UI: the distance, the coins and the progress through the current 200 m band.
/// </summary>
public class Meter : MonoBehaviour {
    public Text meterText;
    public Text coinsText;
    public Image progress;

    void Update()
    {
        float meter = GameManage.Instance.GetMeter();
        meterText.text = (int)meter + " m";
        progress.fillAmount = (meter - (GlobalVariable.currentGameLevel - 1) * 200) / 200f;
    }

    public void Init()
    {
        Update();
        RefreshUI();
    }

    public void RefreshUI()
    {
        coinsText.text = MathTools.FormatNumber(GlobalVariable.player.playerCoins);
    }

    public void ResetPosition()
    {
        progress.fillAmount = 0;
    }
}
