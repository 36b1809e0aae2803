/*
 * Holds an icon reference for a button; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonObject : MonoBehaviour
{
    public GameObject icon;

    void Start()
    {

    }

    void Update()
    {

    }
}
