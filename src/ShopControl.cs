/*
 * Runs the in-game shop: it starts store purchases, credits currency or heroes when the matching
 * PaySuccess or RechargeSuccess method runs, sells items for diamonds, times the free-gold gift
 * and leads the hero-unlock dialogs. Purchase buttons only call PayManager.Buy, and balances
 * change only in the success methods or in the gold and diamond checks. The free gift keeps its
 * last-claim time in ObscuredPrefs under "TimeShop" and its row in the gift data's freeData[1].
 * ShowTimeShop or ButtonReceiveGold loads the wait that CoolDownTimeShop counts down. idRole
 * carries the chosen hero from the buy panel to the unlock dialog, and dialogObjectTemp holds
 * whichever dialog was created last.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.Purchasing;
using UnityEngine.Monetization;
using UnityEngine.Purchasing.MiniJSON;
using UnityEngine.Purchasing.Security;

public class ShopControl : MonoBehaviour {

    public SkeletonDataAsset[] heroAssetPvP;

    public MainControl _Main;
    public DataControl _Data;
    public TopControl _Top;

    public GameObject panelShop;
    public GameObject dialogObject;
    public Image itemImage;
    public Text nameText;
    public Text numberText;

    /// <summary>
    /// Set by OpenPanelDiamond and OpenPanelGold: 1 when they fell back to the shop panel, 2 when
    /// they created a recharge dialog. The close buttons read it to decide whether to clear
    /// _Main.isScrollHero.
    /// </summary>
    public int checkScrollHero;//1:Shop | 2:Hero

    //Buy Hero
    [Header("Recharge")]
    public GameObject dialogObjectTemp;
    /// <summary>
    /// Hero slot 1 to 4, meaning heroes 2 to 5. It picks the unlock routine, heroAsset[idRole - 1],
    /// and the SetUnlockHero and ResetExp index, so it must not change between a store purchase and
    /// its PaySuccessHero call.
    /// </summary>
    [HideInInspector]
    public int idRole = 1;
    public RectTransform parentTop;

    /// <summary>
    /// Resources paths for the recharge and buy-hero prefabs that are created at runtime.
    /// </summary>
    private string strGold = "Dialogs/PanelShopGold";
    private string strDiamond = "Dialogs/PanelShopDiamond";
    private string strBuyHero = "Dialogs/PaneBuyHero";

    [Header("Buy Hero")]
    public GameObject[] btnOpenPanelBuyHerObject;
    public SkeletonDataAsset[] heroAsset;

    //Hero, skill
    public Sprite[] skillSprite;

    //Panel dialog unlock hero
    public GameObject panelDialogUnlockHero;
    public SkeletonAnimation animDialogUnlockHero;
    public Text nameDialogUnlockHeroText;

    //FREE GOLD
    [Header("Time Shop")]
    public Text timeText;
    /// <summary>
    /// True while a free-gold wait is running, false once the gift can be claimed or the shop
    /// closes.
    /// </summary>
    public bool isCoolDown = false;

    public Button receiveFreeGoldButton;
    /// <summary>
    /// Wait for the current gift row, copied from timeData; CoolDownTimeShop counts down from these
    /// two values.
    /// </summary>
    private double mintunesFreeGold;
    private double secondFreeGold;

    /// <summary>
    /// One {min, max} gold row per free gift. Equal bounds give that exact amount; otherwise the
    /// int Random.Range excludes max, so {1000, 1500} gives 1000 to 1499.
    /// </summary>
    int[,] goldData = { { 1000, 1500 }, { 1000, 1500 }, { 1000, 1500 }, { 1000, 1500 }, { 1000, 1500 } };
    /// <summary>
    /// Rows of {minutes, seconds} to wait before each gift, indexed by freeData[1]. Five rows cover
    /// claim counts 0 to 4; at 5 the button is hidden.
    /// </summary>
    public int[,] timeData = { { 0, 0 }, { 7, 59 }, { 7, 59 }, { 9, 59 }, { 14, 59 } };

    #region START
    /// <summary>
    /// Marks hero index 0 with the same call the purchase paths use for heroes 1 to 4, before the
    /// buy buttons are shown from that data.
    /// </summary>
    void Start () {
        _Data.SetUnlockHero(0);

        ShowButtonBuyHeroInMain();
    }
    #endregion

    #region DIALOG

    /// <summary>
    /// Shows the reward popup. idItem is 1-based into itemSprites and also names the localization
    /// key; for example, 101 shows itemSprites[100] and "ItemInfo/item_name_101".
    /// </summary>
    private void OpenDialog(int idItem, int number)
    {
        dialogObject.SetActive(true);
        itemImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
        nameText.text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
        numberText.text = "x" + number;
        AudioManager.Instance.PlayAudioWow();
    }

    public void ButtonCloseDialog()
    {
        dialogObject.SetActive(false);
        // A value of 2 means OpenPanelDiamond or OpenPanelGold created a recharge dialog and set
        // isScrollHero, so scrolling is released here.
        if (checkScrollHero == 2)//hero
        {
            _Main.isScrollHero = false;
        }
        AudioManager.Instance.PlayAudioButton();
    }
    #endregion

    #region OPEN_CLOSE
    /// <summary>
    /// Disables the settings button while the panel is open and refreshes the free-gold state right
    /// away, so the timer and button are correct when the panel appears.
    /// </summary>
    public void ButtonOpenShop()
    {
        _Main.btnSetting.enabled = false;
        panelShop.SetActive(true);
        _Main.ShopEffect();

        ShowTimeShop();

        // At tutorial index 4 the shop buttons move the tutorial on to step 5.
        if (TutorialIndex.Instance.TutIndex == 4)
        {
            TutorialIndex.Instance.ShowTut5();
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Restores what ButtonOpenShop disabled and stops the cooldown. When the hero panel is open,
    /// scrolling is released and upgrade items refresh, since a purchase may have changed them.
    /// </summary>
    public void ButtonCloseShop()
    {
        _Main.btnSetting.enabled = true;
        panelShop.SetActive(false);
        isCoolDown = false;

        _Main.ShowRedPointRune();

        if (checkScrollHero == 1 && _Main.isInPanelHero)
        {
            _Main.isScrollHero = false;
        }
        if (_Main.isInPanelHero)
        {
            _Main.isScrollHero = false;
            _Main.ShowItemInUpgrade();
        }

        if (TutorialIndex.Instance.TutIndex == 4)
        {
            TutorialIndex.Instance.ShowTut5();
        }
        AudioManager.Instance.PlayAudioButton();
    }
    #endregion

    #region BUY
    #region BUY DIAMOND
    /// <summary>
    /// Only starts the store purchase; PaySuccess60Diamond credits the diamonds, so no balance
    /// changes here.
    /// </summary>
    public void ButtonBuy60Diamond()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.60diamond");
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Success handler for the 60-diamond product: credits the diamonds, updates _Main.diamondText
    /// and shows item 101.
    /// </summary>
    public void PaySuccess60Diamond()
    {
        int numDiamond = 60;
        _Data.AddDiamond(numDiamond, _Main.diamondText);
        OpenDialog(101, numDiamond);
    }

    public void ButtonBuy300Diamond()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.300diamond");
        AudioManager.Instance.PlayAudioButton();
    }
    public void PaySuccess300Diamond()
    {
        int numDiamond = 300;
        _Data.AddDiamond(numDiamond, _Main.diamondText);
        OpenDialog(102, numDiamond);
    }

    public void ButtonBuy800Diamond()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.800diamond");
        AudioManager.Instance.PlayAudioButton();
    }
    public void PaySuccess800Diamond()
    {
        int numDiamond = 800;
        _Data.AddDiamond(numDiamond, _Main.diamondText);
        OpenDialog(103, numDiamond);
    }
    #endregion

    #region BUY GOLD
    /// <summary>
    /// Store purchase; PaySuccess20000Coin does the crediting.
    /// </summary>
    public void ButtonBuy20000Gold()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.20000coin");
        AudioManager.Instance.PlayAudioButton();
    }
    public void PaySuccess20000Coin()
    {
        int numGold = 20000;
        _Data.AddGold(numGold, _Main.goldText);
        OpenDialog(98, numGold);
    }

    public void ButtonBuy66666Gold()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.66666coin");
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonRestore()
    {
        PayManager.RestorePurchases();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Credits 133333 gold and shows sprite 99; the product bought in ButtonBuy66666Gold has no
    /// other crediting path in this class.
    /// </summary>
    public void PaySuccess66666Coin()
    {
        int numGold = 133333;
        _Data.AddGold(numGold, _Main.goldText);
        OpenDialog(99, numGold);
    }

    public void ButtonBuy150000Gold()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.150000coin");
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Credits 300000 gold with sprite 100, the same amount and sprite as RechargeSuccessCoin.
    /// </summary>
    public void PaySuccess150000Coin()
    {
        int numGold = 300000;
        _Data.AddGold(numGold, _Main.goldText);
        OpenDialog(100, numGold);
    }
    #endregion
    #endregion

    #region ITEM IN SHOP
    /// <summary>
    /// Each item button passes only an item id, a count and a diamond price to SetItem; for
    /// example, 25 of item 109 for 90 diamonds.
    /// </summary>
    public void ButtonBuyFragmentLava()
    {
        int numberFragment = 25;
        int idFragment = 109;
        int priceFragment = 90;
        SetItem(idFragment, numberFragment, priceFragment);
    }
    public void ButtonBuyFragmentTsunami()
    {
        int numberFragment = 25;
        int idFragment = 110;
        int priceFragment = 90;
        SetItem(idFragment, numberFragment, priceFragment);
    }

    public void ButtonBuyFragmentTornado()
    {
        int numberFragment = 25;
        int idFragment = 111;
        int priceFragment = 90;
        SetItem(idFragment, numberFragment, priceFragment);
    }

    public void ButtonBuyFragmentCliff()
    {
        int numberFragment = 25;
        int idFragment = 112;
        int priceFragment = 90;
        SetItem(idFragment, numberFragment, priceFragment);
    }

    public void ButtonBuyFragmentAtlas()
    {
        int numberFragment = 25;
        int idFragment = 113;
        int priceFragment = 90;
        SetItem(idFragment, numberFragment, priceFragment);
    }

    public void ButtonBuyStone1()
    {
        int numberStone = 35;
        int idStone = 114;
        int priceStone = 90;
        SetItem(idStone, numberStone, priceStone);
    }

    public void ButtonBuyStone2()
    {
        int numberStone = 20;
        int idStone = 115;
        int priceStone = 90;
        SetItem(idStone, numberStone, priceStone);
    }

    public void ButtonBuyRuneLife()
    {
        int numberRune = 25;
        int idRune = 6;
        int priceRuneLife = 40;
        SetItem(idRune, numberRune, priceRuneLife);
    }

    public void ButtonBuyRuneDef()
    {
        int numberRune = 25;
        int idRune = 5;
        int priceRuneDef = 40;
        SetItem(idRune, numberRune, priceRuneDef);
    }

    public void ButtonBuyRuneAttack()
    {
        int numberRune = 25;
        int idRune = 4;
        int priceRuneAttack = 40;
        SetItem(idRune, numberRune, priceRuneAttack);
    }

    public void ButtonBuyRuneCrit()
    {
        int numberRune = 25;
        int idRune = 7;
        int priceRuneCrit = 40;
        SetItem(idRune, numberRune, priceRuneCrit);
    }

    public void ButtonBuyExp()
    {
        int numberExp = 5;
        int idExp = 3;
        int priceExp = 60;
        SetItem(idExp, numberExp, priceExp);
    }

    /// <summary>
    /// Charges diamonds for an item. The check uses &gt;=, so an exact balance can buy: with 90
    /// diamonds and price 90, the balance drops to 0 and the item is given. When short, nothing is
    /// charged and the diamond recharge path opens.
    /// </summary>
    private void SetItem(int id, int number, int priceDiamond)
    {
        if (_Data.GetDiamond() >= priceDiamond)
        {
            _Data.SubDiamond(priceDiamond, _Main.diamondText);
            _Data.SetItem(id, number, 0, 0);
            OpenDialog(id, number);
            AudioManager.Instance.PlayAudioButton();
        }
        else
        {
            // OpenPanelDiamond either opens the recharge dialog or reopens this shop, depending on
            // the package switch.
            OpenPanelDiamond();
            AudioManager.Instance.PlayAudioFail();
        }
    }

    #endregion
    #region FREE GOLD

    /// <summary>
    /// Works out whether the free gift can be claimed from the saved claim time and the current
    /// row's wait, then sets the button, red point and effect.
    /// </summary>
    private void ShowTimeShop()
    {
        if (ObscuredPrefs.GetString("TimeShop") == "")
        {
            // First run only: the time is seeded 59 minutes in the past, so the first gift (row
            // {0, 0}, ready after 1 minute) can be claimed at once. ToBinary keeps the DateTime as
            // a single Int64 string.
            ObscuredPrefs.SetString("TimeShop", DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }
        DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("TimeShop")));
        TimeSpan difference = DateTime.Now - oldDate;

        SaveFreeGift freeGift = _Data.GetFreeGift();
        // freeData[1] counts gifts already claimed and indexes the row of timeData; at 5 the day's
        // gifts are taken (ButtonReceiveGold hid the button) and there is no wait to show.
        if (freeGift.freeData[1] >= 5) return;
        mintunesFreeGold = timeData[freeGift.freeData[1], 0];
        secondFreeGold = timeData[freeGift.freeData[1], 1];

        // Ready needs whole minutes past the row's minutes. Row 1 {7, 59} becomes ready at 8
        // minutes, and row 0 {0, 0} at 1 minute.
        if (difference.TotalMinutes >= mintunesFreeGold + 1)
        {
            timeText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_receive");
            receiveFreeGoldButton.enabled = true;
            receiveFreeGoldButton.GetComponent<Image>().color = Color.white;
            isCoolDown = false;

            _Main.effectFree[4].SetActive(true);
            _Main.redPointMain[12].SetActive(true);
        }
        else
        {
            // The timeText countdown is left to CoolDownTimeShop while isCoolDown is true.
            receiveFreeGoldButton.enabled = false;
            isCoolDown = true;

            _Main.redPointMain[12].SetActive(false);
        }
    }

    /// <summary>
    /// Counts down the current wait. It needs "TimeShop" to hold a saved value, since
    /// Convert.ToInt64 fails on an empty string, and it reads the wait fields loaded by
    /// ShowTimeShop or ButtonReceiveGold.
    /// </summary>
    public void CoolDownTimeShop()
    {
        DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("TimeShop")));
        TimeSpan difference = DateTime.Now - oldDate;

        // Subtracts the whole minutes elapsed and the seconds part. Example: tier 1 (7, 59) after 3
        // min 20 s shows 4 : 39.
        double timeM = mintunesFreeGold - (int)difference.TotalMinutes;
        double timeS = secondFreeGold - difference.Seconds;
        // When minutes run out the wait is over and the seconds are cleared too; otherwise seconds
        // are clamped at zero.
        if (timeM < 0)
        {
            timeM = 0;
            timeS = 0;
        }
        else if (timeS < 0)
        {
            timeS = 0;
        }
        // Numbers are joined without padding, so 4 minutes 9 seconds reads "4 : 9".
        timeText.text = timeM + " : " + timeS;
        // Reaching 0 : 0 makes the gift claimable with the same effects as the ready branch of
        // ShowTimeShop. For row 1, at 7 min 59 s elapsed timeM is 0 and timeS is 0, so the button
        // enables here.
        if (timeM <= 0 && timeS <= 0)
        {
            receiveFreeGoldButton.enabled = true;
            receiveFreeGoldButton.GetComponent<Image>().color = Color.white;
            timeText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_receive");
            isCoolDown = false;


            _Main.effectFree[4].SetActive(true);
            _Main.redPointMain[12].SetActive(true);
        }
    }

    /// <summary>
    /// Claims the current gift. The claim time is saved first, so the next wait runs from now.
    /// </summary>
    public void ButtonReceiveGold()
    {
        isCoolDown = true;
        ObscuredPrefs.SetString("TimeShop", DateTime.Now.ToBinary().ToString());
        receiveFreeGoldButton.enabled = false;

        // The row is read before SetFreeGift(1), so the amount comes from the gift being claimed.
        int tier = _Data.GetFreeGift().freeData[1];
        int numberGold = 0;
        if (goldData[tier, 0] == goldData[tier, 1])
        {
            numberGold = goldData[tier, 0];
        }
        else
        {
            numberGold = UnityEngine.Random.Range(goldData[tier, 0], goldData[tier, 1]);
        }


        int[] number = { numberGold };
        int[] id = { 98 };
        // Gold id 98 is shown in the free-reward dialog, and the same amount is added to the
        // balance.
        _Main.OpenDialogFree(number, id);
        _Data.AddGold(numberGold, _Main.goldText);

        _Data.SetFreeGift(1);
        // The count is read again after SetFreeGift(1). At 5 or more the button is hidden for
        // good; otherwise the next row's wait is loaded for CoolDownTimeShop.
        SaveFreeGift freeGift = _Data.GetFreeGift();
        if (freeGift.freeData[1] >= 5)
        {
            receiveFreeGoldButton.gameObject.SetActive(false);
        }
        else
        {
            mintunesFreeGold = timeData[freeGift.freeData[1], 0];
            secondFreeGold = timeData[freeGift.freeData[1], 1];
        }

        _Main.redPointMain[6].SetActive(false);
        _Main.effectFree[4].SetActive(false);
        _Main.redPointMain[12].SetActive(false);
        AudioManager.Instance.PlayAudioButton();

        if (TutorialIndex.Instance.TutIndex == 4)
        {
            TutorialIndex.Instance.ShowTut5();
        }
    }
    #endregion

    #region RECHARGE
    /// <summary>
    /// Opens a way to get diamonds. When turnOff[5] is 0, it creates the recharge prefab under
    /// parentTop and lets its Dialogs component report to _Top with code 5. Otherwise it falls back
    /// to the full shop. Either way, isScrollHero is set first.
    /// </summary>
    public void OpenPanelDiamond()
    {
        _Main.isScrollHero = true;

        if (DataControl.Instance.GetTurnOffPackage().turnOff[5] == 0)
        {
            dialogObjectTemp = Instantiate(Resources.Load(strDiamond, typeof(GameObject))) as GameObject;
            dialogObjectTemp.transform.SetParent(parentTop);
            dialogObjectTemp.GetComponent<Dialogs>().GetObject(this._Top.gameObject, 5);
            // The scale is reset after reparenting, and zero offsets put the dialog's edges on its
            // anchors.
            dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);
            dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            checkScrollHero = 2;
        }
        else
        {
            ButtonOpenShop();
            checkScrollHero = 1;
        }
    }

    public void ButtonRechargeDiamond()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.rechargediamond");
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Recharge success credits 800 diamonds and destroys whatever dialogObjectTemp holds, which is
    /// the recharge dialog only if nothing else was created after it.
    /// </summary>
    public void RechargeSuccessDiamond()
    {
        int idDiamond = 103;
        int numberDiamond = 800;
        _Data.AddDiamond(numberDiamond, _Main.diamondText);

        Destroy(this.dialogObjectTemp);
        OpenDialog(idDiamond, numberDiamond);
    }

    /// <summary>
    /// Same as OpenPanelDiamond, for gold: it uses the switch at turnOff[4], the gold prefab and
    /// Dialogs code 6.
    /// </summary>
    public void OpenPanelGold()
    {
        _Main.isScrollHero = true;

        if (DataControl.Instance.GetTurnOffPackage().turnOff[4] == 0)
        {
            dialogObjectTemp = Instantiate(Resources.Load(strGold, typeof(GameObject))) as GameObject;
            dialogObjectTemp.transform.SetParent(parentTop);
            dialogObjectTemp.GetComponent<Dialogs>().GetObject(this._Top.gameObject, 6);
            dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);
            dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            checkScrollHero = 2;
        }
        else
        {
            ButtonOpenShop();
            checkScrollHero = 1;
        }
    }

    public void ButtonRechargeGold()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.rechargecoin");
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Credits 300000 gold, then closes the stored dialog before the reward popup.
    /// </summary>
    public void RechargeSuccessCoin()
    {
        int idGold = 100;
        int numberGold = 300000;
        _Data.AddGold(numberGold, _Main.goldText);

        Destroy(this.dialogObjectTemp);
        OpenDialog(idGold, numberGold);
    }
    #endregion

    #region BUY HERO
    /// <summary>
    /// Index 0 is skipped, so only heroes 1 and up have buy buttons. A locked hero (0) shows its
    /// button; for example, hero {1,0,1,0,0} shows buttons 0, 2 and 3.
    /// </summary>
    public void ShowButtonBuyHeroInMain()
    {
        UnlockHero unlockHero = _Data.GetUnlockHero();
        for (int i = 1; i < unlockHero.hero.Length; i++)
        {
            if (unlockHero.hero[i] == 0)
            {
                btnOpenPanelBuyHerObject[i - 1].SetActive(true);
            }
            else
            {
                btnOpenPanelBuyHerObject[i - 1].SetActive(false);
            }
        }
    }

    /// <summary>
    /// ButtonOpenPanelHeroN stores idRole = N - 1 before creating the panel, so a later
    /// parameterless ButtonBuyHero knows which hero to buy.
    /// </summary>
    public void ButtonOpenPanelHero2()
    {
        idRole = 1;
        ButtonOpenPanelBuyHero();
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonOpenPanelHero3()
    {
        idRole = 2;
        ButtonOpenPanelBuyHero();
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonOpenPanelHero4()
    {
        idRole = 3;
        ButtonOpenPanelBuyHero();
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonOpenPanelHero5()
    {
        idRole = 4;
        ButtonOpenPanelBuyHero();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Creates the buy-hero prefab and hands this ShopControl to its BuyHero component. Its
    /// transform is also registered as the highlight target for tutorial steps 5 and 8.
    /// </summary>
    private void ButtonOpenPanelBuyHero()
    {
        _Main.isScrollHero = true;
        dialogObjectTemp = Instantiate(Resources.Load(strBuyHero, typeof(GameObject))) as GameObject;
        dialogObjectTemp.transform.SetParent(parentTop);

        dialogObjectTemp.GetComponent<BuyHero>().GetObject(gameObject.GetComponent<ShopControl>());
        dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);

        TutorialIndex.Instance.showObjectTut5[0] = dialogObjectTemp.transform;
        TutorialIndex.Instance.showObjectTut8[0] = dialogObjectTemp.transform;

        dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Destroys the stored dialog, then refreshes the buy buttons from the unlock data, so any
    /// unlock must be saved before this runs.
    /// </summary>
    public void ButtonClosePanelBuyHero()
    {
        Destroy(this.dialogObjectTemp);
        ShowButtonBuyHeroInMain();

        if (_Main.isInPanelHero)
        {
            _Main.isScrollHero = false;
        }

        _Main.ShowUnlock();

        if (TutorialIndex.Instance.TutIndex == 4)
        {
            TutorialIndex.Instance.ShowTut5();
        }else if(TutorialIndex.Instance.TutIndex == 7)
        {
            TutorialIndex.Instance.ShowTut8();
        }
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Sets idRole from the caller, then runs that hero's unlock. For values other than 1 to 4,
    /// nothing is bought, but ChangeLockTop and the sound still run.
    /// </summary>
    public void ButtonBuyHero(int _idRole)
    {
        idRole = _idRole;
        switch (idRole)
        {
            case 1:
                UnlockHero2();
                break;
            case 2:
                UnlockHero3();
                break;
            case 3:
                UnlockHero4();
                break;
            case 4:
                UnlockHero5();
                break;
        }
        _Main.ChangeLockTop();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonBuyHero()
    {
        switch (idRole)
        {
            case 1:
                UnlockHero2();
                break;
            case 2:
                UnlockHero3();
                break;
            case 3:
                UnlockHero4();
                break;
            case 4:
                UnlockHero5();
                break;
        }
        _Main.ChangeLockTop();
        AudioManager.Instance.PlayAudioButton();
    }
    //buy hero by gold
    private void UnlockHero2()
    {
        int priceGold = 150000;
        if (_Data.GetGold() >= priceGold)
        {
            _Data.SubGold(priceGold, _Main.goldText);
            DataControl.Instance.SetUnlockHero(1);
            OpenPanelDialockUnlogHero();
            ButtonClosePanelBuyHero();
        }
        else
        {
            PayManager.Buy("com.starlight.superhero.fight.pay.hero2package");
        }
    }
    /// <summary>
    /// The store path unlocks without spending gold; the dialog content still comes from idRole.
    /// </summary>
    public void PaySuccessHero2()
    {
        DataControl.Instance.SetUnlockHero(1);
        OpenPanelDialockUnlogHero();
        ButtonClosePanelBuyHero();
    }

    /// <summary>
    /// Hero 3 costs 400 diamonds, with the store package as the fallback.
    /// </summary>
    private void UnlockHero3()
    {
        int priceDiamond = 400;
        if (_Data.GetDiamond() >= priceDiamond)
        {
            _Data.SubDiamond(priceDiamond, _Main.diamondText);
            DataControl.Instance.SetUnlockHero(2);
            OpenPanelDialockUnlogHero();
            ButtonClosePanelBuyHero();
        }
        else
        {
            PayManager.Buy("com.starlight.superhero.fight.pay.hero3package");
        }
    }
    public void PaySuccessHero3()
    {
        DataControl.Instance.SetUnlockHero(2);
        OpenPanelDialockUnlogHero();
        ButtonClosePanelBuyHero();
    }

    /// <summary>
    /// Hero 4 has no in-game price; it is unlocked only through PaySuccessHero4.
    /// </summary>
    private void UnlockHero4()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.hero4package");
    }
    public void PaySuccessHero4()
    {
        DataControl.Instance.SetUnlockHero(3);
        OpenPanelDialockUnlogHero();
        ButtonClosePanelBuyHero();
    }

    /// <summary>
    /// Hero 5 costs 1000 diamonds, with the store package as the fallback.
    /// </summary>
    private void UnlockHero5()
    {
        int priceDiamond = 1000;
        if (_Data.GetDiamond() >= priceDiamond)
        {
            _Data.SubDiamond(priceDiamond, _Main.diamondText);
            DataControl.Instance.SetUnlockHero(4);
            OpenPanelDialockUnlogHero();
            ButtonClosePanelBuyHero();
        }
        else
        {
            PayManager.Buy("com.starlight.superhero.fight.pay.hero5package");
        }
    }
    public void PaySuccessHero5()
    {
        DataControl.Instance.SetUnlockHero(4);
        OpenPanelDialockUnlogHero();
        ButtonClosePanelBuyHero();
    }

    /// <summary>
    /// Shows the unlock celebration for idRole. Setting skeletonDataAsset and then Initialize(true)
    /// rebuilds the skeleton before a looping animation is set on track 0, so each animation name
    /// must exist in that asset. ResetExp uses the same index as SetUnlockHero.
    /// </summary>
    public void OpenPanelDialockUnlogHero()
    {
        panelDialogUnlockHero.SetActive(true);
        switch (idRole)
        {
            case 1://hero2                
                animDialogUnlockHero.skeletonDataAsset = heroAsset[0];
                animDialogUnlockHero.Initialize(true);
                animDialogUnlockHero.state.SetAnimation(0, "xuanrendaiji", true);
                nameDialogUnlockHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTsunami");
                _Data.ResetExp(1);
                break;
            case 2://hero3
                animDialogUnlockHero.skeletonDataAsset = heroAsset[1];
                animDialogUnlockHero.Initialize(true);
                animDialogUnlockHero.state.SetAnimation(0, "xuanrendonghua", true);
                nameDialogUnlockHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameTornado");
                _Data.ResetExp(2);
                break;
            case 3://hero4
                animDialogUnlockHero.skeletonDataAsset = heroAsset[2];
                animDialogUnlockHero.Initialize(true);
                animDialogUnlockHero.state.SetAnimation(0, "xuanrendonghua", true);
                nameDialogUnlockHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameCliff");
                _Data.ResetExp(3);
                break;
            case 4://hero5
                animDialogUnlockHero.skeletonDataAsset = heroAsset[3];
                animDialogUnlockHero.Initialize(true);
                animDialogUnlockHero.state.SetAnimation(0, "xuanrendonghua", true);
                nameDialogUnlockHeroText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_nameAtlas");
                _Data.ResetExp(4);
                break;
        }
        _Main.ShowTurnOffBuyAllHero();
        AudioManager.Instance.PlayAudioWow();
    }
    /// <summary>
    /// Check Unlock Hero. Show hero can level up
    /// </summary>
    public void ButtonClosePanelDialogUnlockHero()
    {
        if (_Main.isInPanelHero)
        {
            _Main.isScrollHero = false;
        }
        panelDialogUnlockHero.SetActive(false);
        _Main.CheckUnlockHeroBag();
        _Main.CheckUnlockHeroInfoSkill();

        // Heroes waiting in _Top.countHeroNotUnlock are shown one per close. For example, {3, 4}
        // shows hero 4 now and leaves {4}; the next close shows hero 5, and the close after that
        // ends the chain.
        if (_Top.countHeroNotUnlock.Count > 0)
        {
            idRole = _Top.countHeroNotUnlock[0];

            OpenPanelDialockUnlogHero();
            _Top.countHeroNotUnlock.RemoveAt(0);
            ShowButtonBuyHeroInMain();
        }
        AudioManager.Instance.PlayAudioButton();
    }
    #endregion
}
