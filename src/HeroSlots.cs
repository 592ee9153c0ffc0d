/*
 * Serializable equipment layout. HeroSlots holds one ItemSlots per hero id, and each ItemSlots
 * holds a Slot array. A Slot carries the item's identity and level, four flat stats summed by
 * HeroRecipe.GetValueIndexItem, prices, and six random value/name pairs read by GetRandomProperty.
 * The constructors store the given array or list references rather than copying them.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HeroSlots{
	public ItemSlots[] lstItemSlots;

	public HeroSlots(ItemSlots[] _lstItemSlots){
		lstItemSlots = _lstItemSlots;
	}
}

[System.Serializable]
public class ItemSlots{
	/// <summary>
	/// GetRandomProperty reads entries 0 to 3 directly, while GetValueIndexItem walks the whole
	/// array.
	/// </summary>
	public Slot[] lstSlot;

	public ItemSlots(Slot[] _lstSlot){
		lstSlot = _lstSlot;
	}
}

[System.Serializable]
public class Slot{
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
	public int SortID;
	public int randomPropertyNum;
	/// <summary>
	/// Each randomPropertyN is paired with randomNameN; the name, as text "1" to "8", selects which
	/// of the eight totals receives the value.
	/// </summary>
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

	/// <summary>
	/// Many adjacent int parameters share a type, so arguments passed in the wrong order still
	/// compile and land in the wrong fields.
	/// </summary>
	public Slot(int _idItem, string _nameItem, string _namePropertyItem, 
	            int _typeItem, int _typeItem2, int _numberItem, int _levelItem, int _maxLevelItem,
	            int _healthItem, int _damageItem, int _armorItem, int _critItem, 
	            int _priceSellItem, int _priceUpgrateItem, int _sortID,
	            int _randomPropertyNum, int _randomProperty1, int _randomProperty2,
	            int _randomProperty3, int _randomProperty4, int _randomProperty5,
	            int _randomProperty6, string _randomName1, string _randomName2, string _randomName3,
	            string _randomName4, string _randomName5, string _randomName6){
		idItem = _idItem; nameItem = _nameItem; namePropertyItem = _namePropertyItem;
		typeItem = _typeItem;
		typeItem2 = _typeItem2;
		numberItem = _numberItem;
		levelItem = _levelItem; 
		maxLevelItem = _maxLevelItem; healthItem = _healthItem; damageItem = _damageItem;
		armorItem = _armorItem; critItem = _critItem; priceSellItem = _priceSellItem;
		priceUpgrateItem = _priceUpgrateItem; SortID = _sortID; randomPropertyNum = _randomPropertyNum;
		randomProperty1 = _randomProperty1; randomProperty2 = _randomProperty2; randomProperty3 = _randomProperty3;
		randomProperty4 = _randomProperty4; randomProperty5 = _randomProperty5;randomProperty6 = _randomProperty6;
		randomName1 = _randomName1; randomName2 = _randomName2; randomName3 = _randomName3;
		randomName4 = _randomName4; randomName5 = _randomName5; randomName6 = _randomName6;
	}
}

[System.Serializable]
public class ItemBags{
	public List<Item> lstItems;

	public ItemBags(List<Item> _lstItem){
		lstItems = _lstItem;
	}
}
