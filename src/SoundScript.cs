/*
 * Remembers the AudioSource's starting clip so others can play briefly: PlayOtherSound swaps one
 * in, and once playback stops Update restores the original.
 */
using UnityEngine;

public class SoundScript : MonoBehaviour {
	AudioClip ori;
	// Use this for initialization
	void Start () {
		ori = GetComponent<AudioSource>().clip;
	}
	
	// Update is called once per frame
	void Update () {
		if (!GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().clip = ori;
		}
	}
	public void PlaySound()
	{
		GetComponent<AudioSource>().clip = ori;
		GetComponent<AudioSource>().Play();
	}
	public void PlayOtherSound(AudioClip clip)
	{
		GetComponent<AudioSource>().clip = clip;
		GetComponent<AudioSource>().Play();
	}
}
