/*
 * Deactivates the target object from EffectParameters once its delay in seconds has passed, using
 * a coroutine run on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
	public class Effect_Deactivate : MonoBehaviour, IEffectClass {
		public void DoEffect (EffectParameters effectParameters = new EffectParameters()) {
			StopCoroutine("EffectCoroutine");
			StartCoroutine("EffectCoroutine", effectParameters);
		}

		IEnumerator EffectCoroutine (EffectParameters effectParameters) {
			yield return new WaitForSeconds(effectParameters.delay);
			// Reached only if this component's own object stays active through the whole delay.
			effectParameters.gameObject.SetActive(false);
		}
	}
}
