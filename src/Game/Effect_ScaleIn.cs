/*
 * Grows the target object's local scale evenly on all axes after a delay. It adds a fixed step
 * once per physics step until x reaches 0.9, then sets the scale to exactly one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
	public class Effect_ScaleIn : MonoBehaviour, IEffectClass {

		Vector3 scaleVector;

		public void DoEffect (EffectParameters effectParameters = new EffectParameters()) {
			float actualValue = 1f;

			// Duration 1 gives 0.02 per step, so from scale 0 it takes about 45 steps to reach
			// 0.9, then the scale snaps to one.
			if (effectParameters.duration != 0f)
				actualValue = 0.02f / effectParameters.duration;

			scaleVector = new Vector3(actualValue, actualValue, actualValue);

			StopCoroutine("EffectCoroutine");
			StartCoroutine("EffectCoroutine", effectParameters);
		}

		IEnumerator EffectCoroutine (EffectParameters effectParameters) {
			yield return new WaitForSeconds(effectParameters.delay);

			while (effectParameters.gameObject.transform.localScale.x < 0.9f) {
				effectParameters.gameObject.transform.localScale += scaleVector;
				yield return new WaitForFixedUpdate();
			}

			effectParameters.gameObject.transform.localScale = Vector3.one;
		}
	}
}
