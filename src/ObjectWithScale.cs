/*
 * An object of a scene's construct list together with the local scale it is shown at.
 */
using UnityEngine;

[System.Serializable]
public class ObjectWithScale
{
	public GameObject obj;
	public Vector3 localScale;
}
