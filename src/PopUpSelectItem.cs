/*
 * Fills a scrolling list with one button per item of a DataHolder asset and puts the picked sprite
 * on target. Awake appends "Girl" or "Boy" to ItemsNamePrefix, depending on the selected
 * character, and loads "ContentData/" plus that name from Resources. It then sizes the content to
 * fit and builds the buttons. SelectionDone raises the phase event and closes the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpSelectItem : MonoBehaviour
{
    public string ItemsNamePrefix;
    public Transform contentHolder;
    public Image target;
    public GameObject buttonPrefab;

    private DataHolder dataHolder;
    private GameObject item;
    public GameEvent actionDoneInPhase;

    public float buttonHeight = 150;

    void Awake()
    {
        if (GlobalVariables.selectedCharacter == "BabyGirl")
        {
            ItemsNamePrefix += "Girl";
            dataHolder = Resources.Load("ContentData/" + ItemsNamePrefix) as DataHolder;
        }
        else
        {
            ItemsNamePrefix += "Boy";
            dataHolder = Resources.Load("ContentData/" + ItemsNamePrefix) as DataHolder;
        }

        float contentHeight = 0;

        VerticalLayoutGroup vlg = contentHolder.GetComponent<VerticalLayoutGroup>();

        // Both paddings plus one button height and one spacing per item: with paddings of 10 and
        // 10, spacing 20 and 4 items, the height is 20 + 170 × 4 = 700.
        contentHeight = vlg.padding.top + vlg.padding.bottom + (buttonHeight + vlg.spacing) * dataHolder.items.Count;

        Debug.Log("Content height " + contentHeight);

        contentHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(300, contentHeight);

        for (int i = 0; i < dataHolder.items.Count; i++)
        {
            item = Instantiate(buttonPrefab, contentHolder);
            item.name = ItemsNamePrefix + "_" + i;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.transform.Find("ItemImage").GetComponent<Image>().sprite = (Sprite)dataHolder.items[i].item;
            item.GetComponent<Button>().onClick.AddListener(ItemSelected);
            item.GetComponent<ItemState>().StateOfItem = dataHolder.items[i].lockedType;
        }
    }

    public void ItemSelected()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.ButtonClick);
        }
        if (dataHolder.items != null && dataHolder.items.Count > 0)
        {
            // Button i is the i-th child of contentHolder, so its sibling index picks items[i];
            // this holds only while the content holds just these buttons, in the order they were
            // created.
            target.sprite = (Sprite)dataHolder.items[UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex()].item;
        }
    }

    public void SelectionDone()
    {
        actionDoneInPhase.Rise();
        GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(gameObject);
    }
}
