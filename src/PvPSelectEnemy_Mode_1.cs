/*
 * Drives the mode-1 PvP opponent screen: it asks the game server for a list of competitors, fills
 * one UI slot per competitor with its hero animation, name, rank, power and flag, and keeps one
 * selected slot in DataControl.Instance.lstPvP. A "2" reply starts a registration chain: an IP
 * geolocation lookup, then the player's hero 0 data is built and posted, the user record is
 * fetched, and the competitor fetch runs again. Starting a fight spends energy on the server,
 * uploads current equipment, then loads the Loading scene. GetObject must run before any button
 * that uses _PvP, _Top or _Main, and before the first reply is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System;

public class PvPSelectEnemy_Mode_1 : MonoBehaviour
{
	/// <summary>
	/// Resources paths of the panel prefabs that ButtonLeaderboard, ButtonHistory and ButtonReward
	/// instantiate.
	/// </summary>
	private string strLeaderboard = "Dialogs/PvP/PanelLeaderboard_Mode_1";
	private string strHistory = "Dialogs/PvP/PanelHistory_Mode_1";
	private string strReward = "Dialogs/PvP/PanelReward_Mode_1";

	/// <summary>
	/// Set in Start to this screen's own component and handed to each opened panel and used for its
	/// loading overlay.
	/// </summary>
	PvPSelectEnemy_Mode_1 pvpSelectEnemy;

	GameObject panelTemp;
	public GameObject loadingTemp;
	private PvPManager _PvP;
	private TopControl _Top;
	private MainControl _Main;

	public SkeletonAnimation[] anim;

	public GameObject[] slectedHeroObject;

	public Button[] btnEnemy;
	public Text[] nameUserText;
	public Image[] flag;
	public Text[] powerUserText;
	public Text[] rankUserText;

	public Text myPowerText;
	public Text myRankText;
	public Text myEnergyText;
	public Text goldText;
	public Text diamondText;

	public GameObject dialogBuyEnergy;

	/// <summary>
	/// Filled by GetLocalTime and posted by CreateNewUserMode1 when registering; until the lookup
	/// succeeds they keep their initial values.
	/// </summary>
	string countryCode = "";
	string countryFlag = "";
	string timeZone = "";

	/// <summary>
	/// Stores the managers this screen calls into; Start does not set them.
	/// </summary>
	public void GetObject(PvPManager _PvP, TopControl _Top, MainControl _Main)
	{
		this._PvP = _PvP;
		this._Top = _Top;
		this._Main = _Main;
	}

	void Start()
	{
		pvpSelectEnemy = gameObject.GetComponent<PvPSelectEnemy_Mode_1>();

		GetEnemyMode1();
	}

	#region Mode1
	public void GetEnemyMode1()
	{
		loadingTemp.SetActive(true);
		// The third argument is passed as the isRefresh query value; type 0 is sent as
		// GetCompetitor.
		StartCoroutine(GetEnemy(SaveGameController.userId, 0, DataControl.Instance.saveIsFresh.isFreshGetEnemyMode1));
	}

	/// <summary>
	/// Outcomes by reply body: "2" registers the user and fetches again later, "0" reports failure
	/// and destroys the screen, anything else is parsed as the competitor JSON.
	/// </summary>
	IEnumerator GetEnemy(string _userId, int type, int isRefresh)
	{
		string url = "http://game-server.example/PVPMode.php?GetCompetitor=" + type + "&userID=" + WWW.EscapeURL(_userId) + "&isRefresh=" + isRefresh;

		var w = new WWW(url);
		yield return w;
		if (w.error != null)
		{
			loadingTemp.SetActive(false);
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			Destroy(gameObject);
		}
		else
		{
			string chk = w.text;

			if (chk == "2") // user not create
			{
				loadingTemp.SetActive(true);
				StartCoroutine(CreateNewUserMode1());
			}
			else if (chk != "0")
			{
				// This fetch succeeded, so mode 1 is set back to 0 here; UpdateEquipmentForUser
				// sets it to 1 before a battle.
				DataControl.Instance.SetPvPIsFreshMode(1, 0);

				DataControl.Instance._getEnemy_PvP_Mode = JsonUtility.FromJson<GetEnemy_PvP>(w.text);
				// Clearing the selection first lets ButtonSelectEnemy1 below add slot 0 without
				// RemoveEnemyMode1 touching a slot from an earlier list.
				DataControl.Instance.lstPvP.Clear();

				DataControl.Instance.AddGold(0, goldText);
				DataControl.Instance.AddDiamond(0, diamondText);

				// ShowUIPlayer reads getUserPvP, so that data must already be loaded, either
				// earlier or by GetUser during registration.
				ShowUI_Mode1();
				ShowUIPlayer();
				ButtonSelectEnemy1();

				loadingTemp.SetActive(false);
			}
			else
			{
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_find_enemy_fail"));
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// Waits for the location lookup so countryCode, timeZone and countryFlag are set before they
	/// are posted.
	/// </summary>
	IEnumerator CreateNewUserMode1()
	{
		yield return StartCoroutine(GetLocalTime());

		string userId = SaveGameController.userId;
		string userName = SaveGameController.userName;

		HeroSlots heroSlot = DataControl.Instance.GetHeroSlotObject();

		RuneData runeData = DataControl.Instance.GetRune();

		HeroInfo heroInfo = DataControl.Instance.GetObjectHeroInfo();

		// Only hero 0 is registered; its level and computed fight value are stored as the mode-1
		// pick through AddHero_Mode_1 before the PvP data is serialized, so pvpData reflects that
		// pick.
		int idHero = 0;
		int levelFull = heroInfo.lstInfo[idHero].level;

		int[] tempValueAllIndex = new int[4];
		// Index order is 0 health, 1 attack, 2 defend, 3 critical, which is why the arguments
		// below are taken out of order.
		tempValueAllIndex = HeroRecipe.Instance.SumValueIndexHero(idHero);
		int tempSkillLevel = DataControl.Instance.GetLevelSkill(idHero, 1) + DataControl.Instance.GetLevelSkill(idHero, 2) + DataControl.Instance.GetLevelSkill(idHero, 3);

		int fightValue = (int)HeroRecipe.Instance.getFightValue(
		tempValueAllIndex[1], // attack
		tempValueAllIndex[2], // defend
		tempValueAllIndex[0], // health
		tempValueAllIndex[3], // critical
		tempSkillLevel);

		DataControl.Instance.AddHero_Mode_1(idHero, levelFull, fightValue);

		PvPData pvpData = DataControl.Instance.GetPvP_Mode();

		yield return StartCoroutine(SendUserMode1(userId, userName, countryCode, timeZone, JsonUtility.ToJson(heroSlot), JsonUtility.ToJson(runeData), JsonUtility.ToJson(heroInfo), JsonUtility.ToJson(pvpData), countryFlag));
	}


	void ShowUI_Mode1()
	{	
		// Only as many slots are filled as every array can hold; for example 5 competitors with 5
		// buttons but 4 flag images fill slots 0 to 3.
		int count = Mathf.Min(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor.Length, btnEnemy.Length, anim.Length, nameUserText.Length, rankUserText.Length, powerUserText.Length, flag.Length);

		for (int i = 0; i < count; i++)
		{
			btnEnemy[i].enabled = true;

			// Each competitor carries its data as nested JSON strings, each parsed separately into
			// the same types the local player uploads.
			HeroSlots heroSlots = JsonUtility.FromJson<HeroSlots>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].itemData);
			RuneData runeData = JsonUtility.FromJson<RuneData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].runeData);
			HeroInfo heroInfo = JsonUtility.FromJson<HeroInfo>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].skillData);
			PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].pvpData);

			int heroIDPickMode = pvpData.heroIDPickMode1;
			int levelHeroPickmode = pvpData.levelHeroPickMode1;
			int powerHeroPickmode = pvpData.powerHeroPickMode1;

			// A hero id with no matching skeleton asset skips the slot, leaving its animation,
			// texts and flag untouched while its button stays enabled.
			if (heroIDPickMode < 0 || heroIDPickMode >= _Main.HeroAsset.Length)
			{
				continue;
			}

			// setup name, rank and power of hero
			anim[i].gameObject.SetActive(true);
			anim[i].skeletonDataAsset = _Main.HeroAsset[heroIDPickMode];
			// Passing true reinitializes the skeleton so the new asset replaces whatever the slot
			// showed before.
			anim[i].Initialize(true);

			nameUserText[i].text = DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].userName;
			rankUserText[i].text = DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].rankMode1.ToString();
			powerUserText[i].text = powerHeroPickmode.ToString();

			// Flags load asynchronously per slot and appear only once their download finishes.
			StartCoroutine(SetFlag(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[i].country, flag[i]));
		}
	}


	void ShowUIPlayer()
	{
		PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);

		// setup name ,rank and power of player
		myRankText.text = DataControl.Instance.getUserPvP.rankMode1.ToString();
		myPowerText.text = pvpData.powerHeroPickMode1.ToString();
		// Energy is shown against a fixed maximum of 5, the value AddEnergy restores.
		myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/5";
	}

	IEnumerator SendUserMode1(string userId, string userName, string country, string timeZone, string itemData, string runeData, string skillData, string pvpData, string flag)
	{
		WWWForm form = new WWWForm();

		// The empty InsertNewUserMode1 field selects the server action; the other fields carry the
		// serialized player data.
		form.AddField("InsertNewUserMode1", "");
		form.AddField("userID", userId);
		form.AddField("userName", userName);
		form.AddField("country", country);
		form.AddField("timeZone", timeZone);
		form.AddField("itemData", itemData);
		form.AddField("runeData", runeData);
		form.AddField("skillData", skillData);
		form.AddField("pvpData", pvpData);
		form.AddField("flag", flag);

        var url = "http://game-server.example/PVPMode.php";
		WWW w = new WWW(url, form);
		yield return w;
		if (w.error != null)
		{
			loadingTemp.SetActive(false);

			Debug.Log(w.error);
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
		}
		else
		{
			loadingTemp.SetActive(false);

			Debug.Log(w.text);
			// The reply body is expected to be an integer; 1 means the user was created and
			// triggers GetUser, which in turn refetches the competitors.
			if (int.Parse(w.text) == 1)
			{
				loadingTemp.SetActive(true);
				StartCoroutine(GetUser(SaveGameController.userId));
			}
			else
			{
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			}
		}
	}

	IEnumerator GetLocalTime()
	{
		string url = "http://api.ipstack.com/check?access_key=YOUR_IPSTACK_ACCESS_KEY&format=1";

		var w = new WWW(url);
		yield return w;
		if (w.error != null)
		{
			Debug.Log(w.error);
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			// Destroying the screen here ends its coroutines, so registration does not continue
			// after a failed lookup.
			Destroy(gameObject);
		}
		else
		{
			// Reads country_code, location.country_flag and time_zone.id from the geolocation JSON
			// into the fields used for registration.
			TimeServer timeServer = JsonUtility.FromJson<TimeServer>(w.text);

			countryCode = timeServer.country_code;
			countryFlag = timeServer.location.country_flag;
			timeZone = timeServer.time_zone.id;
		}
	}

	/// <summary>
	/// UI entry points mapping the five enemy buttons to slot indexes 0 to 4; ButtonSelectEnemy1 is
	/// also called after each fetch to preselect slot 0.
	/// </summary>
	public void ButtonSelectEnemy1()
	{
		AddEnemyMode1(0);
	}
	public void ButtonSelectEnemy2()
	{
		AddEnemyMode1(1);
	}
	public void ButtonSelectEnemy3()
	{
		AddEnemyMode1(2);
	}
	public void ButtonSelectEnemy4()
	{
		AddEnemyMode1(3);
	}
	public void ButtonSelectEnemy5()
	{
		AddEnemyMode1(4);
	}

	/// <summary>
	/// The argument is a slot index, not a hero id; lstPvP holds at most one entry because any
	/// previous selection is removed before adding.
	/// </summary>
	void AddEnemyMode1(int idHero)
	{
		if (DataControl.Instance.lstPvP.Count > 0)
		{
			RemoveEnemyMode1();
		}

		DataControl.Instance.lstPvP.Add(idHero);
		slectedHeroObject[idHero].SetActive(true);
		// The selected slot switches to its looping selected animation; RemoveEnemyMode1 restores
		// the idle animation on the slot it deselects.
		anim[idHero].state.SetAnimation(0, "zhandoudaiji", true);
	}

	/// <summary>
	/// Reads lstPvP[0] before clearing it, so it must only run when the list is non-empty, as
	/// AddEnemyMode1 checks.
	/// </summary>
	void RemoveEnemyMode1()
	{
		slectedHeroObject[DataControl.Instance.lstPvP[0]].SetActive(false);
		anim[DataControl.Instance.lstPvP[0]].state.SetAnimation(0, "daiji", true);
		DataControl.Instance.lstPvP.Clear();
	}

	public void ButtonOpenSelectHero()
	{
		_PvP.ButtonOpenPanelSelectHero_PvP();
	}

	public void ButtonLeaderboard()
	{
		// Each panel is parented under the top control's container, scale reset to 1, and zero
		// offsets so it fills the parent when its anchors stretch.
		panelTemp = Instantiate(Resources.Load(strLeaderboard, typeof(GameObject))) as GameObject;
		panelTemp.transform.SetParent(_Top.parentTop);
		panelTemp.transform.localScale = new Vector3(1, 1, 1);
		panelTemp.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
		panelTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
		panelTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
		panelTemp.GetComponent<PvPLeaderboard_Mode_1>().GetObject(pvpSelectEnemy);
	}

	public void ButtonHistory()
	{
		panelTemp = Instantiate(Resources.Load(strHistory, typeof(GameObject))) as GameObject;
		panelTemp.transform.SetParent(_Top.parentTop);
		panelTemp.transform.localScale = new Vector3(1, 1, 1);
		panelTemp.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
		panelTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
		panelTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
		panelTemp.GetComponent<PvPHistory_Mode_1>().GetObject(pvpSelectEnemy);
	}

	public void ButtonReward()
	{
		panelTemp = Instantiate(Resources.Load(strReward, typeof(GameObject))) as GameObject;
		panelTemp.transform.SetParent(_Top.parentTop);
		panelTemp.transform.localScale = new Vector3(1, 1, 1);
		panelTemp.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
		panelTemp.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
		panelTemp.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
		panelTemp.GetComponent<PvPReward_Mode_1>().GetObject(pvpSelectEnemy);
	}

	public void ButtonClose()
	{
		Destroy(gameObject);
	}


	public void ButtonStartGame()
	{
		// Energy is checked locally; the server decrement happens in SubEnergy before the battle
		// starts.
		if (DataControl.Instance.getUserPvP.energy > 0)
		{
			loadingTemp.SetActive(true);
			StartCoroutine(SubEnergy(SaveGameController.userId));
		}
		else
		{
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_you_have_to_energy"));
		}
	}

	void ButtonResetEnergy()
	{
		// Requires at least 50 diamonds locally, the same amount AddEnergy subtracts after the
		// server confirms.
		if (DataControl.Instance.GetDiamond() >= 50)
		{
			loadingTemp.SetActive(true);
			StartCoroutine(AddEnergy(SaveGameController.userId));
		}
		else
		{
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_not_enough_diamond"));
		}
	}

	IEnumerator SubEnergy(string userID)
	{
		// Sends the request as a GET with the action name as a bare query key.
		string url = "http://game-server.example/PVPMode.php?DecreaseEnergy&userID=" + WWW.EscapeURL(userID);

		WWWForm form = new WWWForm();
		var w = new WWW(url);
		yield return w;
		if (w.error != null)
		{
			loadingTemp.SetActive(false);
			Debug.Log(w.error);
		}
		else
		{
			loadingTemp.SetActive(false);
			Debug.Log(w.text);

			// On success the current equipment is uploaded so the server has the player's latest
			// items, runes and skills before the battle scene loads.
			if (int.Parse(w.text) == 1)
			{
				HeroSlots heroSlot = DataControl.Instance.GetHeroSlotObject();
				RuneData runeData = DataControl.Instance.GetRune();
				HeroInfo heroInfo = DataControl.Instance.GetObjectHeroInfo();

				pvpSelectEnemy.loadingTemp.SetActive(true);

				StartCoroutine(UpdateEquipmentForUser(SaveGameController.userId, JsonUtility.ToJson(heroSlot), JsonUtility.ToJson(runeData), JsonUtility.ToJson(heroInfo)));
			}
			else
			{
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			}
		}
	}

	public void ButtonOpenDialogBuyEnergy()
	{
		dialogBuyEnergy.SetActive(true);
	}

	public void ButtonNoInBuyEnergy()
	{
		dialogBuyEnergy.SetActive(false);
	}

	public void ButtonYesInBuyEnergy()
	{
		// The dialog closes right away; the outcome is shown later by AddEnergy's own dialog.
		ButtonResetEnergy();
		dialogBuyEnergy.SetActive(false);
	}

	IEnumerator AddEnergy(string userID)
	{
		string url = "http://game-server.example/PVPMode.php";

		WWWForm form = new WWWForm();

		form.AddField("ResetEnergy", "");
		form.AddField("userID", userID);

		WWW w = new WWW(url, form);
		yield return w;
		if (w.error != null)
		{
			loadingTemp.SetActive(false);

			Debug.Log(w.error);
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			Destroy(gameObject);
		}
		else
		{
			loadingTemp.SetActive(false);

			Debug.Log(w.text);
			if (int.Parse(w.text) == 1)
			{	
				// Subtracts 50 through the main screen's label, then adds 0 with this panel's
				// diamond label; energy is set to the maximum 5 locally to match the server reset.
				DataControl.Instance.SubDiamond(50, _Main.diamondText);
				DataControl.Instance.AddDiamond(0, diamondText);
				DataControl.Instance.getUserPvP.energy = 5;
				myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/5";
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_buy_energy_is_success"));
			}
			else
			{
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_buy_energy_is_fail"));
			}
		}
	}

    #region Calculator fight value

    /// <summary>
    /// Returns four stats in the order health, attack, defend, critical, each being item total plus
    /// base hero value for the level and star plus rune bonus; for example item health 100, base
    /// 500 and rune 20 give 620.
    /// </summary>
    public int[] SumValueIndexHero(int idHero, int level, int star, int levelRune, HeroSlots heroSlot)
    {
        int[] tempvalueIndex = new int[4];
        int[] valueIndex = new int[4];
        valueIndex = GetValueIndexItem(idHero, heroSlot);
		int[] nakedIndex = new int[4];

        nakedIndex[0] = (int)HeroRecipe.Instance.getNakedHP(idHero, level, star);
        nakedIndex[1] = (int)HeroRecipe.Instance.getNakedAtt(idHero, level, star);
        nakedIndex[2] = (int)HeroRecipe.Instance.getNakedDef(idHero, level, star);
        nakedIndex[3] = (int)HeroRecipe.Instance.getNakedCrit(idHero, level, star);

		int[] valueRune = new int[4];

        valueRune[0] = HeroRecipe.Instance.RuneHPValue(levelRune);
        valueRune[1] = HeroRecipe.Instance.RuneAttValue(levelRune);
        valueRune[2] = HeroRecipe.Instance.RuneDefValue(levelRune);
        valueRune[3] = HeroRecipe.Instance.RuneCritValue(levelRune);

		for (int i = 0; i < tempvalueIndex.Length; i++)
        {
            tempvalueIndex[i] = valueIndex[i] + nakedIndex[i] + valueRune[i];
        }

        return tempvalueIndex;
    }

    /// <summary>
    /// Sums each stat over the first SLOT_ARRAY_LENGTH slots of the hero's item list, so that list
    /// must hold at least that many slots.
    /// </summary>
    private int[] GetValueIndexItem(int idHero, HeroSlots heroSlot)
    {
        int[] temp = new int[4];
        for (int i = 0; i < Constants.SLOT_ARRAY_LENGTH; i++)
        {
            temp[0] = temp[0] + heroSlot.lstItemSlots[idHero].lstSlot[i].healthItem;
            temp[1] = temp[1] + heroSlot.lstItemSlots[idHero].lstSlot[i].damageItem;
            temp[2] = temp[2] + heroSlot.lstItemSlots[idHero].lstSlot[i].armorItem;
            temp[3] = temp[3] + heroSlot.lstItemSlots[idHero].lstSlot[i].critItem;
        }

        return temp;
    }

    #endregion

    IEnumerator UpdateEquipmentForUser(string userID, string itemData, string runeData, string skillData)
	{
		string url = "http://game-server.example/PVPMode.php";

		WWWForm form = new WWWForm();

		form.AddField("UpdatePlayerEquipment", "");
		form.AddField("userID", userID);
		form.AddField("itemData", itemData);
		form.AddField("runeData", runeData);
		form.AddField("skillData", skillData);

		WWW w = new WWW(url, form);
		yield return w;
		if (w.error != null)
		{
			pvpSelectEnemy.loadingTemp.SetActive(false);

			Debug.Log(w.error);
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
		}
		else
		{
			pvpSelectEnemy.loadingTemp.SetActive(false);
			Debug.Log(w.text);

			if (w.text == "1")
			{
				// Mode 1 is set to 1 before leaving, and these values are set before LoadScene so
				// the Loading scene can read them.
				DataControl.Instance.SetPvPIsFreshMode(1,1);
				DataControl.Instance.isPvP = 1;
				LoadingController.typeLoading = 1;
				SceneManager.LoadScene("Loading");
			}
			else
			{
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			}
		}
	}

	IEnumerator SetFlag(string countryCode, Image flagImage)
	{
		// The country code is upper-cased to form the image file name on the server.
		string URL = "http://game-server.example/Flags/" + countryCode.ToUpper() + ".png";

		WWW www = new WWW(URL);
		yield return www;

		// A failed download, or a code with no image, leaves the flag hidden.
		if (www.error != null)
		{
			www.Dispose();
			yield break;
		}
		Texture2D texture = www.texture;
		www.Dispose();
		// The pivot at (0, 0) puts the sprite's origin at its bottom-left corner; the image is
		// shown only after the sprite is assigned.
		flagImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
		flagImage.gameObject.SetActive(true);
	}

	/// <summary>
	/// Reply "-1" only logs and leaves the screen open without data, "0" reports failure and closes
	/// it, and any other body is parsed as the user JSON.
	/// </summary>
	IEnumerator GetUser(string userID)
	{
		string url = "http://game-server.example/PVPMode.php?GetUser&userID=" + WWW.EscapeURL(userID);

		WWW w = new WWW(url);
		yield return w;
		if (w.error != null)
		{
			Debug.Log(w.error);
			
			loadingTemp.SetActive(false);
			DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
			Destroy(gameObject);
		}
		else
		{
			loadingTemp.SetActive(false);

			if (w.text == "-1")
			{
				Debug.Log(w.text);
			}
			else if (w.text == "0")
			{
				Debug.Log(w.text);
				DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
				Destroy(gameObject);
			}
			else
			{
				Debug.Log(w.text);

				DataControl.Instance.getUserPvP = JsonUtility.FromJson<GetUserPvP>(w.text);

				PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);

				myPowerText.text = pvpData.powerHeroPickMode1.ToString();
				myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/5";

				// Fetching again now finds the registered user, so the competitor list is shown.
				GetEnemyMode1();
			}
		}
	}
	#endregion
}
