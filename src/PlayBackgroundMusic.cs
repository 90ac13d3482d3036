/*
 * Starts the assigned clip as music through the AudioController on the same object.
 */
using UnityEngine;

public class PlayBackgroundMusic : MonoBehaviour {

    [SerializeField]
    private AudioClip BackgroundMusic;

	// Use this for initialization
	void Start () {
        GetComponent<AudioController>().PlayMusic(BackgroundMusic);
    }
}
