/*
 * After the delay, activates the target object and plays the Animator state named by stringValue
 * on the first Animator found under it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game { 
	public class Effect_PlayAnimation : MonoBehaviour, IEffectClass {
		public void DoEffect (EffectParameters effectParameters = new EffectParameters()) {
			StopCoroutine("EffectCoroutine");
			StartCoroutine("EffectCoroutine", effectParameters);
		}

		IEnumerator EffectCoroutine (EffectParameters effectParameters) {
			yield return new WaitForSeconds(effectParameters.delay);
			effectParameters.gameObject.SetActive(true);
			// A missing Animator or any other exception is only logged, so the effect fails
			// quietly.
			try {
                effectParameters.gameObject.GetComponentInChildren<Animator>().Play(effectParameters.stringValue);
			}
            catch (Exception e)
            {
                Debug.Log("Effect_PlayAnimation caught exeption: " + e.Message);
            }
        }
	}
}
