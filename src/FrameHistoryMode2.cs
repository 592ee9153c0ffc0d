/*
 * Fills one row of the two-hero PvP battle history: for each side a name, rank, flag and two
 * heroes, each with its own power line and animation, plus a win or loss image. GetObject has to
 * supply the history list and row index before Unity calls Start, which reads that row straight
 * away. Start picks ShowUIPk1 or ShowUIPk2 by the row's isAttack value to decide the side the
 * player sits on. The slot layout is fixed: anim and powerText use 0–1 for the left side and 2–3
 * for the right, while userNameText, rankText and flag use 0 for the left and 1 for the right.
 */
using ff.Common;
using Spine.Unity;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;
public class FrameHistoryMode2 : MonoBehaviour
{
    private ShopControl _Shop;
    public History_Mode_1 lstHistory;
    public SkeletonGraphic[] anim;
    public Image[] flag;
    public Text[] userNameText;
    public Text[] powerText;
    public Text[] rankText;
    public Image resultImage;
    public Sprite[] sprResult;
    private int count;
    /// <summary>
    /// count indexes lstHistory.history and is not range-checked.
    /// </summary>
    public void GetObject(History_Mode_1 lstHistory, int count)
    {
        this.count = count;
        this.lstHistory = lstHistory;
    }

    private void Start()
    {
        _Shop = FindObjectOfType<ShopControl>();
        // isAttack 1 places the player on the left. Any other value places the opponent there.
        if (lstHistory.history[count].isAttack == 1)
        {
            ShowUIPk1();
        }
        else
        {
            ShowUIPk2();
        }
    }

