/*
 * Waits one second, then loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {
	
	void Awake () {
		Invoke("GoToMenuLoader", 1f);
	}
	
	void GoToMenuLoader () {
		SceneManager.LoadScene (1);
	}
	
}
