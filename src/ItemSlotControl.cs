/*
 * Shows one equipped item slot of a hero. GetItemIndex copies every field of the slot data at
 * lstItemSlots[idHero].lstSlot[_idSlot] into this component, then chooses the icon and what is
 * visible from idItem. An id above zero shows that item's sprite from SpriteControl and the level
 * badge through OpenAndCloseLevelItem. Otherwise it shows the main control's base slot sprite and
 * the child object. ButtonClickItem depends on GetItemIndex having run first, because it uses the
 * stored main control and the copied stats to open the item info panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemSlotControl : MonoBehaviour
{
	private void Start()
	{
	}

	/// <summary>
	/// idHero and _idSlot must be valid indexes into the hero slot lists; an out-of-range index
	/// throws after _Main is set but before any item field is.
	/// </summary>
	public void GetItemIndex(int idHero, MainControl _mainControl, HeroSlots _heroSlot, int _idSlot)
	{
		this._Main = _mainControl;
		// The values are assigned into this component, so if a field of the HeroSlots data is
		// reassigned later, this slot only picks it up when GetItemIndex is called again.
		this.idItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].idItem;
		this.nameItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].nameItem;
		this.namePropertyItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].namePropertyItem;
		this.typeItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].typeItem;
		this.numberItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].numberItem;
		this.levelItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].levelItem;
		this.maxLevelItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].maxLevelItem;
		this.healthItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].healthItem;
		this.damageItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].damageItem;
		this.armorItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].armorItem;
		this.critItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].critItem;
		this.priceSellItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].priceSellItem;
		this.priceUpgrateItem = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].priceUpgrateItem;
		this.sortID = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].SortID;
		this.typeItem2 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].typeItem2;
		this.randomPropertyNum = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomPropertyNum;
		this.randomProperty1 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomProperty1;
		this.randomProperty2 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomProperty2;
		this.randomProperty3 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomProperty3;
		this.randomProperty4 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomProperty4;
		this.randomProperty5 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomProperty5;
		this.randomProperty6 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomProperty6;
		this.randomName1 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomName1;
		this.randomName2 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomName2;
		this.randomName3 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomName3;
		this.randomName4 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomName4;
		this.randomName5 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomName5;
		this.randomName6 = _heroSlot.lstItemSlots[idHero].lstSlot[_idSlot].randomName6;
		if (this.idItem > 0)
		{
			// Item ids start at 1 and the sprite list starts at 0, so id 3 uses itemSprites[2].
			this.itemImage.sprite = SpriteControl.Instance.itemSprites[this.idItem - 1];
			// The child object is hidden for a filled slot, and the empty branch below shows it
			// instead.
			this.childrenObject.SetActive(false);
			this.OpenAndCloseLevelItem();
		}
		else
		{
			this.itemImage.sprite = this._Main.slotBaseSprite;
			this.childrenObject.SetActive(true);
			// An empty slot hides the level badge whatever levelItem holds.
			this.levelItemText.gameObject.SetActive(false);
		}
	}

	public void OpenAndCloseLevelItem()
	{
		// The badge is shown only for levels above zero, so level 2 displays "+2" and level 0
		// stays hidden.
		if (this.levelItem > 0)
		{
			this.levelItemText.gameObject.SetActive(true);
			this.levelItemText.text = "+" + this.levelItem;
		}
		else
		{
			this.levelItemText.gameObject.SetActive(false);
			this.levelItemText.text = "+" + this.levelItem;
		}
	}

	/// <summary>
	/// Taps on an empty slot (idItem 0 or below) do nothing.
	/// </summary>
	public void ButtonClickItem()
	{
		if (this.idItem > 0)
		{
			// The tapped slot's object is stored on the main control before the info panel opens
			// with this slot's copied stats.
			this._Main.ItemIndexObject = base.gameObject;
			this._Main.OpenPanelSlotInfoItem(base.gameObject, this.idItem, this.nameItem, this.healthItem, this.damageItem, this.armorItem, this.critItem, this.priceSellItem, this.levelItem, this.maxLevelItem);
		}
	}

	/// <summary>
	/// It is assigned only in GetItemIndex and stays null until that call.
	/// </summary>
	private MainControl _Main;

	public int IDSlot;

	[Header("Index")]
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

	/// <summary>
	/// GetItemIndex gives it either the item sprite or the base slot sprite.
	/// </summary>
	public Image itemImage;

	public GameObject childrenObject;
}
