/*
 * Groups several sprites so they can be painted together. PaintObjects colors this object's own
 * sprite and every listed object that has a SpriteRenderer. FillList builds that list from objects
 * under the nearest AnimationHolder ancestor whose names contain a keyword. ResetColors paints
 * everything white, and ClearList empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComplexDrawable : MonoBehaviour
{
    public List<GameObject> objects;

    public void PaintObjects(Color paintColor)
    {
        if (GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().color = paintColor;
        }

        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i].GetComponent<SpriteRenderer>() != null)
            {
                // A listed object with its own ColorizeDefault keeps its own interaction color
                // instead of the passed one; only white, as passed by ResetColors, overrides it.
                if (objects[i].GetComponent<ColorizeDefault>() != null && paintColor != Color.white)
                {
                    Debug.Log(objects[i].name + " " + objects[i].GetComponent<ColorizeDefault>().interactionColor);
                    objects[i].GetComponent<SpriteRenderer>().color = objects[i].GetComponent<ColorizeDefault>().interactionColor;
                }
                else
                {
                    objects[i].GetComponent<SpriteRenderer>().color = paintColor;
                }
            }
        }
    }

    public void ResetColors()
    {
        PaintObjects(Color.white);
    }

    public void FillList(string keyword)
    {
        // Ensure the objects list is initialized
        if (objects == null)
        {
            objects = new List<GameObject>();
        }

        // Check if the keyword is null or empty
        if (string.IsNullOrEmpty(keyword))
        {
            Debug.LogError("Keyword string is null or empty!");
            return;
        }

        Debug.Log("Filling list with keyword: " + keyword);

        // Find the AnimationHolder ancestor, or the topmost parent if there is none
        Transform root = this.transform;
        // Climbs to the first transform named AnimationHolder, which may be this object itself, or
        // to the topmost parent if no such transform exists.
        while (root.name != "AnimationHolder" && root.parent != null)
        {
            root = root.parent;
        }
        Debug.Log("Root name: " + root.name);

        // Get all child GameObjects containing the keyword
        Transform[] allChildren = root.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in allChildren)
        {
            if (child.name.Contains(keyword))
            {
                objects.Add(child.gameObject);
            }
        }
    }

    public void ClearList()
    {
        Debug.Log("Clearing list");
        objects = new List<GameObject>();
    }
}
