/*
 * Handles a palette button click by passing this button's image color to the coloring-book mini
 * game, then slides this button right to mark it as selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonColor : MonoBehaviour
{
    public Image color;

    public void OnButtonClick()
    {
        GameObject.Find("MiniGameColoringBook").GetComponent<MiniGameColoringBook>().SetColor(color.color);
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            transform.parent.GetChild(i).gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, transform.parent.GetChild(i).gameObject.GetComponent<RectTransform>().anchoredPosition.y);
        }

        // This runs after the loop has set every sibling to x 0, so only the clicked button ends
        // up offset by 20.
        this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(20, this.gameObject.GetComponent<RectTransform>().anchoredPosition.y);
    }
}
