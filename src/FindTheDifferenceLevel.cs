/*
 * One level: two pictures to compare and the difference markers, whose list the constructor always
 * starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FindTheDifferenceLevel
{
	public Sprite picture1;
	public Sprite picture2;
	public List<DifferenceObject> differences;
	
    public FindTheDifferenceLevel()
	{
		differences = new List<DifferenceObject>();
	}
}
