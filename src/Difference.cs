/*
 * Reveals a difference marker when tapped: it shows its first child's image in white, reports the
 * find to the game manager, then disables itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Difference : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().enabled = true;
        transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.white;
        FindTheDifferenceGameManager.Instance.FoundDifference();
        enabled = false;
    }
}
