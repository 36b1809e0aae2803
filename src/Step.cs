/*
 * Records one undoable action: its target, its type, and the colour or position swapped on replay.
 */
using UnityEngine;

[System.Serializable]
public class Step
{
	public GameObject target;
	public int type = -1;
	public Color color;
	public Color previewColor;
	public Vector3 position;
}
