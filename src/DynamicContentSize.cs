/*
 * Sits on a scrolling list's content object. SetSizeAndChildern stacks the active children in a
 * centred column from the top and makes the content tall enough to hold them all.
 */
using UnityEngine;

public class DynamicContentSize : MonoBehaviour
{
	public void SetSizeAndChildern()
	{
		float height = 0;
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				height += child.GetComponent<RectTransform>().sizeDelta.y;
			}
		}

		RectTransform rect = GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);

		float top = height / 2;
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				RectTransform childRect = child.GetComponent<RectTransform>();
				childRect.anchoredPosition = new Vector2(0, top - childRect.sizeDelta.y / 2);
				top -= childRect.sizeDelta.y;
			}
		}
	}
}
