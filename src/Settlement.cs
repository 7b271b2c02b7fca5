using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result panel: this run's distance, the best, a new-record mark and a jackpot reel that
/// rolls until every JackPotItem text has wrapped once.
/// </summary>
public class Settlement : MonoBehaviour {
    public Text roundMeter;
    public Text bestMeter;
    public GameObject newRecord;
    public GameObject gameUI;
    public GameObject menuUI;
    // The reel texts, each with a JackPotItem, at Settlement/Panel/JackPot/Mask/Item.
    public JackPotItem[] jackPot;
    public float jackPotSpeed = 600f;

    int jackPotCount;

    void OnEnable()
    {
        roundMeter.text = (int)GameManage.Instance.GetRoundMeter() + " m";
        bestMeter.text = GlobalVariable.player.gameMeter + " m";
        newRecord.SetActive(GlobalVariable.isNewRecord);
        SoundManage.Instance.ResultGet();
        jackPotCount = 0;
    }

    void Update()
    {
        if (jackPotCount >= jackPot.Length)
        {
            return;
        }

        foreach (JackPotItem item in jackPot)
        {
            ((RectTransform)item.transform).anchoredPosition += new Vector2(0, jackPotSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Called by JackPotItem each time its text wraps from the top back to the bottom.
    /// </summary>
    public void JackPotCon()
    {
        jackPotCount++;
    }

    public void Home()
    {
        gameObject.SetActive(false);
        gameUI.SetActive(false);
        menuUI.SetActive(true);
        GameManage.Instance.GameInit();
        SoundManage.Instance.PlayMenuBGM();
    }
}
