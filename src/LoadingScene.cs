/*
 * After a one-second wait, chooses the next scene from the global variables.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour {

	//Changed to Coroutine to wait for a transition and trying BG again.
	//Does not have loading bar
	IEnumerator Start () {
		yield return new WaitForSeconds (1f);
		// MainScene loads directly, even when no character has been selected.
		if (GlobalVariables.sceneToLoad == "MainScene") {
			Application.LoadLevel ("MainScene");
		} else {
			// Any other scene first requires a character, so without one the player is sent to
			// ChooseBaby.
			if (GlobalVariables.selectedCharacter == "") {
				Application.LoadLevel ("ChooseBaby");
			} else {
				Application.LoadLevel (GlobalVariables.sceneToLoad);
			}
		}
	}

}
