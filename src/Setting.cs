/*
 * Settings panel with music and sound toggles whose knobs sit at x -60 when on and 60 when off.
 * Each switch flips its global flag at once and animates the knob. When the animation completes,
 * it updates the sprite, starts or stops music for the music switch, and saves the setting.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Setting : MonoBehaviour {
    public Transform panel;

    public RectTransform musicSprite;
    public RectTransform soundSprite;

    bool isMusicBtnLock;
    bool isSoundBtnLock;

    public Sprite switchON;
    public Sprite switchOFF;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable() {
        panel.DOScale(Vector3.one, 0.2f).SetEase(Ease.InElastic);

        // Places the knobs from the saved flags without animation each time the panel opens.
        musicSprite.anchoredPosition = new Vector2(GlobalVariable.musicStatus ? -60 : 60, 0);
        soundSprite.anchoredPosition = new Vector2(GlobalVariable.soundStatus ? -60 : 60, 0);

        musicSprite.GetComponent<Image>().sprite = GlobalVariable.musicStatus ? switchON : switchOFF;
        soundSprite.GetComponent<Image>().sprite = GlobalVariable.soundStatus ? switchON : switchOFF;
    }

    public void SwitchMusic() {
        // The lock ignores presses while the 0.3 s knob tween runs and is released in the
        // completion callback, so the flag and the knob stay in step.
        if (!isMusicBtnLock) {
            isMusicBtnLock = true;
            GlobalVariable.musicStatus = !GlobalVariable.musicStatus;

            // Negating x moves the knob to the other end, so -60 becomes 60.
            musicSprite.DOAnchorPosX(-musicSprite.anchoredPosition.x, 0.3f).SetEase(Ease.InBack)
                .OnComplete(() => {
                    SoundManage.Instance.BtnIn();
                    musicSprite.GetComponent<Image>().sprite = GlobalVariable.musicStatus ? switchON : switchOFF;
                    if (GlobalVariable.musicStatus) {
                        SoundManage.Instance.PlayMenuBGM();
                    }
                    else {
                        SoundManage.Instance.StopBGM();
                    }

                    isMusicBtnLock = false;

                    //Save
                    GameDataManger.SetMusicStatus();
                });
        }
    }

    public void SwitchSound() {
        if (!isSoundBtnLock) {
            isSoundBtnLock = true;
            GlobalVariable.soundStatus = !GlobalVariable.soundStatus;

            soundSprite.DOAnchorPosX(-soundSprite.anchoredPosition.x, 0.3f).SetEase(Ease.InBack)
                .OnComplete(() => {
                    SoundManage.Instance.BtnIn();
                    soundSprite.GetComponent<Image>().sprite = GlobalVariable.soundStatus ? switchON : switchOFF;
                    isSoundBtnLock = false;

                    //Save
                    GameDataManger.SetSoundStatus();
                });
        }
    }

    public void Close() {
        // Collapses the panel vertically before deactivating it; OnEnable scales it back to one.
        panel.DOScale(new Vector3(1, 0, 1), 0.2f).SetEase(Ease.OutQuart).OnComplete(() => { gameObject.SetActive(false); });
    }
}
