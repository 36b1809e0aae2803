/*
 * Runs the find-the-difference mini game, one per scene. Each time its pop-up opens it shows the two
 * pictures of a level picked at random from data and puts a marker (the differencePrefab, a
 * Difference whose first child is a hidden image) on each of the level's differences, on the
 * picture, anchors, position and size the level gives. FoundDifference counts the finds; the last
 * one reports miniGameIndex through miniGameDone and closes the pop-up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FindTheDifferenceGameManager : SingletonMonoBehaviour<FindTheDifferenceGameManager>
{
	public int miniGameIndex;
	public GameEvent_Int miniGameDone;

	[Space(10)]
	public FindTheDifferenceData data;
	public Image picture1;
	public Image picture2;
	public GameObject differencePrefab;

	List<GameObject> markers = new List<GameObject>();
	int differencesFound;

	void OnEnable()
	{
		FindTheDifferenceLevel level = data.levels[Random.Range(0, data.levels.Count)];
		picture1.sprite = level.picture1;
		picture2.sprite = level.picture2;

		foreach (GameObject marker in markers)
		{
			Destroy(marker);
		}
		markers.Clear();
		differencesFound = 0;

		foreach (DifferenceObject difference in level.differences)
		{
			Image picture = difference.pictureId == DifferencePicture.Picture1 ? picture1 : picture2;
			GameObject marker = Instantiate(differencePrefab, picture.transform);
			RectTransform rect = marker.GetComponent<RectTransform>();
			rect.anchorMin = difference.anchorMin;
			rect.anchorMax = difference.anchorMax;
			rect.anchoredPosition3D = difference.anchoredPosition3D;
			rect.sizeDelta = difference.sizeDelta;
			markers.Add(marker);
		}
	}

	public void FoundDifference()
	{
		differencesFound++;
		if (differencesFound == markers.Count)
		{
			miniGameDone.Rise(miniGameIndex);
			GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(GetComponentInParent<Menu>().gameObject);
		}
	}
}
