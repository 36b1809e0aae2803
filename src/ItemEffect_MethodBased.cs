/*
 * Runs one effect on this object's child images, chosen by the inspector field effectType. Awake
 * builds a table of six private methods and selects the entry for effectType. ExecuteEffect calls
 * that entry, so it must not run before Awake. FadeIn and FadeOut share tmpImages and tmpColor,
 * and each starts a coroutine that steps every image's alpha once per physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemEffect_MethodBased : MonoBehaviour {


    [Tooltip("Select the effect type")]
    public BasicEffectType effectType;

    private ItemDrag triggerEventHolder;    

    private delegate void effectMethodDelegate();
    /// <summary>
    /// Built only in Awake, and CurrentMode is set once there, so a later change to effectType is
    /// not picked up.
    /// </summary>
    private EnumeratedDelegate<BasicEffectType, effectMethodDelegate> effectsPool;

    private void Awake () {
        effectsPool = new EnumeratedDelegate<BasicEffectType, effectMethodDelegate>(new effectMethodDelegate[] {
                                                                             ScaleIn,
                                                                             ScaleOut,
                                                                             FadeIn,
                                                                             FadeOut,
                                                                             EnableObject,
                                                                             DisableObject
                                                                         });
        
        effectsPool.CurrentMode = effectType;
    }

    public void ExecuteEffect () {
        effectsPool.CurrentFunction();
    }

    // The scale effects step the scale once per physics step, as Game.Effect_ScaleIn and
    // Game.Effect_ScaleOut do, then snap it to one or zero.
    void ScaleIn () {
        gameObject.SetActive(true);
        StartCoroutine(CScaleIn());
    }

    IEnumerator CScaleIn () {
        yield return waitForEndOfFrame;

        while (transform.localScale.x < 0.9f) {
            transform.localScale += Vector3.one * (0.02f / defaultDuration);
            yield return waitForFixedUpdate;
        }
        transform.localScale = Vector3.one;
    }

    void ScaleOut () {
        StartCoroutine(CScaleOut());
    }

    IEnumerator CScaleOut () {
        yield return waitForEndOfFrame;

        while (transform.localScale.x > 0.1f) {
            transform.localScale -= Vector3.one * (0.02f / defaultDuration);
            yield return waitForFixedUpdate;
        }
        transform.localScale = Vector3.zero;
    }

    float defaultDuration = 2f;
    WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
    WaitForFixedUpdate waitForFixedUpdate = new WaitForFixedUpdate();

    Image[] tmpImages;
    Color tmpColor;

    void FadeIn () {
        tmpImages = GetComponentsInChildren<Image>(true);
        // With defaultDuration 2 each step adds 0.01 alpha, so a full fade takes 100 fixed steps,
        // about 2 seconds at a 0.02-second fixed timestep.
        tmpColor = new Color (0f, 0f, 0f, 0.02f / defaultDuration);
        gameObject.SetActive(true);
        StartCoroutine(CFadeIn ());
    }

    IEnumerator CFadeIn () {
        yield return waitForEndOfFrame;

        // Only the first image's alpha ends the loop, so at least one Image must exist and all
        // images are expected to start from the same alpha.
        while (tmpImages[0].color.a < 1) {
            foreach (Image image in tmpImages) {
                image.color += tmpColor;
            }

            yield return waitForFixedUpdate;
        }

    }

    void FadeOut () {
        tmpImages = GetComponentsInChildren <Image>(true);
        tmpColor = new Color (0f, 0f, 0f, 0.02f / defaultDuration);
        gameObject.SetActive(true);
        StartCoroutine(CFadeOut());
    }

    IEnumerator CFadeOut () {
        yield return waitForEndOfFrame;

        while (tmpImages[0].color.a > 0) {
            foreach (Image image in tmpImages) {
                image.color -= tmpColor;
            }

            yield return waitForFixedUpdate;
        }
    }

    void EnableObject () {
        gameObject.SetActive(true);
    }

    void DisableObject () {
        gameObject.SetActive(false);
    }
}
