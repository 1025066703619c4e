/*
 * Every frame, picks a background clip from bgm by the saved level and keeps it playing only while
 * the active scene is named main; a disabled AudioSource leaves it untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class BGMScripted : MonoBehaviour {

	public AudioClip[] bgm;
	private AudioSource audioSrc;

	void Awake(){
		audioSrc = GetComponent<AudioSource>();
	}

	void Update(){
		PlaySound();
	}

	public void PlaySound()
	{
		if (!audioSrc) {
			audioSrc = GetComponent<AudioSource>();
		}
		if (!audioSrc.enabled) {
			return;
		}
		// One clip per five levels, wrapping: with three clips, level 12 gives 12/5=2, index 2.
		int w = PlayerPrefs.GetInt ("level") / 5;
		w %= bgm.Length;
		if (audioSrc.clip != bgm [w]) {
			audioSrc.Stop ();
			audioSrc.clip = bgm [w];
			audioSrc.Play ();
		}
		if (SceneManager.GetActiveScene ().name != "main") {
			audioSrc.Stop ();
		} else if (!audioSrc.isPlaying) {
			audioSrc.Play ();
		}
	}
}
