/*
 * Popup announcing a newly unlocked skin: Init shows its icon, Use equips the skin when it is a
 * gem, and Close hides the panel and then calls GameManage to refresh the unlock content.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Unlock : MonoBehaviour {
    public Transform panel;

    public Sprite[] heroSpriteList;
    public Sprite[] gemsSpriteList;

    public Image icon;

    UnlockSkin currentSkin;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable() {
        panel.DOScale(Vector3.one, 0.2f).SetEase(Ease.InElastic);
        SoundManage.Instance.UnlockSkin();
    }

    public void Init(UnlockSkin skin) {
        currentSkin = skin;

        // isHero picks the hero or gem sprite array, and skinIndex indexes it, so each array needs
        // an entry for every index it can receive.
        icon.sprite = currentSkin.isHero ? heroSpriteList[currentSkin.skinIndex] : gemsSpriteList[currentSkin.skinIndex];
    }

    public void Close() {
        panel.DOScale(Vector3.zero, 0.2f).SetEase(Ease.OutQuart).OnComplete(() => {
            gameObject.SetActive(false);
            // Called only after the shrink tween, once this panel is inactive.
            GameManage.Instance.RefreshUnlockContent();
        });
    }

    public void Use() {
        if (currentSkin.isHero) {

        }
        else {
            GlobalVariable.player.playerJewelIndex = currentSkin.skinIndex;
            GameDataManger.SetPlayerInfo();
        }

        Close();
    }
}
