/*
 * Runs the title screen. It sets the translation language from the system language, and once an
 * animation completes it switches the cover to its looping clip and reveals the tap prompts. It
 * also shows or hides the login controls from the stored isLogin value. StartGame routes through
 * the Loading scene with typeLoading 0, so the player ends up in Main.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.Monetization;

public class LoadingMain : MonoBehaviour {
	public SkeletonGraphic _mainAnim;
	public GameObject _txtTap;
	public GameObject _txtBtn;
	public GameObject _loginBtn;
	public GameObject _dialogLogin;

	public UnityEngine.UI.Text _versionTxt;
	void Start () {
		LocalizationManager.CurrentLanguage = Application.systemLanguage.ToString();
		_mainAnim.AnimationState.Complete +=  delegate(TrackEntry trackEntry) {
			_mainAnim.AnimationState.SetAnimation(0,"fengmiandonghua",true);
			_txtTap.SetActive(true);
			_txtBtn.SetActive(true);
		};
		
		if (ObscuredPrefs.HasKey("isLogin")) {
			// Values 2 and 3 hide the login button; a stored 0 also opens the login dialog.
			if (ObscuredPrefs.GetInt("isLogin")!=2 && ObscuredPrefs.GetInt("isLogin")!=3) {
				_loginBtn.SetActive(true);
			}else{
				_loginBtn.SetActive(false);
			}
			if (ObscuredPrefs.GetInt("isLogin")==0) {
				ShowLoginDialog();
			}
		}else {
			_loginBtn.SetActive(true);
		}

		_versionTxt.text="Version: <color=red>"+Application.version+"</color>";
	}
	
	public void ShowLoginDialog () {
		_dialogLogin.SetActive(true);
	}

	public void StartGame () {
		// Only a missing key is set to 0, so a first start makes the next launch open the login
		// dialog.
		if (!ObscuredPrefs.HasKey("isLogin")) {
			ObscuredPrefs.SetInt("isLogin",0);
		}
		LoadingController.typeLoading=0;
		UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
	}
}
