/*
 * Loads the sound and music switches from PlayerPrefs into static flags, starting music through
 * this object's AudioSource when it is on, and saves any later change. The effect methods play
 * their clip as a one-shot on the same source, and only while the sound flag is set.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {
	
	// Audio files
	public AudioClip loseSound;		// Play when player loses
	public AudioClip winSound;		// Play when player wins
	public AudioClip buttonSound;	// Play once when player clicks button

	public AudioClip boomSound;		// Play once when meteor explodes

	public static bool sound;			// Will store if sound is on.
	public static bool music;			// Will store if music is on.

	
	
	private void Awake() {
		getMusic();
	}


	private void Start () {
		getSound();
	}
	
	// Get the preference about the sound.
	private void getSound() {
		// A missing key is saved as 1, so both switches default to on; any stored value other than
		// 1 reads as off.
		if(PlayerPrefs.HasKey("sound") == false) {
			PlayerPrefs.SetInt("sound", 1);
		}
		
		if(PlayerPrefs.GetInt("sound") == 1) {
			sound = true;
		} else {
			sound = false;
		}
	}
	
	// Get the preference about the music.
	private void getMusic() {
		if(PlayerPrefs.HasKey("music") == false) {
			PlayerPrefs.SetInt("music", 1);
		}
		
		if(PlayerPrefs.GetInt("music") == 1) {
			music = true;
			audio.volume = 0.6f;
			audio.Play();
		} else {
			audio.Pause();
			music = false;
		}
	}	
	
	// Set and save that the sounds are on.
	public void enableSound(bool value) {
		// The static flag is what the play methods check, and the saved 0 or 1 is what getSound
		// reads next session.
		sound = value;
		
		if(value == true) {
			PlayerPrefs.SetInt("sound", 1);
		} else {
			PlayerPrefs.SetInt("sound", 0);
		}
	}
	
	// Set and save that the music is on.
	public void enableMusic(bool value) {
		music = value;
		
		if(value == true) {
			audio.volume = 0.6f;
			audio.Play();
			PlayerPrefs.SetInt("music", 1);
		} else {
			audio.Pause();
			PlayerPrefs.SetInt("music", 0);
		}
	}
	
	// Play Sounds.
	public void onButton() {
		if(sound==true) {
			audio.PlayOneShot(buttonSound, 0.2f);
		}
	}

	public void onBoom() {
		if(sound==true) {
			audio.PlayOneShot(boomSound, 1);
		}
	}

	public void onWin() {
		if(sound==true) {
			audio.PlayOneShot(winSound, 1);
		}
	}

	public void onLose() {
		if(sound==true) {
			audio.PlayOneShot(loseSound, 1);
		}
	}
	
}
