/*
 * Runs a PvP opponent-selection screen for a two-hero mode. It first checks that the player has at
 * least two unlocked heroes, then asks the game server for competitors and fills up to three
 * slots, each with two hero animations and powers plus the competitor's name, rank and flag. If
 * the server answers "2", the player is registered: location data is fetched, the first two
 * unlocked heroes and their powers are sent, the player record is reloaded and competitors are
 * requested again. Starting a match spends energy on the server, uploads current equipment and
 * loads the Loading scene. Network calls are chained coroutines, and loadingTemp is shown while a
 * request is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using I2.Loc;
using UnityEngine.SceneManagement;

/// <summary>
/// _Main, _Top and _PvP must be set, either by GetObject or in the inspector, before competitors
/// are shown or a sub-panel is opened. ShowUI_Mode2 reads hero assets from _Main, and the panel
/// buttons parent their panels under _Top.parentTop.
/// </summary>
public class PvPSelectEnemy_Mode_2 : MonoBehaviour {
    /// <summary>
    /// Holds only the sub-panel opened most recently; each panel button overwrites it.
    /// </summary>
    private GameObject panelTemp;

    /// <summary>
    /// Resources paths of the prefabs instantiated by ButtonLeaderboard, ButtonHistory and
    /// ButtonReward.
    /// </summary>
    private string strLeaderboard = "Dialogs/PvP/PanelLeaderboard_Mode_2";
    private string strHistory = "Dialogs/PvP/PanelHistory_Mode_2";
    private string strReward = "Dialogs/PvP/PanelReward_Mode_2";

    /// <summary>
    /// Points at this same component once Start has run. It is handed to sub-panels and used by the
    /// energy and equipment coroutines.
    /// </summary>
    private PvPSelectEnemy_Mode_2 pvpSelectEnemy;
    public PvPManager _PvP;
    public TopControl _Top;
    public MainControl _Main;

    /// <summary>
    /// Six selection markers, two per competitor slot: slot i owns indexes 2i and 2i+1. anim and
    /// powerUserText follow the same layout.
    /// </summary>
    public GameObject[] slectedHeroObject;

    public SkeletonAnimation[] anim;
    /// <summary>
    /// One entry per competitor slot, indexed 0 to 2, as are nameUserText, flagImage and
    /// rankUserText.
    /// </summary>
    public Button[] btnSelectEnemy;
    public GameObject loadingTemp;

    public Text[] nameUserText;
    public Image[] flagImage;

    public Text[] rankUserText;
    public Text[] powerUserText;

    public Text myPowerText;
    public Text myRankText;
    public Text myEnergyText;

    public GameObject dialogBuyEnergy;

    /// <summary>
    /// Filled by GetLocalTime and sent when the player is registered. They stay empty until that
    /// request succeeds.
    /// </summary>
    private string countryCode = "";
    private string countryFlag = "";
    private string timeZone = "";

    /// <summary>
    /// Stores the controllers used for hero assets, panel parenting and opening hero selection.
    /// </summary>
    public void GetObject(PvPManager _PvP, TopControl _Top, MainControl _Main) {
        this._PvP = _PvP;
        this._Top = _Top;
        this._Main = _Main;
    }

    /// <summary>
    /// pvpSelectEnemy is assigned here, so no sub-panel or equipment upload should run before
    /// Start.
    /// </summary>
    void Start() {
        CheckEnoughHero();
        pvpSelectEnemy = GetComponent<PvPSelectEnemy_Mode_2>();
        loadingTemp.SetActive(true);
        GetEnemyMode2();
    }

    /// <summary>
    /// Counts unlock entries equal to 1. With fewer than two, it shows a localized dialog and
    /// destroys the screen, because this mode needs two heroes.
    /// </summary>
    private void CheckEnoughHero() {
        List<int> lstCheckEnoughHero = new List<int>();
        UnlockHero _unlockHero = DataControl.Instance.GetUnlockHero();
        for (int i = 0; i < _unlockHero.hero.Length; i++) {
            if (_unlockHero.hero[i] == 1)
                lstCheckEnoughHero.Add(i);
        }
        if (lstCheckEnoughHero.Count < 2) {
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_you_have_to_enough_2_hero"));
            Destroy(gameObject);
        }
    }

    public void GetEnemyMode2() {
        loadingTemp.SetActive(true);
        // The refresh flag comes from saved state. It is set to 0 after competitors load
        // successfully and to 1 once a match starts, both through SetPvPIsFreshMode(2, …).
        StartCoroutine(GetEnemy(SaveGameController.userId, 1, DataControl.Instance.saveIsFresh.isFreshGetEnemyMode2));
    }

    /// <summary>
    /// Sends a GET request with the competitor type, the escaped user id and the refresh flag, then
    /// branches on the raw response text.
    /// </summary>
    private IEnumerator GetEnemy(string _userId, int type, int isRefresh) {
        string strUrl = "http://game-server.example/PVPMode.php?GetCompetitor=" + type + "&userID=" + WWW.EscapeURL(_userId) + "&isRefresh=" + isRefresh;
        WWW w = new WWW(strUrl);
        yield return w;
        if (w.error != null) {
            Debug.Log(w.error);
            loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(this.gameObject);
        }
        else {
            Debug.Log(w.text);
            loadingTemp.SetActive(false);
            // "2" starts registration. "0", an empty string or null count as a failed search and
            // close the screen. Any other text is parsed as GetEnemy_PvP JSON.
            switch (w.text) {
                case "2":
                    loadingTemp.SetActive(true);
                    StartCoroutine(CreateNewUserMode2());
                    break;
                case "0":
                case "":
                case null:
                    DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_find_enemy_fail"));
                    Destroy(this.gameObject);
                    break;
                default:
                    // Stores the refresh flag as 0 for mode 2 before the parsed competitors
                    // replace the shared data.
                    DataControl.Instance.SetPvPIsFreshMode(2, 0);
                    DataControl.Instance._getEnemy_PvP_Mode = JsonUtility.FromJson<GetEnemy_PvP>(w.text);
                    // Clearing the selection lets ButtonSelectEnemy1 preselect slot 0 from an
                    // empty list.
                    DataControl.Instance.lstPvP.Clear();
                    ShowUI_Mode2();
                    ShowUIPlayer();
                    ButtonSelectEnemy1();
                    break;
            }

        }
    }

    /// <summary>
    /// For competitor i, only pvpData drives the display; the other three JSON strings are parsed
    /// but not shown. For example, if competitor 1 has heroIDPickMode2 [4, 7], anim[2] gets
    /// HeroAsset[4], anim[3] gets HeroAsset[7], and their powers go to powerUserText[2] and [3].
    /// </summary>
    private void ShowUI_Mode2() {
        for (int i = 0; i < DataControl.Instance._getEnemy_PvP_Mode.listCompetitor.Length; i++) {
            HeroSlots _heroSlots = JsonUtility.FromJson<HeroSlots>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].itemData);
            RuneData _runeData = JsonUtility.FromJson<RuneData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].runeData);
            HeroInfo _heroInfo = JsonUtility.FromJson<HeroInfo>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].skillData);
            PvPData _pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].pvpData);

            // Both pick arrays must hold at least two entries. The hero ids index _Main.HeroAsset
            // directly.
            int idHero1 = _pvpData.heroIDPickMode2[0];
            int idHero2 = _pvpData.heroIDPickMode2[1];
            int levelHero1 = _pvpData.levelHeroPickMode2[0];
            int levelHero2 = _pvpData.levelHeroPickMode2[1];
            int powerHero1 = _pvpData.powerHeroPickMode2[0];
            int powerHero2 = _pvpData.powerHeroPickMode2[1];
            // Only slots that received a competitor get their select button enabled.
            btnSelectEnemy[i].enabled = true;

            switch (i) {
                case 0:
                    anim[0].gameObject.SetActive(true);
                    anim[1].gameObject.SetActive(true);
                    anim[0].skeletonDataAsset = _Main.HeroAsset[idHero1];
                    anim[1].skeletonDataAsset = _Main.HeroAsset[idHero2];
                    // Initialize(true) rebuilds the skeleton after its data asset is swapped, so
                    // the new hero is shown.
                    anim[0].Initialize(true);
                    anim[1].Initialize(true);
                    powerUserText[0].text = powerHero1.ToString();
                    powerUserText[1].text = powerHero2.ToString();
                    break;
                case 1:
                    anim[2].gameObject.SetActive(true);
                    anim[3].gameObject.SetActive(true);
                    anim[2].skeletonDataAsset = _Main.HeroAsset[idHero1];
                    anim[3].skeletonDataAsset = _Main.HeroAsset[idHero2];
                    anim[2].Initialize(true);
                    anim[3].Initialize(true);
                    powerUserText[2].text = powerHero1.ToString();
                    powerUserText[3].text = powerHero2.ToString();
                    break;
                case 2:
                    anim[4].gameObject.SetActive(true);
                    anim[5].gameObject.SetActive(true);
                    anim[4].skeletonDataAsset = _Main.HeroAsset[idHero1];
                    anim[5].skeletonDataAsset = _Main.HeroAsset[idHero2];
                    anim[4].Initialize(true);
                    anim[5].Initialize(true);
                    powerUserText[4].text = powerHero1.ToString();
                    powerUserText[5].text = powerHero2.ToString();
                    break;
            }

            nameUserText[i].text = DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].userName;
            rankUserText[i].text = DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].rankMode2.ToString();
            // Each flag downloads on its own coroutine, so flags can appear after the rest of the
            // slot is drawn.
            StartCoroutine(SetFlag(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].country, flagImage[i]));
        }
    }

    /// <summary>
    /// Shows the local player's rank, both hero powers joined by " &amp; ", and energy out of a
    /// fixed maximum of 5, the same value a refill sets.
    /// </summary>
    private void ShowUIPlayer() {
        PvPData _pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
        myRankText.text = DataControl.Instance.getUserPvP.rankMode2.ToString();
        myPowerText.text = _pvpData.powerHeroPickMode2[0] + " & " + _pvpData.powerHeroPickMode2[1];
        // Energy is shown against the same fixed 5 used by ButtonResetEnergy's refill.
        myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/" + "5";
    }

    public void ButtonSelectEnemy1() {
        AddEnemyMode2(0);
    }

    public void ButtonSelectEnemy2() {
        AddEnemyMode2(1);
    }

    public void ButtonSelectEnemy3() {
        AddEnemyMode2(2);
    }

    /// <summary>
    /// Keeps a single selection: lstPvP holds at most one slot index. Example: with slot 0
    /// selected, choosing slot 2 hides markers 0 and 1, returns their animations to "daiji" and
    /// clears the list, then adds 2, shows markers 4 and 5 and plays "zhandoudaiji". Re-choosing
    /// the current slot removes it and adds it back.
    /// </summary>
    private void AddEnemyMode2(int idPos) {
        if (DataControl.Instance.lstPvP.Count > 0)
            RemoveEnemyMode2(DataControl.Instance.lstPvP[0]);

        DataControl.Instance.lstPvP.Add(idPos);
        switch (idPos) {
            case 0:
                slectedHeroObject[0].SetActive(true);
                slectedHeroObject[1].SetActive(true);
                // Animation names are matched as strings against the hero skeleton data.
                anim[0].state.SetAnimation(0, "zhandoudaiji", true);
                anim[1].state.SetAnimation(0, "zhandoudaiji", true);
                break;

            case 1:
                slectedHeroObject[2].SetActive(true);
                slectedHeroObject[3].SetActive(true);
                anim[2].state.SetAnimation(0, "zhandoudaiji", true);
                anim[3].state.SetAnimation(0, "zhandoudaiji", true);
                break;

            case 2:
                slectedHeroObject[4].SetActive(true);
                slectedHeroObject[5].SetActive(true);
                anim[4].state.SetAnimation(0, "zhandoudaiji", true);
                anim[5].state.SetAnimation(0, "zhandoudaiji", true);
                break;
        }
    }

    /// <summary>
    /// Resets the slot's markers and idle animation, then clears the whole list. This relies on
    /// lstPvP never holding more than one entry.
    /// </summary>
    private void RemoveEnemyMode2(int idPos) {
        switch (idPos) {
            case 0:
                slectedHeroObject[0].SetActive(false);
                slectedHeroObject[1].SetActive(false);
                anim[0].state.SetAnimation(0, "daiji", true);
                anim[1].state.SetAnimation(0, "daiji", true);
                break;

            case 1:
                slectedHeroObject[2].SetActive(false);
                slectedHeroObject[3].SetActive(false);
                anim[2].state.SetAnimation(0, "daiji", true);
                anim[3].state.SetAnimation(0, "daiji", true);
                break;

            case 2:
                slectedHeroObject[4].SetActive(false);
                slectedHeroObject[5].SetActive(false);
                anim[4].state.SetAnimation(0, "daiji", true);
                anim[5].state.SetAnimation(0, "daiji", true);
                break;
        }
        DataControl.Instance.lstPvP.Clear();
    }

    /// <summary>
    /// The three panel buttons differ only in prefab path and component type. Each instantiates its
    /// prefab under _Top.parentTop, sets scale to 1 and zero offsets so the panel stretches over
    /// its parent, and hands it this screen.
    /// </summary>
    public void ButtonReward() {
        panelTemp = Instantiate(Resources.Load(strReward, typeof(GameObject))) as GameObject;
        // SetParent keeps the world transform, so scale, position and offsets are reset on the
        // following lines.
        panelTemp.transform.SetParent(_Top.parentTop);
        panelTemp.transform.localScale = new Vector3(1f, 1f, 1f);
        panelTemp.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        panelTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
        panelTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
        panelTemp.GetComponent<PvPReward_Mode_2>().GetObject(pvpSelectEnemy);
    }

    public void ButtonHistory() {
        panelTemp = Instantiate(Resources.Load(strHistory, typeof(GameObject))) as GameObject;
        panelTemp.transform.SetParent(_Top.parentTop);
        panelTemp.transform.localScale = new Vector3(1f, 1f, 1f);
        panelTemp.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        panelTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
        panelTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
        panelTemp.GetComponent<PvPHistory_Mode_2>().GetObject(pvpSelectEnemy);
    }

    public void ButtonLeaderboard() {
        panelTemp = Instantiate(Resources.Load(strLeaderboard, typeof(GameObject))) as GameObject;
        panelTemp.transform.SetParent(_Top.parentTop);
        panelTemp.transform.localScale = new Vector3(1f, 1f, 1f);
        panelTemp.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        panelTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
        panelTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
        panelTemp.GetComponent<PvPLeaderbroad_Mode_2>().GetObject(pvpSelectEnemy);
    }

    public void ButtonClose() {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Only the locally cached energy is checked here; the server performs the decrement. A
    /// successful start runs SubEnergy, then UpdateEquipmentForUser, then loads the scene.
    /// </summary>
    public void ButtonStartGame() {
        if (DataControl.Instance.getUserPvP.energy > 0) {
            loadingTemp.SetActive(true);
            StartCoroutine(SubEnergy(SaveGameController.userId));
        }
        else
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_you_have_to_energy"));
    }

    public void ButtonOpenDialogBuyEnergy() {
        dialogBuyEnergy.SetActive(true);
    }

    public void ButtonNoInBuyEnergy() {
        dialogBuyEnergy.SetActive(false);
    }

    /// <summary>
    /// The dialog closes right after the request starts, without waiting for its result.
    /// </summary>
    public void ButtonYesInBuyEnergy() {
        ButtonResetEnergy();
        dialogBuyEnergy.SetActive(false);
    }

    /// <summary>
    /// The 50-diamond price is checked locally; diamonds are deducted only after the server
    /// confirms in AddEnergy.
    /// </summary>
    private void ButtonResetEnergy() {
        if (DataControl.Instance.GetDiamond() >= 50) {
            loadingTemp.SetActive(true);
            StartCoroutine(AddEnergy(SaveGameController.userId));
        }
        else
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_not_enough_diamond"));
    }

    /// <summary>
    /// Asks the server to decrease energy with a GET request. Only a response that parses to 1
    /// continues: the current local hero slots, runes and hero info are serialized and uploaded
    /// before the match can start.
    /// </summary>
    IEnumerator SubEnergy(string userID) {
        string url = "http://game-server.example/PVPMode.php?DecreaseEnergy" + "&userID=" + WWW.EscapeURL(userID);

        WWWForm form = new WWWForm();
        WWW w = new WWW(url);
        yield return w;
        if (w.error != null) {
            loadingTemp.SetActive(false);
            Debug.Log(w.error);
        }
        else {
            loadingTemp.SetActive(false);
            Debug.Log(w.text);
            if (int.Parse(w.text) == 1) {
                // Update Player Equipment
                HeroSlots _heroSlots = DataControl.Instance.GetHeroSlotObject();
                RuneData _runeData = DataControl.Instance.GetRune();
                HeroInfo _heroInfo = DataControl.Instance.GetObjectHeroInfo();
                string _heroSlotsString = JsonUtility.ToJson(_heroSlots);
                string _runeDataString = JsonUtility.ToJson(_runeData);
                string _heroInfoString = JsonUtility.ToJson(_heroInfo);
                // pvpSelectEnemy is this component, so this is the same loading object as
                // loadingTemp.
                pvpSelectEnemy.loadingTemp.SetActive(true);
                StartCoroutine(UpdateEquipmentForUser(SaveGameController.userId, _heroSlotsString, _runeDataString, _heroInfoString));
            }
            else
                DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
    }

    /// <summary>
    /// Posts a ResetEnergy request. On a response of 1, it deducts 50 diamonds through SubDiamond,
    /// which also takes the diamond text, sets the local energy to 5, refreshes the label and
    /// confirms with a dialog.
    /// </summary>
    IEnumerator AddEnergy(string userID) {
        string url = "http://game-server.example/PVPMode.php";
        WWWForm form = new WWWForm();
        form.AddField("ResetEnergy", "");
        form.AddField("userID", userID);
        WWW w = new WWW(url, form);
        yield return w;
        if (w.error != null) {
            loadingTemp.SetActive(false);
            Debug.Log(w.error);
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(this.gameObject);
        }
        else {
            loadingTemp.SetActive(false);
            Debug.Log(w.text);
            if (int.Parse(w.text) == 1) {
                DataControl.Instance.SubDiamond(50, _Main.diamondText);
                DataControl.Instance.getUserPvP.energy = 5;
                myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/" + "5";
                DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_buy_energy_is_success"));
            }
            else
                DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_buy_energy_is_fail"));
        }
    }

    /// <summary>
    /// Opening hero selection is delegated to PvPManager.
    /// </summary>
    public void ButtonOpenSelectHero() {
        _PvP.ButtonOpenPanelSelectHero_PvP_Mode2();
    }

    /// <summary>
    /// Registers the player after GetEnemy receives "2". It uses the two lowest unlocked hero
    /// indexes: with unlock flags [0,1,0,1,1], heroes 1 and 3 are sent. Each hero's power comes
    /// from getFightValue, fed the four values from SumValueIndexHero (passed as [1],[2],[0],[3])
    /// and the sum of skill levels 1 to 3.
    /// </summary>
    private IEnumerator CreateNewUserMode2() {
        // Check Hero
        List<int> lstCheckEnoughHero = new List<int>();
        UnlockHero _unlockHero = DataControl.Instance.GetUnlockHero();
        for (int i = 0; i < _unlockHero.hero.Length; i++) {
            if (_unlockHero.hero[i] == 1)
                lstCheckEnoughHero.Add(i);
        }

        if (lstCheckEnoughHero.Count >= 2) { // Send Data
            // Waits for the location lookup so countryCode, countryFlag and timeZone are filled
            // before they are sent.
            yield return StartCoroutine(GetLocalTime());
            // Send Data
            string _userId = SaveGameController.userId;
            string _userName = SaveGameController.userName;

            HeroSlots _heroSlots = DataControl.Instance.GetHeroSlotObject();
            RuneData _runeData = DataControl.Instance.GetRune();
            HeroInfo _heroInfo = DataControl.Instance.GetObjectHeroInfo();
            int _activeHero_1 = lstCheckEnoughHero[0];
            int _activeHero_2 = lstCheckEnoughHero[1];
            int _levelHero_1 = _heroInfo.lstInfo[_activeHero_1].level;
            int _levelHero_2 = _heroInfo.lstInfo[_activeHero_2].level;
            int[] _hero_1 = new int[4];
            _hero_1 = HeroRecipe.Instance.SumValueIndexHero(_activeHero_1);
            int _hero_1_LevelSkill = DataControl.Instance.GetLevelSkill(_activeHero_1, 1) + DataControl.Instance.GetLevelSkill(_activeHero_1, 2) + DataControl.Instance.GetLevelSkill(_activeHero_1, 3);
            int _powerHero_1 = (int)HeroRecipe.Instance.getFightValue(_hero_1[1], _hero_1[2], _hero_1[0], _hero_1[3], _hero_1_LevelSkill);
            int[] _hero_2 = new int[4];
            _hero_2 = HeroRecipe.Instance.SumValueIndexHero(_activeHero_2);
            int _hero_2_LevelSkill = DataControl.Instance.GetLevelSkill(_activeHero_2, 1) + DataControl.Instance.GetLevelSkill(_activeHero_2, 2) + DataControl.Instance.GetLevelSkill(_activeHero_2, 3);
            int _powerHero_2 = (int)HeroRecipe.Instance.getFightValue(_hero_2[1], _hero_2[2], _hero_2[0], _hero_2[3], _hero_2_LevelSkill);
            // Writes both picks into local PvP data, which GetPvP_Mode then reads back to
            // serialize into the pvpData field.
            DataControl.Instance.AddHero_Mode_2(_activeHero_1, _levelHero_1, _powerHero_1, _activeHero_2, _levelHero_2, _powerHero_2);
            PvPData _pvpData = DataControl.Instance.GetPvP_Mode();

            string _heroSlotsString = JsonUtility.ToJson(_heroSlots);
            string _runeDataString = JsonUtility.ToJson(_runeData);
            string _heroInfoString = JsonUtility.ToJson(_heroInfo);
            string _pvp = JsonUtility.ToJson(_pvpData);
            yield return StartCoroutine(SendUserMode2(_userId, _userName, countryCode, timeZone, _heroSlotsString, _runeDataString, _heroInfoString, _pvp, countryFlag));
        }
    }

    /// <summary>
    /// Posts the registration form; the empty InsertNewUserMode2 field selects the action. A
    /// response of 1 reloads the user through GetUser, which then requests competitors again.
    /// </summary>
    private IEnumerator SendUserMode2(string userId, string userName, string country, string timeZone, string itemData, string runeData, string skillData, string pvpData, string flag) {
        WWWForm form = new WWWForm();
        form.AddField("InsertNewUserMode2", "");
        form.AddField("userID", userId);
        form.AddField("userName", userName);
        form.AddField("country", country);
        form.AddField("timeZone", timeZone);
        form.AddField("itemData", itemData);
        form.AddField("runeData", runeData);
        form.AddField("skillData", skillData);
        form.AddField("pvpData", pvpData);
        form.AddField("flag", flag);
        string url = "http://game-server.example/PVPMode.php";
        WWW w = new WWW(url, form);
        yield return w;
        if (w.error != null) {
            loadingTemp.SetActive(false);
            Debug.Log(w.error);
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
        else {
            loadingTemp.SetActive(false);
            Debug.Log(w.text);
            if (int.Parse(w.text) == 1) {
                loadingTemp.SetActive(true);
                StartCoroutine(GetUser(SaveGameController.userId));
            }
            else
                DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
    }

    /// <summary>
    /// Requests IP-based location JSON and reads the country code, country flag and time zone id
    /// into the fields used for registration. On a network error, it shows a dialog and destroys
    /// the screen.
    /// </summary>
    IEnumerator GetLocalTime() {
        string strUrl = "http://api.ipstack.com/check?access_key=YOUR_IPSTACK_ACCESS_KEY&format=1";
        WWW w = new WWW(strUrl);
        yield return w;
        if (w.error != null) {
            Debug.Log(w.error);
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(this.gameObject);
        }
        else {
            TimeServer _timeServer = JsonUtility.FromJson<TimeServer>(w.text);
            countryCode = _timeServer.country_code;
            countryFlag = _timeServer.location.country_flag;
            timeZone = _timeServer.time_zone.id;
        }
    }

    /// <summary>
    /// Posts the serialized equipment with the UpdatePlayerEquipment flag. Only the exact text "1"
    /// starts the match: it sets the mode-2 refresh flag to 1, isPvP to 2 and
    /// LoadingController.typeLoading to 1, then loads the "Loading" scene.
    /// </summary>
    IEnumerator UpdateEquipmentForUser(string userID, string itemData, string runeData, string skillData) {
        string url = "http://game-server.example/PVPMode.php";
        WWWForm form = new WWWForm();
        form.AddField("UpdatePlayerEquipment", "");
        form.AddField("userID", userID);
        form.AddField("itemData", itemData);
        form.AddField("runeData", runeData);
        form.AddField("skillData", skillData);
        WWW w = new WWW(url, form);
        yield return w;
        if (w.error != null) {
            pvpSelectEnemy.loadingTemp.SetActive(false);
            Debug.Log(w.error);
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
        else {
            pvpSelectEnemy.loadingTemp.SetActive(false);
            Debug.Log(w.text);
            if (w.text == "1") {
                DataControl.Instance.SetPvPIsFreshMode(2, 1);
                DataControl.Instance.isPvP = 2;
                LoadingController.typeLoading = 1;
                SceneManager.LoadScene("Loading");
            }
            else
                DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
    }

    /// <summary>
    /// Builds the image URL from the upper-cased country code.
    /// </summary>
    IEnumerator SetFlag(string countryCode, Image flagImage) {
        string url = "http://game-server.example/Flags/" + countryCode.ToUpper() + ".png";
        WWW www = new WWW(url);
        yield return www;
        // A failed download, or a code with no image, leaves the flag hidden.
        if (www.error != null) {
            www.Dispose();
            yield break;
        }
        // The texture is read before Dispose releases the request.
        Texture2D texture = www.texture;
        www.Dispose();
        // The sprite covers the whole texture with a bottom-left pivot, and the image is activated
        // only after a successful download.
        flagImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        flagImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reloads the player's PvP record after registration. "-1" is only logged and the screen stays
    /// open; "0" shows an error and closes it. Any other text is parsed as GetUserPvP, updates the
    /// power and energy labels and requests competitors again through GetEnemyMode2.
    /// </summary>
    IEnumerator GetUser(string userID) {
        string url = "http://game-server.example/PVPMode.php?GetUser" + "&userID=" + WWW.EscapeURL(userID);
        WWW w = new WWW(url);
        yield return w;
        if (w.error != null) {
            Debug.Log(w.error);
            loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(this.gameObject);
        }
        else {
            loadingTemp.SetActive(false);
            if (w.text == "-1")
                Debug.Log(w.text);
            else if (w.text == "0") {
                Debug.Log(w.text);
                DataControl.Instance.CreateDialog(LocalizationManager.GetTranslation("pvp_cannot_load_data"));
                Destroy(this.gameObject);
            }
            else {
                Debug.Log(w.text);
                DataControl.Instance.getUserPvP = JsonUtility.FromJson<GetUserPvP>(w.text);
                PvPData _pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
                myPowerText.text = _pvpData.powerHeroPickMode2[0] + " & " + _pvpData.powerHeroPickMode2[1];
                myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/" + "5";
                GetEnemyMode2();
            }
        }
    }
}
