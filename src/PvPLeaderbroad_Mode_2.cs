/*
 * Fills the mode 2 leaderboard panel. Once GetObject has supplied the selection screen, Start
 * shows its loading indicator and requests top list type 1. The JSON reply is read into the same
 * TopRank_Mode1 shape as mode 1, and each entry becomes a TopRankMode2 row with its position,
 * name, country and two hero powers. The local user's mode 2 rank and both powers follow. On error
 * it shows a localized dialog and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PvPLeaderbroad_Mode_2 : MonoBehaviour
{
    private PvPSelectEnemy_Mode_2 pvpSelectEnemyMode2;
    /// <summary>
    /// Private here, unlike in mode 1; it is filled only by a successful request.
    /// </summary>
    private TopRank_Mode1 _topRankMode;
    public Transform parent;
    public GameObject topRankPrefabs;
    public Text rankText;
    public Text[] powerText;
    public void GetObject(PvPSelectEnemy_Mode_2 pvpSelectEnemyMode2)
    {
        this.pvpSelectEnemyMode2 = pvpSelectEnemyMode2;
    }
    private void Start()
    {
        pvpSelectEnemyMode2.loadingTemp.SetActive(true);
        StartCoroutine(GetLeaderboard(1));
    }

    void ShowUIRank()
    {
        // Rows are numbered by array position, so index 0 is shown as rank 1.
        for (int i = 0; i < _topRankMode.topRank.Length; i++)
        {
            GameObject topRank = Instantiate(topRankPrefabs);
            topRank.transform.SetParent(parent);
            topRank.transform.localScale = new Vector3(1, 1, 1);
            string userName = _topRankMode.topRank[i].userName;
            string userCountry = _topRankMode.topRank[i].country;
            // Each entry's pvpData is parsed twice, once for each power. powerHeroPickMode2 must
            // hold at least two values, or indexing throws.
            int userPower1 = JsonUtility.FromJson<PvPData>(_topRankMode.topRank[i].pvpData).powerHeroPickMode2[0];
            int userPower2 = JsonUtility.FromJson<PvPData>(_topRankMode.topRank[i].pvpData).powerHeroPickMode2[1];
            topRank.GetComponent<TopRankMode2>().GetObject(i + 1, userName, userCountry, userPower1, userPower2);
        }
        ShowMyRank();
    }


    void ShowMyRank()
    {
        // The user's figures come from locally stored data. powerText needs two labels, one for
        // each picked hero.
        PvPData pvp = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
        rankText.text = DataControl.Instance.getUserPvP.rankMode2.ToString();
        powerText[0].text = pvp.powerHeroPickMode2[0].ToString();
        powerText[1].text = pvp.powerHeroPickMode2[1].ToString();
    }


    IEnumerator GetLeaderboard(int type)
    {
        string uri = "http://pvp-server.example/PVPMode.php?GetTop=" + type;
        WWW w = new WWW(uri);
        yield return w;
        if (w.error != null)
        {
            Debug.Log(w.error);
            pvpSelectEnemyMode2.loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(this.gameObject);
        }
        else
        {
            Debug.Log(w.text);
            pvpSelectEnemyMode2.loadingTemp.SetActive(false);
            _topRankMode = JsonUtility.FromJson<TopRank_Mode1>(w.text);
            ShowUIRank();
        }
        // Reached on both the error and the success path, because the destroy happens only at the
        // end of the frame.
        w.Dispose();
    }

    public void ButtonClose()
    {
        Destroy(this.gameObject);
    }
}
