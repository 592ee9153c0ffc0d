/*
 * Drives the hero bag screen. It shows the selected hero's stats, power, level, exp and stars, and
 * rebuilds the spawned item list. It opens one of three item panels: stacked consumables,
 * equipment, or fragments. It uses, equips, sells and forges items, and shows the resulting power
 * change. Two fields carry state between calls: heroIndex picks the hero, and ItemIndexObject
 * holds the item whose panel was opened last. So an OpenPanelInfoItem call must come before the
 * Use, Sell, AddItem or Forge handlers that read it. Every change goes through _Data first, and
 * then the UI is refreshed from it with GetValueSlotBagHero and ShowBagHeroIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;
using DG.Tweening;
using I2.Loc;

public partial class MainControl : MonoBehaviour {
    /// <summary>
    /// Selects the GRANPAS hero for the bag view. heroIndex is assigned before the unlock check, so
    /// it stays set to this hero even when the hero is locked and the hero panel opens instead.
    /// </summary>
    public void ButtonBagHero5()
    {
        heroIndex = (int)Constants.HERO.GRANPAS;
        if (_Data.GetUnlockHero().hero[heroIndex] == (int)Constants.UNLOCK_HERO.UNLOCKED)
        {
            // Swapping the Spine data asset alone does not rebuild the skeleton; Initialize(true)
            // forces a rebuild from the new asset so the bag shows this hero's model.
            bagHeroAnim.skeletonDataAsset = HeroAsset[heroIndex];
            bagHeroAnim.Initialize(true);
            // Slot widgets are loaded for this hero first, then the stat texts and red points are
            // refreshed for the same heroIndex.
            GetValueSlotBagHero(heroIndex);
            ShowBagHeroIndex();
            CheckIsRedPoint();

            // Every selection marker is cleared before this hero's marker is turned on, so exactly
            // one marker ends up active.
            for (int i = 0; i < selectBagHeroImage.Length; i ++)
            {
                selectBagHeroImage[i].SetActive(false);
            }
            selectBagHeroImage[(int)Constants.HERO.GRANPAS].SetActive(true);

            // The displayed name comes from a fixed localization key, not from heroIndex.
            nameBagHeroText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas");
        }
        else
        {
            ButtonOpenPanelHero();
        }
    }
    /// <summary>
    /// Fills the stat panel for heroIndex: four summed stat values, a power number, the level, the
    /// exp bar and the star row. It is called again after anything that can change those values,
    /// such as using exp or equipping an item.
    /// </summary>
    void ShowBagHeroIndex()
    {
        int[] infoIndex = new int[Constants.HERO_INFO_INDEX_ARRAY_LENGTH];
        // The returned array is read by position. Entries 0 to 3 go to the four stat texts, and
        // the HERO_INFO_INDEX positions feed the power formula.
        infoIndex = HeroRecipe.Instance.SumValueIndexHero(heroIndex);
        infoIndexBagText[0].text = infoIndex[0].ToString();
        infoIndexBagText[1].text = infoIndex[1].ToString();
        infoIndexBagText[2].text = infoIndex[2].ToString();
        infoIndexBagText[3].text = infoIndex[3].ToString();
        // The levels of the active skill and both passive skills are summed into one argument. For
        // example, levels 3, 2 and 1 pass 6.
        int idLevelSkill = (_Data.GetLevelSkill(heroIndex, (int)Constants.SKILL.ACTIVE_SKILL)) + (_Data.GetLevelSkill(heroIndex, (int)Constants.SKILL.PASSIVE_SKILL1)) + (_Data.GetLevelSkill(heroIndex, (int)Constants.SKILL.PASSIVE_SKILL2));
        // The power value is cast to int, so any fractional part is dropped before display.
        powerBagText.text = ((int)HeroRecipe.Instance.getFightValue(
            infoIndex[(int)Constants.HERO_INFO_INDEX.DAMAGE_INDEX],
            infoIndex[(int)Constants.HERO_INFO_INDEX.ATTACKSPEED_INDEX],
            infoIndex[(int)Constants.HERO_INFO_INDEX.HEALTH_INDEX],
            infoIndex[(int)Constants.HERO_INFO_INDEX.LEVELRUNE_INDEX],
            idLevelSkill)).ToString();

        // Level Hero
        int idLevel = _Data.GetLevel(heroIndex);
        levelText.text = idLevel.ToString();
        // The bar fill is current exp over this level's exp cap. For example, 30 exp against a cap
        // of 120 fills a quarter of the bar.
        expBarBagImage.fillAmount = (_Data.GetExp(heroIndex)) / (HeroRecipe.Instance.getMaxExpValue(heroIndex, idLevel));

        // Star Hero
        for (int i = 0; i < starBagImage.Length; i++)
        {
            // All stars are reset to the empty sprite first, so stars left over from a previously
            // shown hero never remain lit.
            starBagImage[i].sprite = baseStarSprite;
        }

        int starHero = _Data.GetStar(heroIndex);
        // Only a star count from 1 to MAX_VALUE_STAR_HERO lights stars. A count of 3 fills indices
        // 0, 1 and 2. A count of zero, or one out of range, leaves every star empty.
        if (starHero > 0 && starHero <= Constants.MAX_VALUE_STAR_HERO)
        {
            for (int i = 0; i < starHero; i++)
            {
                starBagImage[i].sprite = starSprite;
            }
        }
    }
    /// <summary>
    /// Asks the data layer to reload the bag items. ButtonForge also calls this to show the new
    /// item after forging.
    /// </summary>
    public void ButtonRefreshItem()
    {
        _Data.RefreshItem();
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonOpenPanelHeroStar()
    {
        ButtonOpenPanelHero();
    }
    /// <summary>
    /// Rebuilds the bag list. Every spawned item object is destroyed and the list is emptied, so no
    /// stale references stay in it. Then _Data.GetItem repopulates it. Unity's Destroy takes effect
    /// at the end of the frame, so the old objects are still readable during the current frame.
    /// </summary>
    public void GetItemsShowToBag()
    {
        if (_Spawn.lstItem.Count > 0)
        {
            for (int i = 0; i < _Spawn.lstItem.Count; i++)
            {
                Destroy(_Spawn.lstItem[i]);
            }
        }
        _Spawn.lstItem.Clear();
        _Data.GetItem();
    }
    /// <summary>
    /// Sizes the scroll content by row count, using integer division. With a row size of 5 and 12
    /// items, numberRow is 2 and the height is three container heights. An empty bag still gets one
    /// container height.
    /// </summary>
    public void FixSizeContentBag()
    {
        float value = 0;
        int numberRow = _Spawn.lstItem.Count / Constants.MAX_ITEM_ROW_BAG;
        value = Constants.HEIGHT_CONTAINER_BAG + numberRow * Constants.HEIGHT_CONTAINER_BAG;
        contentBag.GetComponent<RectTransform>().sizeDelta = new Vector2(0, value);
    }

    /// <summary>
    /// Opens the panel for a stacked item. itemObj is stored in ItemIndexObject so that
    /// ButtonUseItem1 and ButtonSellItem act on it. Item ids start at 1 and index the sprite array
    /// at idItem - 1; an id of 0 is what the slot checks elsewhere treat as empty.
    /// </summary>
    public void OpenPanelInfoItem1(GameObject itemObj, int idItem, string nameItem, int number, int priceSell)
    {
        ItemIndexObject = itemObj;
        panelItem2.SetActive(true);
        itemBagNameText2.text = LocalizationManager.GetTranslation(Constants.ITEM_NAME + idItem);
        itemBagSellText2.text = priceSell.ToString();
        itemBagNumberText2.text = number.ToString();
        itemBagImage2.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
        itemBagImage2.SetNativeSize();
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Dispatches on the secondary item type stored on the selected item. A type other than the
    /// three handled ones only plays the click sound.
    /// </summary>
    public void ButtonUseItem1()
    {
        int typeItem2 = ItemIndexObject.GetComponent<ItemBagControl>().typeItem2;
        if (typeItem2 == (int)Constants.ITEM_TYPE2.EXP_ITEM)
        {
            UseExp();
        }
        else if (typeItem2 == (int)Constants.ITEM_TYPE2.UPGRATE_RUNE)
        {
            UseUpgrateRune();
        }
        else if (typeItem2 == (int)Constants.ITEM_TYPE2.UPGRATE_STAR)
        {
            UseUpgrateStar();
        }
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Applies an exp item to heroIndex. For this item type, the item's maxLevelItem field holds
    /// the exp amount. The item's exp is added to the hero's current exp, and levels are taken off
    /// the total one cap at a time.
    /// </summary>
    void UseExp()
    {
        int exp = ItemIndexObject.GetComponent<ItemBagControl>().maxLevelItem;
        int currentExp = _Data.GetExp(heroIndex);
        
        // From here exp is the running experience total, not the item's value.
        exp += currentExp;

        int currentLevel = _Data.GetLevel(heroIndex);
        int maxExp = (int)HeroRecipe.Instance.getMaxExpValue(heroIndex, currentLevel);

        // Update Level if possible
        int numberLevel = exp / maxExp;

        if (numberLevel > 0)
        {
            // Each pass either levels up, if exp is still strictly above the current cap, or
            // stores the remaining exp. Example: 50 current exp plus a 200 exp item gives 250.
            // With a level-1 cap of 100, numberLevel is 2, so the loop runs three times. Pass one
            // reaches level 2 with 150 left. If the level-2 cap is 150, 150 is not above it, so
            // the next two passes store 150. Exp equal to the cap does not level up.
            for (int i = 0; i < numberLevel + 1; i++)
            {
                if (exp > maxExp)
                {
                    exp -= maxExp;

                    _Data.SetLevel(heroIndex);
                    currentLevel++;
                    // The cap is fetched again for the new level, so the next comparison uses the
                    // right threshold.
                    maxExp = (int)HeroRecipe.Instance.getMaxExpValue(heroIndex, currentLevel);
                }
                else
                {
                    _Data.SetExp(heroIndex, exp);
                }
            }
        }
        else
        {
            _Data.SetExp(heroIndex, exp);
        }


        // Removes one item from this bag position. The same call shape is used in both sell
        // handlers.
        _Data.SetItem(0, 1, 0, ItemIndexObject.GetComponent<ItemBagControl>().IDPosition);

        // The widget's own counter and both count texts are lowered to match. The panel closes
        // when the stack reaches zero, but the widget is not destroyed here.
        ItemIndexObject.GetComponent<ItemBagControl>().numberItem -= 1;
        int number = ItemIndexObject.GetComponent<ItemBagControl>().numberItem;
        ItemIndexObject.GetComponent<ItemBagControl>().numberItemText.text = number.ToString();
        itemBagNumberText2.text = number.ToString();
        if (ItemIndexObject.GetComponent<ItemBagControl>().numberItem <= 0)
        {
            panelItem2.SetActive(false);
        }

        // The stat panel is refreshed so the new level, exp bar and power are shown.
        ShowBagHeroIndex();
        AudioManager.Instance.PlayAudioUse();
    }
    /// <summary>
    /// Maps a star item id, as an offset from Constants.STAR, to a hero. It then switches heroIndex
    /// to that hero and opens the hero panel. An id outside the five cases leaves heroIndex
    /// unchanged. Nothing is consumed here.
    /// </summary>
    void UseUpgrateStar()
    {
        int idItem = ItemIndexObject.GetComponent<ItemBagControl>().idItem;
        switch (idItem)
        {
            case Constants.STAR:
                heroIndex = (int)Constants.HERO.BARBARIAN;
                break;
            case Constants.STAR + 1:
                heroIndex = (int)Constants.HERO.PALADIN;
                break;
            case Constants.STAR + 2:
                heroIndex = (int)Constants.HERO.MAGE;
                break;
            case Constants.STAR + 3:
                heroIndex = (int)Constants.HERO.ROGUE;
                break;
            case Constants.STAR + 4:
                heroIndex = (int)Constants.HERO.GRANPAS;
                break;
        }

        ButtonOpenPanelHero();
    }
    /// <summary>
    /// Only opens the rune panel. The item is not consumed by this call.
    /// </summary>
    void UseUpgrateRune()
    {
        ButtonOpenPanelRune();
    }
    /// <summary>
    /// Records the rated state in PayManager and in ObscuredPrefs before asking UniRate to show the
    /// rating prompt, so the flag is saved whatever the prompt does.
    /// </summary>
    public void RateGameUser()
    {
        PayManager.Instance.isRate = (int)Constants.IS_RATED.RATED;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(Constants.IS_RATE,(int)Constants.IS_RATED.RATED);
        UniRate.Instance.RateIfNetworkAvailable();
    }
    public void ButtonClosePanelItem2()
    {
        panelItem2.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Opens the equipment panel for itemObj and stores it in ItemIndexObject. It shows the name,
    /// sell price, sprite, level as "level / max", the positive base stats, the comparison with the
    /// equipped item, and up to six random properties. The bag tutorial then advances if it is on
    /// its bag step.
    /// </summary>
    public void OpenPanelInfoItem2(GameObject itemObj, int idItem, string nameItem, int healthItem, int damageItem, int armorItem, int critItem, int priceSell, int levelItem, int maxLevelItem)
    {
        ItemIndexObject = itemObj;
        panelInfoItem.SetActive(true);
        itemBagName.text = LocalizationManager.GetTranslation(Constants.ITEM_NAME + idItem);
        itemBagSellText.text = priceSell.ToString();
        itemBagImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
        itemBagImage.SetNativeSize();

        itemLevelText.text = LocalizationManager.GetTranslation("main_ui_bag_level") + ": " + levelItem + " / " + maxLevelItem;

        // All stat lines are hidden first, so lines from a previously opened item do not linger.
        // Only stats above zero are turned back on.
        for(int i = 0; i < itemBagInfoText.Length; i ++)
        {
            itemBagInfoText[i].gameObject.SetActive(false);
        }

        if (healthItem > 0)
        {
            itemBagInfoText[(int)Constants.ITEM_BAG_INFO_INDEX.HEALTH_INDEX].text = LocalizationManager.GetTranslation("main_ui_bag_health") + " " + healthItem.ToString();
            itemBagInfoText[(int)Constants.ITEM_BAG_INFO_INDEX.HEALTH_INDEX].gameObject.SetActive(true);
        }
        if (damageItem > 0)
        {
            itemBagInfoText[(int)Constants.ITEM_BAG_INFO_INDEX.DAMAGE_INDEX].text = LocalizationManager.GetTranslation("main_ui_bag_damage") + " " + damageItem.ToString();
            itemBagInfoText[(int)Constants.ITEM_BAG_INFO_INDEX.DAMAGE_INDEX].gameObject.SetActive(true);
        }
        if (armorItem > 0)
        {
            itemBagInfoText[(int)Constants.ITEM_BAG_INFO_INDEX.ARMOR_INDEX].text = LocalizationManager.GetTranslation("main_ui_bag_armor") + " " + armorItem.ToString();
            itemBagInfoText[(int)Constants.ITEM_BAG_INFO_INDEX.ARMOR_INDEX].gameObject.SetActive(true);
        }
        if (critItem > 0)
        {
            itemBagInfoText[(int)Constants.ITEM_BAG_INFO_INDEX.CRIT_INDEX].text = LocalizationManager.GetTranslation("main_ui_bag_crit") + " " + critItem.ToString();
            itemBagInfoText[(int)Constants.ITEM_BAG_INFO_INDEX.CRIT_INDEX].gameObject.SetActive(true);
        }
        // CompareItem reads ItemIndexObject, so it has to run after the assignment at the top of
        // this method.
        CompareItem();
        // Random Property String
        for (int i = 0; i < itemRDPropertyText.Length; i ++)
        {
            // Random-property lines are hidden before the six values are checked, for the same
            // reason as the stat lines.
            itemRDPropertyText[i].gameObject.SetActive(false);
        }

        // The six properties are gathered into arrays indexed by the RANDOM_PROPERTY_ITEM
        // positions, so the display loop below can treat them alike.
        int[] arrRandomProperty = new int[6];
        arrRandomProperty[(int)Constants.RANDOM_PROPERTY_ITEM.RANDOM_PROPERTY1] = ItemIndexObject.GetComponent<ItemBagControl>().randomProperty1;
        arrRandomProperty[(int)Constants.RANDOM_PROPERTY_ITEM.RANDOM_PROPERTY2] = ItemIndexObject.GetComponent<ItemBagControl>().randomProperty2;
        arrRandomProperty[(int)Constants.RANDOM_PROPERTY_ITEM.RANDOM_PROPERTY3] = ItemIndexObject.GetComponent<ItemBagControl>().randomProperty3;
        arrRandomProperty[(int)Constants.RANDOM_PROPERTY_ITEM.RANDOM_PROPERTY4] = ItemIndexObject.GetComponent<ItemBagControl>().randomProperty4;
        arrRandomProperty[(int)Constants.RANDOM_PROPERTY_ITEM.RANDOM_PROPERTY5] = ItemIndexObject.GetComponent<ItemBagControl>().randomProperty5;
        arrRandomProperty[(int)Constants.RANDOM_PROPERTY_ITEM.RANDOM_PROPERTY6] = ItemIndexObject.GetComponent<ItemBagControl>().randomProperty6;

        string[] arrRandomString = new string[6];

        // An empty name skips the lookup and leaves that label null. Otherwise the name is parsed
        // as an integer to build the localization key. A name that is not numeric makes int.Parse
        // throw a FormatException.
        if (ItemIndexObject.GetComponent<ItemBagControl>().randomName1 != "")
        {
            arrRandomString[(int)Constants.RANDOM_PROPERTY_ITEM.RANDOM_PROPERTY1] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemBagControl>().randomName1));
        }
        if (ItemIndexObject.GetComponent<ItemBagControl>().randomName2 != "")
        {
            arrRandomString[(int)Constants.RANDOM_PROPERTY_ITEM.RANDOM_PROPERTY2] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemBagControl>().randomName2));
        }
        if (ItemIndexObject.GetComponent<ItemBagControl>().randomName3 != "")
        {
            arrRandomString[(int)Constants.RANDOM_PROPERTY_ITEM.RANDOM_PROPERTY3] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemBagControl>().randomName3));
        }
        if (ItemIndexObject.GetComponent<ItemBagControl>().randomName4 != "")
        {
            arrRandomString[(int)Constants.RANDOM_PROPERTY_ITEM.RANDOM_PROPERTY4] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemBagControl>().randomName4));
        }
        if (ItemIndexObject.GetComponent<ItemBagControl>().randomName5 != "")
        {
            arrRandomString[(int)Constants.RANDOM_PROPERTY_ITEM.RANDOM_PROPERTY5] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemBagControl>().randomName5));
        }
        if (ItemIndexObject.GetComponent<ItemBagControl>().randomName6 != "")
        {
            arrRandomString[(int)Constants.RANDOM_PROPERTY_ITEM.RANDOM_PROPERTY6] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemBagControl>().randomName6));
        }


        // A line is shown only when its value is above zero. Its text is the label followed
        // directly by the number, with no separator added. A null label leaves just the number.
        for (int i = 0; i < itemRDPropertyText.Length; i++)
        {
            if(arrRandomProperty[i] > 0)
            {
                itemRDPropertyText[i].gameObject.SetActive(true);
                itemRDPropertyText[i].text = arrRandomString[i] + arrRandomProperty[i];
            }
        }

        AudioManager.Instance.PlayAudioButton();

        // Opening this panel is one step of the bag tutorial. The same check runs after equipping
        // in ButtonAddItemToSlot.
        if (TutorialIndex.Instance.TutIndex == Constants.TUT_BAG)
        {
            TutorialIndex.Instance.ShowTut2();
        }

    }
    /// <summary>
    /// Shows arrows comparing the selected item with what the hero has equipped. All comparison
    /// rows are hidden first. A TYPE2 item compares its primary property only, and a TYPE3 item
    /// also compares its secondary property. Any other type shows no comparison.
    /// </summary>
    void CompareItem()
    {
        int idItem = ItemIndexObject.GetComponent<ItemBagControl>().idItem;
        int typeItem = ItemIndexObject.GetComponent<ItemBagControl>().typeItem;

        for (int i = 0; i < compareObject.Length; i++)
        {
            compareObject[i].SetActive(false);
        }

        if(typeItem == (int)Constants.ITEM_TYPE.TYPE2)
        {
            ItemType2(idItem);
        }else if(typeItem == (int)Constants.ITEM_TYPE.TYPE3)
        {
            ItemType2(idItem);
            ItemType3(idItem);
        }
    }
    /// <summary>
    /// Chooses the comparer for the item's primary property. Each comparer's default index compares
    /// against the slot that matches its own stat.
    /// </summary>
    void ItemType2(int idItem)
    {
        string namePropertyItem = ItemIndexObject.GetComponent<ItemBagControl>().namePropertyItem;

        switch (namePropertyItem)
        {
            case Constants.LIFE:
                CompareLifeProperty();
                break;
            case Constants.ATTACK:
                CompareAttackProperty();
                break;
            case Constants.ARMOR:
                CompareArmorProperty();
                break;
            case Constants.CRIT:
                CompareCritProperty();
                break;
        }
    }
    /// <summary>
    /// Handles the secondary property. Its name comes from the resource table row idItem - 1. The
    /// slot compared against is the one for the primary property, but the stat and display row
    /// belong to the secondary property. For example, an ATTACK item with a CRIT secondary compares
    /// its crit against the crit of the item in the damage slot.
    /// </summary>
    void ItemType3(int idItem)
    {
        string namePropertyItem = ItemIndexObject.GetComponent<ItemBagControl>().namePropertyItem;
        string nameProperty2 = _Data._dataResource.Res[idItem - 1].PropertyType2;

        switch (namePropertyItem)
        {
            case Constants.LIFE:
                CompareProperty(nameProperty2, (int)Constants.ITEM_INFO.HEALTH_INDEX);
                break;
            case Constants.ATTACK:
                CompareProperty(nameProperty2, (int)Constants.ITEM_INFO.DAMAGE_INDEX);
                break;
            case Constants.ARMOR:
                CompareProperty(nameProperty2, (int)Constants.ITEM_INFO.ARMOR_INDEX);
                break;
            case Constants.CRIT:
                CompareProperty(nameProperty2, (int)Constants.ITEM_INFO.CRIT_INDEX);
                break;
        }
    }
    /// <summary>
    /// Routes to the comparer for the secondary stat, passing the slot index chosen by the primary
    /// property. An unknown name shows nothing.
    /// </summary>
    void CompareProperty(string nameProperty2, int index)
    {
        switch (nameProperty2)
        {
            case Constants.LIFE:
                CompareLifeProperty(index);
                break;
            case Constants.ATTACK:
                CompareAttackProperty(index);
                break;
            case Constants.ARMOR:
                CompareArmorProperty(index);
                break;
            case Constants.CRIT:
                CompareCritProperty(index);
                break;
        }
    }
    /// <summary>
    /// Subtracts the health of the item equipped in slot index from the selected item's health, and
    /// always writes the result to the HEALTH row. Example: 120 against 90 shows an up arrow and
    /// 30. 90 against 120 shows a down arrow and 30. Equal values show the neutral sprite and empty
    /// text.
    /// </summary>
    void CompareLifeProperty(int index = (int)Constants.ITEM_INFO.HEALTH_INDEX)
    {
        int compareVar = 0;
        compareVar = ItemIndexObject.GetComponent<ItemBagControl>().healthItem - slotBagObject[index].GetComponent<ItemSlotControl>().healthItem;
        if (compareVar > 0)
        {
            compareObject[(int)Constants.ITEM_INFO.HEALTH_INDEX].SetActive(true);
            itemBagCompareImage[(int)Constants.ITEM_INFO.HEALTH_INDEX].sprite = upArrow;
            itemBagCompareText[(int)Constants.ITEM_INFO.HEALTH_INDEX].text = compareVar.ToString();
        }
        else if (compareVar < 0)
        {
            compareObject[(int)Constants.ITEM_INFO.HEALTH_INDEX].SetActive(true);
            itemBagCompareImage[(int)Constants.ITEM_INFO.HEALTH_INDEX].sprite = downArrow;
            itemBagCompareText[(int)Constants.ITEM_INFO.HEALTH_INDEX].text = Mathf.Abs(compareVar).ToString();
        }
        else
        {
            compareObject[(int)Constants.ITEM_INFO.HEALTH_INDEX].SetActive(true);
            itemBagCompareImage[(int)Constants.ITEM_INFO.HEALTH_INDEX].sprite = noneSprite;
            itemBagCompareText[(int)Constants.ITEM_INFO.HEALTH_INDEX].text = "";
        }
    }
    /// <summary>
    /// Same rule as CompareLifeProperty, applied to damage and written to the DAMAGE row, whichever
    /// slot index is passed.
    /// </summary>
    void CompareAttackProperty(int index = (int)Constants.ITEM_INFO.DAMAGE_INDEX)
    {
        int compareVar = 0;
        compareVar = ItemIndexObject.GetComponent<ItemBagControl>().damageItem - slotBagObject[index].GetComponent<ItemSlotControl>().damageItem;
        if (compareVar > 0)
        {
            compareObject[(int)Constants.ITEM_INFO.DAMAGE_INDEX].SetActive(true);
            itemBagCompareImage[(int)Constants.ITEM_INFO.DAMAGE_INDEX].sprite = upArrow;
            itemBagCompareText[(int)Constants.ITEM_INFO.DAMAGE_INDEX].text = compareVar.ToString();
        }
        else if (compareVar < 0)
        {
            compareObject[(int)Constants.ITEM_INFO.DAMAGE_INDEX].SetActive(true);
            itemBagCompareImage[(int)Constants.ITEM_INFO.DAMAGE_INDEX].sprite = downArrow;
            itemBagCompareText[(int)Constants.ITEM_INFO.DAMAGE_INDEX].text = Mathf.Abs(compareVar).ToString();
        }
        else
        {
            compareObject[(int)Constants.ITEM_INFO.DAMAGE_INDEX].SetActive(true);
            itemBagCompareImage[(int)Constants.ITEM_INFO.DAMAGE_INDEX].sprite = noneSprite;
            itemBagCompareText[(int)Constants.ITEM_INFO.DAMAGE_INDEX].text = "";
        }
    }
    /// <summary>
    /// Same rule applied to armor. The result always goes to the ARMOR row.
    /// </summary>
    void CompareArmorProperty(int index = (int)Constants.ITEM_INFO.ARMOR_INDEX)
    {
        int compareVar = 0;
        compareVar = ItemIndexObject.GetComponent<ItemBagControl>().armorItem - slotBagObject[index].GetComponent<ItemSlotControl>().armorItem;
        if (compareVar > 0)
        {
            compareObject[(int)Constants.ITEM_INFO.ARMOR_INDEX].SetActive(true);
            itemBagCompareImage[(int)Constants.ITEM_INFO.ARMOR_INDEX].sprite = upArrow;
            itemBagCompareText[(int)Constants.ITEM_INFO.ARMOR_INDEX].text = compareVar.ToString();
        }
        else if (compareVar < 0)
        {
            compareObject[(int)Constants.ITEM_INFO.ARMOR_INDEX].SetActive(true);
            itemBagCompareImage[(int)Constants.ITEM_INFO.ARMOR_INDEX].sprite = downArrow;
            itemBagCompareText[(int)Constants.ITEM_INFO.ARMOR_INDEX].text = Mathf.Abs(compareVar).ToString();
        }
        else
        {
            compareObject[(int)Constants.ITEM_INFO.ARMOR_INDEX].SetActive(true);
            itemBagCompareImage[(int)Constants.ITEM_INFO.ARMOR_INDEX].sprite = noneSprite;
            itemBagCompareText[(int)Constants.ITEM_INFO.ARMOR_INDEX].text = "";
        }
    }
    /// <summary>
    /// Same rule applied to crit. The result always goes to the CRIT row.
    /// </summary>
    void CompareCritProperty(int index = (int)Constants.ITEM_INFO.CRIT_INDEX)
    {
        int compareVar = 0;
        compareVar = ItemIndexObject.GetComponent<ItemBagControl>().critItem - slotBagObject[index].GetComponent<ItemSlotControl>().critItem;
        if (compareVar > 0)
        {
            compareObject[(int)Constants.ITEM_INFO.CRIT_INDEX].SetActive(true);
            itemBagCompareImage[(int)Constants.ITEM_INFO.CRIT_INDEX].sprite = upArrow;
            itemBagCompareText[(int)Constants.ITEM_INFO.CRIT_INDEX].text = compareVar.ToString();
        }
        else if (compareVar < 0)
        {
            compareObject[(int)Constants.ITEM_INFO.CRIT_INDEX].SetActive(true);
            itemBagCompareImage[(int)Constants.ITEM_INFO.CRIT_INDEX].sprite = downArrow;
            itemBagCompareText[(int)Constants.ITEM_INFO.CRIT_INDEX].text = Mathf.Abs(compareVar).ToString();
        }
        else
        {
            compareObject[(int)Constants.ITEM_INFO.CRIT_INDEX].SetActive(true);
            itemBagCompareImage[(int)Constants.ITEM_INFO.CRIT_INDEX].sprite = noneSprite;
            itemBagCompareText[(int)Constants.ITEM_INFO.CRIT_INDEX].text = "";
        }
    }
    public void ButtonClosePanelInfoItem()
    {
        panelInfoItem.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Equips the item shown in the equipment panel, closes the panel, and advances the bag
    /// tutorial if it is on that step.
    /// </summary>
    public void ButtonAddItemToSlot()
    {
        AddItem(ItemIndexObject);
        panelInfoItem.SetActive(false);

        if(TutorialIndex.Instance.TutIndex == Constants.TUT_BAG)
        {
            TutorialIndex.Instance.ShowTut2();
        }
    }
    /// <summary>
    /// Equips an item into the slot matching its primary property. The hero's power is taken before
    /// and after the change, and the difference is shown in a popup. An item with an empty property
    /// name changes nothing.
    /// </summary>
    void AddItem(GameObject _itemIndexObject)
    {
        // Attribute Point Current
        int[] infoIndex = new int[Constants.HERO_INFO_INDEX_ARRAY_LENGTH];
        infoIndex = HeroRecipe.Instance.SumValueIndexHero(heroIndex);
        int idLevelSkill = (_Data.GetLevelSkill(heroIndex, (int)Constants.SKILL.ACTIVE_SKILL)) + (_Data.GetLevelSkill(heroIndex, (int)Constants.SKILL.PASSIVE_SKILL1)) + (_Data.GetLevelSkill(heroIndex, (int)Constants.SKILL.PASSIVE_SKILL2));
        // This is the power before equipping. It is computed the same way as in ShowBagHeroIndex,
        // so the difference below compares like with like.
        int currentPoint = (int)HeroRecipe.Instance.getFightValue(
            infoIndex[(int)Constants.HERO_INFO_INDEX.DAMAGE_INDEX],
            infoIndex[(int)Constants.HERO_INFO_INDEX.ATTACKSPEED_INDEX],
            infoIndex[(int)Constants.HERO_INFO_INDEX.HEALTH_INDEX],
            infoIndex[(int)Constants.HERO_INFO_INDEX.LEVELRUNE_INDEX],
            idLevelSkill);
        
        // Position, id and level are copied into locals before the bag can be rebuilt below.
        int idPosition = _itemIndexObject.GetComponent<ItemBagControl>().IDPosition;
        int idItem = _itemIndexObject.GetComponent<ItemBagControl>().idItem;
        int currLevelItem = _itemIndexObject.GetComponent<ItemBagControl>().levelItem;
        int index = 0;
        
        if (_itemIndexObject.GetComponent<ItemBagControl>().namePropertyItem != "")
        {
            // An unrecognised property name leaves index at 0.
            switch (_itemIndexObject.GetComponent<ItemBagControl>().namePropertyItem)
            {
                case Constants.LIFE:
                    index = (int)Constants.ITEM_INFO.HEALTH_INDEX;
                    break;
                case Constants.ATTACK:
                    index = (int)Constants.ITEM_INFO.DAMAGE_INDEX;
                    break;
                case Constants.ARMOR:
                    index = (int)Constants.ITEM_INFO.ARMOR_INDEX;
                    break;
                case Constants.CRIT:
                    index = (int)Constants.ITEM_INFO.CRIT_INDEX;
                    break;
            }
            //effects
            effectSlotItem[index].SetActive(true);
            // The slot's effect turns off after 0.8 seconds. Each equip starts its own timer.
            StartCoroutine(HideEffectSlotItem(index));

            // A nonzero id means the slot is occupied. The old item is added back to the bag with
            // its level, and the bag list is rebuilt, before the new item is taken from the bag
            // and put into the slot.
            if (slotBagObject[index].GetComponent<ItemSlotControl>().idItem != 0)
            {
                int oldItemIndex = slotBagObject[index].GetComponent<ItemSlotControl>().idItem;
                int oldLevelItem = slotBagObject[index].GetComponent<ItemSlotControl>().levelItem;
                _Data.SetItem(oldItemIndex,
                    1,
                    oldLevelItem,
                    0);
                GetItemsShowToBag();
            }

            _Data.SetItem(0, 1, 0, idPosition);
            _Data.SetSlot(heroIndex, idItem, currLevelItem, index, ItemIndexObject);

            // The slot widgets and stats are reloaded, so the power computed next already includes
            // the new item.
            GetValueSlotBagHero(heroIndex);
            ShowBagHeroIndex();

            // Show Power Upgrate
            int[] infoIndex2 = new int[Constants.HERO_INFO_INDEX_ARRAY_LENGTH];
            infoIndex2 = HeroRecipe.Instance.SumValueIndexHero(heroIndex);
            int idLevelSkill2 = (_Data.GetLevelSkill(heroIndex, (int)Constants.SKILL.ACTIVE_SKILL)) + (_Data.GetLevelSkill(heroIndex, (int)Constants.SKILL.PASSIVE_SKILL1)) + (_Data.GetLevelSkill(heroIndex, (int)Constants.SKILL.PASSIVE_SKILL2));
            int upgratePoint = (int)HeroRecipe.Instance.getFightValue(
                infoIndex2[(int)Constants.HERO_INFO_INDEX.DAMAGE_INDEX],
                infoIndex2[(int)Constants.HERO_INFO_INDEX.ATTACKSPEED_INDEX],
                infoIndex2[(int)Constants.HERO_INFO_INDEX.HEALTH_INDEX],
                infoIndex2[(int)Constants.HERO_INFO_INDEX.LEVELRUNE_INDEX],
                idLevelSkill2) - currentPoint;

            // A gain shows in green with an up arrow, for example 540 after minus 500 before gives
            // 40. Zero or a loss shows its absolute value in red with a down arrow.
            if (upgratePoint > 0)
            {
                powerUpgrateSlotText.text = "<color=green>" + upgratePoint + "</color>";
                powerArrowImage.sprite = upArrow;
            }
            else
            {
                powerUpgrateSlotText.text = "<color=red>" + System.Math.Abs(upgratePoint) + "</color>";
                powerArrowImage.sprite = downArrow;
            }
            heroImageUpgrateSlotImage.sprite = heroUpgrateSlotSprite[heroIndex];
            panelShowPowerUpgrateSlot.SetActive(true);
            // Any earlier hide timer is stopped before a new one starts, so a previous equip
            // cannot close this popup early.
            if (hidePowerUpgrateSlot != null)
                StopCoroutine(hidePowerUpgrateSlot);
            hidePowerUpgrateSlot = StartCoroutine(HidePowerUpgrateSlot());

            AudioManager.Instance.PlayAudioUpgrateItem();
        }
    }
    IEnumerator HideEffectSlotItem(int idSlot)
    {
        yield return new WaitForSeconds(0.8f);
        effectSlotItem[idSlot].SetActive(false);
    }
    /// <summary>
    /// Sells one unit of the selected item for its sell price. Gold is added, a gold popup is
    /// shown, and one unit is removed from the bag position. A TYPE1 stack lowers its counter and
    /// closes its panel at zero. Any other type closes the equipment panel. The bag list is not
    /// rebuilt here, so the content height uses the current list count.
    /// </summary>
    public void ButtonSellItem()
    {
        int priceSellItem = ItemIndexObject.GetComponent<ItemBagControl>().priceSellItem;
        _Data.AddGold(priceSellItem, goldText);
        ShowDialogGoldSell(priceSellItem);

        _Data.SetItem(0, 1, 0, ItemIndexObject.GetComponent<ItemBagControl>().IDPosition);

        if (ItemIndexObject.GetComponent<ItemBagControl>().typeItem == (int)Constants.ITEM_TYPE.TYPE1)
        {
            ItemIndexObject.GetComponent<ItemBagControl>().numberItem -= 1;
            int number = ItemIndexObject.GetComponent<ItemBagControl>().numberItem;
            ItemIndexObject.GetComponent<ItemBagControl>().numberItemText.text = number.ToString();
            itemBagNumberText2.text = number.ToString();
            if (ItemIndexObject.GetComponent<ItemBagControl>().numberItem <= 0)
            {
                panelItem2.SetActive(false);
            }
        }
        else
        {
            panelInfoItem.SetActive(false);
        }


        FixSizeContentBag();
        _Data.CheckIsRedPoint();
        AudioManager.Instance.PlayAudioSell();
    }
    /// <summary>
    /// Each sale starts its own one-second timer, so the timer from an earlier sale can hide a
    /// dialog shown by a later sale before that dialog's full second has passed.
    /// </summary>
    void ShowDialogGoldSell(int price)
    {
        panelDialogSell.SetActive(true);
        priceSellDialogText.text = "+ " + price;
        StartCoroutine(HidePanelDialogSell());
    }
    IEnumerator HidePanelDialogSell()
    {
        yield return new WaitForSeconds(1f);
        panelDialogSell.SetActive(false);
    }
    /// <summary>
    /// Opens the fragment panel. It acts only when idItem appears in idFragment, and it uses the
    /// matching entries of numberFragment and idNewItem at the same index. The owned count shows
    /// red while below the required count and green from it upward. The preview shows the forged
    /// item at level 0 against the Number field of its table row. The click sound plays even when
    /// no fragment matches.
    /// </summary>
    public void OpenPanelInfoItem3(GameObject itemObj, int idItem, string nameItem, int number, int priceSell)
    {
        for(int i = 0; i < idFragment.Length; i ++)
        {
            if(idItem == idFragment[i])
            {
                ItemIndexObject = itemObj;
                panelItem3.SetActive(true);
                itemBagNameText3.text = LocalizationManager.GetTranslation(Constants.ITEM_NAME + idItem);
                itemBagSellText3.text = priceSell.ToString();
                itemBagImage3.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
                itemBagImage3.SetNativeSize();

                if(number < numberFragment[i])
                {
                    itemBagNumberText3.text = "<color=red>" + number + "</color> / " + numberFragment[i];
                }
                else
                {
                    itemBagNumberText3.text = "<color=#00FF00>" + number + "</color> / " + numberFragment[i];
                }

                // Show
                int idNewItem2 = idNewItem[i];
                nameNewItemText.text = LocalizationManager.GetTranslation(Constants.ITEM_NAME + idNewItem2);
                newItemImage.sprite = SpriteControl.Instance.itemSprites[idNewItem2 - 1];
                levelNewItemText.text = LocalizationManager.GetTranslation("main_ui_newItem_level") + " " + 0 + " / " + _Data._dataResource.Res[idNewItem2 - 1].Number;

                // Property
                string nameProperty1 = "";
                string nameProperty2 = "";
                nameProperty1 = _Data._dataResource.Res[idNewItem2 - 1].PropertyType1;
                nameProperty2 = _Data._dataResource.Res[idNewItem2 - 1].PropertyType2;

                // A known property name is replaced by its localized label. An unknown name is
                // shown as it is.
                switch (nameProperty1)
                {
                    case Constants.LIFE:
                        nameProperty1 = LocalizationManager.GetTranslation("main_ui_bag_health");
                        break;
                    case Constants.ATTACK:
                        nameProperty1 = LocalizationManager.GetTranslation("main_ui_bag_damage");
                        break;
                    case Constants.ARMOR:
                        nameProperty1 = LocalizationManager.GetTranslation("main_ui_bag_armor");
                        break;
                    case Constants.CRIT:
                        nameProperty1 = LocalizationManager.GetTranslation("main_ui_bag_crit");
                        break;
                }

                switch (nameProperty2)
                {
                    case Constants.LIFE:
                        nameProperty2 = LocalizationManager.GetTranslation("main_ui_bag_health");
                        break;
                    case Constants.ATTACK:
                        nameProperty2 = LocalizationManager.GetTranslation("main_ui_bag_damage");
                        break;
                    case Constants.ARMOR:
                        nameProperty2 = LocalizationManager.GetTranslation("main_ui_bag_armor");
                        break;
                    case Constants.CRIT:
                        nameProperty2 = LocalizationManager.GetTranslation("main_ui_bag_crit");
                        break;
                }
                // Property values are rounded to whole numbers for display. The second line stays
                // blank when the resource row has no second property.
                propertyNewItemText1.text = nameProperty1 + " " + Mathf.Round((float)_Data._dataResource.Res[idNewItem2 - 1].Property1);
                if (nameProperty2 != "")
                {
                    propertyNewItemText2.text = nameProperty2 + " " + Mathf.Round((float)_Data._dataResource.Res[idNewItem2 - 1].Property2);
                }
                else
                {
                    propertyNewItemText2.text = "";
                }
            }
        }
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonClosePanelItem3()
    {
        panelItem3.SetActive(false);
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Fragment version of ButtonSellItem. It also recolors the fragment counter against the
    /// required count, and closes panelItem3 instead of panelItem2 when the stack runs out.
    /// </summary>
    public void ButtonSellItem3()
    {
        int idItem = ItemIndexObject.GetComponent<ItemBagControl>().idItem;
        for (int i = 0; i < idFragment.Length; i ++)
        {
            if(idItem == idFragment[i])
            {
                int priceSellItem = ItemIndexObject.GetComponent<ItemBagControl>().priceSellItem;
                _Data.AddGold(priceSellItem, goldText);
                ShowDialogGoldSell(priceSellItem);

                _Data.SetItem(0, 1, 0, ItemIndexObject.GetComponent<ItemBagControl>().IDPosition);

                if (ItemIndexObject.GetComponent<ItemBagControl>().typeItem == (int)Constants.ITEM_TYPE.TYPE1)
                {
                    ItemIndexObject.GetComponent<ItemBagControl>().numberItem -= 1;
                    int number = ItemIndexObject.GetComponent<ItemBagControl>().numberItem;
                    ItemIndexObject.GetComponent<ItemBagControl>().numberItemText.text = number.ToString();

                    if (number < numberFragment[i])
                    {
                        itemBagNumberText3.text = "<color=red>" + number + "</color> / " + numberFragment[i];
                    }
                    else
                    {
                        itemBagNumberText3.text = "<color=#00FF00>" + number + "</color> / " + numberFragment[i];
                    }

                    if (ItemIndexObject.GetComponent<ItemBagControl>().numberItem <= 0)
                    {
                        panelItem3.SetActive(false);
                    }
                }
                else
                {
                    panelInfoItem.SetActive(false);
                }


                FixSizeContentBag();
                _Data.CheckIsRedPoint();
                AudioManager.Instance.PlayAudioSell();
            }
        }

    }
    /// <summary>
    /// Forges a fragment stack into its new item. If the stack holds at least the required count,
    /// that many are removed, one of the new item is added, the bag is refreshed, and a reward
    /// dialog shows one new item. Otherwise a missing-fragment notice shows for one second with the
    /// fail sound. The click sound plays at the end in every case.
    /// </summary>
    public void ButtonForge()
    {
        int idItem = ItemIndexObject.GetComponent<ItemBagControl>().idItem;
        for (int i = 0; i < idFragment.Length; i++)
        {
            if (idItem == idFragment[i])
            {
                if (ItemIndexObject.GetComponent<ItemBagControl>().numberItem >= numberFragment[i])
                {
                    _Data.SetItem(0, numberFragment[i], 0, ItemIndexObject.GetComponent<ItemBagControl>().IDPosition);
                    _Data.SetItem(idNewItem[i], 1, 0, 0);
                    ButtonRefreshItem();
                    panelItem3.SetActive(false);

                    // The reward dialog takes parallel arrays of counts and ids, here a single
                    // entry.
                    int[] number = new int[] { 1 };
                    int[] id = new int[] { idNewItem[i]};
                    OpenDialogFree(number, id);

                    AudioManager.Instance.PlayAudioUpgrateItem();
                }
                else
                {
                    panelItem3.SetActive(false);
                    panelDialogMissingFragment.SetActive(true);
                    StartCoroutine(DelayHideMissingFragment());
                    AudioManager.Instance.PlayAudioFail();
                }
            }
        }

        AudioManager.Instance.PlayAudioButton();
    }
    IEnumerator DelayHideMissingFragment()
    {
        yield return new WaitForSeconds(1f);
        panelDialogMissingFragment.SetActive(false);
    }
    /// <summary>
    /// Loads the equipped slots of idHero into the slot widgets through
    /// ItemSlotControl.GetItemIndex. The HeroSlots that is built first is replaced by the value
    /// returned from _Data.GetSlot.
    /// </summary>
    void GetValueSlotBagHero(int idHero)
    {
        HeroSlots heroSlots = new HeroSlots(new ItemSlots[Constants.HERO_NUMBER]);

        for (int i = 0; i < heroSlots.lstItemSlots.Length; i++)
        {
            heroSlots.lstItemSlots[i] = new ItemSlots(new Slot[Constants.SLOT_ARRAY_LENGTH]);
        }
        heroSlots = _Data.GetSlot(idHero);
        for (int i = 0; i < Constants.SLOT_ARRAY_LENGTH; i++)
        {
            slotBagObject[i].GetComponent<ItemSlotControl>().GetItemIndex(idHero, this.gameObject.GetComponent<MainControl>(), heroSlots, i);
            // A filled slot has its red point turned off. An empty slot's red point is left as it
            // was.
            if (slotBagObject[i].GetComponent<ItemSlotControl>().idItem != 0)
            {
                redPoint[i].SetActive(false);
            }
        }
    }
}
