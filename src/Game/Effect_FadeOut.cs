/*
 * Fades every Image under the target object, inactive ones included, toward transparent after a
 * delay. The step from DoEffect is subtracted once per physics step, and images are not activated
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game {
	public class Effect_FadeOut : MonoBehaviour, IEffectClass {

		Image[] tmpImages;
		Color tmpColor;

		public void DoEffect (EffectParameters effectParameters = new EffectParameters()) {
			float actualValue = 1f;

			// Duration 0 removes all alpha in one step; duration 2 gives 0.01 per step, which is
			// 100 steps from full alpha.
			if (effectParameters.duration != 0f)
				actualValue = 0.02f / effectParameters.duration;

			tmpImages = effectParameters.gameObject.GetComponentsInChildren<Image>(true);
			tmpColor = new Color (0f, 0f, 0f, actualValue);

			StopCoroutine("EffectCoroutine");
			StartCoroutine("EffectCoroutine", effectParameters);
		}

		IEnumerator EffectCoroutine (EffectParameters effectParameters) {

			yield return new WaitForSeconds(effectParameters.delay);

			while (tmpImages[0].color.a > 0f) {
				foreach (Image image in tmpImages) {
					image.color -= tmpColor;
				}

				yield return new WaitForFixedUpdate();
			}
		}
	}
}
