/*
 * Animation event targets that load the loading scene and start or stop sound effects.
 */
using UnityEngine;

public class AnimEvents : MonoBehaviour {

	public void LoadScene () {
		Application.LoadLevel ("LoadingScene");
	}

	public void PlaySound (AudioName audioName) {
		// Sounds are skipped when no SoundManager exists.
		if (SoundManager.Instance != null)
			SoundManager.Instance.Play_SoundFX (audioName);
	}

	public void StopSound (AudioName audioName) {
		if (SoundManager.Instance != null)
			SoundManager.Instance.Stop_Audio(audioName);
	}

}
