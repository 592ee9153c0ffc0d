/*
 * Lets the player pick two heroes for the second PvP mode and sends the pair to the server.
 * lstCheckHero holds the two current ids, oldest first. Start fills it from heroIDPickMode2 and
 * highlights both heroes. Picking a new unlocked hero pushes out the oldest, recomputes level and
 * power for both, and stores the pair in DataControl. A locked hero goes to the shop and closes
 * the picker. ButtonClose posts the PvP mode data and, on a "1" reply, GetUser reloads the user
 * record and writes both powers and the energy into the enemy panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PvPSelectHero_Mode_2 : MonoBehaviour
{
    /// <summary>
    /// Source of the loading overlay and of the power and energy labels refreshed after saving.
    /// </summary>
    private PvPSelectEnemy_Mode_2 pvpSelectEnemy;

    public ShopControl _Shop;
    public SkeletonAnimation[] anim;
    public GameObject[] chooseHeroObject;
    public GameObject[] unlockHeroObject;
    public GameObject[] priceHeroObject;
    public Text[] powerText;

    /// <summary>
    /// idHeroSelected1 is always the older pick and idHeroSelected2 the newer one, matching
    /// lstCheckHero[0] and lstCheckHero[1].
    /// </summary>
    private int idHeroSelected1;
    private int idHeroSelected2;
    private int idHero;

    /// <summary>
    /// Start appends to this list. AddHero treats index 0 as the older pick, which holds only if
    /// the list starts empty.
    /// </summary>
    public List<int> lstCheckHero;

    void Start()
    {
        pvpSelectEnemy = FindObjectOfType<PvPSelectEnemy_Mode_2>();
        var getpvp = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
        // heroIDPickMode2 needs at least two entries.
        idHeroSelected1 = getpvp.heroIDPickMode2[0];
        idHeroSelected2 = getpvp.heroIDPickMode2[1];
        lstCheckHero.Add(idHeroSelected1);
        lstCheckHero.Add(idHeroSelected2);
        ShowHeroSelected();
    }

    private void ShowHeroSelected()
    {
        ShowUnlockHeroObject();
        SetAnimHeroSelected(idHeroSelected1);
        // Both saved heroes are highlighted after the lock and power views refresh.
        SetAnimHeroSelected(idHeroSelected2);
    }

    /// <summary>
    /// The five handlers pass ids 0 to 4.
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
        // Loops the selected clip on track 0 and shows the marker. SetAnimHeroNotSelect reverses
        // both for the hero that drops out.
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
        // An entry of 0 marks a locked hero: show the lock and price and hide the power. Any other
        // value shows the computed power.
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
                // The returned array replaces the allocation. Its indices are passed to
                // getFightValue in the order 1, 2, 0, 3, followed by the sum of skill levels 1 to
                // 3.
                heroValue = HeroRecipe.Instance.SumValueIndexHero(i);

                var totalLevelSkill = DataControl.Instance.GetLevelSkill(i, 1) + DataControl.Instance.GetLevelSkill(i, 2) + DataControl.Instance.GetLevelSkill(i, 3);

                powerText[i].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_power") + ": " + ((int)HeroRecipe.Instance.getFightValue(heroValue[1], heroValue[2], heroValue[0], heroValue[3], totalLevelSkill)).ToString();
            }
    }

    private void AddHero(int idHero)
    {
        // Picks need an unlock flag of exactly 1. A hero already in the pair is ignored.
        if(DataControl.Instance.GetUnlockHero().hero[idHero] == 1)
        {
            if(!lstCheckHero.Contains(idHero))
            {
                // Works as a first-in, first-out pair. With picks [1, 3], tapping hero 4 clears
                // hero 1, leaving [3, 4] with idHeroSelected1 = 3 and idHeroSelected2 = 4.
                SetAnimHeroNotSelect(lstCheckHero[0]);
                lstCheckHero.RemoveAt(0);
                lstCheckHero.Add(idHero);
                idHeroSelected1 = idHeroSelected2;
                idHeroSelected2 = idHero;

                //AddHero
                var heroInfo = new HeroInfo();
                // The new HeroInfo is replaced at once by DataControl's object. Both levels are
                // read from it by hero id.
                heroInfo = DataControl.Instance.GetObjectHeroInfo();

                var level1 = heroInfo.lstInfo[idHeroSelected1].level;
                var level2 = heroInfo.lstInfo[idHeroSelected2].level;

                var power1 = 0;
                var power2 = 0;
                var totalLevelSkill = 0;

                var heroValue = new int[4];
                // The same heroValue array and totalLevelSkill are reused for the second hero, so
                // each power is computed from its own freshly fetched values.
                heroValue = HeroRecipe.Instance.SumValueIndexHero(idHeroSelected1);
                totalLevelSkill = DataControl.Instance.GetLevelSkill(idHeroSelected1, 1) + DataControl.Instance.GetLevelSkill(idHeroSelected1, 2) + DataControl.Instance.GetLevelSkill(idHeroSelected1, 3);
                power1 = (int)HeroRecipe.Instance.getFightValue(heroValue[1], heroValue[2], heroValue[0], heroValue[3], totalLevelSkill);

                heroValue = HeroRecipe.Instance.SumValueIndexHero(idHeroSelected2);
                totalLevelSkill = DataControl.Instance.GetLevelSkill(idHeroSelected2, 1) + DataControl.Instance.GetLevelSkill(idHeroSelected2, 2) + DataControl.Instance.GetLevelSkill(idHeroSelected2, 3);
                power2 = (int)HeroRecipe.Instance.getFightValue(heroValue[1], heroValue[2], heroValue[0], heroValue[3], totalLevelSkill);

                // Stores the pair in DataControl only; the server is updated in ButtonClose.
                DataControl.Instance.AddHero_Mode_2(idHeroSelected1, level1, power1, idHeroSelected2, level2, power2);

                // Re-highlights both heroes. The kept one was already highlighted, so only the new
                // one changes.
                SetAnimHeroSelected(idHeroSelected1);
                SetAnimHeroSelected(idHeroSelected2);
            }
        }
        else
        {
            //AddHeroToBuy
            _Shop.idRole = idHero;
            // Id 0 has no shop case and only sets idRole.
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

            // Sends the current pair and ends the picker.
            ButtonClose();
        }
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
        // Resumes when the request completes, with either an error or a text reply.
        yield return w1;


        //if there was an error we want to debug log it.
        if (w1.error != null)
        {
            // On a network error the overlay is hidden and a dialog shown, and this object is left
            // in place.
            pvpSelectEnemy.loadingTemp.SetActive(false);
            Debug.Log(w1.error);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
        }
        else
        {
            pvpSelectEnemy.loadingTemp.SetActive(false);
            Debug.Log(w1.text);
            // The literal reply "1" means the update was accepted. Any other text shows the
            // failure dialog and destroys the picker.
            if (w1.text == "1")
            {
                pvpSelectEnemy.loadingTemp.SetActive(true);
                // The overlay stays on while the user record is fetched again.
                StartCoroutine(GetUser(SaveGameController.userId));
            }
            else
            {
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
                Destroy(gameObject);
            }
        }
        w1.Dispose();
    }

    public void ButtonClose()
    {
        // Whatever DataControl holds for PvP mode is serialized and posted.
        var getpvpmode = DataControl.Instance.GetPvP_Mode();
        pvpSelectEnemy.loadingTemp.SetActive(true);
        StartCoroutine(UpdatePlayerForUser(SaveGameController.userId, JsonUtility.ToJson(getpvpmode)));
    }

    IEnumerator GetUser(string userID)
    {
        // Escaped id, with null treated as an empty string.
        string url = "http://game-server.example/PVPMode.php?GetUser&userID=" + WWW.EscapeURL(userID ?? "");
        WWW w1 = new WWW(url);
        yield return w1;

        if (w1.error != null)
        {
            Debug.Log(w1.error);
            pvpSelectEnemy.loadingTemp.SetActive(false);
            DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            Destroy(gameObject);
        }
        else
        {
            pvpSelectEnemy.loadingTemp.SetActive(false);
            // Destruction happens at the end of the frame, so the label updates below still run.
            Destroy(gameObject);
            // "-1" is only logged, "0" shows the failure dialog, and any other reply is parsed as
            // the user record.
            if (w1.text == "-1")
            {
                Debug.Log(w1.text);
            }
            else if (w1.text == "0")
            {
                Debug.Log(w1.text);
                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_cannot_load_data"));
            }
            else
            {
                Debug.Log(w1.text);
                DataControl.Instance.getUserPvP = JsonUtility.FromJson<GetUserPvP>(w1.text);

                var getpvp = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);
                // Shows both stored powers, such as "1500 & 1320", with energy out of 5 below.
                pvpSelectEnemy.myPowerText.text = getpvp.powerHeroPickMode2[0] + " & " + getpvp.powerHeroPickMode2[1];
                pvpSelectEnemy.myEnergyText.text = DataControl.Instance.getUserPvP.energy + "/5";

                DataControl.Instance.CreateDialog(I2.Loc.LocalizationManager.GetTranslation("pvp_success"));
            }
        }
        // The request is released on every branch.
        w1.Dispose();
    }
}
