/*
 * Shows the user's mode 1 PvP battle history as a scrolling list. The caller first passes in the
 * selection screen through GetObject. Start then shows that screen's loading indicator and
 * requests history type 0 for the saved user ID. The XML reply becomes one H_Mode_1 record per
 * battle element, and ShowUI builds one frame per record and resizes the container. On a network
 * error the panel shows a localized dialog and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class PvPHistory_Mode_1 : MonoBehaviour
{
    public History_Mode_1 lstHistory;
    public Transform parentHistory;
    public GameObject frameHistoryPrefab;
    /// <summary>
    /// Set only by GetObject; Start dereferences it, so GetObject must be called before Start runs,
    /// for example right after Instantiate.
    /// </summary>
    private PvPSelectEnemy_Mode_1 pvpSelectEnemy;

    public void GetObject(PvPSelectEnemy_Mode_1 pvpSlectEnemy)
    {
        pvpSelectEnemy = pvpSlectEnemy;
    }

    void Start()
    {
        pvpSelectEnemy.loadingTemp.SetActive(true);
        StartCoroutine(GetHistory(0, SaveGameController.userId));
    }

    void ShowUI()
    {
        int countFrame = 0;
        for (int i = 0; i < lstHistory.history.Count; i++)
        {
            countFrame++;
            GameObject frameHistory = Instantiate(frameHistoryPrefab);
            frameHistory.transform.SetParent(parentHistory);
            // SetParent keeps world-space values by default, so the scale is reset to 1 to cancel
            // any scaling inherited from the parent.
            frameHistory.transform.localScale = new Vector3(1, 1, 1);
            frameHistory.GetComponent<FrameHistory>().GetObject(lstHistory, i);
        }
        // Container height is 210 per frame plus 30, so 3 battles give 660; the current width is
        // kept.
        parentHistory.GetComponent<RectTransform>().sizeDelta = new Vector2(parentHistory.GetComponent<RectTransform>().sizeDelta.x, 210 * countFrame + 30);
    }

    IEnumerator GetHistory(int type, string userID)
    {
        // The user ID is URL-escaped so characters such as & or spaces cannot break the query
        // string.
        string uri = "http://pvp-server.example/PVPMode.php?GetPVPHistory=" + type + "&userID=" + WWW.EscapeURL(userID);
        WWW w = new WWW(uri);
        yield return w;

        if(w.error != null)
        {
            Debug.Log(w.error);
            pvpSelectEnemy.loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            // Destroy takes effect at the end of the frame, so the coroutine still goes on to
            // w.Dispose below.
            Destroy(this.gameObject);
        }
        else
        {
            Debug.Log(w.text);
            pvpSelectEnemy.loadingTemp.SetActive(false);
            // The list is replaced on every successful reply, even an empty one.
            lstHistory = new History_Mode_1(new List<H_Mode_1>());
            XmlDocument doc = new XmlDocument();
            // A null resolver stops external resources such as DTDs named in the reply from being
            // fetched.
            doc.XmlResolver = null;
            // An empty reply leaves the list empty and skips ShowUI, so no frames are built and
            // the container size stays as it was.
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
                    // Each field keeps its default when its child element is missing, and unknown
                    // element names are ignored. int.Parse throws on non-numeric text, which ends
                    // the coroutine before Dispose.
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
                    // Arguments follow the H_Mode_1 constructor order. Swapping two of the string
                    // fields would still compile but would label the history wrongly.
                    lstHistory.history.Add(new H_Mode_1(idBattle, idComperit, nameComperit,rankComperit, userRank, skillData, pvpData, comSkillData, comPvpData, countryComperit, victory,isAttack));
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
