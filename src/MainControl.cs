/*
 * Drives the main menu screen. It reads saved free-gift counters, hero unlock flags and package
 * flags from the data layer, then shows or hides the matching buttons, frames and notification
 * points. Every frame, Update turns a horizontal drag of at least one world unit into a hero
 * carousel step. It also advances whichever free-reward cooldowns are flagged, both its own and
 * those on the shop and left frame controllers. Opening the hero panel places five carousel images
 * at fixed offsets, scales and sort orders, then refreshes skills, stars, unlock frames and
 * effects for heroIndex. Closing the panel undoes the flags and hides the hero animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Spine.Unity;

public partial class MainControl : MonoBehaviour {
    public GameObject btnBattle;
    public GameObject ArrowPlayGame;
    public bool isStopArrow;
    public float timeShowArrow;

    public ShopControl _Shop;
    public TopControl _Top;
    public LeftFrameControl _Left;
    public GameObject[] _Hero, _Enemy;
    public DataControl _Data;
    public ItemShopControl _ItemShop;
    public SelectHero _SelectHero;
    public ItemShopControl _itemShop;
    public SpawnItemControl _Spawn;
    public SkeletonDataAsset[] HeroAsset;
    /// <summary>
    /// Index of the hero shown in the hero panel. The switches below use 0 to 4, and the same index
    /// is used for the unlock array.
    /// </summary>
    private int heroIndex;

    [Header("Main")]
    public Text goldText;
    public Text diamondText;

    [Header("Hero")]
    public Text heroDescriptionText;
    public GameObject panelHero;
    public Image[] heroTopImage;
    public Sprite[] heroSprite;
    public GameObject[] midHero;
    /// <summary>
    /// World-space pointer positions at press and release. Their x difference decides whether a
    /// release counts as a swipe.
    /// </summary>
    Vector2 prePos, curPos;
    public bool isInPanelHero;
    public float durationScrollHero;
    public Image[] lstImageScroll;
    public GameObject[] animHeroScroll;
    public GameObject[] lockObject;
    public GameObject panelCheckHeroSkill;
    public SkeletonAnimation checkHeroSkillAnim;
    Coroutine checkSkill;
    Coroutine hidePowerUpgrateSlot;
    public GameObject[] chooseHeroBgObj;
    public GameObject[] btnHeroSkill;
    public Text[] nameSkillText;
    public Text[] nameSkillNotUnlockText;
    bool isRight;
    public GameObject starFlyPrefabs;
    public Transform starPoint, starParent;
    public Button btnUpgrateStar;
    public GameObject btnUpgrateAndPriceStarObject;
    public Text priceUpgrateStarText;
    public Image[] smallStarHero;
    public Image[] bigStarHero;
    public Image itemUprateStar1;
    public Text[] nameAndNumberItemUpgrateStar1;
    public Image itemUprateStar2;
    public Text[] nameAndNumberItemUpgrateStar2;
    /// <summary>
    /// While set, Update ignores swipes, so the carousel cannot move during a star upgrade.
    /// </summary>
    bool isUpgratingStar;
    public Text[] preIndexUpgrateStarText;
    public Text[] curIndexUpgrateStarText;

    public GameObject panelIndexUpgrateStar;

    public GameObject panelMissingItem;
    public Image missingItemImage;
    public Text nameMissingText;
    public Text numberMissingItemText;

    [Header("Bag")]
    public bool isInItemBags;
    public GameObject panelBag;
    public SkeletonAnimation bagHeroAnim;
    public Text levelText;
    public Image expBarBagImage;
    public Text[] infoIndexBagText;
    public Text powerBagText;
    public Image[] starBagImage;
    public GameObject[] redPoint;
    public Sprite baseStarSprite, starSprite;
    public GameObject contentBag;
    public GameObject[] selectBagHeroImage;
    public GameObject panelDialogSell;
    public Text priceSellDialogText;
    public Text nameBagHeroText;
    public GameObject ItemIndexObject;
    public GameObject panelInfoItem;
    public Text itemBagName;
    public Image itemBagImage;
    public Text itemBagSellText;
    public Text itemLevelText;
    public Text[] itemBagInfoText;
    public Text[] itemRDPropertyText;
    public Text[] itemBagCompareText;
    public Image[] itemBagCompareImage;
    public GameObject[] compareObject;
    public Sprite upArrow, downArrow, noneSprite;
    public GameObject panelItem2;
    public Text itemBagSellText2;
    public Text itemBagNameText2, itemBagNumberText2;
    public Image itemBagImage2;
    public GameObject panelItem3;
    public Text itemBagSellText3;
    public Text itemBagNameText3, itemBagNumberText3;
    public Image itemBagImage3;
    public Image newItemImage;
    public Text nameNewItemText, levelNewItemText, propertyNewItemText1, propertyNewItemText2;
    public GameObject panelDialogMissingFragment;

    public Text itemSlotBagName;
    public GameObject[] slotBagObject;
    public Sprite slotBaseSprite;
    public GameObject panelInfoSlotItem;
    public Text[] itemSlotInfoText;
    public Text levelSlotItemText;
    public Image itemSlotImage;
    public Text itemSlotSellText;
    public Text[] itemRdPropertySlotText;
    public GameObject[] effectSlotItem;
    public GameObject panelUpgrateItem;
    public GameObject property2Obj;
    public GameObject btnUpgrateObject, priceUpgrateObject;
    public GameObject btnOpenPanelHero;
    public Image itemUpgrateImage;
    public Text itemUpgrateNameText;
    public Text levelItemUpgrateText;
    public Text[] property1Text;
    public Text[] property2Text;
    public Text priceUpgrateText;

    public GameObject panelUpgrateSlotItem;
    public GameObject property2SlotObj;
    public GameObject btnUpgrateSlotObject, priceUpgrateSlotObject;
    public GameObject btnOpenPanelHeroSlot;
    public Image itemUpgrateSlotImage;
    public Text itemUpgrateSlotNameText;
    public Text levelItemUpgrateSlotText;
    public Text[] property1SlotText;
    public Text[] property2SlotText;
    public Text priceUpgrateSlotText;

    public GameObject panelShowPowerUpgrateSlot;
    public Image heroImageUpgrateSlotImage;
    public Text powerUpgrateSlotText;
    public Sprite[] heroUpgrateSlotSprite;
    public Image powerArrowImage;

    public GameObject panelSellItem;
    public Toggle[] toggleItemColor;
    public Toggle[] toggleItemLevel;
    public Text priceSellItemSelectedText;
    /// <summary>
    /// Running total shown in priceSellItemSelectedText for the items collected in
    /// lstSellItemSelected.
    /// </summary>
    int priceSellItemSelected;
    public List<Item> lstSellItemSelected = new List<Item>();

    [Header("InfoSkill")]
    public GameObject panelInfoSkill;
    public SkeletonAnimation infoSkillHeroAnim;
    public Image expBarInfoSkillImage;
    public Image[] starInfoSkillImage;
    public Text[] infoInfoSkillText;
    public Text powerInfoSkillText;
    public Text levelInfoSkillText;
    public GameObject[] selectInfoSkillHeroImage;
    public GameObject panelDialogMaxLevelSkill;
    IEnumerator checkMaxLevelSkill;

    public Text[] nameSkillInfoText;
    public Text nameInfoHeroText;
    public Image[] slotInfoSkillImage;

    public GameObject panelCheckSkill;
    public SkeletonAnimation checkSkillAnim;
    public Sprite[] sprSkill;
    public GameObject[] btnSkill;
    public Text[] infoSkill1text;
    public Text[] infoSkill2text;
    public Text[] infoSkill3text;

    public GameObject[] btnUpgrateSkillObject;
    public GameObject[] priceUpgrateSkillobject;


    [Header("Rune")]
    public GameObject runeIndexObject;
    public GameObject[] runeObject;
    public GameObject panelRune;
    public Text[] runeIndexText;
    public Text runeLevelText;
    public Text runeNameText;
    public Image runeTopImage;
    public Text indexPlusText, nameIndexText;
    public Sprite[] runeSprite;
    public Image runeBotImage;
    public Text preRuneNumber, curRuneNumber;
    public GameObject frameUpgrateRune;
    public GameObject panelRunePower;
    public Text runePowerText;
    public GameObject[] runeHeroPowerGameObject;
    public GameObject[] effectRune;
    public GameObject runeUpgrateEffect;
    public Button btnUpgrateRune;

    public Sprite unlockSprite;
    public Image[] buttonBagHeroImage, buttonInfoSkillHeroImage;
    public GameObject[] frameHeroUnlocked, frameHeroNotUnlock;
    public Image[] frameSkillNotUnlock;
    public Sprite[] headHeroButtonSprite;
    public Text nameHeroText, nameHeroFrameNotUnlockText, nameHeroFrameUnlockedText;
    public GameObject[] priceHeroObject;
    bool isCompleteRightFrame = false;

    [Header("Effect")]
    public Transform leftBagObject;
    public Transform rightBagObject;
    public Transform leftInfoSkillObject;
    public Transform rightInfoSkillObject;
    public Transform heroObject;
    public Transform runeEffectObject, shopEffectObject, itemShopEffectObject, dialEffectObject;

    public Image missionEffectImage;
    public Button btnSetting;

    [Header("Free Gold + Diamond")]
    double minutesFreeDiamond, secondsFreeDiamond;
    public Button btnFreeDiamond;
    public Text timeText;
    public GameObject _dialogGoldFree;
    bool isCoolDown;
    [Header("Free Rune")]
    double minutesFreeRune, secondsFreeRune;
    public Text timeRuneText;
    public Button btnFreeRune;
    bool isCoolDownRune;
    public Button btnFreeHeroFragment;
    double minutesFreeHeroFragment, secondsFreeHeroFragment;
    public Text timeHeroFragmentText;
    bool isCoolDownHeroFragment;

    [Header("Dialog Free")]
    public GameObject panelDialogFree;
    public Image[] itemFreeImage;
    public Text[] nameFreeText;
    public Text[] numberFreeText;


    [Header("RedPoint")]
    public GameObject[] redPointMain;
    public GameObject[] effectFree;

    [Header("TurnOffPackage")]
    public GameObject[] packageObject;
    public GameObject buttonBuyAllHeroObject;

    /// <summary>
    /// Loads the scene by name, replacing the menu scene.
    /// </summary>
    public void ButtonLoadBoss()
    {
        SceneManager.LoadScene("LoadBoss");
    }
    // Use this for initialization
    void Awake()
    {
        // Runs before the counter checks below so that any reset is in place before the limits are
        // compared.
        CheckResetFree();
        SaveFreeGift freeGift = _Data.GetFreeGift();
        // Each freeData slot counts how often one free reward has been claimed, and reaching its
        // limit hides that reward's button. Slot 0 (free diamond) allows 10. Slots 1 to 4 (shop
        // gold, rune, item-shop fragment, hero fragment) allow 5 each. For example, a freeData[2]
        // of 5 hides btnFreeRune.
        if (freeGift.freeData[0] >= 10)
        {
            btnFreeDiamond.gameObject.SetActive(false);
        }
        if (freeGift.freeData[1] >= 5)
        {
            _Shop.receiveFreeGoldButton.gameObject.SetActive(false);
        }
        if (freeGift.freeData[2] >= 5)
        {
            btnFreeRune.gameObject.SetActive(false);
        }
        if (freeGift.freeData[3] >= 5)
        {
            _ItemShop.btnFreeFragment.gameObject.SetActive(false);
        }
        if (freeGift.freeData[4] >= 5)
        {
            btnFreeHeroFragment.gameObject.SetActive(false);
        }

        LocalizationManager.GetTranslation("main_ui_nameLava");
    }
    void Start ()
    {
        // Clears the saved NextLevel value each time the menu scene starts.
        ObscuredPrefs.SetInt("NextLevel", 0);
        _Data.AddGold(0, goldText);
        _Data.AddDiamond(0, diamondText);

        // Refreshes the free-diamond timer and then every notification point, so the menu reflects
        // the saved state as soon as it opens.
        ShowTimeFreeDimamond();
        ShowRedPointMission();
        ShowRedPointHeroFragment();
        ShowRedPointBag();
        ShowRedPointInfoSkill();
        ShowRedPointFreeGold();
        ShowRedPointFreeFragment();
        ShowRedPointRune();
        AudioManager.Instance.PlayMusicMain();

        // Package offers and the buy-all-hero button depend on saved flags, so they are
        // re-evaluated on every start.
        ShowTurnOffPackage();
        ShowTurnOffBuyAllHero();
    }
	
	void Update ()
    {
        // The press position is stored in world units, so the swipe threshold below scales with
        // the camera's view size.
        if (Input.GetMouseButtonDown(0))
        {
            prePos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.GetMouseButtonUp(0))
        {
            // A release during a star upgrade is ignored entirely, and curPos keeps its old value.
            if (!isUpgratingStar)
            {
                curPos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // A drag of one world unit or more to the right steps left. For example, press at
                // x=2.0 and release at x=3.2 gives 1.2, which calls ButtonHeroLeftArrow. A drag of
                // one unit or more to the left steps right. Anything between -1 and 1 is treated
                // as a tap and does not scroll.
                if ((curPos.x - prePos.x) >= 1)
                {
                    ButtonHeroLeftArrow();
                }
                else if ((curPos.x - prePos.x) <= -1)
                {
                    ButtonHeroRightArrow();
                }
            }
        }
        // Each timer advances only while its own flag is set. The shop and left frame flags live
        // on those controllers, so this method is the per-frame driver for all of them.
        if (_Shop.isCoolDown)
        {
            _Shop.CoolDownTimeShop();
        }
        if (isCoolDown)
        {
            CoolDownTimeFreeDiamond();
        }
        if (isCoolDownRune)
        {
            CoolDownTimeFreeRune();
        }
        if (isCoolDownHeroFragment)
        {
            CoolDownTimeFreeHeroFragment();
        }
        if (_Left.isCoolDownDialGold)
        {
            _Left.CoolDownTimeFreeDialGold();
        }
        if (_Left.isCoolDownDialDiamond)
        {
            _Left.CoolDownTimeFreeDialDiamond();
        }
    }
    /// <summary>
    /// Counts timeShowArrow down by frame time while the arrow is not stopped. Once the count
    /// reaches zero or below, the play arrow shows unless isStopArrow is set. Setting isStopArrow
    /// hides the arrow at any point in the countdown and also freezes the count.
    /// </summary>
    void CoolDownArrowPlayGame()
    {
        if (timeShowArrow > 0)
        {
            if (!isStopArrow)
            {
                timeShowArrow -= Time.deltaTime;
            }
            else
            {
                ArrowPlayGame.SetActive(false);
            }
        }
        else
        {
            if (isStopArrow)
            {
                ArrowPlayGame.SetActive(false);
            }
            else
            {
                ArrowPlayGame.SetActive(true);
            }
        }
    }
    public void SetCoolDownArrowPlayGame()
    {
        // Restarts the countdown at 15 seconds and clears the stop flag, so the arrow shows again
        // 15 seconds later unless it is stopped.
        timeShowArrow = 15;
        isStopArrow = false;
    }
    public void ButtonOpenMap()
    {
        // mapIndex is set before the scene change so the map scene reads 0.
        RightFrameControl.Instance.mapIndex = 0;
        SceneManager.LoadScene("Map");
        // SceneManager.LoadScene finishes on the next frame, so these tutorial writes still run.
        // Tutorial step 1 is saved as 2 and step 4 as 5, and other steps leave the saved value
        // unchanged.
        if(TutorialIndex.Instance.TutIndex==1)
        {
            ObscuredPrefs.SetInt("Tut", 2);
        }
        else if(TutorialIndex.Instance.TutIndex == 4)
        {
            ObscuredPrefs.SetInt("Tut", 5);
        }
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// A turnOff value of 0 means the package is still offered, so its object is shown. Any other
    /// value hides it.
    /// </summary>
    public void ShowTurnOffPackage()
    {
        TurnOffPackage turnOffPackage = _Data.GetTurnOffPackage();
        for(int i=0;i<packageObject.Length-1;i++)
        {
            if(turnOffPackage.turnOff[i]==0)
            {
                packageObject[i].SetActive(true);
            }
            else
            {
                packageObject[i].SetActive(false);
            }
        }
    }
    public void ShowTurnOffBuyAllHero()
    {
        // The buy-all button stays visible while at least one hero remains locked.
        if(CheckShowButtonBuyAllHero()==true)
        {
            buttonBuyAllHeroObject.SetActive(true);
        }
        else
        {
            buttonBuyAllHeroObject.SetActive(false);
        }
    }
    /// <summary>
    /// Returns true at the first hero whose unlock flag is 0. It returns false when every flag is
    /// non-zero or the array is empty.
    /// </summary>
    bool CheckShowButtonBuyAllHero()
    {
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        for(int i=0;i<unlockHero.hero.Length;i++)
        {
            if(unlockHero.hero[i]==0)
            {
                return true;
            }
        }
        return false;
    }
    public void ButtonOpenPanelHero()
    {
        // The settings button is disabled while the hero panel is open and re-enabled in
        // ButtonClosePanelHero.
        btnSetting.enabled = false;
        isInPanelHero = true;
        isScrollHero = false;
        ShowPositionHero();
        // Zero-duration DOTween calls apply the position and scale at once, which resets the
        // carousel layout. The centre slot sits at 0 with scale 1 and sort order 23 but stays
        // hidden, because animHeroObject[0] is shown in its place.
        lst[0].transform.DOLocalMoveX(0f, 0);
        lst[0].transform.DOScale(1, 0);
        lst[0].gameObject.SetActive(false);
        lst[0].GetComponent<Canvas>().sortingOrder = 23;
        lst[0].color = new Color(255, 255, 255, 255);
        animHeroObject[0].SetActive(true);
        // The inner neighbours sit at plus and minus 200 with scale 0.75 and sort order 22 and
        // stay visible. The outer slots at plus and minus 300 with scale 0.5 and sort order 21 are
        // hidden. The sort orders keep the centre drawn above its neighbours.
        lst[1].transform.DOLocalMoveX(200f, 0);
        lst[1].transform.DOScale(0.75f, 0);
        lst[1].gameObject.SetActive(true);
        lst[1].GetComponent<Canvas>().sortingOrder = 22;
        lst[1].color = new Color(255, 255, 255, 255);
        lst[2].transform.DOLocalMoveX(300f, 0);
        lst[2].transform.DOScale(0.5f, 0);
        lst[2].gameObject.SetActive(false);
        lst[2].GetComponent<Canvas>().sortingOrder = 21;
        lst[2].color = new Color(255, 255, 255, 255);
        lst[3].transform.DOLocalMoveX(-300f, 0);
        lst[3].transform.DOScale(0.5f, 0);
        lst[3].gameObject.SetActive(false);
        lst[3].GetComponent<Canvas>().sortingOrder = 21;
        lst[3].color = new Color(255, 255, 255, 255);
        lst[4].transform.DOLocalMoveX(-200f, 0);
        lst[4].transform.DOScale(0.75f, 0);
        lst[4].gameObject.SetActive(true);
        lst[4].GetComponent<Canvas>().sortingOrder = 22;
        lst[4].color = new Color(255, 255, 255, 255);
        // Dims each carousel image whose hero is locked, using the image's tag to pick the hero.
        for(int i=0;i<5;i++)
        {
            ChangeColorUnlock(lst[i]);
        }
        // The panel is activated before the refresh calls, so every section is filled for the
        // current heroIndex while visible.
        panelHero.SetActive(true);
        ShowItemInUpgrade();
        ChangeHeroSkillImage(heroIndex);
        ChangeTopHeroImage();
        ShowStar();
        ShowUnlock();
        HeroEffect();
        ChangeLockTop();
        ShowFreeHeroFragment();
        AudioManager.Instance.PlayAudioButton();
        // Plays the voice or sound for the hero at heroIndex.
        AudioManager.Instance.PlayAudioPlayer(heroIndex);
    }
    public void ButtonClosePanelHero()
    {
        btnSetting.enabled = true;
        isInPanelHero = false;
        // Restores the flags set in ButtonOpenPanelHero.
        isScrollHero = true;
        panelHero.SetActive(false);
        // The info-skill notification point is refreshed when leaving the panel, after any
        // upgrades made inside it.
        ShowRedPointInfoSkill();
        // Hides every hero animation, not just the centre one, so none is left active for the next
        // open.
        for(int i=0;i<animHeroObject.Length;i++)
        {
            animHeroObject[i].SetActive(false);
        }
        AudioManager.Instance.PlayAudioButton();
    }
    public void ShowUnlock()
    {
        UnlockHero unlockHero = _Data.GetUnlockHero();
        // An unlock value of 0 means the current hero is locked. The frame set matching that state
        // collapses horizontally to zero over 0.15 seconds from full scale, and each tween calls
        // RightFrameComplete when it ends.
        if (unlockHero.hero[heroIndex] == 0)
        {
            for (int i = 0; i < frameHeroNotUnlock.Length; i++)
            {
                frameHeroNotUnlock[i].transform.localScale = new Vector3(1, 1, 1);
                frameHeroNotUnlock[i].transform.DOScaleX(0, 0.15f).OnComplete(RightFrameComplete);
            }
        }
        else
        {
            for (int i = 0; i < frameHeroUnlocked.Length; i++)
            {
                frameHeroUnlocked[i].transform.localScale = new Vector3(1, 1, 1);
                frameHeroUnlocked[i].transform.DOScaleX(0, 0.15f).OnComplete(RightFrameComplete);
            }
        }
        // The same lock check then chooses which frame pair is active. Only the first two entries
        // of each frame array are toggled.
        if (unlockHero.hero[heroIndex] == 0)
        {
            for (int i = 0; i < 2; i++)
            {
                frameHeroUnlocked[i].SetActive(false);
                frameHeroNotUnlock[i].SetActive(true);
                // Hides every price tag, then shows only the current hero's. Price entries start
                // at hero 1, so heroIndex 3 shows priceHeroObject[2].
                for (int j = 0; j < priceHeroObject.Length; j++)
                {
                    priceHeroObject[j].SetActive(false);
                }
                priceHeroObject[heroIndex - 1].SetActive(true);

                // The locked branch has no case for heroIndex 0. Each hero takes three skill
                // sprites starting at 3 × (heroIndex − 1); for example, heroIndex 2 uses
                // skillSprite 3, 4 and 5. Skill and hero names come from localization keys.
                switch (heroIndex)
                {
                    case 1:
                        frameSkillNotUnlock[0].sprite = _Shop.skillSprite[0];
                        frameSkillNotUnlock[1].sprite = _Shop.skillSprite[1];
                        frameSkillNotUnlock[2].sprite = _Shop.skillSprite[2];
                        nameSkillNotUnlockText[0].text = LocalizationManager.GetTranslation("skill_Tsunami_1");
                        nameSkillNotUnlockText[1].text = LocalizationManager.GetTranslation("skill_Tsunami_2");
                        nameSkillNotUnlockText[2].text = LocalizationManager.GetTranslation("skill_Tsunami_3");
                        nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
                        nameHeroFrameNotUnlockText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
                        break;
                    case 2:
                        frameSkillNotUnlock[0].sprite = _Shop.skillSprite[3];
                        frameSkillNotUnlock[1].sprite = _Shop.skillSprite[4];
                        frameSkillNotUnlock[2].sprite = _Shop.skillSprite[5];
                        nameSkillNotUnlockText[0].text = LocalizationManager.GetTranslation("skill_Tornado_1");
                        nameSkillNotUnlockText[1].text = LocalizationManager.GetTranslation("skill_Tornado_2");
                        nameSkillNotUnlockText[2].text = LocalizationManager.GetTranslation("skill_Tornado_3");
                        nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTornado");
                        nameHeroFrameNotUnlockText.text = LocalizationManager.GetTranslation("main_ui_nameTornado");
                        break;
                    case 3:
                        frameSkillNotUnlock[0].sprite = _Shop.skillSprite[6];
                        frameSkillNotUnlock[1].sprite = _Shop.skillSprite[7];
                        frameSkillNotUnlock[2].sprite = _Shop.skillSprite[8];
                        nameSkillNotUnlockText[0].text = LocalizationManager.GetTranslation("skill_Cliff_1");
                        nameSkillNotUnlockText[1].text = LocalizationManager.GetTranslation("skill_Cliff_2");
                        nameSkillNotUnlockText[2].text = LocalizationManager.GetTranslation("skill_Cliff_3");
                        nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameCliff");
                        nameHeroFrameNotUnlockText.text = LocalizationManager.GetTranslation("main_ui_nameCliff");
                        break;
                    case 4:
                        frameSkillNotUnlock[0].sprite = _Shop.skillSprite[9];
                        frameSkillNotUnlock[1].sprite = _Shop.skillSprite[10];
                        frameSkillNotUnlock[2].sprite = _Shop.skillSprite[11];
                        nameSkillNotUnlockText[0].text = LocalizationManager.GetTranslation("skill_Atlas_1");
                        nameSkillNotUnlockText[1].text = LocalizationManager.GetTranslation("skill_Atlas_2");
                        nameSkillNotUnlockText[2].text = LocalizationManager.GetTranslation("skill_Atlas_3");
                        nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
                        nameHeroFrameNotUnlockText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
                        break;
                }
            }
        }
        else
        {
            for (int i = 0; i < 2; i++)
            {
                frameHeroUnlocked[i].SetActive(true);
                frameHeroNotUnlock[i].SetActive(false);
            }
            // For an unlocked hero, only the name shown on the unlocked frame is set. Cases 0 to 4
            // map to the five hero name keys.
            switch(heroIndex)
            {
                case 0:
                    nameHeroFrameUnlockedText.text = LocalizationManager.GetTranslation("main_ui_nameLava");
                    break;
                case 1:
                    nameHeroFrameUnlockedText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
                    break;
                case 2:
                    nameHeroFrameUnlockedText.text = LocalizationManager.GetTranslation("main_ui_nameTornado");
                    break;
                case 3:
                    nameHeroFrameUnlockedText.text = LocalizationManager.GetTranslation("main_ui_nameCliff");
                    break;
                case 4:
                    nameHeroFrameUnlockedText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
                    break;
            }
        }
    }
    
    /// <summary>
    /// Maps the tag ScrollHero1 to ScrollHero5 onto unlock slots 0 to 4. Unlocked heroes are drawn
    /// white and locked ones dark grey at 0.2 per channel. A null image returns without change
    /// after the unlock data has been read. A tag outside these five keeps its current colour.
    /// </summary>
    void ChangeColorUnlock(Image _heroImage)
    {
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        if(_heroImage == null)
        {
            return;
        }
        switch(_heroImage.tag)
        {
            case "ScrollHero1":
                if(unlockHero.hero[0]==1)
                {
                    _heroImage.color = Color.white;
                }
                else
                {
                    _heroImage.color = new Color(0.2f, 0.2f, 0.2f);
                }
                break;
            case "ScrollHero2":
                if (unlockHero.hero[1] == 1)
                {
                    _heroImage.color = Color.white;
                }
                else
                {
                    _heroImage.color = new Color(0.2f, 0.2f, 0.2f);
                }
                break;
            case "ScrollHero3":
                if (unlockHero.hero[2] == 1)
                {
                    _heroImage.color = Color.white;
                }
                else
                {
                    _heroImage.color = new Color(0.2f, 0.2f, 0.2f);
                }
                break;
            case "ScrollHero4":
                if (unlockHero.hero[3] == 1)
                {
                    _heroImage.color = Color.white;
                }
                else
                {
                    _heroImage.color = new Color(0.2f, 0.2f, 0.2f);
                }
                break;
            case "ScrollHero5":
                if (unlockHero.hero[4] == 1)
                {
                    _heroImage.color = Color.white;
                }
                else
                {
                    _heroImage.color = new Color(0.2f, 0.2f, 0.2f);
                }
                break;
        }
    }
}
