/*
 * Shrinks the target object's local scale evenly on all axes after a delay. It subtracts a fixed
 * step once per physics step while x is above 0.1, then sets the scale to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
	public class Effect_ScaleOut : MonoBehaviour, IEffectClass {

		Vector3 scaleVector;

		public void DoEffect (EffectParameters effectParameters = new EffectParameters()) {
			float actualValue = 1f;

			// Duration 1 gives 0.02 per step, so from scale 1 it takes about 45 steps to reach
			// 0.1, then the scale snaps to zero.
			if (effectParameters.duration != 0f)
				actualValue = 0.02f / effectParameters.duration;

			scaleVector = new Vector3(actualValue, actualValue, actualValue);	

			StopCoroutine("EffectCoroutine");
			StartCoroutine("EffectCoroutine", effectParameters);
		}

		IEnumerator EffectCoroutine (EffectParameters effectParameters) {
			yield return new WaitForSeconds(effectParameters.delay);

			while (effectParameters.gameObject.transform.localScale.x > 0.1f) {
				effectParameters.gameObject.transform.localScale -= scaleVector;
				yield return new WaitForFixedUpdate();
			}

			effectParameters.gameObject.transform.localScale = Vector3.zero;
		}
	}
}
