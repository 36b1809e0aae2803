/*
 * Lets the player dress a castle from four categories of parts. A category button's position among
 * its siblings picks which panel under categoriesHolder is shown, and that index becomes the
 * current category. An item button then copies the sprite of its child "ItemImage" onto the base,
 * or onto every image in the towers, roofs or decorations group. CastleDone raises the phase event
 * and closes the enclosing pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpCastleBuild : MonoBehaviour
{
    public GameEvent actionDoneInPhase;

    public Transform categoriesHolder;

    public Image castleBase;
    public Image[] castleTowers;
    public Image[] castleRoofs;
    public Image[] decorations;

    /// <summary>
    /// Set by SelectCategory and 0 before any category is chosen, so an item picked first changes
    /// the base.
    /// </summary>
    private int currentCategoryIndex;
    public void SelectCategory()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.ButtonClick);
        }
        // The category buttons must share a parent in the same order as the panels under
        // categoriesHolder: the third button gives index 2 and shows the third panel.
        currentCategoryIndex = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex();

        foreach (Transform child in categoriesHolder)
        {
            child.gameObject.SetActive(false);
        }
        categoriesHolder.transform.GetChild(currentCategoryIndex).gameObject.SetActive(true);
    }

    public void SelectItem()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.ButtonClick);
        }
        // Any index above 3 falls to default and changes nothing.
        switch (currentCategoryIndex)
        {
            default:
                return;

            case 0://baza
                castleBase.sprite = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.Find("ItemImage").GetComponent<Image>().sprite;
                break;

            case 1://toranj
                foreach (Image item in castleTowers)
                {
                   item.sprite = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.Find("ItemImage").GetComponent<Image>().sprite;
                }
                break;
            case 2://krov
                foreach (Image item in castleRoofs)
                {
                    item.sprite = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.Find("ItemImage").GetComponent<Image>().sprite;
                }
                break;

            case 3://narucje
                foreach (Image item in decorations)
                {
                    item.sprite = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.Find("ItemImage").GetComponent<Image>().sprite;
                }
                break;
        }
    }

    public void CastleDone()
    {
        actionDoneInPhase.Rise();
        GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(GetComponentInParent<Menu>().gameObject);
    }
}
