/*
 * Fills the mode 1 leaderboard panel. Start shows the selection screen's loading indicator and
 * requests top list type 0. The JSON reply becomes a TopRank_Mode1, with one prefab row per entry
 * showing its position, name, country and mode 1 power. Then the local user's rank and power are
 * read from DataControl. A failed request shows a localized dialog and destroys the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PvPLeaderboard_Mode_1 : MonoBehaviour
{
    /// <summary>
    /// Must be supplied through GetObject before Start, which uses it at once.
    /// </summary>
    private PvPSelectEnemy_Mode_1 pvpSelectEnemyMode1;
    public TopRank_Mode1 _topRankMode1;
    public Transform parent;
    public GameObject topRankPrefabs;
    public Text rankText;
    public Text powerText;
    public void GetObject(PvPSelectEnemy_Mode_1 pvpSelectEnemyMode1)
    {
        this.pvpSelectEnemyMode1 = pvpSelectEnemyMode1;
    }
    private void Start()
    {
        pvpSelectEnemyMode1.loadingTemp.SetActive(true);
        StartCoroutine(GetLeaderboard(0));
    }

    void ShowUIRank()
    {
        for (int i = 0; i < _topRankMode1.topRank.Length; i++)
        {
            GameObject topRank = Instantiate(topRankPrefabs);
            topRank.transform.SetParent(parent);
            topRank.transform.localScale = new Vector3(1, 1, 1);
            string userName = _topRankMode1.topRank[i].userName;
            string userCountry = _topRankMode1.topRank[i].country;           
            int userPower = JsonUtility.FromJson<PvPData>(_topRankMode1.topRank[i].pvpData).powerHeroPickMode1;
            // The displayed rank comes from array order, with index 0 shown as 1, not from any
            // field in the entry.
            topRank.GetComponent<TopRank>().GetObject(i + 1, userName, userCountry, userPower);         
        }
        ShowMyRank();
    }


    void ShowMyRank()
    {
        // The user's own rank and power come from locally held data, not from the downloaded list.
        PvPData pvp = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
        rankText.text = DataControl.Instance.getUserPvP.rankMode1.ToString();
        powerText.text = pvp.powerHeroPickMode1.ToString();
    }


    IEnumerator GetLeaderboard(int type)
    {
        string uri = "http://pvp-server.example/PVPMode.php?GetTop=" + type;
        WWW w = new WWW(uri);
        yield return w;
        if (w.error != null)
        {
            Debug.Log(w.error);
            pvpSelectEnemyMode1.loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(this.gameObject);
        }
        else
        {
            Debug.Log(w.text);
            pvpSelectEnemyMode1.loadingTemp.SetActive(false);
            // Rows are built only when the request succeeds; ShowUIRank then fills in the user's
            // own line.
            _topRankMode1 = JsonUtility.FromJson<TopRank_Mode1>(w.text);
            ShowUIRank();
        }
        // Runs on both paths, because Destroy is deferred to the end of the frame.
        w.Dispose();
    }

    public void ButtonClose()
    {
        Destroy(this.gameObject);
    }
}