    private void ShowUIPk1()
    {
        // The player's saved PvPData is parsed from JSON. Its powerHeroPickMode2 and
        // heroIDPickMode2 need at least two entries each.
        PvPData pvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].pvpData);
        userNameText[0].text = I2.Loc.LocalizationManager.GetTranslation("pvp_you");
        powerText[0].text = I2.Loc.LocalizationManager.GetTranslation("pvp_history_power_1") + ": " + pvpData.powerHeroPickMode2[0];
        powerText[1].text = I2.Loc.LocalizationManager.GetTranslation("pvp_history_power_2") + ": " + pvpData.powerHeroPickMode2[1];
        rankText[0].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].userRank;
        // heroId1 and heroId2 are reused below for the opponent's pair once the player's
        // animations are set.
        int heroId1 = pvpData.heroIDPickMode2[0];
        int heroId2 = pvpData.heroIDPickMode2[1];
        // Each hero id indexes ShopControl.heroAssetPvP for the skeleton and ReturnStrAnim for the
        // starting clip. For example, id 1 gives heroAssetPvP[1] with "xuanrendaiji".
        anim[0].skeletonDataAsset = _Shop.heroAssetPvP[heroId1];
        anim[0].startingAnimation = ReturnStrAnim(heroId1);
        anim[0].Initialize(true);
        anim[1].skeletonDataAsset = _Shop.heroAssetPvP[heroId2];
        anim[1].startingAnimation = ReturnStrAnim(heroId2);
        anim[1].Initialize(true);
        StartCoroutine(SetFlag(DataControl.Instance.getUserPvP.country, flag[0]));

        // Opponent data comes from comPvpData and fills the right-hand slots 2–3.
        PvPData comPvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].comPvpData);
        userNameText[1].text = lstHistory.history[count].nameComperit;
        powerText[2].text = I2.Loc.LocalizationManager.GetTranslation("pvp_history_power_1") + ": " + comPvpData.powerHeroPickMode2[0];
        powerText[3].text = I2.Loc.LocalizationManager.GetTranslation("pvp_history_power_2") + ": " + comPvpData.powerHeroPickMode2[1];
        rankText[1].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].rankComperit;
        heroId1 = comPvpData.heroIDPickMode2[0];
        heroId2 = comPvpData.heroIDPickMode2[1];
        anim[2].skeletonDataAsset = _Shop.heroAssetPvP[heroId1];
        anim[2].startingAnimation = ReturnStrAnim(heroId1);
        anim[2].Initialize(true);
        anim[3].skeletonDataAsset = _Shop.heroAssetPvP[heroId2];
        anim[3].startingAnimation = ReturnStrAnim(heroId2);
        anim[3].Initialize(true);
        StartCoroutine(SetFlag(lstHistory.history[count].countryComperit, flag[1]));

        // victory 0 shows sprResult[0], and any other value shows sprResult[1], resized to the
        // sprite's native size.
        if (lstHistory.history[count].victory == 0)
        {
            resultImage.sprite = sprResult[0];
        }
        else
        {
            resultImage.sprite = sprResult[1];
        }
        resultImage.SetNativeSize();
    }
    private void ShowUIPk2()
    {
        // Mirror of ShowUIPk1: opponent data goes to slots 0–1 and the player's data to slots 2–3.
        PvPData comPvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].comPvpData);
        userNameText[0].text = lstHistory.history[count].nameComperit;
        powerText[0].text = I2.Loc.LocalizationManager.GetTranslation("pvp_history_power_1") + ": " + comPvpData.powerHeroPickMode2[0];
        powerText[1].text = I2.Loc.LocalizationManager.GetTranslation("pvp_history_power_2") + ": " + comPvpData.powerHeroPickMode2[1];
        rankText[0].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].rankComperit;
        int heroId1 = comPvpData.heroIDPickMode2[0];
        int heroId2 = comPvpData.heroIDPickMode2[1];
        anim[0].skeletonDataAsset = _Shop.heroAssetPvP[heroId1];
        anim[0].startingAnimation = ReturnStrAnim(heroId1);
        anim[0].Initialize(true);
        anim[1].skeletonDataAsset = _Shop.heroAssetPvP[heroId2];
        anim[1].startingAnimation = ReturnStrAnim(heroId2);
        anim[1].Initialize(true);
        StartCoroutine(SetFlag(lstHistory.history[count].countryComperit, flag[0]));

        // The player's pair is read here into the right-hand side, together with the player's own
        // country flag.
        PvPData pvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].pvpData);
        userNameText[1].text = I2.Loc.LocalizationManager.GetTranslation("pvp_you");
        powerText[2].text = I2.Loc.LocalizationManager.GetTranslation("pvp_history_power_1") + ": " + pvpData.powerHeroPickMode2[0];
        powerText[3].text = I2.Loc.LocalizationManager.GetTranslation("pvp_history_power_2") + ": " + pvpData.powerHeroPickMode2[1];
        rankText[1].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].userRank;
        heroId1 = pvpData.heroIDPickMode2[0];
        heroId2 = pvpData.heroIDPickMode2[1];
        anim[2].skeletonDataAsset = _Shop.heroAssetPvP[heroId1];
        anim[2].startingAnimation = ReturnStrAnim(heroId1);
        anim[2].Initialize(true);
        anim[3].skeletonDataAsset = _Shop.heroAssetPvP[heroId2];
        anim[3].startingAnimation = ReturnStrAnim(heroId2);
        anim[3].Initialize(true);
        StartCoroutine(SetFlag(DataControl.Instance.getUserPvP.country, flag[1]));

        if (lstHistory.history[count].victory == 0)
        {
            resultImage.sprite = sprResult[0];
        }
        else
        {
            resultImage.sprite = sprResult[1];
        }
        resultImage.SetNativeSize();
    }

    /// <summary>
    /// Hero ids 0–4 map to a starting clip name, with 2, 3 and 4 sharing one. Any other id returns
    /// an empty string.
    /// </summary>
    private string ReturnStrAnim(int idHero)
    {
        string str = "";
        switch (idHero)
        {
            case 0:
                str = "zhandoudaiji";
                break;

            case 1:
                str = "xuanrendaiji";
                break;

            case 2:
                str = "xuanrendonghua";
                break;

            case 3:
                str = "xuanrendonghua";
                break;

            case 4:
                str = "xuanrendonghua";
                break;
        }
        return str;
    }

    /// <summary>
    /// Coroutine that fetches the flag image for the upper-cased country code and shows it when the
    /// download ends, independent of the rest of the row.
    /// </summary>
    private IEnumerator SetFlag(string countryCode, Image flagImage)
    {
        string url = "http://flags.example/Flags/" + countryCode.ToUpper() + ".png";
        WWW www = new WWW(url);
        yield return www;
        // A failed download, or a code with no image, leaves the flag hidden.
        if (www.error != null)
        {
            www.Dispose();
            yield break;
        }
        // The texture is read before Dispose releases the request. The sprite covers it whole with
        // a bottom-left pivot.
        Texture2D tx = www.texture;
        www.Dispose();
        flagImage.sprite = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height), new Vector2(0, 0));
        flagImage.gameObject.SetActive(true);
    }
}
