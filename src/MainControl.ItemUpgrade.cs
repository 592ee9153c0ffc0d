/*
 * Drives the info, upgrade, power-gain and sell panels for items equipped in a hero's slots and
 * for items in the bag, all keyed on the shared ItemIndexObject field. That field must hold the
 * chosen item before any handler here runs. Slot handlers read its ItemSlotControl and bag
 * handlers read its ItemBagControl. An upgrade handler checks gold, spends it through _Data,
 * applies the upgrade, refreshes bag or hero data, then redraws its panel by calling the matching
 * open method again before rewriting the info texts. Stat previews come from the resource row
 * Res[idItem - 1] as a base value plus the level times a per-level step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using I2.Loc;
using Spine.Unity;

public partial class MainControl : MonoBehaviour
{
    /// <summary>
    /// Fills the slot info panel for an equipped item. The four stat values arrive as arguments,
    /// while the six random properties are read from the ItemSlotControl on itemObj. Any of the
    /// four stats that is zero or below stays hidden.
    /// </summary>
    public void OpenPanelSlotInfoItem(GameObject itemObj, int idItem, string nameItem, int healthItem, int damageItem, int armorItem, int critItem, int priceSell, int levelItem, int maxLevelItem)
    {
        // Kept for the remove and slot upgrade handlers, which read this object instead of taking
        // an argument, so opening this panel must come before them.
        ItemIndexObject = itemObj;

        panelInfoSlotItem.SetActive(true);

        itemSlotBagName.text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
        // Item ids start at 1, so id 1 uses sprite index 0; an id of 0 would index -1 and throw.
        itemSlotImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];

        itemSlotSellText.text = priceSell.ToString();
        // For level 3 of 10 this reads as the translated label followed by ": 3 / 10".
        levelSlotItemText.text = LocalizationManager.GetTranslation("main_ui_bag_level") + ": " + levelItem + " / " + maxLevelItem;

        // Every stat row is hidden first so a row left over from the previously shown item doesn't
        // stay visible when this item's value is zero.
        for (int i = 0; i < itemSlotInfoText.Length; i++)
        {
            itemSlotInfoText[i].gameObject.SetActive(false);
        }

        // Rows sit at fixed indices: 0 health, 1 damage, 2 armor, 3 crit. A health of 40 shows the
        // label, a space and 40, while 0 keeps the row hidden.
        if(healthItem > 0){
            itemSlotInfoText[0].gameObject.SetActive(true);
            itemSlotInfoText[0].text = LocalizationManager.GetTranslation("main_ui_bag_health") + " " + healthItem;
        }

        if(damageItem > 0){
            itemSlotInfoText[1].gameObject.SetActive(true);
            itemSlotInfoText[1].text = LocalizationManager.GetTranslation("main_ui_bag_damage") + " " + damageItem;
        }

        if(armorItem > 0){
            itemSlotInfoText[2].gameObject.SetActive(true);
            itemSlotInfoText[2].text = LocalizationManager.GetTranslation("main_ui_bag_armor") + " " + armorItem;
        }

        if(critItem > 0){
            itemSlotInfoText[3].gameObject.SetActive(true);
            itemSlotInfoText[3].text = LocalizationManager.GetTranslation("main_ui_bag_crit") + " " + critItem;
        }

        // Random property rows are reset the same way before the six values are checked.
        for (int i = 0; i < itemRdPropertySlotText.Length; i++)
        {
            itemRdPropertySlotText[i].gameObject.SetActive(false);
        }

        // Both arrays hold exactly six entries, one per randomPropertyN and randomNameN pair on
        // the component.
        int[] rdValue = new int[6];
        rdValue[0] = ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty1;
        rdValue[1] = ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty2;
        rdValue[2] = ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty3;
        rdValue[3] = ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty4;
        rdValue[4] = ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty5;
        rdValue[5] = ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty6;

        // An empty name leaves its entry null. A non-empty name must be integer text, because
        // int.Parse throws a FormatException otherwise, and parsing drops leading zeros, so "07"
        // builds the key ending in 7.
        string[] rdName = new string[6];
        if(ItemIndexObject.GetComponent<ItemSlotControl>().randomName1 != ""){
            rdName[0] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemSlotControl>().randomName1));
        }
        
        if(ItemIndexObject.GetComponent<ItemSlotControl>().randomName2 != ""){
            rdName[1] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemSlotControl>().randomName2));
        }

        if(ItemIndexObject.GetComponent<ItemSlotControl>().randomName3 != ""){
            rdName[2] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemSlotControl>().randomName3));
        }

        if(ItemIndexObject.GetComponent<ItemSlotControl>().randomName4 != ""){
            rdName[3] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemSlotControl>().randomName4));
        }

        if(ItemIndexObject.GetComponent<ItemSlotControl>().randomName5 != ""){
            rdName[4] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemSlotControl>().randomName5));
        }

        if(ItemIndexObject.GetComponent<ItemSlotControl>().randomName6 != ""){
            rdName[5] = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + int.Parse(ItemIndexObject.GetComponent<ItemSlotControl>().randomName6));
        }


        // The loop is bounded by the text array but indexes the six-element arrays, so
        // itemRdPropertySlotText may hold at most six rows. A row shows only when its value is
        // above zero.
        for (int i = 0; i < itemRdPropertySlotText.Length; i++)
        {
            if (rdValue[i] > 0)
            {
                itemRdPropertySlotText[i].gameObject.SetActive(true);
                // Name and value are joined with no separator, and a null name adds nothing, so a
                // value of 5 with no name shows just "5".
                itemRdPropertySlotText[i].text = rdName[i] + rdValue[i];
            }
        }

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonCloseInfoSlotItem()
    {
        // Only hides the panel; ItemIndexObject keeps pointing at the last item shown.
        panelInfoSlotItem.SetActive(false);

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Takes the item in ItemIndexObject out of the current hero's slot, then rebuilds the hero's
    /// slot values and the bag list from the changed data.
    /// </summary>
    public void ButtonRemoveSlotItem()
    {
        // The slot id is read from the component up front and passed to SetSlot together with
        // heroIndex and the same object.
        int idSlot = ItemIndexObject.GetComponent<ItemSlotControl>().IDSlot;

        _Data.PopSlotSetItem(ItemIndexObject);
        _Data.SetSlot(heroIndex, 0, 0, idSlot, ItemIndexObject);

        // These refreshes run after both data calls so they read the state with the item already
        // removed.
        GetValueSlotBagHero(heroIndex);
        GetItemsShowToBag();

        panelInfoSlotItem.SetActive(false);

        // The bag view is redrawn last, once the info panel is closed.
        ShowBagHeroIndex();

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClosePanelUpgrateItem()
    {
        // Closing leaves ItemIndexObject set, so reopening shows the same bag item.
        panelUpgrateItem.SetActive(false);

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Fills the upgrade panel for a bag item from its ItemBagControl. It is also called by
    /// ButtonUpgrateItem to redraw after a successful upgrade, which is why it plays the button
    /// sound on that path too.
    /// </summary>
    public void ButtonOpenPanelUpgrateItem()
    {
        panelUpgrateItem.SetActive(true);

        int typeItem = ItemIndexObject.GetComponent<ItemBagControl>().typeItem;
        int idItem = ItemIndexObject.GetComponent<ItemBagControl>().idItem;
        int levelItem = ItemIndexObject.GetComponent<ItemBagControl>().levelItem;
        int maxLevelItem = ItemIndexObject.GetComponent<ItemBagControl>().maxLevelItem;
        int priceUpgrate = ItemIndexObject.GetComponent<ItemBagControl>().priceUpgrateItem;

        itemUpgrateNameText.text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
        // Uses the same 1-based id to sprite mapping as the info panel.
        itemUpgrateImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];

        priceUpgrateText.text = priceUpgrate.ToString();

        int property = 0;
        int propertyIndex = 0;
        string propertyName = "";

        // Below the cap, the left column shows the stat at the current level and the right column
        // shows it at the next level.
        if (levelItem < maxLevelItem){
            levelItemUpgrateText.text = levelItem + "  -->  " + (levelItem + 1);

            // The value is base plus level times step, rounded. With Property1 10, PropertyIndex1
            // 1.5 and level 2 this gives 13, and level 3 gives 14.5, which Mathf.Round takes to
            // the even neighbour 14.
            property = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1 + (levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex1));
            propertyIndex = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1 + ((levelItem + 1) * _Data._dataResource.Res[idItem - 1].PropertyIndex1));
            // The first property's name comes from the item component, while the second one below
            // comes from the resource row's PropertyType2.
            propertyName = ItemIndexObject.GetComponent<ItemBagControl>().namePropertyItem;
            // Maps the four stat keys to translated labels; any other string is shown unchanged.
            switch(propertyName) 
            {
                case "Life":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_health");
                    break;
                case "Attack":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_damage");
                    break;
                case "Armor":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_armor");
                    break;
                case "Crit":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_crit");
                    break;
            }
            property1Text[0].text = propertyName + " " + property;
            property1Text[1].text = propertyName + " " + propertyIndex;

            // Type 2 items show one property and type 3 items show two. For any other type,
            // property2Obj keeps whatever state it was last given.
            if (typeItem == 2)
            {
                property2Obj.SetActive(false);
            }
            else if (typeItem == 3)
            {
                property2Obj.SetActive(true);

                property = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2 + (levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex2));
                propertyIndex = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2 + ((levelItem + 1) * _Data._dataResource.Res[idItem - 1].PropertyIndex2));
                propertyName = _Data._dataResource.Res[idItem - 1].PropertyType2;
                switch(propertyName) 
                {
                    case "Life":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_health");
                        break;
                    case "Attack":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_damage");
                        break;
                    case "Armor":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_armor");
                        break;
                    case "Crit":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_crit");
                        break;
                }
                property2Text[0].text = propertyName + " " + property;
                property2Text[1].text = propertyName + " " + propertyIndex;
            }

            // Below max level the upgrade button and price are shown and the hero button is
            // hidden.
            btnOpenPanelHero.SetActive(false);
            btnUpgrateObject.SetActive(true);
            priceUpgrateObject.SetActive(true);
        }
        else{
            // At the cap this label is a fixed English string rather than a translation.
            levelItemUpgrateText.text = "Max Level";

            property = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1 + (levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex1));
            // Both columns use the current level here, so the two texts show the same number.
            propertyIndex = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1 + ((levelItem) * _Data._dataResource.Res[idItem - 1].PropertyIndex1));
            propertyName = ItemIndexObject.GetComponent<ItemBagControl>().namePropertyItem;
            switch(propertyName) 
            {
                case "Life":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_health");
                    break;
                case "Attack":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_damage");
                    break;
                case "Armor":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_armor");
                    break;
                case "Crit":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_crit");
                    break;
            }
            property1Text[0].text = propertyName + " " + property;
            property1Text[1].text = propertyName + " " + propertyIndex;

            if (typeItem == 2)
            {
                property2Obj.SetActive(false);
            }
            else if (typeItem == 3)
            {
                property2Obj.SetActive(true);

                property = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2 + (levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex2));
                // The second property is computed at the current level on both sides as well.
                propertyIndex = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2 + (levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex2));
                propertyName = _Data._dataResource.Res[idItem - 1].PropertyType2;
                switch(propertyName) 
                {
                    case "Life":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_health");
                        break;
                    case "Attack":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_damage");
                        break;
                    case "Armor":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_armor");
                        break;
                    case "Crit":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_crit");
                        break;
                }
                property2Text[0].text = propertyName + " " + property;
                property2Text[1].text = propertyName + " " + propertyIndex;
            }
            
            // At max level the upgrade button and price give way to the hero button.
            btnOpenPanelHero.SetActive(true);
            btnUpgrateObject.SetActive(false);
            priceUpgrateObject.SetActive(false);
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Spends gold to raise the bag item in ItemIndexObject by one level, then refreshes the bag
    /// and redraws both the upgrade panel and the bag item detail texts. Without enough gold it
    /// plays the fail sound and opens the gold shop instead.
    /// </summary>
    public void ButtonUpgrateItem()
    {
        int goldValue = _Data.GetGold();
        int priceUpgrate = ItemIndexObject.GetComponent<ItemBagControl>().priceUpgrateItem;
        // IDPosition identifies the item both for the data upgrade and for finding it again in
        // _Spawn.lstItem afterwards.
        int idPosition = ItemIndexObject.GetComponent<ItemBagControl>().IDPosition;

        // Equal gold is enough: with 500 gold and a price of 500 the upgrade goes ahead and leaves
        // 0.
        if (goldValue >= priceUpgrate)
        {
            // The mission update happens only on the success path, before any gold is taken.
            _Data.SetMission(1, 1);

            _Data.SubGold(priceUpgrate, goldText);

            // The level is raised in data first, so the bag rebuild that follows shows the new
            // values.
            _Data.UpgrateItem(idPosition);

            GetItemsShowToBag();

            // After the bag is rebuilt, ItemIndexObject is re-read from the spawned list at the
            // same position, so every later read uses that entry.
            ItemIndexObject = _Spawn.lstItem[idPosition];

            // Redraws the upgrade panel with the new level, price and next-level preview.
            ButtonOpenPanelUpgrateItem();

            // These values come from the freshly fetched object and feed the bag detail texts.
            int levelItem = ItemIndexObject.GetComponent<ItemBagControl>().levelItem;
            int maxLevelItem = ItemIndexObject.GetComponent<ItemBagControl>().maxLevelItem;
            int priceSell = ItemIndexObject.GetComponent<ItemBagControl>().priceSellItem;
            int health = ItemIndexObject.GetComponent<ItemBagControl>().healthItem;
            int damage = ItemIndexObject.GetComponent<ItemBagControl>().damageItem;
            int armor = ItemIndexObject.GetComponent<ItemBagControl>().armorItem;
            int crit = ItemIndexObject.GetComponent<ItemBagControl>().critItem;

            itemLevelText.text = LocalizationManager.GetTranslation("main_ui_bag_level") + ": " + levelItem + " / " + maxLevelItem;
            itemBagSellText.text = priceSell.ToString();
            // The bag detail stat texts hold bare numbers, in the same 0 health, 1 damage, 2
            // armor, 3 crit order.
            itemBagInfoText[0].text = health.ToString();
            itemBagInfoText[1].text = damage.ToString();
            itemBagInfoText[2].text = armor.ToString();
            itemBagInfoText[3].text = crit.ToString();

            // Runs after the new stats are written so any comparison uses the upgraded item.
            CompareItem();

            // Unlike the slot info panel, the name goes into the key as written, with no
            // int.Parse, and a space separates it from the value. A row whose name is empty keeps
            // its previous text.
            if(ItemIndexObject.GetComponent<ItemBagControl>().randomName1 != ""){
                itemRDPropertyText[0].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + ItemIndexObject.GetComponent<ItemBagControl>().randomName1) + " " + ItemIndexObject.GetComponent<ItemBagControl>().randomProperty1;
            }
            
            if(ItemIndexObject.GetComponent<ItemBagControl>().randomName2 != ""){
                itemRDPropertyText[1].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + ItemIndexObject.GetComponent<ItemBagControl>().randomName2) + " " + ItemIndexObject.GetComponent<ItemBagControl>().randomProperty2;
            }

            if(ItemIndexObject.GetComponent<ItemBagControl>().randomName3 != ""){
                itemRDPropertyText[2].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + ItemIndexObject.GetComponent<ItemBagControl>().randomName3) + " " + ItemIndexObject.GetComponent<ItemBagControl>().randomProperty3;
            }

            if(ItemIndexObject.GetComponent<ItemBagControl>().randomName4 != ""){
                itemRDPropertyText[3].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + ItemIndexObject.GetComponent<ItemBagControl>().randomName4) + " " + ItemIndexObject.GetComponent<ItemBagControl>().randomProperty4;
            }

            if(ItemIndexObject.GetComponent<ItemBagControl>().randomName5 != ""){
                itemRDPropertyText[4].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + ItemIndexObject.GetComponent<ItemBagControl>().randomName5) + " " + ItemIndexObject.GetComponent<ItemBagControl>().randomProperty5;
            }

            if(ItemIndexObject.GetComponent<ItemBagControl>().randomName6 != ""){
                itemRDPropertyText[5].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + ItemIndexObject.GetComponent<ItemBagControl>().randomName6) + " " + ItemIndexObject.GetComponent<ItemBagControl>().randomProperty6;
            }

            AudioManager.Instance.PlayAudioUpgrateItem();

        }
        else
        {
            // Without enough gold nothing in the data changes; only the fail sound plays and the
            // gold panel opens.
            AudioManager.Instance.PlayAudioFail();

            _Shop.OpenPanelGold();
        }
    }

    /// <summary>
    /// Opens the item shop and closes the upgrade panel behind it.
    /// </summary>
    public void ButtonOpenPanelItemShopOfUpgrate()
    {
        _itemShop.ButtonOpenPanelItemShop();

        panelUpgrateItem.SetActive(false);

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClosePanelUpgrateSlotItem()
    {
        // Closing leaves ItemIndexObject set to the slot item.
        panelUpgrateSlotItem.SetActive(false);

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// The slot counterpart of ButtonOpenPanelUpgrateItem. It reads the ItemSlotControl and writes
    /// the slot widgets, with the same level formula and max-level handling, and
    /// ButtonUpgrateSlotItem calls it again to redraw.
    /// </summary>
    public void ButtonOpenPanelUpgrateSlotItem()
    {
        panelUpgrateSlotItem.SetActive(true);

        int typeItem = ItemIndexObject.GetComponent<ItemSlotControl>().typeItem;
        int idItem = ItemIndexObject.GetComponent<ItemSlotControl>().idItem;
        int levelItem = ItemIndexObject.GetComponent<ItemSlotControl>().levelItem;
        int maxLevelItem = ItemIndexObject.GetComponent<ItemSlotControl>().maxLevelItem;
        int priceUpgrate = ItemIndexObject.GetComponent<ItemSlotControl>().priceUpgrateItem;

        itemUpgrateSlotNameText.text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + idItem);
        itemUpgrateSlotImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];

        priceUpgrateSlotText.text = priceUpgrate.ToString();

        int property = 0;
        int propertyIndex = 0;
        string propertyName = "";

        // Below the cap, the columns show the current level and the next one.
        if (levelItem < maxLevelItem){
            levelItemUpgrateSlotText.text = levelItem + "  -->  " + (levelItem + 1);
            
            // Same formula as the bag panel: base Property1 plus level times PropertyIndex1,
            // rounded to the nearest integer.
            property = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1 + (levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex1));
            propertyIndex = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1 + ((levelItem + 1) * _Data._dataResource.Res[idItem - 1].PropertyIndex1));
            propertyName = ItemIndexObject.GetComponent<ItemSlotControl>().namePropertyItem;
            switch(propertyName) 
            {
                case "Life":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_health");
                    break;
                case "Attack":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_damage");
                    break;
                case "Armor":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_armor");
                    break;
                case "Crit":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_crit");
                    break;
            }
            property1SlotText[0].text = propertyName + " " + property;
            property1SlotText[1].text = propertyName + " " + propertyIndex;

            // Type 2 hides the second row and type 3 fills it; other types leave property2SlotObj
            // unchanged.
            if (typeItem == 2)
            {
                property2SlotObj.SetActive(false);
            }
            else if (typeItem == 3)
            {
                property2SlotObj.SetActive(true);

                property = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2 + (levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex2));
                propertyIndex = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2 + ((levelItem + 1) * _Data._dataResource.Res[idItem - 1].PropertyIndex2));
                propertyName = _Data._dataResource.Res[idItem - 1].PropertyType2;
                switch(propertyName) 
                {
                    case "Life":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_health");
                        break;
                    case "Attack":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_damage");
                        break;
                    case "Armor":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_armor");
                        break;
                    case "Crit":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_crit");
                        break;
                }
                property2SlotText[0].text = propertyName + " " + property;
                property2SlotText[1].text = propertyName + " " + propertyIndex;
            }

            // Below the cap the slot upgrade button and price are shown and the hero button is
            // hidden.
            btnOpenPanelHeroSlot.SetActive(false);
            btnUpgrateSlotObject.SetActive(true);
            priceUpgrateSlotObject.SetActive(true);
        }
        else{
            // At the cap both columns repeat the current value and the upgrade controls are
            // hidden.
            levelItemUpgrateSlotText.text = "Max Level";

            property = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1 + (levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex1));
            propertyIndex = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property1 + ((levelItem) * _Data._dataResource.Res[idItem- 1].PropertyIndex1));
            propertyName = ItemIndexObject.GetComponent<ItemSlotControl>().namePropertyItem;
            switch(propertyName) 
            {
                case "Life":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_health");
                    break;
                case "Attack":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_damage");
                    break;
                case "Armor":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_armor");
                    break;
                case "Crit":
                    propertyName = LocalizationManager.GetTranslation("main_ui_bag_crit");
                    break;
            }
            property1SlotText[0].text = propertyName + " " + property;
            property1SlotText[1].text = propertyName + " " + propertyIndex;

            if (typeItem == 2)
            {
                property2SlotObj.SetActive(false);
            }
            else if (typeItem == 3)
            {
                property2SlotObj.SetActive(true);

                property = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2 + (levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex2));
                propertyIndex = (int)Mathf.Round(_Data._dataResource.Res[idItem - 1].Property2 + (levelItem * _Data._dataResource.Res[idItem - 1].PropertyIndex2));
                propertyName = _Data._dataResource.Res[idItem - 1].PropertyType2;
                switch(propertyName) 
                {
                    case "Life":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_health");
                        break;
                    case "Attack":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_damage");
                        break;
                    case "Armor":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_armor");
                        break;
                    case "Crit":
                        propertyName = LocalizationManager.GetTranslation("main_ui_bag_crit");
                        break;
                }
                property2SlotText[0].text = propertyName + " " + property;
                property2SlotText[1].text = propertyName + " " + propertyIndex;
            }
            
            // Only the hero button stays available at max level.
            btnOpenPanelHeroSlot.SetActive(true);
            btnUpgrateSlotObject.SetActive(false);
            priceUpgrateSlotObject.SetActive(false);
        }

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Upgrades the equipped item in the current hero's slot. It then redraws the upgrade panel,
    /// rewrites the slot info texts and shows how much the fight value rose.
    /// </summary>
    public void ButtonUpgrateSlotItem()
    {
        int goldValue = _Data.GetGold();
        int priceUpgrate = ItemIndexObject.GetComponent<ItemSlotControl>().priceUpgrateItem;
        int idSlot = ItemIndexObject.GetComponent<ItemSlotControl>().IDSlot;

        // The stats are captured before any upgrade so the power gain can be computed from the
        // difference afterwards.
        int health = ItemIndexObject.GetComponent<ItemSlotControl>().healthItem;
        int damage = ItemIndexObject.GetComponent<ItemSlotControl>().damageItem;
        int armor = ItemIndexObject.GetComponent<ItemSlotControl>().armorItem;
        int crit = ItemIndexObject.GetComponent<ItemSlotControl>().critItem;
        // Arguments go in the order damage, armor, health, crit, then 0. This runs even when gold
        // turns out to be short, in which case the result is simply unused.
        int preValuePower = (int)HeroRecipe.Instance.getFightValue(damage, armor, health, crit, 0);

        // As with bag items, gold equal to the price is enough.
        if (goldValue >= priceUpgrate)
        {
            _Data.SetMission(1, 1);

            _Data.SubGold(priceUpgrate, goldText);

            // The upgrade is addressed by hero index and slot id rather than by the object itself.
            _Data.UpgrateSlotItem(heroIndex, idSlot);

            GetValueSlotBagHero(heroIndex);

            // The redraw shows the new level and the next-level preview from the component.
            ButtonOpenPanelUpgrateSlotItem();

            // Unlike the bag path, ItemIndexObject is not fetched again. The values below are only
            // current if the preceding calls update this same component.
            int levelItem = ItemIndexObject.GetComponent<ItemSlotControl>().levelItem;
            int maxLevelItem = ItemIndexObject.GetComponent<ItemSlotControl>().maxLevelItem;
            // This uses a different translation key and a single space, not the ": " used when the
            // panel was opened.
            levelSlotItemText.text = LocalizationManager.GetTranslation("main_ui_newItem_level") + " " + levelItem + " / " + maxLevelItem;
            int priceSell = ItemIndexObject.GetComponent<ItemSlotControl>().priceSellItem;
            health = ItemIndexObject.GetComponent<ItemSlotControl>().healthItem;
            damage = ItemIndexObject.GetComponent<ItemSlotControl>().damageItem;
            armor = ItemIndexObject.GetComponent<ItemSlotControl>().armorItem;
            crit = ItemIndexObject.GetComponent<ItemSlotControl>().critItem;

            itemSlotSellText.text = priceSell.ToString();
            // All four texts are written, including zero values, with no space between label and
            // number. Whether each row is shown is left as it was set when the panel opened.
            itemSlotInfoText[0].text = LocalizationManager.GetTranslation("main_ui_bag_health") + health;
            itemSlotInfoText[1].text = LocalizationManager.GetTranslation("main_ui_bag_damage") + damage;
            itemSlotInfoText[2].text = LocalizationManager.GetTranslation("main_ui_bag_armor") + armor;
            itemSlotInfoText[3].text = LocalizationManager.GetTranslation("main_ui_bag_crit") + crit;

            // The bag view is refreshed before the power panel appears over it.
            ShowBagHeroIndex();

            //power change
            ShowPowerUpgrateSlot(preValuePower);

            // Random property names are used as written, with a space before the value. Rows whose
            // name is empty keep their earlier text.
            if(ItemIndexObject.GetComponent<ItemSlotControl>().randomName1 != ""){
                itemRdPropertySlotText[0].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + ItemIndexObject.GetComponent<ItemSlotControl>().randomName1) + " " + ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty1;
            }
            
            if(ItemIndexObject.GetComponent<ItemSlotControl>().randomName2 != ""){
                itemRdPropertySlotText[1].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + ItemIndexObject.GetComponent<ItemSlotControl>().randomName2) + " " + ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty2;
            }

            if(ItemIndexObject.GetComponent<ItemSlotControl>().randomName3 != ""){
                itemRdPropertySlotText[2].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + ItemIndexObject.GetComponent<ItemSlotControl>().randomName3) + " " + ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty3;
            }

            if(ItemIndexObject.GetComponent<ItemSlotControl>().randomName4 != ""){
                itemRdPropertySlotText[3].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + ItemIndexObject.GetComponent<ItemSlotControl>().randomName4) + " " + ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty4;
            }

            if(ItemIndexObject.GetComponent<ItemSlotControl>().randomName5 != ""){
                itemRdPropertySlotText[4].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + ItemIndexObject.GetComponent<ItemSlotControl>().randomName5) + " " + ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty5;
            }

            if(ItemIndexObject.GetComponent<ItemSlotControl>().randomName6 != ""){
                itemRdPropertySlotText[5].text = LocalizationManager.GetTranslation("RandomProperty/main_ui_random_" + ItemIndexObject.GetComponent<ItemSlotControl>().randomName6) + " " + ItemIndexObject.GetComponent<ItemSlotControl>().randomProperty6;
            }

            AudioManager.Instance.PlayAudioUpgrateItem();

        }
        else
        {
            // On a failed upgrade nothing is spent and the gold shop opens.
            AudioManager.Instance.PlayAudioFail();

            _Shop.OpenPanelGold();
        }
    }

    /// <summary>
    /// Computes the item's current fight value from its ItemSlotControl, shows the gain over
    /// prePower on a popup, and schedules the popup to hide.
    /// </summary>
    private void ShowPowerUpgrateSlot(int prePower) 
    {
        panelShowPowerUpgrateSlot.SetActive(true);

        // The hero picture is chosen by heroIndex, so heroUpgrateSlotSprite needs an entry for
        // every hero index.
        heroImageUpgrateSlotImage.sprite = heroUpgrateSlotSprite[heroIndex];

        int health = ItemIndexObject.GetComponent<ItemSlotControl>().healthItem;
        int damage = ItemIndexObject.GetComponent<ItemSlotControl>().damageItem;
        int armor = ItemIndexObject.GetComponent<ItemSlotControl>().armorItem;
        int crit = ItemIndexObject.GetComponent<ItemSlotControl>().critItem;
        int powerValue = (int)HeroRecipe.Instance.getFightValue(damage, armor, health, crit, 0);

        // With a prePower of 120 and a new value of 135 this shows "<color=green>15</color>". The
        // difference is shown as computed whatever its sign.
        powerUpgrateSlotText.text = "<color=green>" + (powerValue - prePower) + "</color>";

        // The arrow is always set to the up sprite, whatever the difference is.
        powerArrowImage.sprite = upArrow;

        // Each call restarts the two-second timer, so the panel stays for the latest gain.
        if (hidePowerUpgrateSlot != null)
            StopCoroutine(hidePowerUpgrateSlot);
        hidePowerUpgrateSlot = StartCoroutine(HidePowerUpgrateSlot());
    }

    /// <summary>
    /// Hides the power popup after two seconds. WaitForSeconds counts scaled time, so with a time
    /// scale of 0 the popup stays up.
    /// </summary>
    private IEnumerator HidePowerUpgrateSlot()
    {
        yield return new WaitForSeconds(2);

        panelShowPowerUpgrateSlot.SetActive(false);
    }

    /// <summary>
    /// Same as the bag version, but it closes the slot upgrade panel.
    /// </summary>
    public void ButtonOpenPanelItemShopOfSlotUpgrate()
    {
        _itemShop.ButtonOpenPanelItemShop();

        panelUpgrateSlotItem.SetActive(false);

        AudioManager.Instance.PlayAudioButton();
    }

    /// <summary>
    /// Forwards directly to _Data with no extra work.
    /// </summary>
    private void CheckIsRedPoint()
    {
        _Data.CheckIsRedPoint();
    }

    /// <summary>
    /// Opens the sell panel with every color and level filter switched off.
    /// </summary>
    public void ButtonOpenPanelSellItem()
    {
        panelSellItem.SetActive(true);

        // The loop is bounded by toggleItemColor but also indexes toggleItemLevel, so that array
        // must be at least as long. Setting isOn raises the toggle's onValueChanged whenever the
        // value actually changes.
        for (int i = 0; i < toggleItemColor.Length; i++)
        {
            toggleItemColor[i].isOn = false;
            toggleItemLevel[i].isOn = false;
        }

        AudioManager.Instance.PlayAudioButton();
    }

    public void ButtonClosePanelSellItem()
    {
        // Only hides the panel; the toggle states stay as they were until it is opened again.
        panelSellItem.SetActive(false);

        AudioManager.Instance.PlayAudioButton();
    }
}
