using UnityEngine;

/// <summary>
/// The game's sounds, on the kept "Sound" object that Menu makes from its prefab. Each call plays
/// its own clip once on the object's AudioSource.
/// </summary>
public class Sound : MonoBehaviour {

	public AudioClip button;
	public AudioClip hint;
	public AudioClip coins;
	public AudioClip turn;
	public AudioClip start;
	public AudioClip win;
	public AudioClip swipe;

	public void PlayButton () {
		Play (button);
	}

	public void PlayHint () {
		Play (hint);
	}

	public void PlayCoins () {
		Play (coins);
	}

	public void PlayTurn () {
		Play (turn);
	}

	public void PlayStart () {
		Play (start);
	}

	public void PlayWin () {
		Play (win);
	}

	public void PlaySwipe () {
		Play (swipe);
	}

	void Play (AudioClip clip) {
		GetComponent<AudioSource> ().PlayOneShot (clip);
	}
}
