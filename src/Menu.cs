/*
 * Wraps a menu panel's Animator IsOpen parameter, and on Awake sets both RectTransform offsets to
 * zero so the panel fills its anchor area.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    private Animator _animtor;

    public bool IsOpen
    {
        // Relies on Awake having cached the Animator first.
        get { return _animtor.GetBool("IsOpen"); }
        set { _animtor.SetBool("IsOpen", value); }
    }


    public void Awake()
    {
        _animtor = GetComponent<Animator>();
        RectTransform rect = GetComponent<RectTransform>();
        Vector2 inset = new Vector2(0, 0);
        rect.offsetMin = inset;
        rect.offsetMax = inset;
    }

    public void ResetObject()
    {
        gameObject.SetActive(false);
    }

    public void DisableObject(string gameObjectName)
    {
        GameObject go = GameObject.Find(gameObjectName);
        if (go != null)
        {
            if (go.activeSelf)
            {
                go.SetActive(false);
            }
        }
    }
}
