/*
 * Lets the player pick one hero for the first PvP mode and sends the choice to the server. Start
 * reads the saved pick from the cached PvP record and highlights it, and the five button handlers
 * pass a zero-based index to AddHero. AddHero either stores an unlocked hero with its level and
 * computed power in DataControl, or hands a locked hero to the shop. ButtonClose posts the current
 * PvP mode data; on a "1" reply GetUser reloads the user record and updates the enemy panel's
 * labels. Every path through the server exchange ends by destroying this object.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PvPSelectHero_Mode_1 : MonoBehaviour
{
    /// <summary>
    /// Found in Start. Its loadingTemp overlay is shown while requests run, and its power and
    /// energy labels get the refreshed values.
    /// </summary>
    private PvPSelectEnemy_Mode_1 pvpSelectEnemy;

    public ShopControl _Shop;
    /// <summary>
    /// Each UI array here is indexed by hero id 0 to 4. Each must have at least as many entries as
    /// the unlock list, because ShowUnlockHeroObject indexes all of them by the same i.
    /// </summary>
    public SkeletonAnimation[] anim;
    public GameObject[] chooseHeroObject;
    public GameObject[] unlockHeroObject;
    public GameObject[] priceHeroObject;
    public Text[] powerText;

    /// <summary>
    /// The highlighted hero, loaded from heroIDPickMode1 in Start and replaced in AddHero. It must
    /// be a valid index into anim and chooseHeroObject.
    /// </summary>
    private int idHeroSelected;
    private int idHero;

    void Start()
    {
        pvpSelectEnemy = FindObjectOfType<PvPSelectEnemy_Mode_1>();
        // Needs DataControl to already hold the user's PvP record. Its pvpData field is itself a
        // JSON string, so it is parsed a second time here.
        var getpvp = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
        idHeroSelected = getpvp.heroIDPickMode1;
        ShowHeroSelected();
    }

    private void ShowHeroSelected()
    {
        // Refreshes lock and power views for every hero first, then highlights the chosen one.
        ShowUnlockHeroObject();
        SetAnimHeroSelected(idHeroSelected);
    }

    /// <summary>
    /// ButtonHero1 to ButtonHero5 map to ids 0 to 4.
    /// </summary>
    public void ButtonHero1()
    {
        idHero = 0;
        AddHero(idHero);
    }

    public void ButtonHero2()
    {
        idHero = 1;
        AddHero(idHero);
    }

    public void ButtonHero3()
    {
        idHero = 2;
        AddHero(idHero);
    }

    public void ButtonHero4()
    {
        idHero = 3;
        AddHero(idHero);
    }

    public void ButtonHero5()
    {
        idHero = 4;
        AddHero(idHero);
    }

    private void SetAnimHeroSelected(int _idHeroSelected)
    {
        // Loops the selected clip on track 0 and shows the choice marker. SetAnimHeroNotSelect
        // reverses both.
        anim[_idHeroSelected].state.SetAnimation(0, "zhandoudaiji", true);
        chooseHeroObject[_idHeroSelected].SetActive(true);
    }

    private void SetAnimHeroNotSelect(int _idHeroSelected)
    {
        anim[_idHeroSelected].state.SetAnimation(0, "daiji", true);
        chooseHeroObject[_idHeroSelected].SetActive(false);
    }

    private void ShowUnlockHeroObject()
    {
        var getUnlockHero = DataControl.Instance.GetUnlockHero();
        // The loop length follows the unlock list. An entry of 0 shows the lock and price and
        // hides the power text. Any other value is treated as unlocked here, while AddHero accepts
        // exactly 1.
        for (int i = 0; i < getUnlockHero.hero.Length; i++)
            if (getUnlockHero.hero[i] == 0)
            {
                unlockHeroObject[i].SetActive(true);
                powerText[i].gameObject.SetActive(false);
                priceHeroObject[i].SetActive(true);
            }
            else
            {
                unlockHeroObject[i].SetActive(false);
                powerText[i].gameObject.SetActive(true);
                priceHeroObject[i].SetActive(false);

                var heroValue = new int[4];
                // The new int[4] is replaced at once by the returned array. getFightValue receives
                // indices 1, 2, 0, 3, then the summed levels of skills 1 to 3. For example, levels
                // 2, 3 and 1 give 6.
                heroValue = HeroRecipe.Instance.SumValueIndexHero(i);

                var totalLevelSkill = DataControl.Instance.GetLevelSkill(i, 1) + DataControl.Instance.GetLevelSkill(i, 2) + DataControl.Instance.GetLevelSkill(i, 3);

                // The cast to int truncates the fight value, so 1234.9 shows as 1234.
                powerText[i].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_power") + ": " + ((int)HeroRecipe.Instance.getFightValue(heroValue[1], heroValue[2], heroValue[0], heroValue[3], totalLevelSkill)).ToString();
            }
    }

    private void AddHero(int idHero)
    {
        // Only a hero whose flag is exactly 1 can be picked. Tapping the hero already selected
        // does nothing.
        if (DataControl.Instance.GetUnlockHero().hero[idHero] == 1)
        {
            if (idHeroSelected != idHero)
            {
                // Clears the old highlight before idHeroSelected is overwritten, since that field
                // is the only record of which hero to clear.
                SetAnimHeroNotSelect(idHeroSelected);
                idHeroSelected = idHero;

                //AddHero
                var level = DataControl.Instance.GetObjectHeroInfo().lstInfo[idHero].level;
                var power = 0;
                var totalLevelSkill = 0;

                var heroValue = new int[4];
                heroValue = HeroRecipe.Instance.SumValueIndexHero(idHero);

                totalLevelSkill = DataControl.Instance.GetLevelSkill(idHero, 1) + DataControl.Instance.GetLevelSkill(idHero, 2) + DataControl.Instance.GetLevelSkill(idHero, 3);

                power = (int)HeroRecipe.Instance.getFightValue(heroValue[1], heroValue[2], heroValue[0], heroValue[3], totalLevelSkill);
                // Power is computed exactly as in the unlock view. The pick is stored only in
                // DataControl; it reaches the server only when ButtonClose runs.
                DataControl.Instance.AddHero_Mode_1(idHero, level, power);

                ShowHeroSelected();
            }
        }
        else
        {
            //AddHeroToBuy
            _Shop.idRole = idHero;
            // Id 0 has no case, so a locked first hero only sets idRole before the picker closes.
            switch (idHero)
            {
                case 1:
                    _Shop.ButtonOpenPanelHero2();
                    break;
                case 2:
                    _Shop.ButtonOpenPanelHero3();
                    break;
                case 3:
                    _Shop.ButtonOpenPanelHero4();
                    break;
                case 4:
                    _Shop.ButtonOpenPanelHero5();
                    break;
            }

            // Saves whatever selection DataControl holds and ends this picker.
            ButtonClose();
        }
    }

    public void ButtonClose()
    {
        // Serializes the PvP mode data currently in DataControl, so a new pick is sent only if
        // AddHero stored it first.
        var getpvpmode = DataControl.Instance.GetPvP_Mode();
        pvpSelectEnemy.loadingTemp.SetActive(true);
        StartCoroutine(UpdatePlayerForUser(SaveGameController.userId, JsonUtility.ToJson(getpvpmode)));
    }

    IEnumerator UpdatePlayerForUser(string userID, string pvpData)
    {
        string url = "http://game-server.example/PVPMode.php";
        WWWForm form = new WWWForm();

        //create a key value pair of post name and the variable to pass along
        form.AddField("UpdatePlayerFormation", "");
        form.AddField("userID", userID);
        form.AddField("pvpData", pvpData);

        //Create a new WWW request, passing along the url and form (key value pairs) we just created
        WWW w1 = new WWW(url, form);
        // The coroutine resumes once the request has finished, whether it succeeded or not.
        yield return w1;


        //if there was an error we want to debug log it.
        if (w1.error != null)
        {
            pvpSelectEnemy.loadingTemp.SetActive(false);
            Debug.Log(w1.error);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(gameObject);
        }
        else
        {
            pvpSelectEnemy.loadingTemp.SetActive(false);
            Debug.Log(w1.text);
            // Only the literal reply "1" counts as success. Any other text shows the failure
            // dialog.
            if (w1.text == "1")
            {
                // The overlay is turned back on for the follow-up fetch.
                pvpSelectEnemy.loadingTemp.SetActive(true);
                StartCoroutine(GetUser(SaveGameController.userId));
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
                Destroy(gameObject);
            }
        }
        // Frees the request on every branch.
        w1.Dispose();
    }

    IEnumerator GetUser(string userID)
    {
        // The id is URL-escaped, and null becomes an empty string.
        string url = "http://game-server.example/PVPMode.php?GetUser&userID=" + WWW.EscapeURL(userID ?? "");
        WWW w1 = new WWW(url);
        yield return w1;

        if(w1.error != null)
        {
            Debug.Log(w1.error);
            pvpSelectEnemy.loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(gameObject);
        }
        else
        {
            pvpSelectEnemy.loadingTemp.SetActive(false);
            // Destroy takes effect at the end of the frame, so the branches below still run and
            // update the enemy panel.
            Destroy(gameObject);
            // "-1" is only logged, "0" shows the failure dialog, and any other text is parsed as
            // the user record.
            if (w1.text == "-1")
            {
                Debug.Log(w1.text);
            }
            else if (w1.text == "0")
            {
                Debug.Log(w1.text);
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
                Destroy(gameObject);
            }
            else
            {
                Debug.Log(w1.text);
                // Replaces the cached record, so later reads of the saved pick see the server's
                // copy.
                DataControl.Instance.getUserPvP = JsonUtility.FromJson<GetUserPvP>(w1.text);

                var getpvp = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
                pvpSelectEnemy.myPowerText.text = getpvp.powerHeroPickMode1.ToString();
                pvpSelectEnemy.myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/5";

                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_success"));
            }
        }
        w1.Dispose();
    }


}
