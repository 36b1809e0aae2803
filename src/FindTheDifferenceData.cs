/*
 * An asset made from the editor's create menu that holds the ordered list of spot-the-difference
 * levels.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "FindTheDifferenceData", menuName = "Create Find The Difference Data")]
public class FindTheDifferenceData : ScriptableObject
{
	public List<FindTheDifferenceLevel> levels;
}
