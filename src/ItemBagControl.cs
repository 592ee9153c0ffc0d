/*
 * Displays one inventory bag slot and opens the matching info panel when tapped. GetItemIndex
 * copies every field of one ItemBags.lstItems entry into the public fields, then sets the sprite
 * and the level and count labels from those copies. ButtonClickItem forwards the copied values and
 * this GameObject to MainControl, so GetItemIndex must run first to set _Main.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBagControl : MonoBehaviour
{
    /// <summary>
    /// MainControl that receives clicks; null until GetItemIndex assigns it.
    /// </summary>
    MainControl _Main;
    [Header("Index")]
    public int IDPosition;
    public int idItem;
    public string nameItem;
    public string namePropertyItem;
    public int typeItem;
    public int typeItem2;
    public int numberItem;
    public int levelItem;
    public int maxLevelItem;
    public int healthItem;
    public int damageItem;
    public int armorItem;
    public int critItem;
    public int priceSellItem;
    public int priceUpgrateItem;
    public int sortID;
    public int randomPropertyNum;
    public int randomProperty1;
    public int randomProperty2;
    public int randomProperty3;
    public int randomProperty4;
    public int randomProperty5;
    public int randomProperty6;
    public string randomName1;
    public string randomName2;
    public string randomName3;
    public string randomName4;
    public string randomName5;
    public string randomName6;
    [Header("Other")]
    public Text levelItemText;
    public Text numberItemText;
    public Image itemImage;
    public GameObject effectItemBag;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// The int and string fields are copied, so later changes to the list entry do not reach this
    /// slot until GetItemIndex runs again.
    /// </summary>
    public void GetItemIndex(MainControl _mainControl, ItemBags _itemBags, int _itemIndex)
    {
        _Main = _mainControl;
        IDPosition = _itemBags.lstItems[_itemIndex].IDPosition;
        idItem = _itemBags.lstItems[_itemIndex].idItem;
        nameItem = _itemBags.lstItems[_itemIndex].nameItem;
        namePropertyItem = _itemBags.lstItems[_itemIndex].namePropertyItem;
        typeItem = _itemBags.lstItems[_itemIndex].typeItem;
        typeItem2 = _itemBags.lstItems[_itemIndex].typeItem2;
        numberItem = _itemBags.lstItems[_itemIndex].numberItem;
        levelItem = _itemBags.lstItems[_itemIndex].levelItem;
        maxLevelItem = _itemBags.lstItems[_itemIndex].maxLevelItem;
        healthItem = _itemBags.lstItems[_itemIndex].healthItem;
        damageItem = _itemBags.lstItems[_itemIndex].damageItem;
        armorItem = _itemBags.lstItems[_itemIndex].armorItem;
        critItem = _itemBags.lstItems[_itemIndex].critItem;
        priceSellItem = _itemBags.lstItems[_itemIndex].priceSellItem;
        priceUpgrateItem = _itemBags.lstItems[_itemIndex].priceUpgrateItem;
        sortID = _itemBags.lstItems[_itemIndex].SortID;
        randomPropertyNum = _itemBags.lstItems[_itemIndex].randomPropertyNum;
        randomProperty1 = _itemBags.lstItems[_itemIndex].randomProperty1;
        randomProperty2 = _itemBags.lstItems[_itemIndex].randomProperty2;
        randomProperty3 = _itemBags.lstItems[_itemIndex].randomProperty3;
        randomProperty4 = _itemBags.lstItems[_itemIndex].randomProperty4;
        randomProperty5 = _itemBags.lstItems[_itemIndex].randomProperty5;
        randomProperty6 = _itemBags.lstItems[_itemIndex].randomProperty6;
        randomName1 = _itemBags.lstItems[_itemIndex].randomName1;
        randomName2 = _itemBags.lstItems[_itemIndex].randomName2;
        randomName3 = _itemBags.lstItems[_itemIndex].randomName3;
        randomName4 = _itemBags.lstItems[_itemIndex].randomName4;
        randomName5 = _itemBags.lstItems[_itemIndex].randomName5;
        randomName6 = _itemBags.lstItems[_itemIndex].randomName6;
        // isEffect is cleared on the source entry, so the highlight is turned on only once per
        // setting of the flag; nothing here turns it off.
        if (_itemBags.lstItems[_itemIndex].isEffect)
        {
            _itemBags.lstItems[_itemIndex].isEffect = false;
            effectItemBag.SetActive(true);
        }
        // idItem is 1-based: idItem 1 uses itemSprites[0], so idItem must lie between 1 and the
        // sprite array length.
        itemImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
        // Resizes the image to the new sprite's native pixel size.
        itemImage.SetNativeSize();
        OpenAndCloseLevelItem();
        OpenNumberItem();
    }

    public void OpenAndCloseLevelItem()
    {
        // A level of 3 shows "+3"; a level of 0 or below hides the label, though its text is still
        // written.
        if (levelItem > 0)
        {
            levelItemText.gameObject.SetActive(true);
            levelItemText.text = "+" + levelItem;
        }
        else
        {
            levelItemText.gameObject.SetActive(false);
            levelItemText.text = "+" + levelItem;
        }
    }

    public void OpenNumberItem()
    {
        // The label shows only counts above 1.
        if (numberItem > 1)
        {
            numberItemText.gameObject.SetActive(true);
            numberItemText.text = numberItem.ToString();
        }
        else
        {
            // Counts of 0 or 1 hide the label without clearing its old text.
            numberItemText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A typeItem 1 item with idItem from 8 to 31 inclusive opens OpenPanelInfoItem3 (idItem 8
    /// opens panel 3, idItem 32 opens panel 1). Other typeItem 1 items open OpenPanelInfoItem1,
    /// typeItem 2 or 3 opens OpenPanelInfoItem2 with the stat values, and any other typeItem does
    /// nothing.
    /// </summary>
    public void ButtonClickItem()
    {
        if (typeItem == 1)
        {
            if (idItem >= 8 && idItem <= 31)
            {
                _Main.OpenPanelInfoItem3(this.gameObject, idItem, nameItem, numberItem, priceSellItem);
            }
            else
            {
                _Main.OpenPanelInfoItem1(this.gameObject, idItem, nameItem, numberItem, priceSellItem);
            }
        }
        else if (typeItem == 2 || typeItem == 3)
        {
            _Main.OpenPanelInfoItem2(this.gameObject, idItem, nameItem, healthItem, damageItem, armorItem, critItem, priceSellItem, levelItem, maxLevelItem);
        }
    }
}
