/*
 * Lowers the alpha of the target's child Images by one step on each DoEffect call. The first call
 * fixes the images and takes the step from periodOfTime, or from normalizedValue when that
 * component is absent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
	public class Effect_FadeOutByAmount : MonoBehaviour, IEffectClass {

		Image[] tmpImages;
		Color tmpColor;

		TargetCondition_FinishAfterPeriodOfTime target;

		public void DoEffect (EffectParameters effectParameters = new EffectParameters()) {
			if (tmpImages == null) {

				tmpImages = effectParameters.gameObject.GetComponentsInChildren<Image>(true);

				target = effectParameters.gameObject.GetComponent<TargetCondition_FinishAfterPeriodOfTime>();

				if (target != null)
					tmpColor = new Color (0f, 0f, 0f, 0.02f / target.periodOfTime);
				else 
					tmpColor = new Color (0f, 0f, 0f, effectParameters.normalizedValue);
			}

			// Once the first image is at alpha 0 or below, each further call deactivates every
			// image's object.
			if (tmpImages[0].color.a > 0f) {
				foreach (Image image in tmpImages) {
					image.color -= tmpColor;
				}
			}
            else
			    foreach (Image image in tmpImages)
			    {
				    image.gameObject.SetActive(false);
			    }
		}
	}
}
