/*
 * Pause overlay that freezes the game by setting Time.timeScale to 0 and, on resume, runs a
 * countdown before restoring it to 1. Every tween here uses SetUpdate(true) so it advances on
 * unscaled time while the game is frozen. Menu skips the countdown, leaves for the main menu and
 * restores the time scale there.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pause : MonoBehaviour
{
    public Transform panel; //背景element
    public Text readyText;          //默认隐藏 准备中
    public GameObject gameUI;
    public GameObject menuUI;
    private int readyTime;
    //计数器
    private int gamePauseTimes = 0;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    //激活面板时执行
    void OnEnable()
    {
        Time.timeScale = 0;
        //弹出界面动画
        panel.DOScale(Vector3.one, 0.2f).SetEase(Ease.InElastic).SetUpdate(true).OnComplete(() =>
        {
            //逻辑处理
            gamePauseTimes++;
            if (gamePauseTimes % 2 == 0)
            {
                ADInterface.ShowInterstitial();
            }
         
        });
    }

    //关闭Pause
    public void ClosePause()
    {
        //界面动画事件
        panel.DOScale(new Vector3(0, 1, 1), 0.2f).SetEase(Ease.OutQuart).SetUpdate(true).OnComplete(() =>
        {
            readyText.enabled = true;
            // Starting from 3, GameReady shows 3, 2, 1 and then 0, one second each, so play
            // resumes about four seconds after closing.
            readyTime = 3;
            GameReady();
        });
        
    }

    //返回菜单
    public void Menu()
    {
        //界面动画事件
        panel.DOScale(new Vector3(0, 1, 1), 0.2f).SetEase(Ease.OutQuart).SetUpdate(true).OnComplete(() =>
        {
            gameObject.SetActive(false);
            gameUI.SetActive(false);
            menuUI.SetActive(true);
            GameManage.Instance.PauseToMenu();
            SoundManage.Instance.PlayMenuBGM();
            Time.timeScale = 1;
        });
    }

    //倒计时
    private void GameReady() {
        readyText.text = "The game continues in \n<color=#FFFF00>" + readyTime + "</color> seconds";
        Sequence s = DOTween.Sequence();
        s.SetUpdate(true);
        s.Append(readyText.rectTransform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f));
        s.Append(readyText.rectTransform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f));
        s.OnComplete(() =>
        {
            // The check runs after the pulse, so the text for 0 is shown once before the overlay
            // closes.
            if (readyTime <= 0)
            {
                gameObject.SetActive(false);
                readyText.enabled = false;
                Time.timeScale = 1;
            }
            else
            {
                readyTime--;
                GameReady();
            }
        });
    }
}
