/*
 * Runs the entry flow into the two PvP modes. A mode button records which mode was picked, checks
 * its preconditions and asks the PvP server for the saved user. The reply decides the next step:
 * an unknown user gets the register panel, a blocked user gets a message, and anyone else gets
 * that mode's enemy-selection panel, built from a Resources prefab under the parent passed to
 * GetObject. Registering first looks up country and time zone by IP, records the player's hero in
 * the mode's PvP data and posts everything as form fields. A reply of 1 presses the same mode
 * button again, so the lookup reruns for the new user.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PvPManager : MonoBehaviour {

    public PvPManager _PvP;

    string strSelectHeroPvP1 = "Dialogs/PvP/PanelSelectHero_PvP_Mode_1";
    string strSelectEnemyPvP_Mode_1 = "Dialogs/PvP/PanelSelectEnemy_PvP_Mode_1";

    string strSelectHeroPvP2 = "Dialogs/PvP/PanelSelectHero_PvP_Mode_2";
    string strSelectEnemyPvP_Mode_2 = "Dialogs/PvP/PanelSelectEnemy_PvP_Mode_2";

    /// <summary>
    /// Set only by GetObject and handed on to the enemy and hero panels this manager creates.
    /// </summary>
    TopControl _Top;
    ShopControl _Shop;
    MainControl _Main;
    /// <summary>
    /// Every panel instantiated here is reparented under this transform.
    /// </summary>
    private Transform parentTop;

    public GameObject panelRegister;
    public InputField nameFieldText;

    /// <summary>
    /// Hold the latest panel instances; opening another panel of the same kind overwrites the
    /// reference.
    /// </summary>
    public GameObject pvpTempSelectHero;
    public GameObject pvpTempSelectEnemy;

    /// <summary>
    /// Shown by the mode buttons before the user lookup starts; GetUser hides it again on every
    /// reply branch.
    /// </summary>
    public GameObject loadingObject;

    /// <summary>
    /// Filled by GetLocalTime from the geolocation reply and sent with the registration form; they
    /// stay empty until that request succeeds.
    /// </summary>
    string countryCode = "";
    string countryFlag = "";
    string timeZone = "";

    /// <summary>
    /// Mode picked by the player, 1 for 1vs1 and 2 for 2vs2; ButtonRegister and GetUser branch on
    /// it, and any other value makes both open nothing.
    /// </summary>
    public int idButton;

    /// <summary>
    /// Call before any button, so the panels opened later get these references rather than null.
    /// </summary>
    public void GetObject(TopControl _Top, ShopControl _Shop, MainControl _Main, Transform parentTop)
    {
        this._Top = _Top;
        this._Shop = _Shop;
        this._Main = _Main;
        this.parentTop = parentTop;
    }

    public void Button1vs1()
    {
        idButton = 1;
        // A non-empty user id is required before the server is asked; GetUser then chooses between
        // registration and the enemy panel.
        if (SaveGameController.userId != "")
        {
            loadingObject.SetActive(true);
            StartCoroutine(GetUser(SaveGameController.userId));
        }
        else
        {
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_you_must_login"));
        }
    }

    public void Button2vs2()
    {
        idButton = 2;
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();
        // Unlocked heroes are the array entries equal to 1: {1,0,1} counts 2 and passes, {1,0,0}
        // counts 1 and shows the not-enough-heroes dialog. Only after this check is login tested
        // and the lookup started, as in Button1vs1.
        int sumHero = 0;

        for(int i =0; i < unlockHero.hero.Length; ++i)
        {
            if(unlockHero.hero[i] == 1)
            {
                sumHero += 1;
            }
        }

        if (sumHero >= 2)
        {
            if (SaveGameController.userId != "")
            {
                loadingObject.SetActive(true);
                StartCoroutine(GetUser(SaveGameController.userId));
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_you_must_login"));
            }
        }
        else
        {
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_you_have_to_enough_2_hero"));
        }
    }

    void ShowPanelRegister()
    {
        // Opened by GetUser when the server reports that the user does not exist.
        panelRegister.SetActive(true);
    }

    public void ButtonRegister()
    {
        // Both branches are identical apart from which create coroutine they start at the end.
        if(idButton == 1)
        {
            string name = nameFieldText.text;

            // Only characters other than space, newline and tab are counted: "a b c" counts 3 and
            // passes, while "  ab " counts 2 and is rejected. The name is still saved exactly as
            // typed, spaces included.
            int countName = 0;
            for (int i = 0; i <= name.Length - 1; ++i)
            {
                if (name[i] != ' ' && name[i] != '\n' && name[i] != '\t')
                {
                    countName++;
                }
            }

            if (countName >= 3)
            {
                SaveGameController.userName = name;

                panelRegister.SetActive(false);

                // The success dialog appears before the server has accepted the user; a failed
                // post later shows a separate load-error dialog.
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_register_success"));

                StartCoroutine(CreateNewUserMode1());
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_dialog_register_input_field"));
            }
        }
        else if(idButton == 2)
        {
            string name = nameFieldText.text;

            int countName = 0;
            for (int i = 0; i <= name.Length - 1; ++i)
            {
                if (name[i] != ' ' && name[i] != '\n' && name[i] != '\t')
                {
                    countName++;
                }
            }

            if (countName >= 3)
            {
                SaveGameController.userName = name;

                panelRegister.SetActive(false);

                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_register_success"));


                StartCoroutine(CreateNewUserMode2());
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_dialog_register_input_field"));
            }
        }
    }

    public void ButtonBackRegister()
    {
        panelRegister.SetActive(false);
    }

    IEnumerator GetUser(string userID)
    {
        // The id is URL-escaped so characters such as spaces or & stay inside the userID
        // parameter.
        string url = "http://pvp-server.example/PVPMode.php?" + "GetUser" + "&" +
                     "userID=" + WWW.EscapeURL(userID);

        WWW w = new WWW(url);

        yield return w;

        if (w.error != null)
        {
            Debug.Log(w.error);
            loadingObject.SetActive(false);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));

            // Destroying the manager ends the flow; nothing here retries the request.
            Destroy(gameObject);
        }
        else
        {
            // The server answers in plain text: "-1" means no such user, "0" means the lookup
            // failed, and anything else is parsed as GetUserPvP JSON and kept on DataControl.
            if (w.text == "-1")
            {
                Debug.Log(w.text);

                ShowPanelRegister();
            }
            else if(w.text == "0")
            {
                Debug.Log(w.text);
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));

                Destroy(gameObject);
            }
            else
            {
                Debug.Log(w.text);

                DataControl.Instance.getUserPvP = JsonUtility.FromJson<GetUserPvP>(w.text);

                // A blocked account stops here, and no panel opens.
                if (DataControl.Instance.getUserPvP.isBlock == 1)
                {
                    DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_block"));
                }
                else
                {
                    if (idButton == 1)
                    {
                        OpenPanelSelectEnemy_PvP();
                    }
                    else if(idButton == 2)
                    {
                        OpenPanelSelectEnemy_PvP_Mode2();
                    }
                }
            }

            loadingObject.SetActive(false);
        }
    }

    public void ButtonBack()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// PvP Mode 1
    /// </summary>
    public void OpenPanelSelectEnemy_PvP()
    {
        pvpTempSelectEnemy = Instantiate(Resources.Load(strSelectEnemyPvP_Mode_1, typeof(GameObject))) as GameObject;

        // SetParent keeps world transforms, so the scale is reset to 1 and the zero offsets pin
        // the panel's edges to its anchors; the other three open methods repeat this sequence.
        pvpTempSelectEnemy.transform.SetParent(parentTop);

        pvpTempSelectEnemy.transform.localScale = new Vector3(1f, 1f, 1f);

        pvpTempSelectEnemy.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        pvpTempSelectEnemy.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        pvpTempSelectEnemy.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        // The enemy panel receives this manager along with the top and main controls.
        pvpTempSelectEnemy.GetComponent<PvPSelectEnemy_Mode_1>().GetObject(gameObject.GetComponent<PvPManager>(), _Top, _Main);

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonOpenPanelSelectHero_PvP()
    {
        pvpTempSelectHero = Instantiate(Resources.Load(strSelectHeroPvP1, typeof(GameObject))) as GameObject;

        pvpTempSelectHero.transform.SetParent(parentTop);

        pvpTempSelectHero.transform.localScale = new Vector3(1f, 1f, 1f);

        pvpTempSelectHero.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        pvpTempSelectHero.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        pvpTempSelectHero.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        // Only the shop reference is passed to the hero panel, set straight on its field.
        pvpTempSelectHero.GetComponent<PvPSelectHero_Mode_1>()._Shop = _Shop;

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// PvP Mode 2
    /// </summary>
    public void OpenPanelSelectEnemy_PvP_Mode2()
    {
        // Same steps as the mode 1 enemy panel, with the mode 2 prefab and component.
        pvpTempSelectEnemy = Instantiate(Resources.Load(strSelectEnemyPvP_Mode_2, typeof(GameObject))) as GameObject;

        pvpTempSelectEnemy.transform.SetParent(parentTop);

        pvpTempSelectEnemy.transform.localScale = new Vector3(1f, 1f, 1f);

        pvpTempSelectEnemy.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        pvpTempSelectEnemy.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        pvpTempSelectEnemy.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        pvpTempSelectEnemy.GetComponent<PvPSelectEnemy_Mode_2>().GetObject(gameObject.GetComponent<PvPManager>(), _Top, _Main);

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonOpenPanelSelectHero_PvP_Mode2()
    {
        // Same steps as the mode 1 hero panel, with the mode 2 prefab and component.
        pvpTempSelectHero = Instantiate(Resources.Load(strSelectHeroPvP2, typeof(GameObject))) as GameObject;

        pvpTempSelectHero.transform.SetParent(parentTop);

        pvpTempSelectHero.transform.localScale = new Vector3(1f, 1f, 1f);

        pvpTempSelectHero.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
        pvpTempSelectHero.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        pvpTempSelectHero.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        pvpTempSelectHero.GetComponent<PvPSelectHero_Mode_2>()._Shop = _Shop;

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Create User Mode 1
    /// </summary>
    IEnumerator CreateNewUserMode1()
    {
        // Must finish first, since countryCode, countryFlag and timeZone are read below when the
        // form is built.
        yield return StartCoroutine(GetLocalTime());

        string userId = SaveGameController.userId;
        string userName = SaveGameController.userName;

        HeroSlots heroSlots = DataControl.Instance.GetHeroSlotObject();
        RuneData runeData = DataControl.Instance.GetRune();
        HeroInfo heroInfo = DataControl.Instance.GetObjectHeroInfo();

        // Mode 1 always registers hero index 0, with its level and a fight value from its summed
        // stats and the total of its three skill levels.
        int idHero = 0;
        int level = heroInfo.lstInfo[idHero].level;
        int[] tempHeroValue = new int[4];
        tempHeroValue = HeroRecipe.Instance.SumValueIndexHero(idHero);

        int sumSkillLv = DataControl.Instance.GetLevelSkill(idHero, 1) + DataControl.Instance.GetLevelSkill(idHero, 2) + DataControl.Instance.GetLevelSkill(idHero, 3);

        // The stat entries go in the order 1, 2, 0, 3 rather than array order; the float result is
        // truncated to int when stored.
        float valueFight = HeroRecipe.Instance.getFightValue(tempHeroValue[1], tempHeroValue[2], tempHeroValue[0], tempHeroValue[3], sumSkillLv);

        DataControl.Instance.AddHero_Mode_1(idHero, level, (int)valueFight);

        // Read after AddHero_Mode_1, so the posted PvP data already holds the hero just added.
        PvPData pvpData = DataControl.Instance.GetPvP_Mode();

        yield return StartCoroutine(SendUserMode1(userId, userName, countryCode, timeZone,
            JsonUtility.ToJson(heroSlots), JsonUtility.ToJson(runeData), JsonUtility.ToJson(heroInfo), JsonUtility.ToJson(pvpData), countryFlag));
    }

    /// <summary>
    /// Create User Mode 2
    /// </summary>
    IEnumerator CreateNewUserMode2()
    {
        // The unlocked heroes are checked again here; with fewer than two the coroutine ends
        // silently and nothing is sent.
        List<int> lstCheckEnoughHero = new List<int>();
        UnlockHero unlockHero = DataControl.Instance.GetUnlockHero();

        for(int i = 0; i < unlockHero.hero.Length; ++i)
        {
            if(unlockHero.hero[i] == 1)
            {
                lstCheckEnoughHero.Add(i);
            }
        }

        if (lstCheckEnoughHero.Count >= 2)
        {
            yield return StartCoroutine(GetLocalTime());

            string userId = SaveGameController.userId;
            string userName = SaveGameController.userName;

            HeroSlots heroSlots = DataControl.Instance.GetHeroSlotObject();
            RuneData runeData = DataControl.Instance.GetRune();
            HeroInfo heroInfo = DataControl.Instance.GetObjectHeroInfo();

            // The first two unlocked indices in array order are used: for {1,0,1,1} the list is
            // [0,2,3], so heroes 0 and 2 are registered.
            int idHero1 = lstCheckEnoughHero[0];
            int idHero2 = lstCheckEnoughHero[1];

            int level1 = heroInfo.lstInfo[idHero1].level;
            int level2 = heroInfo.lstInfo[idHero2].level;

            int[] tempHeroValue1 = new int[4];
            tempHeroValue1 = HeroRecipe.Instance.SumValueIndexHero(idHero1);
            int sumSkillLv1 = DataControl.Instance.GetLevelSkill(idHero1, 1) + DataControl.Instance.GetLevelSkill(idHero1, 2) + DataControl.Instance.GetLevelSkill(idHero1, 3);
            float valueFight1 = HeroRecipe.Instance.getFightValue(tempHeroValue1[1], tempHeroValue1[2], tempHeroValue1[0], tempHeroValue1[3], sumSkillLv1);

            int[] tempHeroValue2 = new int[4];
            tempHeroValue2 = HeroRecipe.Instance.SumValueIndexHero(idHero2);
            int sumSkillLv2 = DataControl.Instance.GetLevelSkill(idHero2, 1) + DataControl.Instance.GetLevelSkill(idHero2, 2) + DataControl.Instance.GetLevelSkill(idHero2, 3);
            float valueFight2 = HeroRecipe.Instance.getFightValue(tempHeroValue2[1], tempHeroValue2[2], tempHeroValue2[0], tempHeroValue2[3], sumSkillLv2);

            // Both heroes go into the mode 2 PvP data before GetPvP_Mode reads it for the form.
            DataControl.Instance.AddHero_Mode_2(idHero1, level1, (int)valueFight1, idHero2, level2, (int)valueFight2);

            PvPData pvpData = DataControl.Instance.GetPvP_Mode();

            yield return StartCoroutine(SendUserMode2(userId, userName, countryCode, timeZone,
                JsonUtility.ToJson(heroSlots), JsonUtility.ToJson(runeData), JsonUtility.ToJson(heroInfo), JsonUtility.ToJson(pvpData), countryFlag));
        }
    }

    IEnumerator SendUserMode1(string userId, string userName, string country, string timeZone,
        string itemData, string runeData, string skillData, string pvpData, string flag)
    {
        WWWForm form = new WWWForm();

        // The empty field named InsertNewUserMode1 tells the server which action to run; the JSON
        // payloads follow in their own fields.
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

        string url = "http://pvp-server.example/PVPMode.php";

        WWW www = new WWW(url, form);

        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
        else
        {
            Debug.Log(www.text);
            // A reply of 1 means the user was created, and calling Button1vs1 again reruns the
            // lookup, which should now find the user and open the enemy panel. int.Parse throws if
            // the reply is not an integer.
            if (int.Parse(www.text) == 1)
            {
                Button1vs1();
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            }
        }
    }

    IEnumerator SendUserMode2(string userId, string userName, string country, string timeZone,
        string itemData, string runeData, string skillData, string pvpData, string flag)
    {
        WWWForm form = new WWWForm();

        // Same as SendUserMode1 except for this action field and the retry through Button2vs2,
        // which checks the two-hero rule again.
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

        string url = "http://pvp-server.example/PVPMode.php";

        WWW www = new WWW(url, form);

        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
        else
        {
            Debug.Log(www.text);
            if(int.Parse(www.text) == 1)
            {
                Button2vs2();
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            }
        }
    }


    IEnumerator GetLocalTime()
    {
        // Looks up the caller's country code, flag and time zone id from its public IP through a
        // JSON geolocation service, keeping them in fields for the create coroutines.
        string url = "http://api.ipstack.com/check?access_key=YOUR_IPSTACK_ACCESS_KEY&format=1";

        WWW w = new WWW(url);

        yield return w;

        if (w.error != null)
        {
            Debug.Log(w.error);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(gameObject);
            // On failure the manager is destroyed and the three fields keep their previous values.
            yield break;
        }
        else
        {
            // The reply has nested location and time_zone objects; JsonUtility fills TimeServer by
            // matching field names to these JSON keys.
            TimeServer timeServer = JsonUtility.FromJson<TimeServer>(w.text);
            countryCode = timeServer.country_code;
            countryFlag = timeServer.location.country_flag;
            timeZone = timeServer.time_zone.id;
        }
    }
}
