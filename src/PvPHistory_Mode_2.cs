/*
 * Shows the user's mode 2 PvP battle history, reusing the mode 1 record types but filling
 * FrameHistoryMode2 frames. GetObject must hand over the selection screen first. Start then shows
 * its loading indicator and requests history type 1 for the saved user ID. Each battle element in
 * the XML reply becomes an H_Mode_1 entry, and ShowUI lays out one frame per entry. A failed
 * request hides the indicator, shows a localized error dialog and destroys this panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class PvPHistory_Mode_2 : MonoBehaviour
{
    public History_Mode_1 lstHistory;
    public Transform parentHistory;
    public GameObject frameHistoryPrefab;
    /// <summary>
    /// Assigned only through GetObject. Start uses it right away, so it must be set in the same
    /// frame the panel is created.
    /// </summary>
    private PvPSelectEnemy_Mode_2 pvpSelectEnemy;

    public void GetObject(PvPSelectEnemy_Mode_2 pvpSlectEnemy)
    {
        pvpSelectEnemy = pvpSlectEnemy;
    }

    void Start()
    {
        pvpSelectEnemy.loadingTemp.SetActive(true);
        StartCoroutine(GetHistory(1, SaveGameController.userId));
    }

    void ShowUI()
    {
        int countFrame = 0;
        for (int i = 0; i < lstHistory.history.Count; i++)
        {
            countFrame++;
            GameObject frameHistory = Instantiate(frameHistoryPrefab);
            frameHistory.transform.SetParent(parentHistory);
            // Reparenting keeps world scale, so the local scale is forced back to 1 for each
            // frame.
            frameHistory.transform.localScale = new Vector3(1, 1, 1);
            frameHistory.GetComponent<FrameHistoryMode2>().GetObject(lstHistory, i);
        }
        // Each entry adds 210 to the height on top of a base of 30, so 5 entries give 1080.
        parentHistory.GetComponent<RectTransform>().sizeDelta = new Vector2(parentHistory.GetComponent<RectTransform>().sizeDelta.x, 210 * countFrame + 30);
    }

    IEnumerator GetHistory(int type, string userID)
    {
        // Type 1 selects mode 2 history on the server, and the escaped ID keeps the query string
        // intact.
        string uri = "http://pvp-server.example/PVPMode.php?GetPVPHistory=" + type + "&userID=" + WWW.EscapeURL(userID);
        WWW w = new WWW(uri);
        yield return w;

        if (w.error != null)
        {
            Debug.Log(w.error);
            pvpSelectEnemy.loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            // The destroy is deferred to the end of the frame, so the Dispose call after the
            // if/else still runs.
            Destroy(this.gameObject);
        }
        else
        {
            Debug.Log(w.text);
            pvpSelectEnemy.loadingTemp.SetActive(false);
            // Still built from the mode 1 list types; FrameHistoryMode2 reads entries by index
            // from this list.
            lstHistory = new History_Mode_1(new List<H_Mode_1>());
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // No frames are built for an empty reply, and the container keeps its size.
            if (w.text != "")
            {
                doc.LoadXml(w.text);
                foreach (XmlElement battle in doc.GetElementsByTagName("battle"))
                {
                    XmlNodeList childNode = battle.ChildNodes;
                    int idBattle = 0;
                    string idComperit = "";
                    string nameComperit = "";
                    int rankComperit = 0;
                    int userRank = 0;
                    string skillData = "";
                    string pvpData = "";
                    string comSkillData = "";
                    string comPvpData = "";
                    string countryComperit = "";
                    int victory = 0;
                    int isAttack = 0;
                    // Child elements are matched by name in any order. A missing field keeps its
                    // default, and non-numeric text in a numeric field makes int.Parse throw.
                    foreach (XmlNode element in childNode)
                    {
                        if (element.Name == "idBattle")
                            idBattle = int.Parse(element.InnerText);

                        if (element.Name == "idComperit")
                            idComperit = element.InnerText;

                        if (element.Name == "nameComperit")
                            nameComperit = element.InnerText;

                        if (element.Name == "rankComperit")
                            rankComperit = int.Parse(element.InnerText);

                        if (element.Name == "userRank")
                            userRank = int.Parse(element.InnerText);

                        if (element.Name == "skillData")
                            skillData = element.InnerText;

                        if (element.Name == "pvpData")
                            pvpData = element.InnerText;

                        if (element.Name == "comSkillData")
                            comSkillData = element.InnerText;

                        if (element.Name == "comPvpData")
                            comPvpData = element.InnerText;

                        if (element.Name == "countryComperit")
                            countryComperit = element.InnerText;

                        if (element.Name == "victory")
                            victory = int.Parse(element.InnerText);

                        if (element.Name == "isAttack")
                            isAttack = int.Parse(element.InnerText);

                    }
                    // Argument order must match the H_Mode_1 constructor, because several of the
                    // string arguments could be swapped without a compile error.
                    lstHistory.history.Add(new H_Mode_1(idBattle, idComperit, nameComperit, rankComperit, userRank, skillData, pvpData, comSkillData, comPvpData, countryComperit, victory, isAttack));
                }
                ShowUI();
            }
        }
        w.Dispose();
    }

    public void ButtonClose()
    {
        Destroy(this.gameObject);
    }

}
