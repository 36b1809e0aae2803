/*
 * Raises the alpha of the target's child Images by one step on each DoEffect call, so the caller
 * drives the fade. The first call caches the images, zeroes their alpha and activates them and
 * this object. It takes the step from periodOfTime, or from normalizedValue when that component is
 * absent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
	public class Effect_FadeInByAmount : MonoBehaviour, IEffectClass {

		Image[] tmpImages;
		Color tmpColor;
		TargetCondition_FinishAfterPeriodOfTime target;

		public void DoEffect (EffectParameters effectParameters = new EffectParameters()) {
			if (tmpImages == null) {
		
				tmpImages = effectParameters.gameObject.GetComponentsInChildren<Image>(true);
				gameObject.SetActive(true);
				foreach (Image image in tmpImages) {
					image.color = new Color (
						image.color.r,
						image.color.g,
						image.color.b,
						0f
					);

					image.gameObject.SetActive(true);
				}

				target = effectParameters.gameObject.GetComponent<TargetCondition_FinishAfterPeriodOfTime>();

				if (target != null)
					tmpColor = new Color (0f, 0f, 0f, 0.02f / target.periodOfTime);
				else 
					tmpColor = new Color (0f, 0f, 0f, effectParameters.normalizedValue);

				Debug.Log("Nije vise null tmp images " + tmpColor);
			}

			// Once the first image reaches alpha 1, further calls do nothing.
			if (tmpImages[0].color.a < 1f) {
				foreach (Image image in tmpImages) {
					image.color += tmpColor;
				}
			}
		}
	}
}
