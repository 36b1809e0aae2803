/*
 * Asset holding a list of colours and the index of the one to use by default.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ColorPalette", menuName = "ScriptableObject Data/Color Palette")]
public class ColorPalette : ScriptableObject
{
    public int defaultColorIndex;
    public List<Color> colors;
}
