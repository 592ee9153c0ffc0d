/*
 * Animates a dropped diamond pickup through three shrinking hops and then lets the player collect
 * it. Start launches the first hop, and its completion calls CompleteCoin. There, countJump
 * decides whether to chain a second hop or finish with a third, after which DelayEnable turns the
 * box collider on. On player contact the amount is credited to the player's game and GameManager,
 * a translated amount floats up, and the pickup is removed.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DiamondControl : MonoBehaviour {
	public Animator anim;
	public int enemyDropDiamond;
	private int countJump;
	public GameObject flyDropDiamond;

	/// <summary>
	/// Sideways offset for the next hop, divided by three after each launch, so a start of 1.5
	/// gives hops of 1.5, 0.5 and about 0.17.
	/// </summary>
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
			transform.DOJump(new Vector3(transform.position.x+rdPos,-1f),Random.Range(0.25f,0.5f),1,0.25f).SetEase(Ease.Linear);
			anim.SetBool("isRotate", true);
			StartCoroutine(DelayEnable());
		}
	}

	IEnumerator DelayEnable(){
		yield return new WaitForSeconds(0.5f);
		gameObject.GetComponent<BoxCollider2D>().enabled=true;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			other.GetComponent<PlayerControl>()._Game.SaveDiamond(enemyDropDiamond);
			var flyText = Instantiate(flyDropDiamond,this.transform.position,Quaternion.identity);
			flyText.transform.DOMoveY(flyText.transform.position.y+3f,Random.Range(0.5f,1f));
			flyText.GetComponent<TextMesh>().text=I2.Loc.LocalizationManager.GetTranslation("game_ui_Diamond")+enemyDropDiamond;
			flyText.GetComponent<MeshRenderer>().sortingOrder=20;
			Destroy(flyText,1);
			Destroy(this.gameObject);
			GameManager.Instance.countDiamond+=enemyDropDiamond;
			AudioManager.Instance.PlayAudioDiamond();
			if (TutorialIndex.Instance.isTut) {
				TutorialGameManager.Instance.countDiamond+=enemyDropDiamond;
			}
		}
	}
}
