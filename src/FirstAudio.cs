/*
 * Picks the music track on first run from a random 0 or 1 stored under musicLanguage and reused on
 * later runs, starts it looping, and destroys any AudioManager object already present.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class FirstAudio : MonoBehaviour {
	public AudioSource audi;
	public AudioClip music;
	public AudioClip musicEn;
	public AudioManager _AudioManager;
	void Awake () {
		if (!ObscuredPrefs.HasKey("musicLanguage")) {
			ObscuredPrefs.SetInt("musicLanguage",UnityEngine.Random.Range(0,2));
		}
		if (ObscuredPrefs.GetInt("musicLanguage")==0) {
			audi.clip=music;
		}else {
			audi.clip=musicEn;
		}
		audi.Play();

		_AudioManager=FindObjectOfType<AudioManager>();
		if (_AudioManager!=null) {
			Destroy(_AudioManager.gameObject);
		}
		audi.loop=true;
	}
}
