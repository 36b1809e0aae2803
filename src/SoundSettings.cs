/*
 * Backs a sound toggle button. On start it loads the saved flags into SoundManager and shows
 * soundOnOff while sound is off. Each toggle flips the music and sound flags together, stops or
 * restarts the gameplay music, and saves both keys to PlayerPrefs.
 */
using UnityEngine;

public class SoundSettings : MonoBehaviour {

	public GameObject soundOnOff;


	void Start(){
		
		InitialiseSoundSettings ();

	}

	public void InitialiseSoundSettings(){

		//proveri i setuj ostale stvari
		if (PlayerPrefs.HasKey ("SoundOn")) {
			SoundManager.musicOn = PlayerPrefs.GetInt ("MusicOn");
			SoundManager.soundOn = PlayerPrefs.GetInt ("SoundOn");

		}

		if (SoundManager.soundOn == 0) {

			soundOnOff.SetActive (true);
		}
	}

	public void SoundOnOff(){
		// The click plays before the flag changes, so it is heard when turning sound off but not
		// when turning it on.
		SoundManager.Instance.Play_SoundFX (AudioName.ButtonClick);

		if (SoundManager.soundOn == 1) {
			SoundManager.Instance.Stop_Audio (AudioName.GameplayMusic);
			SoundManager.soundOn = 0;
			SoundManager.musicOn = 0;
			soundOnOff.SetActive (true);
			Debug.Log ("iskljui muziku");
		} else {
			SoundManager.soundOn = 1;
			SoundManager.musicOn = 1;
			soundOnOff.SetActive (false);
			SoundManager.Instance.Play_Music (AudioName.GameplayMusic);
			Debug.Log ("ukljuci muziku");
		}

		//e sad snimi u player prefs
		PlayerPrefs.SetInt ("SoundOn", SoundManager.soundOn);
		PlayerPrefs.SetInt ("MusicOn", SoundManager.musicOn);

		// Writes the prefs to disk now instead of waiting for the app to quit.
		PlayerPrefs.Save ();

	}

}
