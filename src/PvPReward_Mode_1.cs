/*
 * Shows the player's mode-one PvP ranking reward and lets them claim it through a server request.
 * On Start the panel finds MainControl and reads rankRewardMode1 from DataControl. SetReward maps
 * that rank to an amount and sets countIcon, which picks the sprite and later decides which
 * currency is granted. GetObject must be called before ButtonReceive, because the claim toggles
 * the loading overlay on the stored PvPSelectEnemy_Mode_1. The Received coroutine posts the claim,
 * and only a reply of 1 leads to ReceivedReward; every path of the coroutine ends by destroying
 * the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PvPReward_Mode_1 : MonoBehaviour
{
    private MainControl _Main;

    private PvPSelectEnemy_Mode_1 pvpSelectEnemy;

    public Text[] rewardDiamondText;
    public Text[] rewardGoldText;
    public Text myRankText;
    public Image myRewardIconImage;
    public Text myRewardNumberText;
    public GameObject buttonReceiveReward;
    public Sprite[] sprIcon;
    /// <summary>
    /// Index into sprIcon set by SetReward: 1 for diamond bands and 0 for gold bands.
    /// ReceivedReward branches on the same value.
    /// </summary>
    public int countIcon;
    /// <summary>
    /// The amount shown by ShowMyRank and granted by ReceivedReward. It keeps its default until
    /// ShowMyRank finds a nonzero rank.
    /// </summary>
    public int numberReward;
    /// <summary>
    /// Diamond amounts for the rank bands 1, 2, 3, 4-10, 11-50, 51-100 and 101-1000, in that order.
    /// </summary>
    int[] rewardDiamond = { 250, 200, 150, 120, 100, 75, 50 };
    /// <summary>
    /// Gold amounts for ranks 1001-10000 and for ranks above 10000.
    /// </summary>
    int[] rewardGold = { 30000, 15000 };

    public void GetObject(PvPSelectEnemy_Mode_1 pvpSelectEnemy)
    {
        this.pvpSelectEnemy = pvpSelectEnemy;
    }

    void Start()
    {
        _Main = FindObjectOfType<MainControl>();

        ShowMyRank();
    }

    public void ShowMyRank()
    {

        // A rank of zero skips the reward display and leaves the icon hidden. The claim button
        // below is checked separately.
        if (DataControl.Instance.getUserPvP.rankRewardMode1 != 0)
        {

            // SetReward must run first because it sets countIcon, which the sprite lookup below
            // reads.
            int reward = SetReward();
            myRankText.text = DataControl.Instance.getUserPvP.rankRewardMode1.ToString();
            myRewardNumberText.text = reward.ToString();
            numberReward = reward;
            myRewardIconImage.gameObject.SetActive(true);
            myRewardIconImage.sprite = sprIcon[countIcon];
        }

        if (DataControl.Instance.getUserPvP.isRewardMode1 == 1)
        {
            buttonReceiveReward.SetActive(true);
        }
    }

    /// <summary>
    /// Maps the rank to a band. For example, rank 37 falls in 11-50 and returns rewardDiamond[4] =
    /// 100 with countIcon 1, while rank 5000 returns 30000 gold with countIcon 0. A rank below 1
    /// matches no branch, so it returns 0 and leaves countIcon unchanged.
    /// </summary>
    int SetReward()
    {
        int reward = 0;

        int rank = DataControl.Instance.getUserPvP.rankRewardMode1;

        if (rank == 1)
        {
            reward = rewardDiamond[0];
            countIcon = 1;
        }
        else if (rank == 2)
        {
            reward = rewardDiamond[1];
            countIcon = 1;
        }
        else if (rank == 3)
        {
            reward = rewardDiamond[2];
            countIcon = 1;
        }
        else if (rank >= 4 && rank <= 10)
        {
            reward = rewardDiamond[3];
            countIcon = 1;
        }
        else if (rank >= 11 && rank <= 50)
        {
            reward = rewardDiamond[4];
            countIcon = 1;
        }
        else if (rank >= 51 && rank <= 100)
        {
            reward = rewardDiamond[5];
            countIcon = 1;
        }
        else if (rank >= 101 && rank <= 1000)
        {
            reward = rewardDiamond[6];
            countIcon = 1;
        }
        else if (rank >= 1001 && rank <= 10000)
        {
            reward = rewardGold[0];
            countIcon = 0;
        }
        else if (rank > 10000)
        {
            reward = rewardGold[1];
            countIcon = 0;
        }

        return reward;
    }

    public void ButtonReceive()
    {
        pvpSelectEnemy.loadingTemp.SetActive(true);
        // 0 is posted as UserGetReward; the mode-two panel passes 1 instead.
        StartCoroutine(Received(0, SaveGameController.userId));
    }

    IEnumerator Received(int UserGetReward, string userID)
    {
        string url = "http://game-server.example/PVPMode.php";

        WWWForm form = new WWWForm();
        form.AddField("UserGetReward", UserGetReward);
        form.AddField("userID", userID);

        WWW w = new WWW(url, form);
        // Suspends the coroutine until the request completes, so the loading overlay stays visible
        // meanwhile.
        yield return w;

        if (w.error != null)
        {
            Debug.Log(w.error);

            pvpSelectEnemy.loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));

            Destroy(this.gameObject);
        }
        else
        {
            Debug.Log(w.text);
            pvpSelectEnemy.loadingTemp.SetActive(false);
            
            // The reply body is parsed as an integer. Only 1 grants the reward; any other number
            // shows the failure dialog.
            if (int.Parse(w.text) == 1)
            {
                ReceivedReward();
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_reward_fail"));
            }

            Destroy(this.gameObject);
        }
    }

    void ReceivedReward()
    {
        int[] id_item = new int[1];
        int[] number = new int[1];

        // countIcon 0 comes from a gold band in SetReward, so item 98 is shown and gold is added.
        // Otherwise item 101 is shown and diamonds are added.
        if (countIcon == 0)
        {
            id_item[0] = 98;
            number[0] = numberReward;

            _Main.OpenDialogFree(number, id_item);

            DataControl.Instance.AddGold(number[0], _Main.goldText);
        }
        else
        {
            id_item[0] = 101;
            number[0] = numberReward;

            _Main.OpenDialogFree(number, id_item);

            DataControl.Instance.AddDiamond(number[0], _Main.diamondText);
        }

        Destroy(this.gameObject);
    }

    public void ButtonClose()
    {
        Destroy(this.gameObject);
    }
}
