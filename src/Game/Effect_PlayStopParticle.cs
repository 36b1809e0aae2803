/*
 * Plays or stops the first ParticleSystem under the target object after a delay, depending on
 * boolValue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
	public class Effect_PlayStopParticle : MonoBehaviour, IEffectClass {
		public void DoEffect (EffectParameters effectParameters = new EffectParameters()) {

			// Checked at call time, so a missing ParticleSystem is logged instead of starting the
			// coroutine; the coroutine looks it up again after the delay.
			if (effectParameters.gameObject.GetComponentInChildren<ParticleSystem>() != null)
			{
				StopCoroutine("EffectCoroutine");
				StartCoroutine("EffectCoroutine", effectParameters);
			}
			else
			{
			    Debug.Log("There is no ParticleSystem component on this object: "+ effectParameters.gameObject);
			}

		}

		IEnumerator EffectCoroutine (EffectParameters effectParameters) {
			yield return new WaitForSeconds(effectParameters.delay);

			if (effectParameters.boolValue)
				effectParameters.gameObject.GetComponentInChildren<ParticleSystem>().Play();
			else
				effectParameters.gameObject.GetComponentInChildren<ParticleSystem>().Stop();
		}
	}
}
