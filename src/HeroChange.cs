/*
 * Drives a hero/gem selection screen: OnEnable reads the player's equipped hero and gem indices,
 * lays out the gem models, and RefreshUI redraws name, quality, price, lock or select state and
 * the arrow buttons for whichever tab isHeroShow picks. ChangeFunction switches tabs, and Move
 * slides the gem carousel one slot and shifts gemShowIndex. Select, TrialCallBack and
 * PaymentCallBack write the shown gem into the shared GlobalVariable state before redrawing.
 * Select, Move, UnlockSkin and the callbacks act only on the gem tab; their hero branches do
 * nothing. Each of these paths ends in RefreshUI, so the panel follows heroShowIndex, gemShowIndex
 * and the global player data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HeroChange : MonoBehaviour {
    //Left
    public Text name;
    public Text title;
    public Text quality;
    public Text unlockCondition;
    public Text unlockPrice;
    public Image qualityImageBg;
    public GameObject selectModule;
    public GameObject lockModule;

    //ShowPart
    public GameObject heroShow;
    public GameObject gemsShow;
    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject trialed;
    public GameObject trialLock;

    public Sprite select;
    public Sprite selected;
    public Sprite heroSelected;
    public Sprite heroUnSelected;
    public Sprite gemSelected;
    public Sprite gemUnSelected;
    public Button heroBtn;
    public Button gemBtn;
    public Button trialBtn;

    //Model
    public RectTransform[] heroModelList;
    public RectTransform[] gemsModelList;
    public ParticleSystem[] lights;

    [SerializeField]
    Color[] qualityColors;

    /// <summary>
    /// Index of the hero and the gem on display; while browsing, these can differ from the player's
    /// equipped ones.
    /// </summary>
    int heroShowIndex;
    int gemShowIndex;
    /// <summary>
    /// Horizontal spacing in local units between neighbouring gem models; Move and GemsMoveTo both
    /// use it, so the positions stay on the same grid.
    /// </summary>
    int gemMoveX = 450;

    /// <summary>
    /// Chooses which branch RefreshUI and the action methods take; ChangeFunction is the only place
    /// that changes it.
    /// </summary>
    bool isHeroShow = true;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable() {
        heroShowIndex = GlobalVariable.player.playerHeroIndex;
        gemShowIndex = GlobalVariable.player.playerJewelIndex;
        print("gemShowIndex==>" + gemShowIndex);
        // The models are placed before Init, so the carousel is already centred on the equipped
        // gem when RefreshUI draws its details.
        GemsMoveTo(gemShowIndex);
        Init();
    }

    //Init
    void Init() {
        SoundManage.Instance.PlayShopBGM();

        RefreshUI();
    }

    void RefreshUI() {
        if (isHeroShow) {
            title.text = "HERO SELECT";
            name.text = Config.heroProperty[heroShowIndex].heroName;
            quality.text = Config.heroProperty[heroShowIndex].heroLevel.ToString();
            qualityImageBg.color = GetColor(Config.heroProperty[heroShowIndex].heroLevel);
            quality.color = GetColor(Config.heroProperty[heroShowIndex].heroLevel);
            unlockCondition.text = "Reached " + Config.heroProperty[heroShowIndex].unlockMeter + " m";
            unlockPrice.text = "$ " + Config.heroProperty[heroShowIndex].unlockPrice;

            // Tints every light with the quality colour. A light whose start colour is partly
            // transparent keeps its own alpha and takes only the RGB, so faded particles stay
            // faded. An opaque light takes the colour whole.
            foreach (ParticleSystem light in lights) {
                Color qualityColor = GetColor(Config.heroProperty[heroShowIndex].heroLevel);
                if (light.startColor.a < 1) {
                    light.startColor = new Color(qualityColor.r, qualityColor.g, qualityColor.b, light.startColor.a);
                }
                else {
                    light.startColor = qualityColor;
                }
            }

            // An owned hero shows the select module, which is disabled and labelled SELECTED when
            // that hero is already equipped. An unowned hero shows the lock module instead.
            if (GameManage.Instance.GetHeroList().Contains(heroShowIndex)) {
                selectModule.SetActive(true);

                if (GlobalVariable.player.playerHeroIndex != heroShowIndex) {                    
                    selectModule.GetComponent<Button>().interactable = true;
                    selectModule.transform.Find("Text").GetComponent<Text>().text = "SELECT";
                    selectModule.GetComponent<Image>().sprite = select;                   
                }
                else {
                    selectModule.GetComponent<Button>().interactable = false;
                    selectModule.transform.Find("Text").GetComponent<Text>().text = "SELECTED";
                    selectModule.GetComponent<Image>().sprite = selected;
                }

                lockModule.SetActive(false);
            }
            else {
                selectModule.SetActive(false);
                lockModule.SetActive(true);
            }

            //按钮禁用
            if (heroShowIndex < 1) {
                leftBtn.SetActive(false);
                rightBtn.SetActive(true);
            }
            else if (heroShowIndex >= 1 && heroShowIndex < Config.heroProperty.Count - 1) {
                leftBtn.SetActive(true);
                rightBtn.SetActive(true);
            }
            else {
                leftBtn.SetActive(true);
                rightBtn.SetActive(false);
            }

            // With a single entry the checks above would leave one arrow on, so both arrows are
            // hidden afterwards.
            if (Config.heroProperty.Count < 2) {
                leftBtn.SetActive(false);
                rightBtn.SetActive(false);
            }
        }
        else {
            title.text = "GEM SELECT";
            name.text = Config.gemProperty[gemShowIndex].gemName;
            quality.text = Config.gemProperty[gemShowIndex].gemLevel.ToString();
            qualityImageBg.color = GetColor(Config.gemProperty[gemShowIndex].gemLevel);
            quality.color = GetColor(Config.gemProperty[gemShowIndex].gemLevel);
            unlockCondition.text = "Reached " + Config.gemProperty[gemShowIndex].unlockMeter + " m";
            unlockPrice.text = "$ " + Config.gemProperty[gemShowIndex].unlockPrice;

            if (GameManage.Instance.GetGemList().Contains(gemShowIndex)) {
                selectModule.SetActive(true);
                if (GlobalVariable.player.playerJewelIndex != gemShowIndex) {
                    selectModule.GetComponent<Button>().interactable = true;
                    selectModule.transform.Find("Text").GetComponent<Text>().text = "SELECT";
                    selectModule.GetComponent<Image>().sprite = select;
                }
                else {             
                    selectModule.GetComponent<Button>().interactable = false;
                    selectModule.transform.Find("Text").GetComponent<Text>().text = "SELECTED";                   
                    selectModule.GetComponent<Image>().sprite = selected;
                }

                lockModule.SetActive(false);
            }
            else {
                selectModule.SetActive(false);
                lockModule.SetActive(true);

                //试用状态
                if (GlobalVariable.trial.gemTrialIndex > 0) {
                    if (GlobalVariable.trial.gemTrialIndex != gemShowIndex) {
                        trialed.SetActive(false);
                        trialLock.SetActive(true);
                        trialBtn.interactable = false;
                    }
                    else {
                        trialed.SetActive(true);
                        trialLock.SetActive(false);
                        trialBtn.interactable = false;
                    }
                }
                else {
                    trialed.SetActive(false);
                    trialLock.SetActive(false);
                    trialBtn.interactable = true;
                }
            }

            //按钮禁用
            if (gemShowIndex < 1) {
                leftBtn.SetActive(false);
                rightBtn.SetActive(true);
            }
            else if (gemShowIndex >= 1 && gemShowIndex < Config.gemProperty.Count - 1) {
                leftBtn.SetActive(true);
                rightBtn.SetActive(true);
            }
            else {
                leftBtn.SetActive(true);
                rightBtn.SetActive(false);
            }

            if (Config.gemProperty.Count < 2) {
                leftBtn.SetActive(false);
                rightBtn.SetActive(false);
            }
        }
    }

    //Change Function
    public void ChangeFunction(bool isHero) {
        // Panels and sprites are swapped only when the requested panel is hidden, so pressing the
        // active tab just redraws.
        isHeroShow = isHero;

        if (isHero) {
            if (!heroShow.activeInHierarchy) {              
                heroShow.SetActive(true);
                heroBtn.image.sprite = heroSelected;

                gemsShow.SetActive(false);
                gemBtn.image.sprite = gemUnSelected;
            }
        }
        else {
            if (!gemsShow.activeInHierarchy) {               
                heroShow.SetActive(false);
                heroBtn.image.sprite = heroUnSelected;

                gemsShow.SetActive(true);
                gemBtn.image.sprite = gemSelected;
            }
        }

        RefreshUI();
    }

    //Select
    public void Select() {
        if (isHeroShow) {

        }
        else {
            // Equips the displayed gem and saves player data before the redraw turns the button
            // into SELECTED.
            GlobalVariable.player.playerJewelIndex = gemShowIndex;

            GameDataManger.SetPlayerInfo();
            RefreshUI();
        }
    }

    //Move
    public void Move(bool isNext) {
        if (isHeroShow) {

        }
        else {
            // Both arrows are disabled while the carousel slides and re-enabled by the tweens'
            // completion callbacks, so a second press cannot start during a move.
            leftBtn.GetComponent<Button>().interactable = false;
            rightBtn.GetComponent<Button>().interactable = false;
            for (int i = 0; i < gemsModelList.Length; i++) {
                // Every model shifts by gemMoveX against the direction of travel. Moving next from
                // index 2, each model goes 450 left, the model that sat at 450 lands at 0, and the
                // index becomes 3.
                gemsModelList[i].DOLocalMoveX(isNext ? gemsModelList[i].anchoredPosition.x - gemMoveX : gemsModelList[i].anchoredPosition.x + gemMoveX,
                    0.3f).OnComplete(() => {
                        leftBtn.GetComponent<Button>().interactable = true;
                        rightBtn.GetComponent<Button>().interactable = true;
                    });
            }

            // The outgoing model shrinks to the small scale and the incoming one grows to the
            // large scale, matching the sizes GemsMoveTo uses.
            gemsModelList[gemShowIndex].DOScale(new Vector3(40, 40, 40), 0.3f);

            if (isNext) {
                gemsModelList[gemShowIndex + 1].DOScale(new Vector3(120, 120, 120), 0.3f);
                gemShowIndex += 1;
            }
            else {
                gemsModelList[gemShowIndex - 1].DOScale(new Vector3(120, 120, 120), 0.3f);
                gemShowIndex -= 1;
            }
        }

        RefreshUI();
    }

    /// <summary>
    /// Instantly places model i at gemMoveX * (i - index), so the index model sits at 0,
    /// and scales only that one up.
    /// </summary>
    public void GemsMoveTo(int index) {
        for (int i = 0; i < gemsModelList.Length; i++) {
            // A zero duration places the models in one step; for index 2, model 0 goes to -900,
            // model 2 to 0 and model 3 to 450.
            gemsModelList[i].DOLocalMoveX(gemMoveX * (i - index),
                0f);
            if (index == i) {
                gemsModelList[i].DOScale(new Vector3(120, 120, 120), 0f);
            }
            else {
                gemsModelList[i].DOScale(new Vector3(40, 40, 40), 0f);
            }
        }
    }

    //Back Btn
    public void Back() {
        // Only switches the music back to the menu track.
        SoundManage.Instance.PlayMenuBGM();
    }

    /// <summary>
    /// Without a loaded video only the tip is shown and no video is requested.
    /// </summary>
    public void Trail() {
        if (!ADInterface.GetVideoAdStatus()) {
            GameManage.Instance.ShowGameTips();
            return;
        }

        ADInterface.ShowVideoAD("Tiral");
    }

    public void UnlockSkin() {
        if (isHeroShow) {

        }
        else {
            // Starts a store purchase for the shown gem's product id and logs a click event
            // carrying the gem name; ownership changes only when PaymentCallBack runs.
            NativeInterface.BuyProduction(Config.gemProperty[gemShowIndex].productId, "Shop");
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("ProductName", Config.gemProperty[gemShowIndex].gemName);
            NativeInterface.TrackEvent(TrackEventID.InAppPurchase_Click, dic);
        }
    }

    public void TrialCallBack() {
        if (isHeroShow) {

        }
        else {
            // Records the shown gem as the trial gem, so RefreshUI marks it trialed and blocks
            // trials on every other gem.
            GlobalVariable.trial.gemTrialIndex = gemShowIndex;

            RefreshUI();
        }
    }

    public void PaymentCallBack() {
        if (isHeroShow) {

        }
        else {
            // On a completed purchase, the gem is equipped and appended to the owned-list string
            // as its index plus "#", so gem 3 adds "3#". The price and name go to the tracking
            // calls, then data is saved. ReloadHeroAndGems runs before RefreshUI so the new gem is
            // treated as owned.
            GlobalVariable.player.playerJewelIndex = gemShowIndex;
            GlobalVariable.player.playerJewelArray += GlobalVariable.player.playerJewelIndex + "#";

            NativeInterface.TrackEventForAdjustIAB(Config.gemProperty[GlobalVariable.player.playerJewelIndex].unlockPrice);
            NativeInterface.TrackPayment(Config.gemProperty[GlobalVariable.player.playerJewelIndex].unlockPrice,Config.gemProperty[GlobalVariable.player.playerJewelIndex].gemName);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("ProductName", Config.gemProperty[GlobalVariable.player.playerJewelIndex].gemName);
            NativeInterface.TrackEvent(TrackEventID.InAppPurchase_completed, dic);

            GameDataManger.SetPlayerInfo();
            GameManage.Instance.ReloadHeroAndGems();
            RefreshUI();
        }
    }

    Color GetColor(Quality quality) {
        // Any Quality not listed falls back to white.
        Color color = Color.white;

        switch (quality) {
            case Quality.Common:
                color = qualityColors[0];
                break;
            case Quality.UnCommon:
                color = qualityColors[1];
                break;
            case Quality.Rare:
                color = qualityColors[2];
                break;
            case Quality.Legendary:
                color = qualityColors[3];
                break;
            case Quality.Immortal:
                color = qualityColors[4];
                break;
        }

        return color;
    }
}
