/*
 * Adds bag item entries under a content transform by instantiating the prefab, filling its
 * ItemBagControl with bag data and tracking it in lstItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnItemControl : MonoBehaviour
{
	private void Start()
	{
	}

	public void SpawnBagButton(ItemBags _itemBags, int _itemIndex)
	{
		GameObject bagItem = UnityEngine.Object.Instantiate<GameObject>(this.bagItemPrefabs, this.parentContent.position, Quaternion.identity);
		bagItem.transform.SetParent(this.parentContent);
		// SetParent keeps world scale by default, so the local scale is reset to one.
		bagItem.transform.localScale = new Vector3(1f, 1f, 1f);
		bagItem.GetComponent<ItemBagControl>().GetItemIndex(this._Main, _itemBags, _itemIndex);
		this.lstItem.Add(bagItem);
	}

	public List<GameObject> lstItem;

	public MainControl _Main;

	public Transform parentContent;

	public GameObject bagItemPrefabs;
}
