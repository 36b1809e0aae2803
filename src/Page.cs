/*
 * One page of the bedtime book: its picture and the text of its left and right sides.
 */
using UnityEngine;

[System.Serializable]
public class Page
{
	public Sprite image;
	public string textLeft;
	public string textRight;
}
