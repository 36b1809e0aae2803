/*
 * Plays or stops a named sound through SoundManager.Instance after a delay. If boolValue is true
 * it calls Play_SoundFX with audioName; if false it calls Stop_Audio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
	public class Effect_PlayStopSound : MonoBehaviour, IEffectClass {
		public void DoEffect (EffectParameters effectParameters = new EffectParameters()) {

			Debug.Log("Effect_PlayStopSound trying to play sound: " + effectParameters.audioName  + " " + effectParameters.boolValue);

			// Without a SoundManager instance, the request is only logged and no coroutine starts.
			if (SoundManager.Instance != null) {
				StopCoroutine("EffectCoroutine");
				StartCoroutine("EffectCoroutine", effectParameters);
			}
			else {
				Debug.Log("SoundManager Instance is missing. Playing sound: " + effectParameters.audioName);
			}
		}

		IEnumerator EffectCoroutine (EffectParameters effectParameters) {
			// The delay is in seconds and uses scaled game time.
			yield return new WaitForSeconds(effectParameters.delay);

			if (effectParameters.boolValue)
				SoundManager.Instance.Play_SoundFX(effectParameters.audioName);
			else
				SoundManager.Instance.Stop_Audio(effectParameters.audioName);
		}
	}
}
