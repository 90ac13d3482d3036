/*
 * Plays looping music on one AudioSource and each sound effect on a new AudioSource of its own;
 * Update destroys effect sources once they finish.
 */
using UnityEngine;
using System.Collections.Generic;


public class AudioController : MonoBehaviour {

	AudioSource musicSource;
	List<AudioSource> effectSource;

	// Use this for initialization
	void Awake () {
		//create new audio source
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		effectSource = new List<AudioSource>();
	}
	
	public void PlayMusic(AudioClip music) {
		musicSource.Stop();
		musicSource.clip = music;
		musicSource.Play();
	}

	public void PlaySoundEffect(AudioClip effect) {
		AudioSource soundEffect = gameObject.AddComponent<AudioSource>();
		soundEffect.clip = effect;
		soundEffect.Play();
		effectSource.Add(soundEffect);
	}

	void Update(){
		int count = 0;
		// i - count is the live index, because each removal shifts later entries down one; for
		// [finished, playing], i=0 removes index 0, then i=1 checks index 0 again.
		for(int i = 0; i - count < effectSource.Count; i++) {
			if(!effectSource[i - count].isPlaying) {
				AudioSource finishedSource = effectSource[i - count];
				effectSource.Remove(finishedSource);
				Destroy(finishedSource);
				count++;
			}
		}
	}

}
