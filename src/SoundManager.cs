/*
 * Keeps one persistent audio object whose child objects each hold an AudioSource, and plays, stops
 * or pauses them by child name, given either as a string or as an AudioName value's ToString.
 * Music and sound effects are gated separately by two static flags, where 1 means on and any other
 * value means off. Both flags start on and are overwritten from PlayerPrefs at Start once the
 * "SoundOn" key exists. Other scripts reach the manager through the static Instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Static so SoundSettings can read and change them without an instance; only the value 1 lets
	/// playback through.
	/// </summary>
	public static int musicOn = 1;
	public static int soundOn = 1;

	static SoundManager instance;
	public static SoundManager Instance
	{
		get
		{
			// Found lazily on first use, so callers that run before this Awake still reach the
			// scene's manager; stays null if no manager exists.
			if (instance == null)
				instance = FindObjectOfType (typeof(SoundManager)) as SoundManager;
			return instance;
		}
	}

	void Awake (){
		// The first manager to wake keeps the slot; any later copy, such as one in a reloaded
		// scene, destroys itself so only one set of audio sources plays.
		if (instance == null){
			instance = this;
		}else if (instance != this){
			Destroy (gameObject);
		}
	}


	void Start(){
		DontDestroyOnLoad(gameObject);

		if (PlayerPrefs.HasKey ("SoundOn")) {
			// Only "SoundOn" is checked before reading; SoundSettings always saves both keys
			// together, and GetInt returns 0 for a missing key.
			musicOn = PlayerPrefs.GetInt("MusicOn");
			soundOn = PlayerPrefs.GetInt ("SoundOn");
		}

		//always on screen
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public void Play_Music(string audioName){
		if (musicOn == 1) {

			if (transform.Find (audioName) != null) {
				transform.Find(audioName).GetComponent<AudioSource> ().Play ();
			} else {
				Debug.Log ("Missing audio in sound manager: " + audioName);
			}
		}
	}

	public void Play_Music(AudioName audioName){

		if (musicOn == 1) {
			if (transform.Find (audioName.ToString ()) != null) {
				// Unlike the string overload, this one does not restart a track that is already
				// playing, so a repeated request leaves the music where it is.
				if (!transform.Find(audioName.ToString()).GetComponent<AudioSource>().isPlaying){
					transform.Find (audioName.ToString ()).GetComponent<AudioSource> ().Play ();
				} else {
					Debug.Log ("Music is allready playing: " + audioName);
				}

			} else {
				Debug.Log ("Missing audio in sound manager: " + audioName);
			}
		}
	}

	public void Play_SoundFX(string audioName){

		if (soundOn == 1) {

			if (transform.Find (audioName) != null) {
				transform.Find(audioName).GetComponent<AudioSource> ().Play ();
			} else {
				Debug.Log ("Missing audio in sound manager: " + audioName);
			}
		}
	}

	public void Play_SoundFX(AudioName audioName){
		
		if (soundOn == 1) {
			if (transform.Find (audioName.ToString ()) != null) {

				transform.Find (audioName.ToString ()).GetComponent<AudioSource> ().Play ();

			} else {
				Debug.Log ("Missing audio in sound manager: " + audioName);
			}
		}
	}

	/// <summary>
	/// Stopping ignores the on/off flags, so it still works after sound has been turned off.
	/// </summary>
	public void Stop_Audio(string audioName){
		if (transform.Find (audioName) != null) {
			transform.Find(audioName).GetComponent<AudioSource> ().Stop ();
		} else {
			Debug.Log ("Missing audio in sound manager: " + audioName);
		}
			
	}

	public void Stop_Audio(AudioName audioName){
		if (transform.Find (audioName.ToString ()) != null) {
			transform.Find (audioName.ToString ()).GetComponent<AudioSource> ().Stop ();
		} else {
			Debug.Log ("Missing audio in sound manager: " + audioName);
		}
	}

	public void MuteAllSounds(){
		// Pauses every source through the listener without touching the flags or PlayerPrefs.
		AudioListener.pause = true;
	}

	public void UnmuteAllSounds(){
		AudioListener.pause = false;
	}
}
