/*
 * Fills one row of the single-hero PvP battle history: the player's and the opponent's name,
 * power, rank, hero animation and country flag, plus a win or loss image. GetObject must hand in
 * the history list and row index before Unity calls Start, since Start reads that row at once.
 * Start picks ShowUIPk1 or ShowUIPk2 by the row's isAttack value, which decides the side of the
 * frame the player takes. Both paths parse the stored JSON into PvPData, pick skeletons from
 * ShopControl's heroAssetPvP by hero id, and start one SetFlag download per side.
 */
using ff.Common;
using Spine.Unity;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;
public class FrameHistory : MonoBehaviour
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
    /// count is an index into lstHistory.history and is not range-checked.
    /// </summary>
    public void GetObject(History_Mode_1 lstHistory, int count)
    {
        this.count = count;
        this.lstHistory = lstHistory;
    }

    private void Start()
    {
        _Shop = FindObjectOfType<ShopControl>();
        // isAttack 1 puts the player in slot 0 and the opponent in slot 1. Any other value swaps
        // them.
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
        // pvpData holds the player's own saved PvPData as JSON. Its heroIDPickMode1 indexes both
        // heroAssetPvP and ReturnStrAnim.
        PvPData pvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].pvpData);
        userNameText[0].text = I2.Loc.LocalizationManager.GetTranslation("pvp_you");
        powerText[0].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_power") + ": " + pvpData.powerHeroPickMode1.ToString();
        rankText[0].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].userRank;
        int heroId = pvpData.heroIDPickMode1;
        anim[0].skeletonDataAsset = _Shop.heroAssetPvP[pvpData.heroIDPickMode1];
        anim[0].startingAnimation = ReturnStrAnim(heroId);
        // Initialize(true) rebuilds the skeleton so the new asset and starting animation take
        // effect.
        anim[0].Initialize(true);
        StartCoroutine(SetFlag(DataControl.Instance.getUserPvP.country, flag[0]));

        PvPData comPvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].comPvpData);
        userNameText[1].text = lstHistory.history[count].nameComperit;
        powerText[1].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_power") + ": " + comPvpData.powerHeroPickMode1;
        rankText[1].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].rankComperit;
        int heroId1 = comPvpData.heroIDPickMode1;
        anim[1].skeletonDataAsset = _Shop.heroAssetPvP[heroId1];
        anim[1].startingAnimation = ReturnStrAnim(heroId1);
        anim[1].Initialize(true);
        StartCoroutine(SetFlag(lstHistory.history[count].countryComperit, flag[1]));

        // victory 0 shows sprResult[0], and any other value shows sprResult[1]. SetNativeSize then
        // sizes the image to that sprite.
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
        // Mirror of ShowUIPk1: the opponent fills slot 0 and the player fills slot 1.
        PvPData comPvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].comPvpData);
        userNameText[0].text = lstHistory.history[count].nameComperit;
        powerText[0].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_power") + ": " + comPvpData.powerHeroPickMode1;
        rankText[0].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].rankComperit;
        int heroId = comPvpData.heroIDPickMode1;
        anim[0].skeletonDataAsset = _Shop.heroAssetPvP[heroId];
        anim[0].startingAnimation = ReturnStrAnim(heroId);
        anim[0].Initialize(true);
        StartCoroutine(SetFlag(lstHistory.history[count].countryComperit, flag[0]));

        PvPData pvpData = JsonUtility.FromJson<PvPData>(lstHistory.history[count].pvpData);
        userNameText[1].text = I2.Loc.LocalizationManager.GetTranslation("pvp_you");
        powerText[1].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_power") + ": " + pvpData.powerHeroPickMode1;
        rankText[1].text = I2.Loc.LocalizationManager.GetTranslation("pvp_btn_rank") + ": " + lstHistory.history[count].userRank;
        int heroId1 = pvpData.heroIDPickMode1;
        anim[1].skeletonDataAsset = _Shop.heroAssetPvP[heroId1];
        anim[1].startingAnimation = ReturnStrAnim(heroId1);
        anim[1].Initialize(true);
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
    /// Maps hero ids 0–4 to a starting clip name. Ids 2, 3 and 4 share one clip, and any other id
    /// gets an empty string.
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
    /// Downloads a flag image named by the upper-cased country code and shows it on flagImage once
    /// it arrives, so the flag can appear after the rest of the row.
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
        Texture2D tx = www.texture;
        www.Dispose();
        // The sprite spans the whole texture with its pivot at the bottom-left corner.
        flagImage.sprite = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height), new Vector2(0, 0));
        flagImage.gameObject.SetActive(true);
    }
}
