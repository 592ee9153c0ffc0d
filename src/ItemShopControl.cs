/*
 * Drives a shop panel with a three-card carousel of item packs, a buy button, a purchase-success
 * popup and a timed free-fragment reward. Swipes or arrow buttons rotate the card array and step
 * countItem through 0..2. ShowInfoItem then fills names, stats and sprites for the four items of
 * the group that index picks, and ButtonBuyItem and OpenPanelSuccess use the same index. The
 * free-fragment button is timed from a DateTime saved in ObscuredPrefs under "FreeFragment" plus a
 * per-tier wait from timeFragment, picked by the claim count in slot 3 of the free-gift record.
 * ShowTimeFreeFragment runs on opening and decides whether to start the countdown that Update
 * drives through isCoolDown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemShopControl : MonoBehaviour
{
    public MainControl _Main;
    public GameObject panelItemShop;
    public GameObject[] lstImage;
    /// <summary>
    /// Start assigns it the same array object as lstImage, so rotating it also reorders lstImage.
    /// Slot 0 holds the centred card at x -220, slot 1 the card at -450 and slot 2 the card at 10,
    /// provided the Inspector order starts that way.
    /// </summary>
    private GameObject[] lst;
    /// <summary>
    /// World-space pointer positions at press and release, compared in Update to detect a
    /// horizontal swipe.
    /// </summary>
    private Vector2 prePos;
    private Vector2 curPos;

    /// <summary>
    /// Carousel index 0..2 that selects groupItem1..3; it starts at 0 and wraps in Left and Right.
    /// </summary>
    private int countItem;
    public Image itemImage1;
    public Image itemImage2;
    public Image itemImage3;
    public Image itemImage4;
    /// <summary>
    /// Each array holds the name, first-stat and second-stat labels at indexes 0, 1 and 2 for one
    /// of the four item rows.
    /// </summary>
    public Text[] itemIdexText1;
    public Text[] itemIdexText2;
    public Text[] itemIdexText3;
    public Text[] itemIdexText4;
    public Text nameRightFrameText;
    public Text txtDes;
    public Text botDesText;

    [Header("PanelSuccess")]
    public GameObject panelSuccess;
    public Image[] successItemImage;
    public Text[] successItemNameText;
    public Image starImage;
    public Sprite[] starSprite;

    [Header("Free Fragment")]
    public Button btnFreeFragment;
    /// <summary>
    /// Rows are indexed by the free-fragment claim count 0..4. Column 0 is the wait in minutes and
    /// column 1 the seconds figure used by the countdown display; for example, row 1 gives 14 and
    /// 59.
    /// </summary>
    public int[,] timeFragment = { { 0, 0 }, { 14, 59 }, { 17, 59 }, { 21, 59 }, { 24, 59 } };
    /// <summary>
    /// Current tier's wait, copied from timeFragment before isCoolDown can be true, so these
    /// defaults are replaced before any countdown frame.
    /// </summary>
    private double minutesFreeFragment = 0;
    private double secondsFreeFragment = 10;
    public Text timeText;
    /// <summary>
    /// While true, Update refreshes the countdown text every frame.
    /// </summary>
    private bool isCoolDown = false;
    /// <summary>
    /// Pool of item ids that a free claim picks from uniformly.
    /// </summary>
    private int[] idFragment = { 9, 10, 11, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31 };

    void Start()
    {
        lst = lstImage;
    }

    void Update()
    {
        // The press position is recorded even while the shop is hidden, but only a release with
        // the panel active is judged.
        if (Input.GetMouseButtonDown(0))
        {
            prePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.GetMouseButtonUp(0) && panelItemShop.activeSelf)
        {
            curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // A drag of at least 1.5 world units decides the direction: dragging right runs
            // ButtonLeft, dragging left runs ButtonRight, and shorter drags do nothing.
            if (curPos.x - prePos.x >= 1.5f)
            {
                ButtonLeft();
            }
            else if (curPos.x - prePos.x <= -1.5f)
            {
                ButtonRight();
            }
        }

        if (isCoolDown)
        {
            CoolDownTimeFreeFragment();
        }
    }

    public void ButtonOpenPanelItemShop()
    {
        // The settings button stays disabled while the shop is open, and ButtonClosePanelItemShop
        // re-enables it.
        _Main.btnSetting.enabled = false;
        panelItemShop.SetActive(true);
        // countItem keeps its value between openings, so the shop reopens on the last group shown.
        ShowInfoItem();
        _Main.ItemShopEffect();
        // Re-checks the free-fragment timer on every opening, which is what first starts the
        // countdown.
        ShowTimeFreeFragment();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClosePanelItemShop()
    {
        _Main.btnSetting.enabled = true;
        panelItemShop.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// The left control runs Right, which increments countItem; ButtonRight likewise runs Left.
    /// </summary>
    public void ButtonLeft()
    {
        AudioManager.Instance.PlayAudioButton();
        Right();
    }

    public void ButtonRight()
    {
        AudioManager.Instance.PlayAudioButton();
        Left();
    }

    /// <summary>
    /// Rotates the carousel one step. The centred card slides to -450 and shrinks, the card at -450
    /// moves to 10, and the card at 10 becomes the centred one at full scale with the top sorting
    /// order 23. The array is then reordered so slot 0 again names the centred card, countItem
    /// steps back with wrap (0 becomes 2), and the info is refreshed.
    /// </summary>
    void Left()
    {
        lst[0].transform.DOLocalMoveX(-450, 0.5f);
        lst[0].transform.DOScale(0.8f, 0.5f);
        lst[0].GetComponent<Canvas>().sortingOrder = 22;
        lst[1].transform.DOLocalMoveX(10, 0.5f);
        lst[1].transform.DOScale(0.8f, 0.5f);
        lst[1].GetComponent<Canvas>().sortingOrder = 21;
        lst[2].transform.DOLocalMoveX(-220, 0.5f);
        lst[2].transform.DOScale(1f, 0.5f);
        lst[2].GetComponent<Canvas>().sortingOrder = 23;
        // Copying into a temp array first stops the rotation from reading a slot it has already
        // overwritten.
        GameObject[] items = new GameObject[3];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = lst[i];
        }
        lst[0] = items[2];
        lst[1] = items[0];
        lst[2] = items[1];

        countItem--;
        if(countItem < 0)
        {
            countItem = 2;
        }
        ShowInfoItem();
    }

    /// <summary>
    /// Mirror of Left. The centred card goes to 10, the card at -450 becomes centred, and the card
    /// at 10 goes to -450. Slots then rotate so slot 0 is the new centre, and countItem advances
    /// with wrap (2 becomes 0).
    /// </summary>
    void Right()
    {
        lst[0].transform.DOLocalMoveX(10, 0.5f);
        lst[0].transform.DOScale(0.8f, 0.5f);
        lst[0].GetComponent<Canvas>().sortingOrder = 22;
        lst[1].transform.DOLocalMoveX(-220, 0.5f);
        lst[1].transform.DOScale(1f, 0.5f);
        lst[1].GetComponent<Canvas>().sortingOrder = 23;
        lst[2].transform.DOLocalMoveX(-450, 0.5f);
        lst[2].transform.DOScale(0.8f, 0.5f);
        lst[2].GetComponent<Canvas>().sortingOrder = 21;

        GameObject[] items = new GameObject[3];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = lst[i];
        }
        lst[0] = items[1];
        lst[1] = items[2];
        lst[2] = items[0];

        countItem++;
        if (countItem > 2)
        {
            countItem = 0;
        }
        ShowInfoItem();
    }
    /// <summary>
    /// Item ids for each carousel index. The ids are 1-based, so id 32 reads Res[31] and
    /// itemSprites[31].
    /// </summary>
    int[] groupItem1 = { 32, 33, 34, 35 };
    int[] groupItem2 = { 44, 45, 46, 47 };
    int[] groupItem3 = { 52, 53, 54, 55 };
    /// <summary>
    /// Fills the four item rows for the group chosen by countItem: a localised name looked up by
    /// id, then both stat types with their values. It then sets the star sprite, item icons,
    /// right-frame title and bottom description for that group.
    /// </summary>
    void ShowInfoItem()
    {
        // Replaced by one of the three groups in the switch; Left and Right keep countItem within
        // 0..2.
        int[] currentArr = new int[4];
        switch (countItem)
        {
            case 0:
                currentArr = groupItem1;
                break;
            case 1:
                currentArr = groupItem2;
                break;
            case 2:
                currentArr = groupItem3;
                break;
        }

       
        string type1Item1 = DataControl.Instance._dataResource.Res[currentArr[0]-1].PropertyType1;
        // The data's "Life" type is shown as "Health"; every other type string is displayed as
        // stored.
        if(type1Item1 == "Life")
        {
            type1Item1 = "Health";
        }
        string type2Item1 = DataControl.Instance._dataResource.Res[currentArr[0]-1].PropertyType2;
        if (type2Item1 == "Life")
        {
            type2Item1 = "Health";
        }
        string type1Item2 = DataControl.Instance._dataResource.Res[currentArr[1]-1].PropertyType1;
        if (type1Item2 == "Life")
        {
            type1Item2 = "Health";
        }
        string type2Item2 = DataControl.Instance._dataResource.Res[currentArr[1]-1].PropertyType2;
        if (type2Item2 == "Life")
        {
            type2Item2 = "Health";
        }
        string type1Item3 = DataControl.Instance._dataResource.Res[currentArr[2]-1].PropertyType1;
        if (type1Item3 == "Life")
        {
            type1Item3 = "Health";
        }
        string type2Item3 = DataControl.Instance._dataResource.Res[currentArr[2]-1].PropertyType2;
        if (type2Item3 == "Life")
        {
            type2Item3 = "Health";
        }
        string type1Item4 = DataControl.Instance._dataResource.Res[currentArr[3]-1].PropertyType1;
        if (type1Item4 == "Life")
        {
            type1Item4 = "Health";
        }
        string type2Item4 = DataControl.Instance._dataResource.Res[currentArr[3]-1].PropertyType2;
        if (type2Item4 == "Life")
        {
            type2Item4 = "Health";
        }

        


        int property1, property2;

        itemIdexText1[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + currentArr[0]);
        property1 = DataControl.Instance._dataResource.Res[currentArr[0]-1].Property1;
        property2 = DataControl.Instance._dataResource.Res[currentArr[0]-1].Property2;
        itemIdexText1[1].text = type1Item1+ ": " + property1.ToString();
        itemIdexText1[2].text = type2Item1 + ": " + property2.ToString();
        // A second stat of zero or less hides its line, so an item whose Property2 is 0 shows only
        // its first stat.
        if(property2 > 0)
        {
            itemIdexText1[2].gameObject.SetActive(true);
        }
        else
        {
            itemIdexText1[2].gameObject.SetActive(false);
        }
        itemIdexText2[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + currentArr[1]);
        property1 = DataControl.Instance._dataResource.Res[currentArr[1]-1].Property1;
        property2 = DataControl.Instance._dataResource.Res[currentArr[1]-1].Property2;
        itemIdexText2[1].text = type1Item2 + ": " + property1.ToString();
        itemIdexText2[2].text = type2Item2 + ": " + property2.ToString();
        if (property2 > 0)
        {
            itemIdexText2[2].gameObject.SetActive(true);
        }
        else
        {
            itemIdexText2[2].gameObject.SetActive(false);
        }
        itemIdexText3[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + currentArr[2]);
        property1 = DataControl.Instance._dataResource.Res[currentArr[2]-1].Property1;
        property2 = DataControl.Instance._dataResource.Res[currentArr[2]-1].Property2;
        itemIdexText3[1].text = type1Item3 + ": " + property1.ToString();
        itemIdexText3[2].text = type2Item3 + ": " + property2.ToString();
        if (property2 > 0)
        {
            itemIdexText3[2].gameObject.SetActive(true);
        }
        else
        {
            itemIdexText3[2].gameObject.SetActive(false);
        }
        itemIdexText4[0].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + currentArr[3]);
        property1 = DataControl.Instance._dataResource.Res[currentArr[3]-1].Property1;
        property2 = DataControl.Instance._dataResource.Res[currentArr[3]-1].Property2;
        itemIdexText4[1].text = type1Item4 + ": " + property1.ToString();
        itemIdexText4[2].text = type2Item4 + ": " + property2.ToString();
        if (property2 > 0)
        {
            itemIdexText4[2].gameObject.SetActive(true);
        }
        else
        {
            itemIdexText4[2].gameObject.SetActive(false);
        }

        switch (countItem)
        {
            case 0:
                starImage.sprite = starSprite[0];
                starImage.SetNativeSize();
                // Case 0 reads sprites through currentArr, while cases 1 and 2 index their groups
                // directly; both give the same ids because currentArr is that group.
                itemImage1.sprite = SpriteControl.Instance.itemSprites[currentArr[0]-1];
                itemImage2.sprite = SpriteControl.Instance.itemSprites[currentArr[1]-1];
                itemImage3.sprite = SpriteControl.Instance.itemSprites[currentArr[2]-1];
                itemImage4.sprite = SpriteControl.Instance.itemSprites[currentArr[3]-1];
                nameRightFrameText.text = I2.Loc.LocalizationManager.GetTranslation("armor_Tornado_name");
                botDesText.text = I2.Loc.LocalizationManager.GetTranslation("armor_Tornado_des");
                break;
            case 1:
                starImage.sprite = starSprite[1];
                starImage.SetNativeSize();
                itemImage1.sprite = SpriteControl.Instance.itemSprites[groupItem2[0] - 1];
                itemImage2.sprite = SpriteControl.Instance.itemSprites[groupItem2[1] - 1];
                itemImage3.sprite = SpriteControl.Instance.itemSprites[groupItem2[2] - 1];
                itemImage4.sprite = SpriteControl.Instance.itemSprites[groupItem2[3] - 1];
                nameRightFrameText.text = I2.Loc.LocalizationManager.GetTranslation("armor_Tsunami_name");
                botDesText.text = I2.Loc.LocalizationManager.GetTranslation("armor_upgrade_des");
                break;
            case 2:
                starImage.sprite = starSprite[2];
                starImage.SetNativeSize();
                itemImage1.sprite = SpriteControl.Instance.itemSprites[groupItem3[0] - 1];
                itemImage2.sprite = SpriteControl.Instance.itemSprites[groupItem3[1] - 1];
                itemImage3.sprite = SpriteControl.Instance.itemSprites[groupItem3[2] - 1];
                itemImage4.sprite = SpriteControl.Instance.itemSprites[groupItem3[3] - 1];
                nameRightFrameText.text = I2.Loc.LocalizationManager.GetTranslation("armor_Lava_name");
                botDesText.text = I2.Loc.LocalizationManager.GetTranslation("armor_shop_des");
                break;
        }
    }

    /// <summary>
    /// Starts a purchase for the pack on the centred card, with one product id per index. Nothing
    /// is granted here; the grant comes through BuySuccessItem.
    /// </summary>
    public void ButtonBuyItem()
    {
        switch (countItem) {
            case 0:
                PayManager.Buy("com.starlight.superhero.fight.pay.item3package");
                break;
            case 1:
                PayManager.Buy("com.starlight.superhero.fight.pay.item2package");
                break;
            case 2:
                PayManager.Buy("com.starlight.superhero.fight.pay.item1package");
                break;
        }
    }

    /// <summary>
    /// Completion entry point. count is treated as a carousel index 0..2 naming the bought group,
    /// and it also moves countItem so the shop shows that group.
    /// </summary>
    public void BuySuccessItem(int count)
    {
        countItem = count;
        OpenPanelSuccess();
        _Main.ShowRedPointBag();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Grants one of each of the group's four items through SetItem and fills the four success
    /// slots with their icons and names. An index outside 0..2 opens the panel with nothing
    /// granted.
    /// </summary>
    void OpenPanelSuccess()
    {
        panelSuccess.SetActive(true);
        switch (countItem)
        {
            case 0:
                for (int i = 0; i < 4; i++)
                {
                    DataControl.Instance.SetItem(groupItem1[i], 1, 0, 0);
                    successItemImage[i].sprite = SpriteControl.Instance.itemSprites[groupItem1[i] - 1];
                    successItemNameText[i].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + groupItem1[i]);
                }
                break;
            case 1:
                for (int i = 0; i < 4; i++)
                {
                    DataControl.Instance.SetItem(groupItem2[i], 1, 0, 0);
                    successItemImage[i].sprite = SpriteControl.Instance.itemSprites[groupItem2[i] - 1];
                    successItemNameText[i].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + groupItem2[i]);
                }
                break;
            case 2:
                for (int i = 0; i < 4; i++)
                {
                    DataControl.Instance.SetItem(groupItem3[i], 1, 0, 0);
                    successItemImage[i].sprite = SpriteControl.Instance.itemSprites[groupItem3[i] - 1];
                    successItemNameText[i].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + groupItem3[i]);
                }
                break;
        }
        AudioManager.Instance.PlayAudioWow();
    }

    public void ButtonClosePanelSuccess()
    {
        panelSuccess.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    void ShowTimeFreeFragment()
    {
        // On first run the stored claim time is set 59 minutes in the past, so tier 0 (wait 0)
        // passes the check at once, since 59 >= 0 + 1.
        if (ObscuredPrefs.GetString("FreeFragment") == "")
        {
            ObscuredPrefs.SetString("FreeFragment", DateTime.Now.AddMinutes(-59).ToBinary().ToString());
        }
        DateTime time = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("FreeFragment")));
        TimeSpan timeSpan = DateTime.Now - time;
        SaveFreeGift data = DataControl.Instance.GetFreeGift();
        // After five claims the method returns early, which also keeps the row index within
        // timeFragment's five rows.
        if (data.freeData[3] >= 5) return;
        minutesFreeFragment = timeFragment[data.freeData[3], 0];
        secondsFreeFragment = timeFragment[data.freeData[3], 1];
        // The reward is ready once elapsed minutes reach the tier wait plus one; for example, tier
        // 1 needs 15 minutes since the last claim. The button is then enabled and its image reset
        // to white, the effect and red dot are shown, and the countdown stops.
        if (timeSpan.TotalMinutes >= minutesFreeFragment + 1)
        {
            timeText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_receive");
            btnFreeFragment.enabled = true;
            btnFreeFragment.GetComponent<Image>().color = Color.white;
            isCoolDown = false;
            _Main.effectFree[3].SetActive(true);
            _Main.redPointMain[11].SetActive(true);
        }
        else
        {
            // Otherwise the button stays disabled, and Update starts running the countdown.
            btnFreeFragment.enabled = false;
            isCoolDown = true;
            _Main.redPointMain[11].SetActive(false);
        }
    }

    /// <summary>
    /// Runs every frame while isCoolDown is set. Minutes left is the tier wait minus whole elapsed
    /// minutes, and seconds left is the tier's seconds figure minus the seconds part of the elapsed
    /// time. For tier 1 (14, 59) after 3 min 20 s this gives 14 - 3 = 11 and 59 - 20 = 39, shown as
    /// "11 : 39".
    /// </summary>
    void CoolDownTimeFreeFragment()
    {
        DateTime time = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("FreeFragment")));
        TimeSpan timeSpan = DateTime.Now - time;
        double minutes = minutesFreeFragment - (int)timeSpan.TotalMinutes;
        double seconds = secondsFreeFragment - timeSpan.Seconds;
        // Negative minutes clamp both parts to zero, while negative seconds alone clamp only
        // seconds; for example, tier 0 with 20 elapsed seconds gives 0 - 20, which becomes 0.
        if (minutes < 0)
        {
            minutes = 0;
            seconds = 0;
        }
        else if (seconds < 0)
        {
            seconds = 0;
        }
        timeText.text = minutes + " : " + seconds;
        // When both parts reach zero, the reward unlocks with the same UI changes
        // ShowTimeFreeFragment makes.
        if (minutes <= 0 && seconds <= 0)
        {
            btnFreeFragment.enabled = true;
            btnFreeFragment.GetComponent<Image>().color = Color.white;
            timeText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_receive");
            isCoolDown = false;
            _Main.effectFree[3].SetActive(true);
            _Main.redPointMain[11].SetActive(true);
        }
    }

    /// <summary>
    /// Saves the claim time first so the next countdown measures from now. It then gives one random
    /// fragment from idFragment, shows it in the free dialog and stores it. After SetFreeGift(3)
    /// the gift record is reread: five or more claims hide the button and stop the countdown;
    /// otherwise the next tier's wait is loaded for the countdown already enabled.
    /// </summary>
    public void ButtonReceiveFreeFragment()
    {
        isCoolDown = true;
        ObscuredPrefs.SetString("FreeFragment", DateTime.Now.ToBinary().ToString());
        btnFreeFragment.enabled = false;
        int count = 1;
        // Random.Range with int bounds excludes the upper bound, so any index of idFragment can
        // come out and none past its end.
        int idItem = idFragment[UnityEngine.Random.Range(0, idFragment.Length)];
        // Single-entry arrays because the dialog takes parallel count and id lists.
        int[] number = { count };
        int[] id = { idItem };
        _Main.OpenDialogFree(number, id);
        DataControl.Instance.SetItem(idItem, count, 0, 0);
        DataControl.Instance.SetFreeGift(3);
        SaveFreeGift data = DataControl.Instance.GetFreeGift();
        if (data.freeData[3] >= 5)
        {
            btnFreeFragment.gameObject.SetActive(false);
            isCoolDown = false;
        }
        else
        {
            minutesFreeFragment = timeFragment[data.freeData[3], 0];
            secondsFreeFragment = timeFragment[data.freeData[3], 1];
        }
        _Main.redPointMain[7].SetActive(false);
        _Main.effectFree[3].SetActive(false);
        _Main.redPointMain[11].SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }
}
