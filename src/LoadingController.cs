/*
 * Fills the loading screen with one randomly chosen hero's background, skill texts, name,
 * description and talk line, then waits two seconds and loads the next scene. The static
 * typeLoading, set by the calling scene before it loads this one, picks the target: 0 goes to Main
 * and any other value to GamePlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;

public class LoadingController : MonoBehaviour {
	public Image _bgLoading;
	public Sprite[] _spriteLoading;
	public Text[] txtSkills;
	public Text _nameElement;
	public Text _desElement;
	public Text _talkTxt;

	/// <summary>
	/// Static so the value set before the scene change is still there when Awake's coroutine reads
	/// it; LoadingMain sets it to 0 before loading this scene.
	/// </summary>
	public static int typeLoading;
	private int indexLoading;

	void Awake () {

		// Range(0,HERO_NUMBER) yields 0..4; _spriteLoading needs at least five sprites and the switch covers
		// each index.
		indexLoading=UnityEngine.Random.Range(0,Constants.HERO_NUMBER);
		// The same index selects both the sprite and the switch case, so the art and the texts
		// describe the same hero.
		_bgLoading.sprite=_spriteLoading[indexLoading];
		switch (indexLoading) {
			case 0:
				// Skill keys are numbered from 1, so txtSkills[0] gets the key ending in _1; each
				// case fills as many texts as the array holds.
				for (int i = 0; i < txtSkills.Length; i++) {
					txtSkills[i].text=LocalizationManager.GetTranslation("skill_Nava_"+(i+1));
				}
				_nameElement.text=LocalizationManager.GetTranslation("NewHero/key_nameLava");
				_desElement.text=LocalizationManager.GetTranslation("des_Lava");
				_talkTxt.text=LocalizationManager.GetTranslation("talk_Nava");
				break;
			case 1:
				for (int i = 0; i < txtSkills.Length; i++) {
					txtSkills[i].text=LocalizationManager.GetTranslation("skill_Tsunami_"+(i+1));
				}
				_nameElement.text=LocalizationManager.GetTranslation("NewHero/key_nameTsunami");
				_desElement.text=LocalizationManager.GetTranslation("des_Tsunami");
				_talkTxt.text=LocalizationManager.GetTranslation("talk_Tsunami");
				break;
			case 2:
				for (int i = 0; i < txtSkills.Length; i++) {
					txtSkills[i].text=LocalizationManager.GetTranslation("skill_Tornado_"+(i+1));
				}
				_nameElement.text=LocalizationManager.GetTranslation("NewHero/key_nameTornado");
				_desElement.text=LocalizationManager.GetTranslation("des_Tornado");
				_talkTxt.text=LocalizationManager.GetTranslation("talk_Tornado");
				break;
			case 3:
				for (int i = 0; i < txtSkills.Length; i++) {
					txtSkills[i].text=LocalizationManager.GetTranslation("skill_Cliff_"+(i+1));
				}
				_nameElement.text=LocalizationManager.GetTranslation("NewHero/key_nameCliff");
				_desElement.text=LocalizationManager.GetTranslation("des_Cliff");
				_talkTxt.text=LocalizationManager.GetTranslation("talk_Cliff");
				break;
			case 4:
				for (int i = 0; i < txtSkills.Length; i++) {
					txtSkills[i].text=LocalizationManager.GetTranslation("skill_Atlas_"+(i+1));
				}
				_nameElement.text=LocalizationManager.GetTranslation("NewHero/key_nameAtlas");
				_desElement.text=LocalizationManager.GetTranslation("des_Atlas");
				_talkTxt.text=LocalizationManager.GetTranslation("talk_Atlas");
				break;
		}
		RunLoading();
	}

	public void RunLoading(){
		StartCoroutine(EndLoading());
	}

	IEnumerator EndLoading(){
		// The two-second wait keeps the hero card on screen before the scene switch replaces it.
		yield return new WaitForSeconds(2f);
		if (typeLoading==0) {
			SceneManager.LoadScene("Main");
		}else{
			SceneManager.LoadScene("GamePlay");
		}
	}
}
