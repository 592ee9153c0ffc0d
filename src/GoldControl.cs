/*
 * Animates a dropped gold coin through three shrinking hops, with CompleteCoin chaining them by
 * countJump, then enables its circle collider half a second after the last hop starts. On player
 * contact the gold is credited to the player's game, GameManager and, during the tutorial,
 * TutorialGameManager. It then shows a floating translated amount, plays the coin sound and
 * removes the coin.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GoldControl : MonoBehaviour {
	public Animator anim;
	public int enemyDropGold;
	private int countJump;
	public GameObject flyDropGold;

	private float rdPos;

	void Start () {
		rdPos=Random.Range(-3f,3f);
		transform.DOJump(new Vector3(transform.position.x+rdPos,-1f),Random.Range(3f,5f),1,1f).SetEase(Ease.Linear).OnComplete(CompleteCoin);
		rdPos=rdPos/3f;
	}

	void CompleteCoin(){
		if (countJump == 0) {
			countJump++;
			transform.DOJump(new Vector3(transform.position.x+rdPos,-1f),Random.Range(1f,2f),1,0.5f).SetEase(Ease.Linear).OnComplete(CompleteCoin);
			rdPos=rdPos/3f;
		} else if(countJump==1){
			// The last hop has no completion callback, which ends the chain.
			transform.DOJump(new Vector3(transform.position.x+rdPos,-1f),Random.Range(0.25f,0.5f),1,0.25f).SetEase(Ease.Linear);
			anim.SetBool("isRotate", true);
			StartCoroutine(DelayEnable());
		}
	}

	IEnumerator DelayEnable(){
		yield return new WaitForSeconds(0.5f);
		gameObject.GetComponent<CircleCollider2D>().enabled=true;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			// VIP doubles the field in place before every use below, so a drop of 5 is saved,
			// shown and counted as 10.
			if (DataControl.Instance.vip==1) {
				enemyDropGold=enemyDropGold*2;
			}

			other.GetComponent<PlayerControl>()._Game.SaveGold(enemyDropGold);
			var flyText = Instantiate(flyDropGold,this.transform.position,Quaternion.identity);
			flyText.transform.DOMoveY(flyText.transform.position.y+3f,Random.Range(0.5f,1f));
			flyText.GetComponent<TextMesh>().text=I2.Loc.LocalizationManager.GetTranslation("game_ui_gold")+enemyDropGold;
			flyText.GetComponent<MeshRenderer>().sortingOrder=20;
			Destroy(flyText,1);
			Destroy(this.gameObject);
			GameManager.Instance.countGold+=enemyDropGold;
			AudioManager.Instance.PlayAudioCoin();
			if (TutorialIndex.Instance.isTut) {
				TutorialGameManager.Instance.countGold+=enemyDropGold;
			}
		}
	}
}
