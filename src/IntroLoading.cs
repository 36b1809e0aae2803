/*
 * Waits three seconds after start, then loads the Splash scene.
 */
using UnityEngine;
using System.Collections;

public class IntroLoading : MonoBehaviour {

    IEnumerator Start() {
        yield return new WaitForSeconds(3);
        Application.LoadLevel("Splash");
    }
}
