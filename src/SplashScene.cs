/*
 * Adds one to a launch counter kept in PlayerPrefs under "appStartedNumber", so the first launch
 * stores 1. It then waits about one second before loading "MainScene" asynchronously.
 */
using UnityEngine;
using System.Collections;

public class SplashScene : MonoBehaviour {

	int appStartedNumber;

	AsyncOperation progress;
	float myProgress;
	string sceneToLoad;

	void Start () {
		sceneToLoad = "MainScene";

		// proveri ili da li je prvi put
		if (PlayerPrefs.HasKey ("appStartedNumber")) {
			appStartedNumber = PlayerPrefs.GetInt ("appStartedNumber");
		} else {
			appStartedNumber = 0;
		}
		appStartedNumber++;
		PlayerPrefs.SetInt ("appStartedNumber", appStartedNumber);

		StartCoroutine (LoadScene ());

	}


	IEnumerator LoadScene(){


		// Adding 0.05 every 0.05 s reaches 1 after about 20 steps, roughly one second; float
		// rounding may add one more step.
		while (myProgress < 1f) {
			myProgress += 0.05f;
			yield return new WaitForSeconds (0.05f);
		}

		progress = Application.LoadLevelAsync (sceneToLoad);

		yield return progress;

	}
}
