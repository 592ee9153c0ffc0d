/*
 * Drives three panels of the main screen. The sell panel filters the item bag by toggles, sells
 * the chosen items for gold and resets the toggles. The skill info panel shows one hero's stats,
 * skills and slots and upgrades those skills. The rune panel shows rune bonuses and the debris
 * needed for the next rune level. OnChageValueToggleSellItem fills the shared lstSellItemSelected
 * and priceSellItemSelected, sorted by IDPosition, and ButtonSellItemBagHero then consumes them.
 * The ButtonInfoSkillHero methods set the shared heroIndex, which the display, upgrade and skill
 * preview methods all read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using I2.Loc;

public partial class MainControl : MonoBehaviour {

    /// <summary>
    /// Rebuilds the sell selection from scratch on every toggle change, so the result is the union
    /// of all checked filters. Only items with typeItem 2 or 3 are considered. The Contains checks
    /// keep an item that matches several filters from being added, or priced, twice. Afterwards
    /// AsendingSellItem is called until it returns false, which leaves the list in ascending
    /// IDPosition order as ButtonSellItemBagHero requires. Finally the summed price is shown.
    /// </summary>
    public void OnChageValueToggleSellItem()
    {
        ItemBags _ItemBag = _Data.GetItemBag();
        // The price and the list are both reset, so unchecking every toggle ends with an empty
        // list and a price of 0.
        priceSellItemSelected = 0;

        lstSellItemSelected = new List<Item>();

        // The color toggles select by maxLevelItem: toggle i matches 5 * (i + 1), that is 5, 10,
        // 15 or 20, and only items still at levelItem 0. Only indices 0 to 3 have a case, so any
        // further toggle has no effect.
        for (int i = 0; i < toggleItemColor.Length; i++)
        {
            if (toggleItemColor[i].isOn == true)
            {
                switch (i)
                {
                    case 0:
                        for (int a = 0; a < _ItemBag.lstItems.Count; a++)
                        {
                            if (_ItemBag.lstItems[a].typeItem == 2 || _ItemBag.lstItems[a].typeItem == 3)
                            {
                                // For example, with toggle 0 on, an item with maxLevelItem 5 and
                                // levelItem 0 is selected, while the same item at levelItem 1 is
                                // not.
                                if (_ItemBag.lstItems[a].maxLevelItem == 5 && _ItemBag.lstItems[a].levelItem == 0 && !lstSellItemSelected.Contains(_ItemBag.lstItems[a]))
                                {
                                    priceSellItemSelected = priceSellItemSelected + _ItemBag.lstItems[a].priceSellItem;
                                    lstSellItemSelected.Add(_ItemBag.lstItems[a]);
                                }
                            }
                        }
                        break;
                    case 1:
                        for (int a = 0; a < _ItemBag.lstItems.Count; a++)
                        {
                            if (_ItemBag.lstItems[a].typeItem == 2 || _ItemBag.lstItems[a].typeItem == 3)
                            {
                                if (_ItemBag.lstItems[a].maxLevelItem == 10 && _ItemBag.lstItems[a].levelItem == 0 && !lstSellItemSelected.Contains(_ItemBag.lstItems[a]))
                                {
                                    priceSellItemSelected = priceSellItemSelected + _ItemBag.lstItems[a].priceSellItem;
                                    lstSellItemSelected.Add(_ItemBag.lstItems[a]);
                                }
                            }
                        }
                        break;
                    case 2:
                        for (int a = 0; a < _ItemBag.lstItems.Count; a++)
                        {
                            if (_ItemBag.lstItems[a].typeItem == 2 || _ItemBag.lstItems[a].typeItem == 3)
                            {
                                if (_ItemBag.lstItems[a].maxLevelItem == 15 && _ItemBag.lstItems[a].levelItem == 0 && !lstSellItemSelected.Contains(_ItemBag.lstItems[a]))
                                {
                                    priceSellItemSelected = priceSellItemSelected + _ItemBag.lstItems[a].priceSellItem;
                                    lstSellItemSelected.Add(_ItemBag.lstItems[a]);
                                }
                            }
                        }
                        break;
                    case 3:
                        for (int a = 0; a < _ItemBag.lstItems.Count; a++)
                        {
                            if (_ItemBag.lstItems[a].typeItem == 2 || _ItemBag.lstItems[a].typeItem == 3)
                            {
                                if (_ItemBag.lstItems[a].maxLevelItem == 20 && _ItemBag.lstItems[a].levelItem == 0 && !lstSellItemSelected.Contains(_ItemBag.lstItems[a]))
                                {
                                    priceSellItemSelected = priceSellItemSelected + _ItemBag.lstItems[a].priceSellItem;
                                    lstSellItemSelected.Add(_ItemBag.lstItems[a]);
                                }
                            }
                        }
                        break;
                }
            }
        }

        // The level toggles select by current levelItem. Indices 0 to 2 match levels below 5, 10
        // and 15, and index 3 matches any level above 0. An item at level 3 satisfies toggles 0,
        // 1, 2 and 3, yet it is added and priced once.
        for (int i = 0; i < toggleItemLevel.Length; i++)
        {
            if (toggleItemLevel[i].isOn == true)
            {
                switch (i)
                {
                    case 0:
                        for (int a = 0; a < _ItemBag.lstItems.Count; a++)
                        {
                            if (_ItemBag.lstItems[a].typeItem == 2 || _ItemBag.lstItems[a].typeItem == 3)
                            {
                                if (_ItemBag.lstItems[a].levelItem < 5 && !lstSellItemSelected.Contains(_ItemBag.lstItems[a]))
                                {
                                    priceSellItemSelected = priceSellItemSelected + _ItemBag.lstItems[a].priceSellItem;
                                    lstSellItemSelected.Add(_ItemBag.lstItems[a]);
                                }
                            }
                        }
                        break;
                    case 1:
                        for (int a = 0; a < _ItemBag.lstItems.Count; a++)
                        {
                            if (_ItemBag.lstItems[a].typeItem == 2 || _ItemBag.lstItems[a].typeItem == 3)
                            {
                                if (_ItemBag.lstItems[a].levelItem < 10 && !lstSellItemSelected.Contains(_ItemBag.lstItems[a]))
                                {
                                    priceSellItemSelected = priceSellItemSelected + _ItemBag.lstItems[a].priceSellItem;
                                    lstSellItemSelected.Add(_ItemBag.lstItems[a]);
                                }
                            }
                        }
                        break;
                    case 2:
                        for (int a = 0; a < _ItemBag.lstItems.Count; a++)
                        {
                            if (_ItemBag.lstItems[a].typeItem == 2 || _ItemBag.lstItems[a].typeItem == 3)
                            {
                                if (_ItemBag.lstItems[a].levelItem < 15 && !lstSellItemSelected.Contains(_ItemBag.lstItems[a]))
                                {
                                    priceSellItemSelected = priceSellItemSelected + _ItemBag.lstItems[a].priceSellItem;
                                    lstSellItemSelected.Add(_ItemBag.lstItems[a]);
                                }
                            }
                        }
                        break;
                    case 3:
                        for (int a = 0; a < _ItemBag.lstItems.Count; a++)
                        {
                            if (_ItemBag.lstItems[a].typeItem == 2 || _ItemBag.lstItems[a].typeItem == 3)
                            {
                                // Unlike the other level cases, this one is a lower bound: it
                                // picks every item that has been upgraded at least once.
                                if (_ItemBag.lstItems[a].levelItem > 0 && !lstSellItemSelected.Contains(_ItemBag.lstItems[a]))
                                {
                                    priceSellItemSelected = priceSellItemSelected + _ItemBag.lstItems[a].priceSellItem;
                                    lstSellItemSelected.Add(_ItemBag.lstItems[a]);
                                }
                            }
                        }
                        break;
                }
            }
        }

        while (AsendingSellItem()) ;
        // The total covers exactly the items now in lstSellItemSelected.
        priceSellItemSelectedText.text = priceSellItemSelected.ToString();
    }

    /// <summary>
    /// Sells the current selection. The bag is refreshed through _Data both before and after the
    /// removals. With an empty selection the panel just closes with the button sound, and no gold
    /// is added.
    /// </summary>
    public void ButtonSellItemBagHero()
    {

        _Data.RefreshItem();
 
        if (lstSellItemSelected.Count > 0)
        {
            int removed = 0;
            for (int i = 0; i < lstSellItemSelected.Count; i++)
            {
                // Removals must run in ascending IDPosition order, which AsendingSellItem
                // guarantees. Each earlier removal is taken to shift later bag positions down by
                // one, so the number of items already removed is subtracted. For example, sorted
                // positions 2, 5, 7 are passed as 2, 4, 5.
                _Data.SetItem(0, 1, 0, lstSellItemSelected[i].IDPosition - removed);
                removed++;
            }
            // The gold added is the total computed at the last toggle change, not a fresh sum over
            // the removed items.
            _Data.AddGold(priceSellItemSelected, goldText);
            lstSellItemSelected.Clear();
            panelSellItem.SetActive(false);
            AudioManager.Instance.PlayAudioSell();
        }
        else
        {
            panelSellItem.SetActive(false);
            AudioManager.Instance.PlayAudioButton();
        }
        // Both toggle arrays are indexed with toggleItemColor.Length, so toggleItemLevel must have
        // at least as many entries.
        for (int i = 0; i < toggleItemColor.Length; i++)
        {
            toggleItemColor[i].isOn = false;
            toggleItemLevel[i].isOn = false;
        }
        // This clear also covers the empty-selection branch, so every path leaves the list empty.
        lstSellItemSelected.Clear();
        _Data.RefreshItem();
    }

    /// <summary>
    /// Performs a single bubble-sort step. It swaps the first adjacent pair that is out of
    /// IDPosition order and returns true, or returns false when the list is already sorted or has
    /// fewer than two items. For example, positions 7, 2, 5 become 2, 7, 5 and then 2, 5, 7 over
    /// two true calls, and a third call returns false.
    /// </summary>
    private bool AsendingSellItem()
    {
        if (lstSellItemSelected.Count > 1)
        {
            for (int i = 0; i < lstSellItemSelected.Count - 1; i++)
            {
                Item _Item_1 = lstSellItemSelected[i];
                Item _Item_2 = lstSellItemSelected[i + 1];

                if (_Item_2.IDPosition < _Item_1.IDPosition)
                {

                    lstSellItemSelected[i] = _Item_2;
                    lstSellItemSelected[i + 1] = _Item_1;

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Opens the skill panel on hero 0 every time, because ButtonInfoSkillHero1 does no unlock
    /// check. The settings button stays disabled until ButtonCloseInfoSkill runs.
    /// </summary>
    public void ButtonOpenPanelInfoSkill()
    {
        btnSetting.enabled = false;
        panelInfoSkill.SetActive(true);
        ButtonInfoSkillHero1();
        CheckUnlockHeroInfoSkill();
        InfoSkillEffect();
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Re-enables the settings button that the open call disabled, and refreshes the red-point
    /// indicator.
    /// </summary>
    public void ButtonCloseInfoSkill()
    {
        btnSetting.enabled = true;
        panelInfoSkill.SetActive(false);
        ShowRedPointInfoSkill();
        AudioManager.Instance.PlayAudioButton();
    }


    /// <summary>
    /// A hero flag of 0 shows unlockSprite on that hero's button, and any other value shows its
    /// head sprite. buttonInfoSkillHeroImage and headHeroButtonSprite need at least as many entries
    /// as the unlock array.
    /// </summary>
    public void CheckUnlockHeroInfoSkill()
    {
        UnlockHero _UnlockHero = _Data.GetUnlockHero();

        for (int i = 0; i < _UnlockHero.hero.Length; i++)
        {
            if (_UnlockHero.hero[i] == 0)
            {
                buttonInfoSkillHeroImage[i].GetComponent<Image>().sprite = unlockSprite;
            }
            else
            {
                buttonInfoSkillHeroImage[i].GetComponent<Image>().sprite = headHeroButtonSprite[i];
            }
        }
    }

    /// <summary>
    /// heroIndex is set first because GetValueSlotInfoSkillHero is passed it and
    /// ShowValueIndexInfoSkill and ShowInfoSkill read it. sprSkill holds three icons per hero, so
    /// hero n uses entries 3n to 3n + 2. For hero 0 that is entries 0 to 2.
    /// </summary>
    public void ButtonInfoSkillHero1()
    {
        heroIndex = 0;

        infoSkillHeroAnim.skeletonDataAsset = HeroAsset[0];
        infoSkillHeroAnim.Initialize(true);

        btnSkill[0].GetComponent<Image>().sprite = sprSkill[0];
        btnSkill[1].GetComponent<Image>().sprite = sprSkill[1];
        btnSkill[2].GetComponent<Image>().sprite = sprSkill[2];

        GetValueSlotInfoSkillHero(heroIndex);

        ShowValueIndexInfoSkill();
        ShowInfoSkill();

        // Every selection marker is hidden and then only this hero's marker is shown.
        for (int i = 0; i < selectInfoSkillHeroImage.Length; i++)
        {
            selectInfoSkillHeroImage[i].SetActive(false);
        }
        selectInfoSkillHeroImage[0].SetActive(true);

        nameInfoHeroText.text = LocalizationManager.GetTranslation("main_ui_nameLava");
    }

    /// <summary>
    /// Shows hero 1 only when its unlock flag equals 1, using sprSkill entries 3 to 5; otherwise
    /// the hero panel opens instead. heroIndex is assigned before the check, so it changes in both
    /// branches.
    /// </summary>
    public void ButtonInfoSkillHero2()
    {
        heroIndex = 1;
        if (_Data.GetUnlockHero().hero[heroIndex] == 1)
        {
            infoSkillHeroAnim.skeletonDataAsset = HeroAsset[1];
            infoSkillHeroAnim.Initialize(true);

            btnSkill[0].GetComponent<Image>().sprite = sprSkill[3];
            btnSkill[1].GetComponent<Image>().sprite = sprSkill[4];
            btnSkill[2].GetComponent<Image>().sprite = sprSkill[5];

            GetValueSlotInfoSkillHero(heroIndex);


            ShowValueIndexInfoSkill();
            ShowInfoSkill();

            for (int i = 0; i < selectInfoSkillHeroImage.Length; i++)
            {
                selectInfoSkillHeroImage[i].SetActive(false);
            }
            selectInfoSkillHeroImage[1].SetActive(true);

            nameInfoHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
        }
        else
        {
            ButtonOpenPanelHero();
        }
    }

    /// <summary>
    /// Uses the same pattern for hero 2 with sprSkill entries 6 to 8. heroIndex is assigned before
    /// the unlock check.
    /// </summary>
    public void ButtonInfoSkillHero3()
    {
        heroIndex = 2;
        if (_Data.GetUnlockHero().hero[heroIndex] == 1)
        {
            infoSkillHeroAnim.skeletonDataAsset = HeroAsset[2];
            infoSkillHeroAnim.Initialize(true);

            btnSkill[0].GetComponent<Image>().sprite = sprSkill[6];
            btnSkill[1].GetComponent<Image>().sprite = sprSkill[7];
            btnSkill[2].GetComponent<Image>().sprite = sprSkill[8];

            GetValueSlotInfoSkillHero(heroIndex);

            ShowValueIndexInfoSkill();
            ShowInfoSkill();

            for (int i = 0; i < selectInfoSkillHeroImage.Length; i++)
            {
                selectInfoSkillHeroImage[i].SetActive(false);
            }
            selectInfoSkillHeroImage[2].SetActive(true);

            nameInfoHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTornado");
        }
        else
        {
            ButtonOpenPanelHero();
        }
    }

    /// <summary>
    /// Uses the same pattern for hero 3 with sprSkill entries 9 to 11. heroIndex is assigned before
    /// the unlock check.
    /// </summary>
    public void ButtonInfoSkillHero4()
    {
        heroIndex = 3;
        if (_Data.GetUnlockHero().hero[heroIndex] == 1)
        {
            infoSkillHeroAnim.skeletonDataAsset = HeroAsset[3];
            infoSkillHeroAnim.Initialize(true);

            btnSkill[0].GetComponent<Image>().sprite = sprSkill[9];
            btnSkill[1].GetComponent<Image>().sprite = sprSkill[10];
            btnSkill[2].GetComponent<Image>().sprite = sprSkill[11];

            GetValueSlotInfoSkillHero(heroIndex);

            ShowValueIndexInfoSkill();
            ShowInfoSkill();

            for (int i = 0; i < selectInfoSkillHeroImage.Length; i++)
            {
                selectInfoSkillHeroImage[i].SetActive(false);
            }
            selectInfoSkillHeroImage[3].SetActive(true);

            nameInfoHeroText.text = LocalizationManager.GetTranslation("main_ui_nameCliff");
        }
        else
        {
            ButtonOpenPanelHero();
        }
    }

    /// <summary>
    /// Uses the same pattern for hero 4 with sprSkill entries 12 to 14. heroIndex is assigned
    /// before the unlock check.
    /// </summary>
    public void ButtonInfoSkillHero5()
    {
        heroIndex = 4;
        if (_Data.GetUnlockHero().hero[heroIndex] == 1)
        {
            infoSkillHeroAnim.skeletonDataAsset = HeroAsset[4];
            infoSkillHeroAnim.Initialize(true);

            btnSkill[0].GetComponent<Image>().sprite = sprSkill[12];
            btnSkill[1].GetComponent<Image>().sprite = sprSkill[13];
            btnSkill[2].GetComponent<Image>().sprite = sprSkill[14];

            GetValueSlotInfoSkillHero(heroIndex);

            ShowValueIndexInfoSkill();
            ShowInfoSkill();

            for (int i = 0; i < selectInfoSkillHeroImage.Length; i++)
            {
                selectInfoSkillHeroImage[i].SetActive(false);
            }
            selectInfoSkillHeroImage[4].SetActive(true);
            nameInfoHeroText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
        }
        else
        {
            ButtonOpenPanelHero();
        }
    }

    /// <summary>
    /// Reloads the slots and skeleton for idHero without changing heroIndex, the texts or the
    /// selection markers.
    /// </summary>
    private void ChangeInfoInfoSkill( int idHero )
    {

        GetValueSlotInfoSkillHero(idHero);

        infoSkillHeroAnim.skeletonDataAsset = HeroAsset[idHero];
        infoSkillHeroAnim.Initialize(true);
 
    }

    /// <summary>
    /// The prebuilt HeroSlots is replaced by the result of _Data.GetSlot(idHero). Then each slot
    /// image, for indices 0 to SLOT_ARRAY_LENGTH - 1, gets its ItemSlotControl called with the hero
    /// id, this MainControl, that slot data and its own index.
    /// </summary>
    private void GetValueSlotInfoSkillHero( int idHero )
    {
        HeroSlots _HeroSlots = new HeroSlots(new ItemSlots[Constants.HERO_NUMBER]);
        for (int j = 0; j < Constants.HERO_NUMBER; j++)
        {
            _HeroSlots.lstItemSlots[j] = new ItemSlots(new Slot[Constants.SLOT_ARRAY_LENGTH]);
        }

        _HeroSlots = _Data.GetSlot(idHero);

        for (int i = 0; i < Constants.SLOT_ARRAY_LENGTH; i++)
        {
            slotInfoSkillImage[i].GetComponent<ItemSlotControl>().GetItemIndex(idHero, gameObject.GetComponent<MainControl>(), _HeroSlots, i);
        }
    }

    private void ShowValueIndexInfoSkill()
    {
        int[] _HeroInfo = new int[Constants.HERO_INFO_INDEX_ARRAY_LENGTH];
        // The four stat texts show entries 0 to 3 of the summed hero values in array order.
        _HeroInfo = HeroRecipe.Instance.SumValueIndexHero(heroIndex);

        infoInfoSkillText[0].text = _HeroInfo[0].ToString();
        infoInfoSkillText[1].text = _HeroInfo[1].ToString();
        infoInfoSkillText[2].text = _HeroInfo[2].ToString();
        infoInfoSkillText[3].text = _HeroInfo[3].ToString();

        // The fight value takes the stats in the order 1, 2, 0, 3, plus the sum of the three skill
        // levels. For example, skill levels 2, 3 and 4 give 9. The float result is truncated to an
        // int for display.
        int _SumLevelSkill = _Data.GetLevelSkill(heroIndex, 1) + _Data.GetLevelSkill(heroIndex, 2) + _Data.GetLevelSkill(heroIndex, 3);
        powerInfoSkillText.text = ((int)HeroRecipe.Instance.getFightValue(_HeroInfo[1], _HeroInfo[2], _HeroInfo[0], _HeroInfo[3], _SumLevelSkill)).ToString();

        int _HeroLevel = _Data.GetLevel(heroIndex);
        levelInfoSkillText.text = _HeroLevel.ToString();
        // The bar fill is the hero's current exp divided by the max exp for the current level.
        expBarInfoSkillImage.fillAmount = _Data.GetExp(heroIndex) / HeroRecipe.Instance.getMaxExpValue(heroIndex, _HeroLevel);

        // Every star is reset to the base sprite first, so a hero with fewer stars than before
        // shows no leftover filled stars.
        for (int i = 0; i < starInfoSkillImage.Length; i++)
        {
            starInfoSkillImage[i].sprite = baseStarSprite;
        }
        int _HeroStar = _Data.GetStar(heroIndex);

        // A star count from 1 to MAX_VALUE_STAR_HERO fills that many stars from the left; for
        // example, 3 fills stars 0 to 2. Any count outside that range leaves all stars at the base
        // sprite.
        if (_HeroStar > 0 && _HeroStar <= Constants.MAX_VALUE_STAR_HERO)
        {
            for (int i = 0; i < _HeroStar; i++)
            {
                starInfoSkillImage[i].sprite = starSprite;
            }

        }
    }

    public void ButtonCloseCheckSkill()
    {
        panelCheckSkill.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Shows the preview of skill 1 for the hero in heroIndex. The skeleton is reinitialized before
    /// SetAnimation so the animation plays on the newly loaded data. It plays "jineng1" once on
    /// track 0 without looping.
    /// </summary>
    public void ButtonCheckSkill1()
    {
        panelCheckSkill.SetActive(true);
        checkSkillAnim.skeletonDataAsset = HeroAsset[heroIndex];
        checkSkillAnim.Initialize(true);
        checkSkillAnim.state.SetAnimation(0, "jineng1", false);
    }

    /// <summary>
    /// Does the same as ButtonCheckSkill1 but plays "jineng2".
    /// </summary>
    public void ButtonCheckSkill2()
    {
        panelCheckSkill.SetActive(true);
        checkSkillAnim.skeletonDataAsset = HeroAsset[heroIndex];
        checkSkillAnim.Initialize(true);
        checkSkillAnim.state.SetAnimation(0, "jineng2", false);
    }

    /// <summary>
    /// Does the same as ButtonCheckSkill1 but plays "jineng3".
    /// </summary>
    public void ButtonCheckSkill3()
    {
        panelCheckSkill.SetActive(true);
        checkSkillAnim.skeletonDataAsset = HeroAsset[heroIndex];
        checkSkillAnim.Initialize(true);
        checkSkillAnim.state.SetAnimation(0, "jineng3", false);
    }

    /// <summary>
    /// Fills three rows, one per skill number 1 to 3. Each row shows the localized level, percent
    /// and damage, plus the raw upgrade cost, all for the hero in heroIndex. The skill names come
    /// from the switch below. Only heroIndex 0 to 4 has a case, so any other index keeps the
    /// previous names.
    /// </summary>
    private void ShowInfoSkill()
    {
        infoSkill1text[0].text = LocalizationManager.GetTranslation("main_ui_skill_level") + ": " + DataControl.Instance.GetLevelSkill(heroIndex, 1);
        infoSkill1text[1].text = LocalizationManager.GetTranslation("main_ui_skill_percent") + ": " + HeroRecipe.Instance.getPercentSkill(heroIndex, 1) + " %";
        infoSkill1text[2].text = LocalizationManager.GetTranslation("main_ui_skill_damage") + ": " + HeroRecipe.Instance.getDameSkill(heroIndex, 1);
        infoSkill1text[3].text = HeroRecipe.Instance.getSkillCost(heroIndex, 1).ToString();
        infoSkill2text[0].text = LocalizationManager.GetTranslation("main_ui_skill_level") + ": " + DataControl.Instance.GetLevelSkill(heroIndex, 2);
        infoSkill2text[1].text = LocalizationManager.GetTranslation("main_ui_skill_percent") + ": " + HeroRecipe.Instance.getPercentSkill(heroIndex, 2) + " %";
        infoSkill2text[2].text = LocalizationManager.GetTranslation("main_ui_skill_damage") + ": " + HeroRecipe.Instance.getDameSkill(heroIndex, 2);
        infoSkill2text[3].text = HeroRecipe.Instance.getSkillCost(heroIndex, 2).ToString();
        infoSkill3text[0].text = LocalizationManager.GetTranslation("main_ui_skill_level") + ": " + DataControl.Instance.GetLevelSkill(heroIndex, 3);
        infoSkill3text[1].text = LocalizationManager.GetTranslation("main_ui_skill_percent") + ": " + HeroRecipe.Instance.getPercentSkill(heroIndex, 3) + " %";
        infoSkill3text[2].text = LocalizationManager.GetTranslation("main_ui_skill_damage") + ": " + HeroRecipe.Instance.getDameSkill(heroIndex, 3);
        infoSkill3text[3].text = HeroRecipe.Instance.getSkillCost(heroIndex, 3).ToString();
        switch (heroIndex)
        {
            case 0:
                nameSkillInfoText[0].text = LocalizationManager.GetTranslation("skill_Nava_1");
                nameSkillInfoText[1].text = LocalizationManager.GetTranslation("skill_Nava_2");
                nameSkillInfoText[2].text = LocalizationManager.GetTranslation("skill_Nava_3");
                break;

            case 1:
                nameSkillInfoText[0].text = LocalizationManager.GetTranslation("skill_Tsunami_1");
                nameSkillInfoText[1].text = LocalizationManager.GetTranslation("skill_Tsunami_2");
                nameSkillInfoText[2].text = LocalizationManager.GetTranslation("skill_Tsunami_3");
                break;

            case 2:
                nameSkillInfoText[0].text = LocalizationManager.GetTranslation("skill_Tornado_1");
                nameSkillInfoText[1].text = LocalizationManager.GetTranslation("skill_Tornado_2");
                nameSkillInfoText[2].text = LocalizationManager.GetTranslation("skill_Tornado_3");
                break;

            case 3:
                nameSkillInfoText[0].text = LocalizationManager.GetTranslation("skill_Cliff_1");
                nameSkillInfoText[1].text = LocalizationManager.GetTranslation("skill_Cliff_2");
                nameSkillInfoText[2].text = LocalizationManager.GetTranslation("skill_Cliff_3");
                break;

            case 4:
                nameSkillInfoText[0].text = LocalizationManager.GetTranslation("skill_Atlas_1");
                nameSkillInfoText[1].text = LocalizationManager.GetTranslation("skill_Atlas_2");
                nameSkillInfoText[2].text = LocalizationManager.GetTranslation("skill_Atlas_3");
                break;

        }
    }

    /// <summary>
    /// Upgrades skill 1 of the hero in heroIndex. Gold is checked first, and too little opens the
    /// gold shop. Next, the skill level must be below the hero level; for example, a hero at level
    /// 10 with the skill at 10 gets the max-level dialog instead. skillCost is read before
    /// SetLevelSkill, so the gold taken is the cost shown before the upgrade. The stored level
    /// changes through SetLevelSkill; the local _SkillLevel increment is never read. The texts are
    /// redrawn after the level change, so they show the new level, cost and power.
    /// </summary>
    public void UpgrateSkill1()
    {
        int _HeroLevel = _Data.GetLevel(heroIndex);
        int _SkillLevel = _Data.GetLevelSkill(heroIndex, 1);

        int _Gold = _Data.GetGold();
        int skillCost = HeroRecipe.Instance.getSkillCost(heroIndex, 1);
        if (_Gold >= skillCost)
        {

            if (_SkillLevel < _HeroLevel)
            {
                _Data.SetMission(3, 1);

                _SkillLevel++;
                _Data.SetLevelSkill(heroIndex, 1);
                ShowInfoSkill();
                ShowValueIndexInfoSkill();
                _Data.SubGold(skillCost, goldText);
                // The max-level dialog is hidden here in case it is still up from an earlier
                // failed tap.
                panelDialogMaxLevelSkill.SetActive(false);
                AudioManager.Instance.PlayAudioLevelUpMain();
            }
            else
            {
                ShowDialogMaxLevelSkill();
                AudioManager.Instance.PlayAudioFail();
            }
        }
        else
        {
            AudioManager.Instance.PlayAudioFail();
            _Shop.OpenPanelGold();
        }
    }

    /// <summary>
    /// Follows the same rules as UpgrateSkill1 for skill 2, with the cost read before the upgrade
    /// and the level capped by the hero level. Only the order of the fail sound and the dialog
    /// differs.
    /// </summary>
    public void UpgrateSkill2()
    {
        int _HeroLevel = _Data.GetLevel(heroIndex);
        int _SkillLevel = _Data.GetLevelSkill(heroIndex, 2);

        int _Gold = _Data.GetGold();
        int skillCost = HeroRecipe.Instance.getSkillCost(heroIndex, 2);
        if (_Gold >= skillCost)
        {
            if (_SkillLevel < _HeroLevel)
            {
                _Data.SetMission(3, 1);
                _SkillLevel++;
                _Data.SetLevelSkill(heroIndex, 2);
                ShowInfoSkill();
                ShowValueIndexInfoSkill();
                _Data.SubGold(skillCost, goldText);
                panelDialogMaxLevelSkill.SetActive(false);
                AudioManager.Instance.PlayAudioLevelUpMain();
            }
            else
            {
                AudioManager.Instance.PlayAudioFail();
                ShowDialogMaxLevelSkill();
            }
        }
        else
        {
            AudioManager.Instance.PlayAudioFail();
            _Shop.OpenPanelGold();
        }
    }

    /// <summary>
    /// Follows the same rules as UpgrateSkill1 for skill 3.
    /// </summary>
    public void UpgrateSkill3()
    {
        int _HeroLevel = _Data.GetLevel(heroIndex);
        int _SkillLevel = _Data.GetLevelSkill(heroIndex, 3);

        int _Gold = _Data.GetGold();
        int skillCost = HeroRecipe.Instance.getSkillCost(heroIndex, 3);

        if (_Gold >= skillCost)
        {
            if (_SkillLevel < _HeroLevel)
            {
                _Data.SetMission(3, 1);
                _SkillLevel++;
                _Data.SetLevelSkill(heroIndex, 3);
                ShowInfoSkill();
                ShowValueIndexInfoSkill();
                _Data.SubGold(skillCost, goldText);
                panelDialogMaxLevelSkill.SetActive(false);
                AudioManager.Instance.PlayAudioLevelUpMain();
            }
            else
            {
                ShowDialogMaxLevelSkill();
                AudioManager.Instance.PlayAudioFail();
            }
        }
        else
        {
            AudioManager.Instance.PlayAudioFail();
            _Shop.OpenPanelGold();
        }
    }

    /// <summary>
    /// Restarts the one-second hide timer. Stopping the previous coroutine lets a repeated tap keep
    /// the dialog up for a full second after the latest tap, rather than an older timer hiding it
    /// early.
    /// </summary>
    private void ShowDialogMaxLevelSkill()
    {
        panelDialogMaxLevelSkill.SetActive(true);
        if (checkMaxLevelSkill != null)
        {
            StopCoroutine(checkMaxLevelSkill);
        }
        checkMaxLevelSkill = HideDialogMaxLevelSkill();
        StartCoroutine(checkMaxLevelSkill);
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the delay follows Time.timeScale.
    /// </summary>
    IEnumerator HideDialogMaxLevelSkill()
    {
        yield return new WaitForSeconds(1);
        panelDialogMaxLevelSkill.SetActive(false);

    }

    /// <summary>
    /// Opens the rune panel with the first rune object as the selection, then draws its details.
    /// When the tutorial is at step 7, both opening and closing this panel advance it to ShowTut8.
    /// </summary>
    public void ButtonOpenPanelRune()
    {
        btnSetting.enabled = false;
        panelRune.SetActive(true);
        runeIndexObject = runeObject[0];
        ShowIndexRune();
        RuneEffect();
        ShowTimeFreeRune();
        AudioManager.Instance.PlayAudioButton();
        
        if(TutorialIndex.Instance.TutIndex == 7)
        {
            TutorialIndex.Instance.ShowTut8();
        }
    }

    public void ButtonClosePanelRune()
    {
        btnSetting.enabled = true;

        panelRune.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
        
        if(TutorialIndex.Instance.TutIndex == 7)
        {
            TutorialIndex.Instance.ShowTut8();
        }
    }

    /// <summary>
    /// Shows the bonus of each of the four rune levels: index 0 is HP, 1 attack, 2 defense and 3
    /// crit. It then redraws the detail view for runeIndexObject. If that object's itemID is 0, it
    /// falls back to rune 0 with item 6 and the name key "Rune/rune_name_1".
    /// </summary>
    public void ShowIndexRune()
    {
        RuneData _RuneData = _Data.GetRune();

        int[] _RuneLevel = new int[4];

        for (int i = 0; i < _RuneLevel.Length; i++)
        {
            _RuneLevel[i] = _RuneData.level[i];
        }
        
        runeIndexText[0].text = HeroRecipe.Instance.RuneHPValue(_RuneLevel[0]).ToString();
        runeIndexText[1].text = HeroRecipe.Instance.RuneAttValue(_RuneLevel[1]).ToString();
        runeIndexText[2].text = HeroRecipe.Instance.RuneDefValue(_RuneLevel[2]).ToString();
        runeIndexText[3].text = HeroRecipe.Instance.RuneCritValue(_RuneLevel[3]).ToString();

        int runeID = runeIndexObject.GetComponent<RuneControl>().runeID;
        int itemID = runeIndexObject.GetComponent<RuneControl>().itemID;
        string runeName = runeIndexObject.GetComponent<RuneControl>().runeName;

        if (itemID == 0)
        {
            runeID = 0;
            itemID = 6;
            runeName = LocalizationManager.GetTranslation("Rune/rune_name_" + (runeID + 1));
        }
        RuneClick(runeID, itemID, runeName);
    }

    /// <summary>
    /// Fills the detail view for one rune. The item sprite is read at itemID - 1, so itemID must be
    /// at least 1. The owned debris count turns green when it covers the count needed for the next
    /// level, and red otherwise.
    /// </summary>
    public void RuneClick(int runeID, int itemID, string runeName)
    {

        RuneData _RuneData = _Data.GetRune();

        runeNameText.text = runeName;
        runeLevelText.text = "Level:  " + _RuneData.level[runeID];
        runeTopImage.sprite = runeSprite[runeID];
        runeBotImage.sprite = SpriteControl.Instance.itemSprites[itemID - 1];

        // This local starts at the current rune level and is raised by one in the switch to look
        // up the next level's value.
        int _UpLevelValue = _RuneData.level[runeID];

        int prenumber = _Data.NumberItem(itemID);
        int curnumber = HeroRecipe.Instance.RuneNeedDebris(runeID, _UpLevelValue);

        preRuneNumber.text = prenumber.ToString();
        curRuneNumber.text = " / " + curnumber;

        if (prenumber >= curnumber)
        {
            preRuneNumber.color = Color.green;
        }
        else
        {
            preRuneNumber.color = Color.red;
        }

        int _CurValueUpdrade = 0;
        int _NextValueUpdrade = 0;

        switch (runeID)
        {
            case 0:
                nameIndexText.text = LocalizationManager.GetTranslation("main_ui_bag_health");
                _CurValueUpdrade = HeroRecipe.Instance.RuneHPValue(_UpLevelValue);
                _UpLevelValue++;
                _NextValueUpdrade = HeroRecipe.Instance.RuneHPValue(_UpLevelValue);
                break;

            case 1:
                nameIndexText.text = LocalizationManager.GetTranslation("main_ui_bag_damage");
                _CurValueUpdrade = HeroRecipe.Instance.RuneAttValue(_UpLevelValue);
                _UpLevelValue++;
                _NextValueUpdrade = HeroRecipe.Instance.RuneAttValue(_UpLevelValue);
                break;

            case 2:
                nameIndexText.text = LocalizationManager.GetTranslation("main_ui_bag_armor");
                _CurValueUpdrade = HeroRecipe.Instance.RuneDefValue(_UpLevelValue);
                _UpLevelValue++;
                _NextValueUpdrade = HeroRecipe.Instance.RuneDefValue(_UpLevelValue);
                break;

            case 3:
                nameIndexText.text = LocalizationManager.GetTranslation("main_ui_bag_crit");
                _CurValueUpdrade = HeroRecipe.Instance.RuneCritValue(_UpLevelValue);
                _UpLevelValue++;
                _NextValueUpdrade = HeroRecipe.Instance.RuneCritValue(_UpLevelValue);
                break;
        }

        // Shows the current value and the gain at the next level. For example, if RuneHPValue
        // gives 100 at level 4 and 120 at level 5, the text reads "100 + 20".
        indexPlusText.text = (_CurValueUpdrade) + " + " + (_NextValueUpdrade - _CurValueUpdrade);
        // By now _UpLevelValue is the current level plus one, so the upgrade frame is hidden once
        // the stored level is 49 or above.
        if (_UpLevelValue >= 50)
        {
            frameUpgrateRune.SetActive(false);
        }
        else
        {
            frameUpgrateRune.SetActive(true);
        }

        // Every rune effect is turned off, and then only the selected rune's effect is turned on.
        for (int i = 0; i < effectRune.Length; i++)
        {
            effectRune[i].SetActive(false);
        }

        effectRune[runeID].SetActive(true);

        AudioManager.Instance.PlayAudioButton();

    }
}
