/*
 * Checks whether a slot's first child shows the sprite this slot expects; an empty slot always
 * counts as wrong.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuzzleSlot : MonoBehaviour
{
    public Sprite desiredSprite;

    public bool RightSprite()
    {
        bool isTrue = false;

        if (transform.childCount > 0 && desiredSprite == transform.GetChild(0).GetComponent<Image>().sprite)
        {
            isTrue = true;
        }
        
        return isTrue;
    }
}
