/*
 * Fades every Image under the target object, inactive ones included, from transparent to opaque
 * after a delay. DoEffect works out the alpha step, and the coroutine adds that step once per
 * physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game {
	public class Effect_FadeIn : MonoBehaviour, IEffectClass {

		Image[] tmpImages;
		Color tmpColor;

		public void DoEffect (EffectParameters effectParameters = new EffectParameters()) {
			float actualValue = 1f;

			// Duration 0 gives a step of 1, so images are fully opaque on the first step; duration
			// 1 gives 0.02 per step, which is 50 steps.
			if (effectParameters.duration != 0f)
				actualValue = 0.02f / effectParameters.duration;

			tmpImages = effectParameters.gameObject.GetComponentsInChildren<Image>(true);
			tmpColor = new Color (0f, 0f, 0f, actualValue);

			StopCoroutine("EffectCoroutine");
			StartCoroutine("EffectCoroutine", effectParameters);
		}

		IEnumerator EffectCoroutine (EffectParameters effectParameters) {
			// Zeroed and switched on before the delay, so the images stay active but invisible
			// while waiting.
			foreach (Image image in tmpImages) {
				image.color = new Color (
					image.color.r,
					image.color.g,
					image.color.b,
					0f
				);

				image.gameObject.SetActive(true);
				image.enabled = true;
			}

			yield return new WaitForSeconds(effectParameters.delay);

			while (tmpImages[0].color.a < 1f) {
				foreach (Image image in tmpImages) {
					image.color += tmpColor;
				}

				yield return new WaitForFixedUpdate();
			}
		}
	}
}
