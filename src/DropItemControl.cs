/*
 * Tosses a dropped item sideways in a single hop and enables its box collider half a second after
 * it lands. On player contact it passes idItem to PlayerControl.SaveItem, shows a floating "x1"
 * label with the translated item name, plays the item sound and removes the pickup.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DropItemControl : MonoBehaviour {
	[HideInInspector]
	public int idItem;
	public GameObject flyDropItem;
	void Start () {
		transform.DOJump(new Vector3(transform.position.x+Random.Range(-1f,1f),-1f),1f,1,1f).SetEase(Ease.Linear).OnComplete(OnComplete);
	}

	void OnComplete(){
		StartCoroutine(DelayEnable());
	}

	IEnumerator DelayEnable(){
		yield return new WaitForSeconds(0.5f);
		gameObject.GetComponent<BoxCollider2D>().enabled=true;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			other.GetComponent<PlayerControl>().SaveItem(idItem);
			Destroy(this.gameObject);
			// Destroy takes effect at the end of the frame, so this transform is still readable
			// here.
			var flyText = Instantiate(flyDropItem,this.transform.position,Quaternion.identity);
			flyText.transform.DOMoveY(flyText.transform.position.y+3f,Random.Range(0.5f,1f));
			flyText.GetComponent<TextMesh>().text="x1 "+I2.Loc.LocalizationManager.GetTranslation("ItemInfo/item_name_"+idItem);
			flyText.GetComponent<MeshRenderer>().sortingOrder=20;
			Destroy(flyText,1);
			AudioManager.Instance.PlayAudioItem();
		}
	}
}
