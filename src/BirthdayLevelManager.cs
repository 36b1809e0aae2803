/*
 * Runs a party dress-up level where the player opens a category and then picks items in it for the
 * spawned baby. SelectCategory opens that category's panel and points the private
 * categoryItemCliced event at one of five change handlers. CheckIfCategoryIsDone counts the open
 * category once toward LevelManagerBase progress and then invokes that event. Both the category
 * and the item are chosen by the selected button's sibling index from the EventSystem, so
 * hierarchy order must match category order and DataHolder item order. Awake also shrinks the
 * aspectFix transforms on wide screens.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BirthdayLevelManager : LevelManagerBase
{
    [Header("Birthday Level Manager")]
    //Game Items
    //Baby Characted
    [Space(10)]
    public Transform characterHolder;

    public GameObject buttonNext;
    public GameObject buttonHome;
    [Space(10)]
    public Transform categoriesHolder;
    public Transform selectCategoryContentHolder;
    [Header("Content")]
    [Space(10)]
    public DataHolder hats;
    public DataHolder cakes;
    public DataHolder glasses;
    public DataHolder baloons;
    [Space(10)]
    public Transform accessoriesHolder;
    public Transform miscHolder;
    [Header("Aspect Fix")]
    [Space(10)]
    public Transform[] aspectFix;

    /// <summary>
    /// Rewired on each SelectCategory call, so it holds at most one handler: the one for the open
    /// category.
    /// </summary>
    private UnityEvent categoryItemCliced = new UnityEvent();
    /// <summary>
    /// currentCategoryIndex is the sibling index of the last category button pressed;
    /// categoriesDone has one flag per phase 0 item, indexed by that value.
    /// </summary>
    private int currentCategoryIndex;
    private bool[] categoriesDone;
    /// <summary>
    /// Records that the balloon fly-away has already played once.
    /// </summary>
    private bool baloonFlag;

    private GameObject babyPrefab;

    void Awake()
    {
        // Wider screens shrink the aspectFix transforms. An aspect of 2.17 gives 0.7, 16:9 (1.78)
        // gives 0.8, and 4:3 (1.33) keeps the scale set in the scene.
        if (Camera.main.aspect >= 2f)
        {
            foreach (var item in aspectFix)
            {
                item.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
        }
        else if (Camera.main.aspect >= 1.6)
        {
            foreach (var item in aspectFix)
            {
                item.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
        }

        //Set Up mini game items
        categoriesDone = new bool[levelConfig[0].itemsInPhase.Length];

        buttonNext.SetActive(false);
        buttonHome.SetActive(true);

        OnLevelDone.RemoveAllListeners();
        OnLevelDone.AddListener(LevelDone);


        //Instantiate Baby
        if (GlobalVariables.selectedCharacter != "")
        {
            // The baby is placed at the holder's origin at unit scale after loading.
            babyPrefab = Instantiate(Resources.Load("Characters/" + GlobalVariables.selectedCharacter), characterHolder) as GameObject;
        }
        else
        {
            babyPrefab = Instantiate(Resources.Load("Characters/" + "BabyBoy"), characterHolder) as GameObject;
        }

        babyPrefab.transform.localPosition = Vector3.zero;
        babyPrefab.transform.localScale = Vector3.one;
    }

    //Select Categorie
    public void SelectCategory()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.ButtonClick);
        }
        categoryItemCliced.RemoveAllListeners();
        // The pressed category button's sibling index picks the category. An index of 5 or more
        // still opens its panel but attaches no handler.
        currentCategoryIndex = EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex();
        foreach (Transform item in categoriesHolder)
        {
            item.gameObject.SetActive(false);
        }

        // Only the chosen panel stays active, and its Animator gets IsOpen set.
        categoriesHolder.transform.GetChild(currentCategoryIndex).gameObject.SetActive(true);
        categoriesHolder.transform.GetChild(currentCategoryIndex).gameObject.GetComponent<Animator>().SetBool("IsOpen", true);

        switch (currentCategoryIndex)
        {
            case 0:
                categoryItemCliced.AddListener(ChangeHat);
                break;
            case 1:
                categoryItemCliced.AddListener(ChangeCake);
                break;
            case 2:
                categoryItemCliced.AddListener(ChangeGlasses);
                break;
            case 3:
                categoryItemCliced.AddListener(ChangeBaloon);
                break;
            case 4:
                categoryItemCliced.AddListener(MiscAction);
                break;
            default:
                break;
        }
    }

    private void ChangeHat()
    {
        accessoriesHolder.GetChild(0).GetComponent<Image>().sprite =
            (Sprite)hats.items[EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex()].item;
    }
    private void ChangeCake()
    {
        // The cake slot holds one instantiated prefab, so the old one is destroyed before the new
        // one is placed at the slot's origin.
        if (accessoriesHolder.GetChild(1).childCount > 0)
        {
            Destroy(accessoriesHolder.GetChild(1).GetChild(0).gameObject);
        }
        GameObject tempHaldeer = Instantiate((GameObject)cakes.items[EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex()].item, accessoriesHolder.GetChild(1));
        tempHaldeer.transform.localPosition = Vector3.zero;
        tempHaldeer.transform.localScale = Vector3.one;
    }
    private void ChangeGlasses()
    {
        accessoriesHolder.GetChild(2).GetComponent<Image>().sprite =
            (Sprite)glasses.items[EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex()].item;
    }
    private void ChangeBaloon()
    {
        // The image is re-enabled because the fly-away callback in CheckIfCategoryIsDone hides it.
        accessoriesHolder.GetChild(3).GetComponentInChildren<Image>().enabled = true;
        accessoriesHolder.GetChild(3).GetComponentInChildren<Image>().sprite =
            (Sprite)baloons.items[EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex()].item;
    }
    private void MiscAction()
    {
        // Item 0 clears every effect under miscHolder and switches the disco track back to
        // gameplay music, undoing DiscoBallMusicChange. Item n activates miscHolder child n-1, so
        // item 2 turns on child 1.
        if (EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex() == 0)
        {
            //Stop confetti
            for (int i = 0; i < miscHolder.childCount; i++)
            {
                miscHolder.GetChild(i).gameObject.SetActive(false);
            }
            if (SoundManager.Instance != null )
            {
                SoundManager.Instance.Stop_Audio(AudioName.GameplayDisco);
                SoundManager.Instance.Play_Music(AudioName.GameplayMusic);
            }

        }
        else
        {
            miscHolder.GetChild(EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex() - 1).gameObject.SetActive(true);
        }

    }

    //Check if all categories are done and enable next button
    public void CheckIfCategoryIsDone()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.ButtonClick);
        }
        // The first confirmation in the balloon category does not count it. Input on every
        // GraphicRaycaster is blocked while the baby splashes and the balloon flies away. The
        // callback given 2f hides the balloon image and restores input. baloonFlag sends later
        // confirmations to the counting branch.
        if (currentCategoryIndex == 3 && !baloonFlag)
        {
            var graphrayc = FindObjectsOfType<GraphicRaycaster>();
            foreach (GraphicRaycaster gr in graphrayc) { gr.enabled = false; }

            babyPrefab.GetComponentInChildren<Animator>().Play("Action_Splash");
            accessoriesHolder.GetChild(3).GetComponentInChildren<Animator>().Play("BalloonAway");
            
            Timer.Schedule(this, 2f, () =>
            {
                accessoriesHolder.GetChild(3).GetComponentInChildren<Image>().enabled = false;
                var graphrayc2 = FindObjectsOfType<GraphicRaycaster>();
                foreach (GraphicRaycaster gr2 in graphrayc2) { gr2.enabled = true; }
            });
            

            baloonFlag = true;
        }
        else if (!categoriesDone[currentCategoryIndex])
        {
            // Each category counts once. Repeats skip ActionDoneInPhase but still apply the item
            // below, and the first child of the category's entry in selectCategoryContentHolder is
            // shown as its done mark.
            categoriesDone[currentCategoryIndex] = true;
            Debug.Log("currentCategoryIndex " + currentCategoryIndex);
            selectCategoryContentHolder.GetChild(currentCategoryIndex).GetChild(0).gameObject.SetActive(true);
            
            ActionDoneInPhase();
        }
        // Runs after the counting, so the chosen item is applied on every confirmation. With no
        // category opened yet there is no listener, and nothing changes.
        categoryItemCliced.Invoke();
        

    }

    /// <summary>
    /// Plays the optional sound, shows the next button instead of home, then calls
    /// AndroidInterface.GameFinish.
    /// </summary>
    public void LevelDone()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.LevelDone);
        }
        buttonNext.SetActive(true);
        buttonHome.SetActive(false);
        Debug.Log("Level is done");
        AndroidInterface.Instance.GameFinish();
    }

    /// <summary>
    /// Switches from gameplay music to the disco track when a SoundManager exists.
    /// </summary>
    public void DiscoBallMusicChange()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Stop_Audio(AudioName.GameplayMusic);
            SoundManager.Instance.Play_Music(AudioName.GameplayDisco);
        }
       
    }
}
