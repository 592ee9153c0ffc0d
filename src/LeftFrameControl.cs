/*
 * Runs a side menu of a Unity game: a list of ten missions, a 30-day login reward board, a VIP
 * dialog loaded from Resources, a gift code panel and a lucky draw that pays gold or diamonds for
 * random items. Start fills listIdItem with 22 item pools and schedules ShowLoginMission half a
 * second later; the draws need those pools to be filled first. Mission rows read task rows and
 * progress from DataControl, and a claimed mission is stored as progress -1. Each draw maps slots
 * to pools, grants items through _Data.SetItem, shows the result panel and records lastDraw so
 * ButtonRebuy can repeat it. Free draws are tracked by timestamps in ObscuredPrefs plus a
 * free-gift flag per draw type, and these decide the cooldown state and its labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

/// <summary>
/// A MonoBehaviour whose state lives mostly in DataControl and ObscuredPrefs. The fields kept here
/// are UI references, the draw pools, the cooldown limits and the last draw kind.
/// </summary>
public class LeftFrameControl : MonoBehaviour
{
    /// <summary>
    /// Sibling controllers that must be set before any button method runs. Nearly every method
    /// reaches into one of them, so a missing reference throws at the first call.
    /// </summary>
    public MainControl _Main;
    public DataControl _Data;
    public ShopControl _Shop;
    public TopControl _Top;

    //Mission
    [Header("Mission")]
    public GameObject panelMission;

    /// <summary>
    /// Parallel per-mission arrays indexed by row i, which is mission id i + 1. GetDataMission
    /// loops over itemImage.Length and indexes the others with the same i, so each must be at least
    /// that long.
    /// </summary>
    public Image[] itemImage;
    public Text[] nameMission;
    public Text[] infomationMission;
    public Text[] taskValueNumber;
    public Button[] missionButton;
    public Image[] missionBaseImage;

    public GameObject panelReceived;
    public Image itemReceivedImage;
    public Text itemReceivedText;
    /// <summary>
    /// goMissionSprite marks a mission still in progress and receiveMissionSprite a completed or
    /// claimed one, as chosen in GetDataMission.
    /// </summary>
    public Sprite goMissionSprite, receiveMissionSprite;
    public Text[] textButtonMissionText;

    //login mission
    [Header("Login Mission")]
    public GameObject panelLoginMission;
    /// <summary>
    /// One object per login day, each carrying a SignRewardControl. Slot i is fed from
    /// _Data._dataSignReward.SignReward[i], so that table needs at least as many entries.
    /// </summary>
    public GameObject[] loginMissionDay;

    public GameObject panelDialogSignReward;
    /// <summary>
    /// Parallel slot arrays for the login reward dialog. ShowDialogSignReward fills slots 0 up to
    /// the reward count and hides the rest, so each array must be at least as long as the longest
    /// reward list passed in.
    /// </summary>
    public GameObject[] itemDialogSignRewardObject;
    public Image[] itemDialogSignRewardImage;
    public Text[] numberDialogSignRewardText;
    public Text[] nameDialogSignRewardText;

    public Text numberDayText;

    //Vip
    [Header("Vip")]
    public RectTransform parentTop;
    /// <summary>
    /// Holds the VIP dialog from the most recent ButtonOpenPanelVip call. Each open overwrites it,
    /// and BuyVipSuccess acts on whatever it refers to at that moment.
    /// </summary>
    public GameObject dialogObjectTemp;
    /// <summary>
    /// Resources path loaded by ButtonOpenPanelVip.
    /// </summary>
    string strVip = "Dialogs/PanelVip";

    //GiftCode
    [Header("GiftCode")]
    public GameObject panelGiftCode;

    //Dial
    [Header("Dial")]
    public GameObject panelBuyItem;
    public GameObject panelShowBuyedItem;
    /// <summary>
    /// Parallel result slots filled by the draws. A ten-item draw writes indices 0 to 9, so these
    /// arrays need at least ten entries.
    /// </summary>
    public GameObject[] itemBuyedObject;
    public Image[] itemBuyedImage;
    public Text[] itemNameBuyedText;
    /// <summary>
    /// Reset to 0 by ButtonClosePanelShowBuyedItem, so ButtonRebuy does nothing once the result
    /// panel has been closed.
    /// </summary>
    private int lastDraw;
    //gold
    int[] listIdItem1 = new int[3] { 1, 2, 3 };
    int[] listIdItem2 = new int[4] { 4, 5, 6, 7 };
    int[] listIdItem3 = new int[4] { 92, 93, 94, 95 };
    int[] listIdItem4 = new int[4] { 84, 85, 86, 87 };
    int[] listIdItem5 = new int[4] { 72, 73, 74, 75 };
    int[] listIdItem6 = new int[4] { 56, 57, 58, 59 };
    int[] listIdItem7 = new int[4] { 88, 89, 90, 91 };
    int[] listIdItem8 = new int[4] { 80, 81, 82, 83 };
    int[] listIdItem9 = new int[4] { 68, 69, 70, 71 };
    int[] listIdItem10 = new int[4] { 52, 53, 54, 55 };
    int[] listIdItem11 = new int[4] { 76, 77, 78, 79 };
    int[] listIdItem12 = new int[4] { 64, 65, 66, 67 };
    int[] listIdItem13 = new int[4] { 24, 25, 26, 27 };
    int[] listIdItem14 = new int[4] { 28, 29, 30, 31 };
    int[] listIdItem15 = new int[5] { 109, 110, 111, 112, 113 };
    int[] listIdItem16 = new int[2] { 114, 115 };
    int[] listIdItem17 = new int[4] { 44, 45, 46, 47 };
    int[] listIdItem18 = new int[4] { 32, 33, 34, 35 };
    /// <summary>
    /// Pools 19 to 22 are long lists that repeat ids from the small pools. A draw picks a uniform
    /// index, so each id in pool 19 has a 1 in 30 chance and each id in pool 22 a 1 in 94 chance.
    /// </summary>
    int[] listIdItem19 = new int[30] { 1, 2, 3, 4, 5, 6, 7, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 93, 94, 95, 109, 110, 111, 112, 113, 114, 115 };
    int[] listIdItem20 = new int[62] { 1, 2, 3, 4, 5, 6, 7, 24, 25, 26, 27, 28, 29, 30, 31, 52, 53, 54, 55, 56, 57, 58, 59, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 93, 94, 95, 109, 110, 111, 112, 113, 114, 115 };
    int[] listIdItem21 = new int[54] { 1, 2, 3, 4, 5, 6, 7, 24, 25, 26, 27, 28, 29, 30, 31, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 76, 77, 78, 79, 80, 81, 82, 83, 88, 89, 90, 91, 109, 110, 111, 112, 113, 114, 115 };
    int[] listIdItem22 = new int[94] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91, 92, 93, 94, 95, 109, 110, 111, 112, 113, 114, 115 };

    //10000 G
    int[] listOpenOnceByGold = new int[1] { 19 };
    //80000 G
    int[] listOpenTenByGold = new int[10] { 17, 20, 15, 20, 20, 20, 20, 16, 20, 20 };
    //50 D
    int[] listOpenOnceByDiamond = new int[1] { 21 };
    //400 D
    int[] listOpenTenByDiamond = new int[10] { 18, 22, 22, 15, 22, 22, 22, 22, 16, 22 };

    /// <summary>
    /// Filled in Start with pools 1 to 22 in order, so pool n sits at index n - 1. The draw tables
    /// above hold pool numbers: listOpenOnceByGold's single entry 19 reads listIdItem[18], and
    /// listOpenTenByGold uses pool 20 for seven of its ten slots.
    /// </summary>
    private List<int[]> listIdItem = new List<int[]>();

    /// <summary>
    /// False means the next single gold draw is free. True means it costs 10000 gold.
    /// ShowDialGoldTime and CoolDownTimeFreeDialGold set it from the stored timestamp, and the free
    /// draw sets it back to true.
    /// </summary>
    public bool isCoolDownDialGold;
    /// <summary>
    /// Row 0 {-1, 0} is used while the gold free-gift flag is 0, and row 1 {4, 59} once it has been
    /// set. With row 0, ShowDialGoldTime's threshold is -1 + 1 = 0 minutes, so the draw is free at
    /// once.
    /// </summary>
    int[,] freeDialGoldTime = new int[,] { { -1, 0 }, { 4, 59 } };
    /// <summary>
    /// Current minute and second limits, copied from one row of freeDialGoldTime and read by
    /// CoolDownTimeFreeDialGold.
    /// </summary>
    int minuteFreeDialGold;
    int secondFreeDialGold;
    public Text freeDialGoldTimeText;
    public Text freeGoldText;


    /// <summary>
    /// Same role as isCoolDownDialGold for the 50-diamond single draw.
    /// </summary>
    public bool isCoolDownDialDiamond;
    /// <summary>
    /// Hour, minute and second limits: row 0 while the diamond free-gift flag is 0, row 1 after it
    /// is set. With row 1, ShowDialDiamondTime needs 6 full hours, because TotalHours must reach 5
    /// + 1.
    /// </summary>
    int[,] freeDialDiamondTime = new int[,] { { -1, -1, 0 }, { 5, 59, 59 } };
    int hourFreeDialDiamond;
    int minuteFreeDialDiamond;
    int secondFreeDialDiamond;
    public Text freeDialDiamondTimeText;
    public Text freeDiamondText;


    public Text _txtUserID;
    /// <summary>
    /// Registers the 22 pools in order. Until this runs, listIdItem is empty and any draw would
    /// throw on listIdItem[n - 1]. The login board is shown through Invoke by method name after 0.5
    /// seconds.
    /// </summary>
    void Start()
    {
        listIdItem.Add(listIdItem1);
        listIdItem.Add(listIdItem2);
        listIdItem.Add(listIdItem3);
        listIdItem.Add(listIdItem4);
        listIdItem.Add(listIdItem5);
        listIdItem.Add(listIdItem6);
        listIdItem.Add(listIdItem7);
        listIdItem.Add(listIdItem8);
        listIdItem.Add(listIdItem9);
        listIdItem.Add(listIdItem10);
        listIdItem.Add(listIdItem11);
        listIdItem.Add(listIdItem12);
        listIdItem.Add(listIdItem13);
        listIdItem.Add(listIdItem14);
        listIdItem.Add(listIdItem15);
        listIdItem.Add(listIdItem16);
        listIdItem.Add(listIdItem17);
        listIdItem.Add(listIdItem18);
        listIdItem.Add(listIdItem19);
        listIdItem.Add(listIdItem20);
        listIdItem.Add(listIdItem21);
        listIdItem.Add(listIdItem22);
        Invoke("ShowLoginMission", 0.5f);
    }

    #region Mission
    /// <summary>
    /// Activates the panel before refreshing every row, so the rows always show current progress
    /// when it appears.
    /// </summary>
    public void ButtonOpenPanelMission()
    {
        panelMission.SetActive(true);
        GetDataMission();
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClosePanelMission()
    {
        panelMission.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Asks UniRate for a rating prompt when the network is available, then stores Rate = 1 in
    /// ObscuredPrefs right after the call.
    /// </summary>
    public void RateGame()
    {
        UniRate.Instance.RateIfNetworkAvailable();
        ObscuredPrefs.SetInt("Rate", 1);
    }

    /// <summary>
    /// Refreshes each mission row into one of three states based on _Data.GetMission. Progress
    /// below the goal shows "number / sum" with the go sprite. Progress -1 means already claimed:
    /// the row shows "sum / sum", is greyed and its button is disabled. Progress at or above the
    /// goal shows the receive sprite with the button enabled. For example, progress 3 with
    /// TaskValue 5 gives "3 / 5".
    /// </summary>
    void GetDataMission()
    {
        for (int i = 0; i < itemImage.Length; i++)
        {
            // Default look, set first and then overwritten by the state branches below.
            missionButton[i].GetComponent<Image>().sprite = goMissionSprite;
            textButtonMissionText[i].text = I2.Loc.LocalizationManager.GetTranslation("ui_GoMission");
            // RewardItem is 1-based, while itemSprites is 0-based, hence the - 1.
            itemImage[i].sprite = SpriteControl.Instance.itemSprites[_Data._taskData.TaskData[i].RewardItem - 1];
            itemImage[i].SetNativeSize();
            nameMission[i].text = I2.Loc.LocalizationManager.GetTranslation("ui_Mission_" + _Data._taskData.TaskData[i].ID);
            // The reward text key uses the row number i + 1, and the reward amount is appended
            // after a space.
            infomationMission[i].text = I2.Loc.LocalizationManager.GetTranslation("Mission/mission_reward_" + (i + 1)) + " " + _Data._taskData.TaskData[i].RewardNumber;


            int number = _Data.GetMission(i + 1);
            int sum = _Data._taskData.TaskData[i].TaskValue;

            if (number < sum)
            {
                // -1 is below any non-negative goal, so claimed missions land in this outer branch
                // and are told apart from real progress here.
                if (number != -1)
                {
                    taskValueNumber[i].text = number + " / " + sum;
                    missionButton[i].GetComponent<Image>().sprite = goMissionSprite;
                    textButtonMissionText[i].text = I2.Loc.LocalizationManager.GetTranslation("ui_GoMission");
                    missionButton[i].GetComponent<Image>().color = Color.white;
                    missionBaseImage[i].color = Color.white;
                }
                else
                {
                    taskValueNumber[i].text = sum + " / " + sum;
                    missionButton[i].GetComponent<Image>().sprite = receiveMissionSprite;
                    textButtonMissionText[i].text = I2.Loc.LocalizationManager.GetTranslation("ui_ReceiveMission");
                    missionButton[i].GetComponent<Image>().color = new Color32(100, 100, 100, 255);
                    missionBaseImage[i].color = new Color32(100, 100, 100, 255);
                    missionButton[i].enabled = false;
                }
            }
            else
            {
                taskValueNumber[i].text = sum + " / " + sum;
                missionButton[i].GetComponent<Image>().sprite = receiveMissionSprite;
                textButtonMissionText[i].text = I2.Loc.LocalizationManager.GetTranslation("ui_ReceiveMission");
                missionButton[i].enabled = true;
                missionButton[i].GetComponent<Image>().color = Color.white;
                missionBaseImage[i].color = Color.white;

            }
        }
    }

    /// <summary>
    /// idMission is 1-based and selects task row idMission - 1 and the reward text key with the
    /// same number.
    /// </summary>
    void ShowPanelReceived(int idMission)
    {
        panelReceived.SetActive(true);
        itemReceivedImage.sprite = SpriteControl.Instance.itemSprites[_Data._taskData.TaskData[idMission - 1].RewardItem - 1];
        itemReceivedText.text = I2.Loc.LocalizationManager.GetTranslation("Mission/mission_reward_" + idMission) + " " + _Data._taskData.TaskData[idMission - 1].RewardNumber;
        AudioManager.Instance.PlayAudioWow();
    }
    public void ButtonClosePanelReceived()
    {
        panelReceived.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Grants the mission reward. Item ids 96 and 97 go to AddGold and AddDiamond, and every other
    /// id goes to SetItem as an item. Progress is then stored as -1 so that GetDataMission shows
    /// the row as claimed. The row is greyed and disabled here at once instead of redrawing the
    /// list, and the mission red point is refreshed last.
    /// </summary>
    void ReceiveReward(int number, int sum, int idMission, int idItem, int reward)
    {
        if (number >= sum)
        {
            if (idItem != 96 && idItem != 97)
            {
                _Data.SetItem(idItem, reward, 0, 0);
            }
            else if (idItem == 96)
            {
                _Data.AddGold(reward, _Main.goldText);
            }
            else if (idItem == 97)
            {
                _Data.AddDiamond(reward, _Main.diamondText);
            }
            // Must follow the grant. The -1 is what marks the reward as taken for later refreshes.
            _Data.SetMission(idMission, -1);
            ShowPanelReceived(idMission);
            missionButton[idMission - 1].enabled = false;
            missionButton[idMission - 1].GetComponent<Image>().color = new Color32(100, 100, 100, 255);
            missionBaseImage[idMission - 1].color = new Color32(100, 100, 100, 255);
            _Main.ShowRedPointMission();
        }
    }

    /// <summary>
    /// Closes the mission panel first, then opens the screen matching the mission id. Ids outside 1
    /// to 10 only close the panel.
    /// </summary>
    void GoToMission(int idMission)
    {
        ButtonClosePanelMission();
        switch (idMission)
        {
            case 1:
                _Main.ButtonOpenPanelBag();
                break;
            case 2:
                _Main.ButtonOpenMap();
                break;
            case 3:
                _Main.ButtonOpenPanelInfoSkill();
                break;
            case 4:
                _Main.ButtonOpenMap();
                break;
            case 5:
                _Main.ButtonOpenMap();
                break;
            case 6:
                RightFrameControl.Instance.ButtonOpenPanelCounterPart();
                break;
            case 7:
                RightFrameControl.Instance.ButtonOpenPanelCounterPart();
                break;
            case 8:
                RightFrameControl.Instance.ButtonOpenPanelCounterPart();
                break;
            case 9:
                _Shop.ButtonOpenShop();
                break;
            case 10:
                _Main.ButtonOpenPanelHero();
                break;
        }
    }
    /// <summary>
    /// Each ButtonReceiveN below is the same handler with its own fixed mission id. It reads task
    /// row N - 1 and the saved progress, claims the reward when the goal is met, and otherwise
    /// sends the player to the matching screen. A claimed mission has progress -1, which would
    /// choose the go path, but its button is disabled by then.
    /// </summary>
    public void ButtonReceive1()
    {
        int idMission = 1;
        int idItem = _Data._taskData.TaskData[idMission - 1].RewardItem;
        int number = _Data.GetMission(idMission);
        int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
        int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
        if (number >= sum)
        {
            ReceiveReward(number, sum, idMission, idItem, reward);
        }
        else
        {
            GoToMission(idMission);
        }
    }

    /// <summary>
    /// Mission 2; same flow as ButtonReceive1.
    /// </summary>
    public void ButtonReceive2()
    {
        int idMission = 2;
        int idItem = _Data._taskData.TaskData[idMission - 1].RewardItem;
        int number = _Data.GetMission(idMission);
        int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
        int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
        if (number >= sum)
        {
            ReceiveReward(number, sum, idMission, idItem, reward);
        }
        else
        {
            GoToMission(idMission);
        }
    }

    public void ButtonReceive3()
    {
        int idMission = 3;
        int idItem = _Data._taskData.TaskData[idMission - 1].RewardItem;
        int number = _Data.GetMission(idMission);
        int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
        int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
        if (number >= sum)
        {
            ReceiveReward(number, sum, idMission, idItem, reward);
        }
        else
        {
            GoToMission(idMission);
        }
    }

    public void ButtonReceive4()
    {
        int idMission = 4;
        int idItem = _Data._taskData.TaskData[idMission - 1].RewardItem;
        int number = _Data.GetMission(idMission);
        int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
        int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
        if (number >= sum)
        {
            ReceiveReward(number, sum, idMission, idItem, reward);
        }
        else
        {
            GoToMission(idMission);
        }
    }

    public void ButtonReceive5()
    {
        int idMission = 5;
        int idItem = _Data._taskData.TaskData[idMission - 1].RewardItem;
        int number = _Data.GetMission(idMission);
        int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
        int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
        if (number >= sum)
        {
            ReceiveReward(number, sum, idMission, idItem, reward);
        }
        else
        {
            GoToMission(idMission);
        }
    }

    /// <summary>
    /// Mission 6; same flow as ButtonReceive1. GoToMission opens the RightFrameControl panel for
    /// it.
    /// </summary>
    public void ButtonReceive6()
    {
        int idMission = 6;
        int idItem = _Data._taskData.TaskData[idMission - 1].RewardItem;
        int number = _Data.GetMission(idMission);
        int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
        int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
        if (number >= sum)
        {
            ReceiveReward(number, sum, idMission, idItem, reward);
        }
        else
        {
            GoToMission(idMission);
        }
    }

    public void ButtonReceive7()
    {
        int idMission = 7;
        int idItem = _Data._taskData.TaskData[idMission - 1].RewardItem;
        int number = _Data.GetMission(idMission);
        int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
        int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
        if (number >= sum)
        {
            ReceiveReward(number, sum, idMission, idItem, reward);
        }
        else
        {
            GoToMission(idMission);
        }
    }

    public void ButtonReceive8()
    {
        int idMission = 8;
        int idItem = _Data._taskData.TaskData[idMission - 1].RewardItem;
        int number = _Data.GetMission(idMission);
        int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
        int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
        if (number >= sum)
        {
            ReceiveReward(number, sum, idMission, idItem, reward);
        }
        else
        {
            GoToMission(idMission);
        }
    }

    public void ButtonReceive9()
    {
        int idMission = 9;
        int idItem = _Data._taskData.TaskData[idMission - 1].RewardItem;
        int number = _Data.GetMission(idMission);
        int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
        int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;
        if (number >= sum)
        {
            ReceiveReward(number, sum, idMission, idItem, reward);
        }
        else
        {
            GoToMission(idMission);
        }
    }

    /// <summary>
    /// Mission 10; same flow as ButtonReceive1.
    /// </summary>
    public void ButtonReceive10()
    {
        int idMission = 10;
        int idItem = _Data._taskData.TaskData[idMission - 1].RewardItem;
        int number = _Data.GetMission(idMission);
        int sum = _Data._taskData.TaskData[idMission - 1].TaskValue;
        int reward = _Data._taskData.TaskData[idMission - 1].RewardNumber;

        if (number >= sum)
        {
            ReceiveReward(number, sum, idMission, idItem, reward);
        }
        else
        {
            GoToMission(idMission);
        }
    }

    #endregion

    #region Login Mission
    /// <summary>
    /// Refreshes the login board each time it opens. When the tutorial index is 4, ShowTut5 is
    /// called, and the close and dialog-close handlers do the same.
    /// </summary>
    public void ButtonOpenPanelLoginMission()
    {
        panelLoginMission.SetActive(true);
        ShowLoginMission();
        AudioManager.Instance.PlayAudioButton();
        if (TutorialIndex.Instance.TutIndex == 4)
        {
            TutorialIndex.Instance.ShowTut5();
        }
    }

    public void ButtonClosePanelLoginMission()
    {
        panelLoginMission.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
        if (TutorialIndex.Instance.TutIndex == 4)
        {
            TutorialIndex.Instance.ShowTut5();
        }
    }

    /// <summary>
    /// On first run, with an empty SaveSign, stores yesterday's date and resets the sign data. It
    /// then sets sum to the number of signed days plus 1, minus 1 again when the last sign date is
    /// today in the same month and year. For example, 3 signed days with the last one today gives
    /// 3, and with the last one yesterday gives 4. sum and the saved record are then passed to each
    /// day slot.
    /// </summary>
    void ShowLoginMission()
    {

        if (ObscuredPrefs.GetString("SaveSign") == "")
        {
            DateTime dateNow = DateTime.Now;
            DateTime yesterday = dateNow.AddDays(-1);
            ObscuredPrefs.SetString("SaveSign", yesterday.ToBinary().ToString());
            DataControl.Instance.ResetSignReward();
        }

        // SaveSign holds a DateTime.ToBinary value written as a decimal string, so it is parsed
        // back with Convert.ToInt64 and FromBinary.
        DateTime lastSignDate = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("SaveSign")));
        DateTime DateNow = DateTime.Now;
        SaveSignReward saveSignReward = DataControl.Instance.GetSignReward();

        int sum = 1;

        if (DateNow.Year == lastSignDate.Year)
        {
            if (DateNow.Month == lastSignDate.Month)
            {
                for (int i = 0; i < saveSignReward.signReward.Length; i++)
                {
                    if (saveSignReward.signReward[i] == 1)
                    {
                        sum++;
                    }
                }
                // The day is compared only inside matching year and month, so a last sign date in
                // an earlier month never gets the subtraction.
                if (DateNow.Day == lastSignDate.Day)
                {
                    sum--;
                }

                for (int i = 0; i < loginMissionDay.Length; i++)
                {
                    int showID = _Data._dataSignReward.SignReward[i].ShowID;
                    int[] res = _Data._dataSignReward.SignReward[i].Res;
                    int[] resNum = _Data._dataSignReward.SignReward[i].ResNum;
                    loginMissionDay[i].GetComponent<SignRewardControl>().ShowInfoItem(showID, resNum, res, sum, saveSignReward);

                }
            }
            else
            {
                for (int i = 0; i < saveSignReward.signReward.Length; i++)
                {
                    if (saveSignReward.signReward[i] == 1)
                    {
                        sum++;
                    }
                }
                for (int i = 0; i < loginMissionDay.Length; i++)
                {
                    int showID = _Data._dataSignReward.SignReward[i].ShowID;
                    int[] res = _Data._dataSignReward.SignReward[i].Res;
                    int[] resNum = _Data._dataSignReward.SignReward[i].ResNum;
                    loginMissionDay[i].GetComponent<SignRewardControl>().ShowInfoItem(showID, resNum, res, sum, saveSignReward);

                }
            }
        }
        else
        {
            for (int i = 0; i < saveSignReward.signReward.Length; i++)
            {
                if (saveSignReward.signReward[i] == 1)
                {
                    sum++;
                }
            }
            for (int i = 0; i < loginMissionDay.Length; i++)
            {
                int showID = _Data._dataSignReward.SignReward[i].ShowID;
                int[] res = _Data._dataSignReward.SignReward[i].Res;
                int[] resNum = _Data._dataSignReward.SignReward[i].ResNum;
                loginMissionDay[i].GetComponent<SignRewardControl>().ShowInfoItem(showID, resNum, res, sum, saveSignReward);

            }
        }
        ShowGift30Day();
    }

    /// <summary>
    /// Counts days marked 1 in the sign record and shows the count against a fixed 30, whatever the
    /// array's length. For example, 7 marked days display "7 / 30".
    /// </summary>
    public void ShowGift30Day()
    {
        SaveSignReward saveSignReward = (DataControl.Instance.GetSignReward());
        int sum = 0;
        for (int i = 0; i < saveSignReward.signReward.Length; i++)
        {
            if (saveSignReward.signReward[i] == 1)
            {
                sum++;
            }
        }
        numberDayText.text = sum + " / 30";
    }
    /// <summary>
    /// Returns true when no day is marked 1, which includes an empty record, and false at the first
    /// marked day.
    /// </summary>
    bool CheckNullDay(SaveSignReward _saveSignReward)
    {
        for (int i = 0; i < _saveSignReward.signReward.Length; i++)
        {
            if (_saveSignReward.signReward[i] == 1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// _numRes and idRes are parallel: slot i shows amount _numRes[i] for item idRes[i]. All slots
    /// are hidden first so that a shorter list leaves no old entries visible. idRes must be at
    /// least as long as _numRes.
    /// </summary>
    public void ShowDialogSignReward(int[] _numRes, int[] idRes)
    {
        panelDialogSignReward.SetActive(true);
        for (int i = 0; i < itemDialogSignRewardObject.Length; i++)
        {
            itemDialogSignRewardObject[i].SetActive(false);
        }
        for (int i = 0; i < _numRes.Length; i++)
        {
            itemDialogSignRewardObject[i].SetActive(true);
            itemDialogSignRewardImage[i].sprite = SpriteControl.Instance.itemSprites[idRes[i] - 1];
            numberDialogSignRewardText[i].text = _numRes[i].ToString();
            nameDialogSignRewardText[i].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + idRes[i]);
        }
        AudioManager.Instance.PlayAudioWow();
    }
    public void ButtonCloseDialogSignReward()
    {
        panelDialogSignReward.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
        if (TutorialIndex.Instance.TutIndex == 4)
        {
            TutorialIndex.Instance.ShowTut5();
        }
    }
    #endregion

    #region Vip

    /// <summary>
    /// Creates a fresh dialog from Resources on every call and parents it under parentTop. Scale is
    /// reset because SetParent keeps world scale by default. Both offsets are set to zero so the
    /// RectTransform fills its parent, assuming stretch anchors.
    /// </summary>
    public void ButtonOpenPanelVip()
    {
        dialogObjectTemp = Instantiate(Resources.Load(strVip, typeof(GameObject))) as GameObject;
        dialogObjectTemp.transform.SetParent(parentTop);
        dialogObjectTemp.GetComponent<Dialogs>().GetObject(_Top.gameObject, 7);
        dialogObjectTemp.transform.localScale = new Vector3(1, 1, 1);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        dialogObjectTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Starts the store purchase through PayManager. The sound plays at once, before any purchase
    /// result is known.
    /// </summary>
    public void ButtonBuyVip()
    {
        PayManager.Buy("com.starlight.superhero.fight.pay.vip");
        AudioManager.Instance.PlayAudioWow();
    }

    /// <summary>
    /// Stores VIP both in ObscuredPrefs and on _Data, and marks package 6 as off. It then informs
    /// the dialog before destroying it, because TurnOffPackage needs the dialog to still exist. It
    /// relies on dialogObjectTemp still holding a live dialog.
    /// </summary>
    public void BuyVipSuccess()
    {
        ObscuredPrefs.SetInt("Vip", 1);
        _Data.vip = 1;
        _Data.SetTurnOffPackage(6);
        dialogObjectTemp.GetComponent<Dialogs>().TurnOffPackage();
        Destroy(dialogObjectTemp);
    }

    #endregion

    #region  GiftCode
    /// <summary>
    /// Shows the player's id from SaveGameController.userId next to the gift code entry.
    /// </summary>
    public void ButtonOpenPanelGiftCode()
    {
        panelGiftCode.SetActive(true);
        _txtUserID.text = "UserID: " + SaveGameController.userId;
        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClosePanelGiftCode()
    {
        panelGiftCode.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }
    #endregion

    #region Rubi
    /// <summary>
    /// Disables the settings button while the draw panel is open; ButtonClosePanelBuyItem turns it
    /// back on. Both free timers are recomputed here so the price labels and cooldown flags are
    /// current before any draw.
    /// </summary>
    public void ButtonOpenPanelBuyItem()
    {
        _Main.btnSetting.enabled = false;
        panelBuyItem.SetActive(true);
        ShowDialGoldTime();
        ShowDialDiamondTime();

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClosePanelBuyItem()
    {
        _Main.btnSetting.enabled = true;
        panelBuyItem.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Single gold draw from pool 19. While on cooldown it costs 10000 gold, read straight from
    /// ObscuredPrefs "Gold". Without enough gold it opens the gold shop and plays the fail sound.
    /// Off cooldown the draw is free: it stamps the current time, sets the gold free-gift flag,
    /// loads row 1 limits and restores the 10000 label. Row 1 makes the next free draw wait 5
    /// minutes.
    /// </summary>
    public void ButtonOpenOnceByGold()
    {
        int gold = ObscuredPrefs.GetInt("Gold");
        int costGold = 10000;

        if (isCoolDownDialGold)
        {
            if (gold >= costGold)
            {
                _Data.SubGold(costGold, _Main.goldText);
                for (int i = 0; i < itemBuyedObject.Length; i++)
                {
                    itemBuyedObject[i].SetActive(false);
                }
                for (int i = 0; i < listOpenOnceByGold.Length; i++)
                {
                    // Random.Range with int arguments excludes the upper bound, so the index runs
                    // from 0 to Length - 1. For pool 19 that is 0 to 29.
                    int randomIndex = UnityEngine.Random.Range(0, listIdItem[listOpenOnceByGold[i] - 1].Length);
                    int idItem = listIdItem[listOpenOnceByGold[i] - 1][randomIndex];
                    itemBuyedImage[i].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
                    itemNameBuyedText[i].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
                    itemBuyedObject[i].SetActive(true);
                    // Grants one unit of the drawn item.
                    _Data.SetItem(idItem, 1, 0, 0);

                }
                OpenPanelShowBuyedItem();
                // lastDraw records the kind of the last draw (1 gold single, 2 gold ten, 3 diamond
                // single, 4 diamond ten) so that ButtonRebuy repeats it.
                lastDraw = 1;
            }
            else
            {
                _Shop.OpenPanelGold();
                AudioManager.Instance.PlayAudioFail();
            }
        }
        else
        {
            for (int i = 0; i < itemBuyedObject.Length; i++)
            {
                itemBuyedObject[i].SetActive(false);
            }
            for (int i = 0; i < listOpenOnceByGold.Length; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, listIdItem[listOpenOnceByGold[i] - 1].Length);
                int idItem = listIdItem[listOpenOnceByGold[i] - 1][randomIndex];
                itemBuyedImage[i].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
                itemNameBuyedText[i].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
                itemBuyedObject[i].SetActive(true);
                _Data.SetItem(idItem, 1, 0, 0);

            }
            OpenPanelShowBuyedItem();
            lastDraw = 1;
            isCoolDownDialGold = true;
            // ShowDialGoldTime and CoolDownTimeFreeDialGold measure the cooldown from this
            // timestamp.
            ObscuredPrefs.SetString("FreeDialGold", DateTime.Now.ToBinary().ToString());
            _Data.SetFreeGift(FreeGift.Type.DialGold);
            minuteFreeDialGold = freeDialGoldTime[1, 0];
            secondFreeDialGold = freeDialGoldTime[1, 1];

            freeGoldText.text = "10000";
        }
    }

    /// <summary>
    /// Ten-item gold draw for 80000, with no free path. Slot i draws from pool
    /// listOpenTenByGold[i], so ten slots are filled in order. The balance comes from
    /// _Data.GetGold.
    /// </summary>
    public void ButtonOpenTenByGold()
    {
        int gold = _Data.GetGold();
        int costGold = 80000;

        if (gold >= costGold)
        {
            _Data.SubGold(costGold, _Main.goldText);
            for (int i = 0; i < itemBuyedObject.Length; i++)
            {
                itemBuyedObject[i].SetActive(false);
            }
            for (int i = 0; i < listOpenTenByGold.Length; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, listIdItem[listOpenTenByGold[i] - 1].Length);
                int idItem = listIdItem[listOpenTenByGold[i] - 1][randomIndex];
                itemBuyedImage[i].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
                itemNameBuyedText[i].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
                itemBuyedObject[i].SetActive(true);
                _Data.SetItem(idItem, 1, 0, 0);

            }
            OpenPanelShowBuyedItem();
            lastDraw = 2;
        }
        else
        {
            _Shop.OpenPanelGold();
            AudioManager.Instance.PlayAudioFail();
        }
    }

    /// <summary>
    /// Single diamond draw from pool 21: 50 diamonds on cooldown, free otherwise. Without enough
    /// diamonds it opens the diamond shop. The free path stamps FreeDialDiamond, sets its free-gift
    /// flag and loads row 1 limits, which give a 6-hour wait.
    /// </summary>
    public void ButtonOpenOnceByDiamond()
    {
        int diamond = ObscuredPrefs.GetInt("Diamond");
        int costDiamond = 50;

        if (isCoolDownDialDiamond)
        {
            if (diamond >= costDiamond)
            {
                _Data.SubDiamond(costDiamond, _Main.diamondText);
                for (int i = 0; i < itemBuyedObject.Length; i++)
                {
                    itemBuyedObject[i].SetActive(false);
                }
                for (int i = 0; i < listOpenOnceByDiamond.Length; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, listIdItem[listOpenOnceByDiamond[i] - 1].Length);
                    int idItem = listIdItem[listOpenOnceByDiamond[i] - 1][randomIndex];
                    itemBuyedImage[i].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
                    itemNameBuyedText[i].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
                    itemBuyedObject[i].SetActive(true);
                    _Data.SetItem(idItem, 1, 0, 0);

                }
                OpenPanelShowBuyedItem();
                lastDraw = 3;
            }
            else
            {
                _Shop.OpenPanelDiamond();
                AudioManager.Instance.PlayAudioFail();
            }
        }
        else
        {
            for (int i = 0; i < itemBuyedObject.Length; i++)
            {
                itemBuyedObject[i].SetActive(false);
            }
            for (int i = 0; i < listOpenOnceByDiamond.Length; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, listIdItem[listOpenOnceByDiamond[i] - 1].Length);
                int idItem = listIdItem[listOpenOnceByDiamond[i] - 1][randomIndex];
                itemBuyedImage[i].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
                itemNameBuyedText[i].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
                itemBuyedObject[i].SetActive(true);
                _Data.SetItem(idItem, 1, 0, 0);

            }
            OpenPanelShowBuyedItem();
            lastDraw = 3;
            isCoolDownDialDiamond = true;
            ObscuredPrefs.SetString("FreeDialDiamond", DateTime.Now.ToBinary().ToString());
            _Data.SetFreeGift(FreeGift.Type.DialDiamond);
            hourFreeDialDiamond = freeDialDiamondTime[1, 0];
            minuteFreeDialDiamond = freeDialDiamondTime[1, 1];
            secondFreeDialDiamond = freeDialDiamondTime[1, 2];

            freeDiamondText.text = "50";
        }
    }

    /// <summary>
    /// Ten-item diamond draw for 400, with no free path. Slot i uses pool listOpenTenByDiamond[i],
    /// and pool 22 fills seven of the ten slots.
    /// </summary>
    public void ButtonOpenTenByDiamond()
    {
        int diamond = _Data.GetDiamond();
        int costDiamond = 400;

        if (diamond >= costDiamond)
        {
            _Data.SubDiamond(costDiamond, _Main.diamondText);
            for (int i = 0; i < itemBuyedObject.Length; i++)
            {
                itemBuyedObject[i].SetActive(false);
            }
            for (int i = 0; i < listOpenTenByDiamond.Length; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, listIdItem[listOpenTenByDiamond[i] - 1].Length);
                int idItem = listIdItem[listOpenTenByDiamond[i] - 1][randomIndex];
                itemBuyedImage[i].sprite = SpriteControl.Instance.itemSprites[idItem - 1];
                itemNameBuyedText[i].text = I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
                itemBuyedObject[i].SetActive(true);
                _Data.SetItem(idItem, 1, 0, 0);

            }
            OpenPanelShowBuyedItem();
            lastDraw = 4;
        }
        else
        {
            _Shop.OpenPanelDiamond();
            AudioManager.Instance.PlayAudioFail();
        }
    }

    /// <summary>
    /// Shared by all four draws to show the result slots filled just before.
    /// </summary>
    void OpenPanelShowBuyedItem()
    {
        panelShowBuyedItem.SetActive(true);
        AudioManager.Instance.PlayAudioWow();
    }

    public void ButtonClosePanelShowBuyedItem()
    {
        panelShowBuyedItem.SetActive(false);
        lastDraw = 0;
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Repeats the draw kind stored in lastDraw, including its price check, so a failed repeat
    /// opens the shop instead. After a free single draw the cooldown flag is already true, so
    /// repeating it costs currency. A value of 0 does nothing.
    /// </summary>
    public void ButtonRebuy()
    {
        switch (lastDraw)
        {
            case 1:
                ButtonOpenOnceByGold();
                break;
            case 2:
                ButtonOpenTenByGold();
                break;
            case 3:
                ButtonOpenOnceByDiamond();
                break;
            case 4:
                ButtonOpenTenByDiamond();
                break;
        }
    }

    /// <summary>
    /// On first use, stamps a time 59 minutes in the past. With row 0 the threshold is 0 minutes,
    /// and with row 1 it is 5, so the draw shows as free either way. For example, a free draw 3
    /// minutes ago with row 1 gives 3 &lt; 5, so the countdown path runs and the cooldown stays on.
    /// </summary>
    void ShowDialGoldTime()
    {
        if (ObscuredPrefs.GetString("FreeDialGold") == "")
        {
            DateTime dateNow = DateTime.Now;
            dateNow = dateNow.AddMinutes(-59);
            ObscuredPrefs.SetString("FreeDialGold", dateNow.ToBinary().ToString());
        }

        DateTime DateLongTimeBe = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("FreeDialGold")));
        TimeSpan diffBe = DateTime.Now - DateLongTimeBe;

        // The free-gift flag chooses the limit row: 0 selects row 0, and any other value selects
        // row 1.
        if (_Data.GetFreeGift().freeData[(int)FreeGift.Type.DialGold] == 0)
        {
            minuteFreeDialGold = freeDialGoldTime[0, 0];
            secondFreeDialGold = freeDialGoldTime[0, 1];
        }
        else
        {
            minuteFreeDialGold = freeDialGoldTime[1, 0];
            secondFreeDialGold = freeDialGoldTime[1, 1];
        }

        // With row 1, the draw turns free once 5 minutes have passed.
        if (diffBe.TotalMinutes >= minuteFreeDialGold + 1)
        {
            freeGoldText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_free");
            freeDialGoldTimeText.text = "";
            isCoolDownDialGold = false;
        }
        else
        {
            CoolDownTimeFreeDialGold();
            isCoolDownDialGold = true;
        }
    }

    /// <summary>
    /// Computes the remaining wait from the stored timestamp and the current limits, which must be
    /// loaded first by ShowDialGoldTime or a free draw. With row 1 and 2 minutes 10 seconds
    /// elapsed, it gives 4 - 2 = 2 minutes and 59 - 10 = 49 seconds, shown as "2 : 49" without zero
    /// padding. When both parts reach zero it switches to the free label.
    /// </summary>
    public void CoolDownTimeFreeDialGold()
    {
        DateTime DateLongTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("FreeDialGold")));
        TimeSpan diff = DateTime.Now - DateLongTime;
        // The remaining time is worked out from the whole minutes elapsed and the seconds part.
        // Minutes below zero mean the wait is over, so the seconds are cleared with them.
        double Minute = minuteFreeDialGold - (int)diff.TotalMinutes;
        // diff.Seconds is the seconds part of the elapsed time (0 to 59), not total seconds, so it
        // pairs with the whole minutes above.
        double Second = secondFreeDialGold - diff.Seconds;

        if (Minute < 0)
        {
            Minute = 0;
            Second = 0;
        }
        else if (Second < 0)
        {
            Second = 0;
        }

        freeDialGoldTimeText.text = Minute + " : " + Second;

        if (Minute <= 0 && Second <= 0)
        {
            freeGoldText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_free");
            freeDialGoldTimeText.text = "";
            isCoolDownDialGold = false;
        }
    }

    /// <summary>
    /// Same first-use stamp as the gold timer, 59 minutes back. With row 1, 6 full hours must pass,
    /// and by then the minute check of 60 is already met, since 6 hours is 360 minutes. For
    /// example, 2 hours elapsed fails the hour check and leads to the countdown.
    /// </summary>
    void ShowDialDiamondTime()
    {
        if (ObscuredPrefs.GetString("FreeDialDiamond") == "")
        {
            DateTime dateNow = DateTime.Now;
            dateNow = dateNow.AddMinutes(-59);
            ObscuredPrefs.SetString("FreeDialDiamond", dateNow.ToBinary().ToString());
        }

        DateTime DateLongTimeBe = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("FreeDialDiamond")));
        TimeSpan diffBe = DateTime.Now - DateLongTimeBe;

        if (_Data.GetFreeGift().freeData[(int)FreeGift.Type.DialDiamond] == 0)
        {
            hourFreeDialDiamond = freeDialDiamondTime[0, 0];
            minuteFreeDialDiamond = freeDialDiamondTime[0, 1];
            secondFreeDialDiamond = freeDialDiamondTime[0, 2];
        }
        else
        {
            hourFreeDialDiamond = freeDialDiamondTime[1, 0];
            minuteFreeDialDiamond = freeDialDiamondTime[1, 1];
            secondFreeDialDiamond = freeDialDiamondTime[1, 2];
        }
        // The elapsed hours and minutes must both pass. With row 0, each limit is 0, so the check
        // passes at once.
        if (diffBe.TotalHours >= hourFreeDialDiamond + 1)
        {
            if (diffBe.TotalMinutes >= minuteFreeDialDiamond + 1)
            {

                freeDiamondText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_free");
                freeDialDiamondTimeText.text = "";
                isCoolDownDialDiamond = false;

            }
            else
            {
                CoolDownTimeFreeDialDiamond();
                isCoolDownDialDiamond = true;
            }
        }
        else
        {
            CoolDownTimeFreeDialDiamond();
            isCoolDownDialDiamond = true;
        }
    }

    /// <summary>
    /// Uses whole total hours but only the minutes and seconds parts of the elapsed time. This fits
    /// a limit made of hours plus leftover minutes and seconds. With row 1 and 1 hour 20 minutes 15
    /// seconds elapsed, it gives 5 - 1 = 4, 59 - 20 = 39 and 59 - 15 = 44, shown as "4 : 39 : 44".
    /// </summary>
    public void CoolDownTimeFreeDialDiamond()
    {

        DateTime DateLongTime = DateTime.FromBinary(Convert.ToInt64(ObscuredPrefs.GetString("FreeDialDiamond")));
        TimeSpan diff = DateTime.Now - DateLongTime;
        double Hour = hourFreeDialDiamond - (int)diff.TotalHours;
        double Minute = minuteFreeDialDiamond - diff.Minutes;
        double Second = secondFreeDialDiamond - diff.Seconds;

        // Hours below zero mean the wait is over and clear every part; otherwise at most one of
        // minute and second is set to zero.
        if (Hour < 0)
        {
            Hour = 0;
            Minute = 0;
            Second = 0;
        }
        else if (Minute < 0)
        {
            Minute = 0;
        }
        else if (Second < 0)
        {
            Second = 0;
        }


        freeDialDiamondTimeText.text = Hour + " : " + Minute + " : " + Second;

        // The draw turns free only when all three parts are zero or below, which happens once Hour
        // has been clamped after the full wait.
        if (Hour <= 0 && Minute <= 0 && Second <= 0)
        {
            freeDiamondText.text = I2.Loc.LocalizationManager.GetTranslation("main_ui_free");
            freeDialDiamondTimeText.text = "";
            isCoolDownDialDiamond = false;
        }
    }
    #endregion
}
