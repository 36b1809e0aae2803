/*
 * Stores one marker's picture and its anchoring, position and size values.
 */
using UnityEngine;

[System.Serializable]
public class DifferenceObject
{
	public DifferencePicture pictureId;
	public Vector3 anchoredPosition3D;
	public Vector2 sizeDelta;
	public Vector2 anchorMax;
	public Vector2 anchorMin;

}
