/*
 * An editable asset that pairs a colour palette with a list of scaled objects; on Awake it seeds
 * the list with one unit-scale entry when no list exists yet.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SceneObjects", menuName = "ScriptableObject Data/Scene Objects")]
public class SceneObjects : ScriptableObject
{
    public ColorPalette colorPalette;
    public List<ObjectWithScale> objects;

    public void Awake()
    {
        if(objects != null)
        {
            return;
        }

        objects = new List<ObjectWithScale>();
        objects.Add(new ObjectWithScale { localScale = Vector3.one });
    }
}
