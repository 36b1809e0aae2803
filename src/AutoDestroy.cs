/*
 * Destroys its own object delayTime seconds after Awake.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	public float delayTime ;
	// Use this for initialization
	void Awake(){
		Invoke ("DestroySelf", delayTime);

	}
	void DestroySelf()
	{
		Destroy (gameObject);
	}
}
