/*
 * Handles settings, promotional packages, the buy-all-hero flow, the contest panel and PvP entry.
 * Each package follows one order: an open method loads a dialog prefab from Resources under
 * parentTop into dialogObjectTemp, a buy method starts a PayManager purchase, and a BuySuccess
 * method grants rewards and calls OpenPanelBuyed. OpenPanelBuyed destroys that dialog and lists
 * the rewards. Buying all heroes either unlocks every hero at once or first grants items for
 * heroes already owned, then unlocks the rest when that dialog closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class TopControl : MonoBehaviour
{
    /// <summary>
    /// Passed to PvPManager together with _Shop, _Main and parentTop when the PvP panel opens.
    /// </summary>
    public TopControl _Top;
    public MainControl _Main;
    public ShopControl _Shop;
    public LeftFrameControl _Left;

    public RectTransform parentTop;
    /// <summary>
    /// Holds the most recently opened package dialog; every BuySuccess method destroys whatever
    /// this holds through OpenPanelBuyed.
    /// </summary>
    public GameObject dialogObjectTemp;

    public GameObject panelBuyed;
    public GameObject[] itemBuyedObject;
    public Image[] itemImageBuyed;
    public Text[] itemNumberText;

    [Header("Setting")]
    public GameObject panelSetting;
    public Sprite[] musicSprite, audioSprite;
    public Image btnMusicImage, btnAudioImage;

    [Header("Buy All Hero")]
    public GameObject buttonBuyAllHeroObject;
    /// <summary>
    /// Indices of heroes that were locked when the all-hero unlock ran; the first one is shown and
    /// then removed.
    /// </summary>
    public List<int> countHeroNotUnlock;
    public GameObject panelBuyAllHero;
    public GameObject panelDialogAllHero;
    public Image[] itemUnlockAllHero;
    public Text[] nameUnlockAllHeroText;
    public Text[] numberUnlockAllHeroText;

    [Header("Contest")]
    public Transform parentContest;
    public GameObject contestTemp;

    [Header("PvP")]
    public GameObject pvpSelect;

    /// <summary>
    /// Resources paths of the dialog prefabs instantiated by the open methods below.
    /// </summary>
    string strRune = "Dialogs/PanelPromotionalRune";
    string strStarter = "Dialogs/PanelPromotionalItem";
    string strGoldDiamond = "Dialogs/PanelPromotionalGoldDiamond";
    string strBuyAllHero = "Dialogs/PanelBuyAllHero";
    string strContest = "Dialogs/PanelContest";
    string strSelectPvP = "Dialogs/PvP/PanelSelectPvP";

    public void ButtonBuy(int id)
    {
        // Ids 1 to 4 start the four package purchases, 5 and 6 open the shop's diamond and gold
        // recharge, and 7 buys VIP; any other id does nothing.
        switch (id)
        {
            // Rune
            case 1: ButtonBuyPromotionalRune(); break;
            // Starter
            case 2: ButtonBuyPromotionItem(); break;
            // Value
            case 3: ButtonBuyPromotionalGoldDiamond(); break;
            // Epic
            case 4: ButtonBuyAllHero(); break;
            // diamond
            case 5: _Shop.ButtonRechargeDiamond(); break;
            // gold
            case 6: _Shop.ButtonRechargeGold(); break;
            // vip
            case 7: _Left.ButtonBuyVip(); break;
            default: break;
        }
    }

    public void ButtonOpenPanelSetting()
    {
        panelSetting.SetActive(true);
        SetSpriteSound();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClosePanelSetting()
    {
        panelSetting.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Sprite index 0 marks the setting as on and index 1 as off, for both audio and music.
    /// </summary>
    void SetSpriteSound()
    {
        if (AudioManager.Instance.isAudio)
        {
            btnAudioImage.sprite = audioSprite[0];
        }
        else
        {
            btnAudioImage.sprite = audioSprite[1];
        }

        if (AudioManager.Instance.isMusic)
        {
            btnMusicImage.sprite = musicSprite[0];
        }
        else
        {
            btnMusicImage.sprite = musicSprite[1];
        }
    }

    public void ButtonAudio()
    {
        AudioManager.Instance.SetAudio();
        // The flag is read after SetAudio so the icon shows the toggled state, not the old one.
        if (AudioManager.Instance.isAudio)
        {
            btnAudioImage.sprite = audioSprite[0];
        }
        else
        {
            btnAudioImage.sprite = audioSprite[1];
        }

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonMusic()
    {
        AudioManager.Instance.SetMusic(1);
        if (AudioManager.Instance.isMusic)
        {
            btnMusicImage.sprite = musicSprite[0];
        }
        else
        {
            btnMusicImage.sprite = musicSprite[1];
        }
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonBackToMenu()
    {
        SceneManager.LoadScene("LoadingFirst");
    }

    public void ButtonOpenPanelPromotionalRune()
    {
        // A zero in turnOff[0] means the rune dialog is shown; otherwise the shop opens.
        if(DataControl.Instance.GetTurnOffPackage().turnOff[0] == 0)
        {
            dialogObjectTemp = Instantiate(Resources.Load(strRune, typeof(GameObject))) as GameObject;
            // SetParent keeps world position by default, so the scale and offsets below are reset
            // to fit the dialog to parentTop's rect.
            dialogObjectTemp.transform.SetParent(parentTop);

            // The number passed matches this package's case in ButtonBuy.
            dialogObjectTemp.GetComponent<Dialogs>().GetObject(gameObject, 1);

            dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);
            dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

            AudioManager.Instance.PlayAudioButton();
        }
        else
        {
            _Shop.ButtonOpenShop();
        }
    }

    public void ButtonBuyPromotionalRune()
    {
        // Only starts the purchase; rewards are granted in BuySuccessRune.
        PayManager.Buy("com.starlight.superhero.fight.pay.runepackage");
        AudioManager.Instance.PlayAudioButton();
    }

    public void BuySuccessRune()
    {
        DataControl.Instance.SetItem(4, 30, 0, 0);
        DataControl.Instance.SetItem(5, 30, 0, 0);
        DataControl.Instance.SetItem(6, 30, 0, 0);
        DataControl.Instance.SetItem(7, 30, 0, 0);

        // These arrays only feed the reward panel and must list the same ids and amounts as the
        // SetItem calls above.
        int[] idItem = new int[] { 4, 5, 6, 7 };
        int[] numberItem = new int[] { 30, 30, 30, 30 };

        OpenPanelBuyed(idItem, numberItem, dialogObjectTemp);

        // Refreshes the rune display in MainControl after the rune counts change.
        _Main.ShowIndexRune();
    }

    public void ButtonOpenPanelPromotionalItem()
    {
        dialogObjectTemp = Instantiate(Resources.Load(strStarter, typeof(GameObject))) as GameObject;
        dialogObjectTemp.transform.SetParent(parentTop);

        dialogObjectTemp.GetComponent<Dialogs>().GetObject(gameObject, 2);

        dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonBuyPromotionItem()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.starterpackage");
        AudioManager.Instance.PlayAudioButton();
    }

    public void BuySuccessStarter()
    {
        // Ids 100 and 103 are only shown in the panel, with the same amounts passed to AddGold and
        // AddDiamond; only 56 to 59 go through SetItem.
        int[] idItem = new int[] { 100, 103, 56, 57, 58, 59 };
        int[] numberItem = new int[] { 15000, 120, 1, 1, 1, 1 };

        DataControl.Instance.AddGold(15000, _Main.goldText);
        DataControl.Instance.AddDiamond(120, _Main.diamondText);
        DataControl.Instance.SetItem(56, 1, 0, 0);
        DataControl.Instance.SetItem(57, 1, 0, 0);
        DataControl.Instance.SetItem(58, 1, 0, 0);
        DataControl.Instance.SetItem(59, 1, 0, 0);

        OpenPanelBuyed(idItem, numberItem, dialogObjectTemp);
    }

    public void ButtonOpenPanelPromotionalGoldDiamond()
    {
        dialogObjectTemp = Instantiate(Resources.Load(strGoldDiamond, typeof(GameObject))) as GameObject;
        dialogObjectTemp.transform.SetParent(parentTop);

        dialogObjectTemp.GetComponent<Dialogs>().GetObject(gameObject, 3);

        dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonBuyPromotionalGoldDiamond()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.valuepackage");
        AudioManager.Instance.PlayAudioButton();
    }

    public void BuySuccessValue()
    {
        int[] idItem = new int[] { 100, 103 };
        int[] numberItem = new int[] { 150000, 1200 };

        DataControl.Instance.AddGold(150000, _Main.goldText);
        DataControl.Instance.AddDiamond(1200, _Main.diamondText);

        OpenPanelBuyed(idItem, numberItem, dialogObjectTemp);
    }

    /// <summary>
    /// Destroys the package dialog, hides every reward slot, then fills the first idItem.Length
    /// slots. idItem and numberItem must have the same length, no greater than the slot arrays. Ids
    /// are 1-based, so id 4 uses itemSprites[3].
    /// </summary>
    void OpenPanelBuyed(int[] idItem, int[] numberItem, GameObject panel)
    {
        Destroy(panel);

        panelBuyed.SetActive(true);
        
        for(int i = 0; i < itemBuyedObject.Length; i++)
        {
            itemBuyedObject[i].SetActive(false);
        }

        for(int i = 0; i < idItem.Length; i++)
        {
            itemBuyedObject[i].SetActive(true);
            itemImageBuyed[i].sprite = SpriteControl.Instance.itemSprites[idItem[i] - 1];
            itemNumberText[i].text = "x" + numberItem[i];
        }

        // Lets MainControl update the package buttons after a purchase.
        _Main.ShowTurnOffPackage();

        AudioManager.Instance.PlayAudioWow();
    }

    public void ButtonClosePanelBuyed()
    {
        panelBuyed.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonOpenPanelBuyAllHero()
    {
        dialogObjectTemp = Instantiate(Resources.Load(strBuyAllHero, typeof(GameObject))) as GameObject;
        dialogObjectTemp.transform.SetParent(parentTop);

        dialogObjectTemp.GetComponent<Dialogs>().GetObject(gameObject, 4);

        dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);
        // Kept so the buy-all-hero flow can hide this dialog later, even after dialogObjectTemp is
        // replaced.
        panelBuyAllHero = dialogObjectTemp;
        
        dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonBuyAllHero()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.epicpackage");
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// The buy button is hidden after success, so the package cannot be bought again from here.
    /// </summary>
    public void BuyAllHeroSuccess()
    {
        CheckUnlockAllHero();
        buttonBuyAllHeroObject.SetActive(false);
    }

    void CheckUnlockAllHero()
    {
        UnlockHero _unlockHero = DataControl.Instance.GetUnlockHero();

        // Only heroes 1 to 4 are checked; index 0 is ignored. If none of them is unlocked, all
        // heroes are unlocked directly. Otherwise the owned heroes are first paid out in items.
        if(_unlockHero.hero[1] == 0 && _unlockHero.hero[2] == 0 && _unlockHero.hero[3] == 0 && _unlockHero.hero[4] == 0)
        {
            ShowDialogUnlockHero();
        }
        else
        {
            ShowDialogItem(_unlockHero);
        }
    }

    /// <summary>
    /// For each already unlocked hero at index i from 1 up, this grants 30 of item Constants.STAR +
    /// i and shows it in slot i - 1. indexItem rises on every pass, so hero 2 always maps to STAR +
    /// 2 whether or not hero 1 is owned. The slot arrays need at least hero.Length - 1 entries.
    /// </summary>
    void ShowDialogItem(UnlockHero _unlockHero)
    {
        panelDialogAllHero.SetActive(true);
        panelBuyAllHero.SetActive(false);

        int indexItem = Constants.STAR;
        int numberItem = 30;

        for(int i = 0; i < itemUnlockAllHero.Length; i++)
        {
            itemUnlockAllHero[i].gameObject.SetActive(false);
        }

        for (int i = 1; i < _unlockHero.hero.Length; i++)
        {
            indexItem++;

            if (_unlockHero.hero[i] == 1)
            {
                itemUnlockAllHero[i - 1].gameObject.SetActive(true);
                itemUnlockAllHero[i - 1].sprite = SpriteControl.Instance.itemSprites[indexItem - 1];
                nameUnlockAllHeroText[i - 1].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + indexItem);
                numberUnlockAllHeroText[i - 1].text = "x" + numberItem;

                // Items are granted as they are displayed, so the grant does not wait for the
                // dialog to close.
                DataControl.Instance.SetItem(indexItem, numberItem, 0, 0);
            }
        }

        AudioManager.Instance.PlayAudioWow();
    }

    /// <summary>
    /// Locked indices are collected before unlocking, because afterwards every entry would read as
    /// unlocked. Every hero from index 0 to HERO_NUMBER - 1 is then unlocked, and the shop's unlock
    /// dialog opens for the first collected hero.
    /// </summary>
    void ShowDialogUnlockHero()
    {
        panelBuyAllHero.SetActive(false);
        
        UnlockHero _unlockHero = DataControl.Instance.GetUnlockHero();

        for (int i = 1; i < _unlockHero.hero.Length; i++)
        {
            if (_unlockHero.hero[i] == 0)
            {
                countHeroNotUnlock.Add(i);
            }
        }

        for (int i = 0; i < Constants.HERO_NUMBER; i++)
        {
            DataControl.Instance.SetUnlockHero(i);
        }

        if (countHeroNotUnlock.Count > 0)
        {
            // idRole must be set before the shop dialog opens, since it names the hero to show.
            _Shop.idRole = countHeroNotUnlock[0];
            _Shop.OpenPanelDialockUnlogHero();
            countHeroNotUnlock.RemoveAt(0);
            _Shop.ShowButtonBuyHeroInMain();
        }
    }

    public void ButtonClosePanelDialogAllHero()
    {
        panelDialogAllHero.SetActive(false);
        // Closing the item dialog continues the flow by unlocking the remaining heroes.
        ShowDialogUnlockHero();

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonOpenPanelContest()
    {
        // The contest panel goes under parentContest, not parentTop, and is kept separately in
        // contestTemp.
        contestTemp = Instantiate(Resources.Load(strContest, typeof(GameObject))) as GameObject;
        contestTemp.transform.SetParent(parentContest);

        contestTemp.transform.localScale = new Vector3(1, 1, 1);
        contestTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        contestTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        contestTemp.GetComponent<ContestControl>().GetObject(_Main);

        AudioManager.Instance.PlayAudioButton();
    }

    // ---------- Start pvp ----------------
    public void ButtonOpenPanelSelectPvP()
    {
        // PvP opens only once the saved level progress is at least 16; below that, a localized
        // notice is shown.
        if(ObscuredPrefs.GetInt("LevelGamePlay") >= 16)
        {
            pvpSelect = Instantiate(Resources.Load(strSelectPvP, typeof(GameObject))) as GameObject;
            pvpSelect.transform.SetParent(parentTop);

            pvpSelect.transform.localScale = new Vector3(1, 1, 1);
            // localPosition is zeroed as well as the offsets so the panel sits centred inside
            // parentTop.
            pvpSelect.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

            pvpSelect.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            pvpSelect.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

            pvpSelect.GetComponent<PvPManager>().GetObject(_Top, _Shop, _Main, parentTop);

            AudioManager.Instance.PlayAudioButton();
        }
        else
        {
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_condition_join"));
        }
    }
    // ---------- End pvp ----------------
}
