/*
 * Drives the UI canvas. It plays the transition screen, hides the listed objects on start, and
 * maps the Cancel button to closing the topmost open pop-up or offering exit or home. It also
 * exposes button handlers for switching menus, showing message and dialog pop-ups, and loading
 * scenes. Pop-up texts and buttons are found by fixed child paths under this transform, so
 * renaming those children breaks the lookups. ShowMenu tracks one current menu at a time, while
 * pop-ups open through ShowPopUpMenu and close through ClosePopUpMenu, which waits before
 * deactivating. LoadAdequateScene stores the target scene in GlobalVariables and plays the
 * transition.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;


public class MenuManager : MonoBehaviour
{
    private bool buttonsExpanded = false;
    public Menu currentMenu;
    private Menu currentPopUpMenu;

    public GameObject[] disabledObjects;
    private GameObject ratePopUp;
    /// <summary>
    /// Static, so it stays true across later scene loads once MainScene has started.
    /// </summary>
    private static bool mainSceneLoaded;
    public GameObject contactUs;

    void Awake()
    {
        // Starts the transition screen's hide animation as soon as the canvas wakes, before Start
        // runs.
        Animator menuAnimator = transform.Find("TransitionScreenHolder/AnimationHolder").GetComponent<Animator>();
        menuAnimator.Play("TransitionHide");
    }

    void Start()
    {
        bool isSceenGameplay_Playground = Application.loadedLevelName == "Gameplay_Playground";

        if (Application.loadedLevelName == "MainScene")
        {
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.Play_Music(AudioName.GameplayMusic);
            }
            // Contact button visibility follows a flag on AndroidInterface.
            contactUs.SetActive(AndroidInterface.contactUsControl);
        }

        if (disabledObjects != null)
        {
            for (int i = 0; i < disabledObjects.Length; i++)
            {
                // Each listed object is deactivated at start; Update later walks the same array to
                // find which one is open.
                disabledObjects[i].SetActive(false);
            }
        }

        if (Application.loadedLevelName == "MainScene")
        {
            // The rate button is hidden if either the static Rate flag or the saved alreadyRated
            // preference equals 1.
            if (Rate.alreadyRated == 1 || PlayerPrefs.GetInt("alreadyRated", 0) == 1)
            {
                transform.Find("UIButtonsHolder/RateButton").gameObject.SetActive(false);
            }

            mainSceneLoaded = true;
        }
    }

    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            // Walks the array from the end, so later entries count as higher in the pop-up stack,
            // and handles only the first active one before returning.
            for (int i = disabledObjects.Length - 1; i >= 0; i--)
            {
                if (disabledObjects[i].activeInHierarchy == true)
                {
                    // Dialogs are answered with No and messages with Ok, so Cancel never confirms;
                    // any other active panel is closed by its ButtonExit if it has one, and Cancel
                    // stops there either way.
                    if (disabledObjects[i].name.Contains("PopUpDialog"))
                    {
                        disabledObjects[i].transform.Find("AnimationHolder/Body/ButtonsHolder/ButtonNo").GetComponent<Button>().onClick.Invoke();
                        return;
                    }
                    else if (disabledObjects[i].name == "PopUpMessage")
                    {
                        disabledObjects[i].transform.Find("AnimationHolder/Body/ButtonsHolder/ButtonOk").GetComponent<Button>().onClick.Invoke();
                        return;
                    }
                    else
                    {
                        if (disabledObjects[i].transform.Find("AnimationHolder/Body/ButtonExit") != null)
                        {
                            disabledObjects[i].transform.Find("AnimationHolder/Body/ButtonExit").GetComponent<Button>().onClick.Invoke();
                        }
                        return;
                    }
                }
            }

            if (Application.loadedLevelName == "MainScene")
            {
                // Listeners are cleared first so that Yes quits instead of running an action left
                // by an earlier dialog, such as the one ButtonHome sets.
                transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.RemoveAllListeners();
                transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.AddListener(() => Application.Quit());
                ShowPopUpDialog("Exit Game", "Are sure you want to exit the game?");
            }
            else
            {
                // In other scenes, Cancel asks to go home, but only if the canvas has a home
                // button.
                if (transform.Find("UIButtonsHolder/ButtonHome") != null)
                {
                    ButtonHome();
                }
            }
        }
    }

    public void EnableObject(GameObject gameObject)
    {
        if (gameObject != null)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
    }

    public void DisableObject(GameObject gameObject)
    {
        Debug.Log("Disable Object");
        if (gameObject != null)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void LoadScene(string levelName)
    {
        // An empty name is logged instead of loaded, and any exception thrown by the load call is
        // caught and logged.
        if (levelName != "")
        {
            try
            {
                Application.LoadLevel(levelName);
            }
            catch (System.Exception e)
            {
                Debug.Log("Can't load scene: " + e.Message);
            }
        }
        else
        {
            Debug.Log("Can't load scene: Level name to set");
        }
    }

    public void LoadSceneAsync(string levelName)
    {
        if (levelName != "")
        {
            try
            {
                Application.LoadLevelAsync(levelName);
            }
            catch (System.Exception e)
            {
                Debug.Log("Can't load scene: " + e.Message);
            }
        }
        else
        {
            Debug.Log("Can't load scene: Level name to set");
        }
    }

    /// <summary>
    /// This will show enable game object and handle closing current menu, used for menu manager menus
    /// </summary>
    /// <param name="menu"></param>
    public void ShowMenu(GameObject menu)
    {
        // Only one menu is tracked: the previous one has IsOpen cleared and is deactivated at
        // once, without waiting for a close animation.
        if (currentMenu != null)
        {
            currentMenu.IsOpen = false;
            currentMenu.gameObject.SetActive(false);
        }
        currentMenu = menu.GetComponent<Menu>();
        menu.gameObject.SetActive(true);
        // The passed object must carry a Menu component, since IsOpen is set through the reference
        // taken from it.
        currentMenu.IsOpen = true;
    }

    /// <summary>
    /// This will close game object and handle plaing close animation, used for menu manager menus
    /// </summary>
    /// <param name="menu"></param>
    public void CloseMenu(GameObject menu)
    {
        if (menu != null)
        {
            // Deactivates right after clearing IsOpen, so there is no wait for a close animation;
            // ClosePopUpMenu is the delayed variant.
            menu.GetComponent<Menu>().IsOpen = false;
            menu.SetActive(false);
        }
    }

    /// <summary>
    /// This will enable game object and open it, used for pop up menus
    /// </summary>
    /// <param name="menu">Menu.</param>
    public void ShowPopUpMenu(GameObject menu)
    {
        menu.gameObject.SetActive(true);
        // Only the latest pop-up is remembered; opening another replaces the reference.
        currentPopUpMenu = menu.GetComponent<Menu>();
        currentPopUpMenu.IsOpen = true;
    }

    /// <summary>
    /// This will close game object and handle plaing close animation, used for pop up menus
    /// </summary>
    /// <param name="menu"></param>
    public void ClosePopUpMenu(GameObject menu)
    {
        // Uses the string overload, so the name must match the HidePopUp method.
        StartCoroutine("HidePopUp", menu);
    }

    IEnumerator HidePopUp(GameObject menu)
    {
        menu.GetComponent<Menu>().IsOpen = false;
        // The 1.2 second wait leaves time for the close animation; a pop-up reopened within that
        // window is still deactivated when the wait ends.
        yield return new WaitForSeconds(1.2f);
        menu.SetActive(false);
    }

    public void ShowMessage(string message)
    {
        Debug.Log(message);
    }

    public void ShowStartInterstitial()
    {

    }

    public void ShowExitInterstitial()
    {

    }

    public void ShowPopUpMessage(string messageTitleText, string messageText)
    {
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = messageTitleText;
        // The message body text is a child named TextHeader under TextBG, while the dialog's body
        // is named TextMessage.
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextHeader").GetComponent<Text>().text = messageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpMessage").gameObject);
    }

    /// <summary>
    /// Only sets the title; the pop-up is not opened.
    /// </summary>
    public void ShowPopUpMessageTitleText(string messageTitleText)
    {
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = messageTitleText;
    }

    public void ShowPopUpMessageCustomMessageText(string messageText)
    {
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextHeader").GetComponent<Text>().text = messageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpMessage").gameObject);
    }

    public void ShowPopUpDialog(string dialogTitleText, string dialogMessageText)
    {
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = dialogTitleText;
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = dialogMessageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpDialog").gameObject);
    }

    public void ShowPopUpBattle(string dialogTitleText, string dialogMessageText)
    {
        transform.Find("PopUps/PopUpBattle/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = dialogTitleText;
        transform.Find("PopUps/PopUpBattle/AnimationHolder/Body/ContentHolder/TextBG/TextHeader").GetComponent<Text>().text = dialogMessageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpBattle").gameObject);
    }

    public void ShowPopUpDialogTitleText(string dialogTitleText)
    {
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = dialogTitleText;
    }

    public void ShowPopUpDialogCustomMessageText(string dialogMessageText)
    {
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = dialogMessageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpDialog").gameObject);
    }

    public void LoadAdequateScene(string nameOfScene)
    {
        // Stores the target scene and plays the transition; this method does not load a scene
        // itself, and it only schedules the interstitial action chosen by the selected button's
        // name.
        GlobalVariables.sceneToLoad = nameOfScene;
        transform.Find("TransitionScreenHolder/AnimationHolder").GetComponent<Animator>().Play("TransitionShow");
        // The branch is picked by the name of the currently selected UI object; any other name
        // gets only the transition, with nothing scheduled.
        if (EventSystem.current.currentSelectedGameObject.name == "ButtonNext")
        {
            // The 0.2 second delay lets the transition start before the action runs.
            Timer.Schedule(this, 0.2f,
                    () =>
                    {
                        ActionInterstitialNext();

                    });
        }
        else if (EventSystem.current.currentSelectedGameObject.name == "ButtonHome")
        {
            Timer.Schedule(this, 0.2f,
                    () =>
                    {
                        ActionInterstitialHome();
                    });
        }
    }

    public void ShowHideButtonsMenuHolder()
    {
    }

    public void ButtonClickSound()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.ButtonClick);
        }
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    public void ShowVideoReward()
    {
    }

    public void DontShowVideoReward()
    {
    }

    public void ActionInterstitialHome()
    {
    }
    public void ActionInterstitialNext()
    {
    }    

    public void OpenPrivacyPolicyLink()
    {
    }

    public void ChooseBaby(string prefabName)
    {
        // Stores the chosen character, then calls LoadAdequateScene with the scene name already
        // stored in GlobalVariables.sceneToLoad.
        GlobalVariables.selectedCharacter = prefabName;
        LoadAdequateScene(GlobalVariables.sceneToLoad);
    }

    public void ButtonHome()
    {
        // Clears the selected character so a level such as SleepLevelManager falls back to its
        // default character.
        GlobalVariables.selectedCharacter = "";
        // Rebinds the shared dialog's Yes button, replacing the quit action Update may have set,
        // so Yes returns to MainScene.
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.RemoveAllListeners();
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.AddListener(() => LoadAdequateScene("MainScene"));
        ShowPopUpDialog("返回主页", "是否要返回主页?");     
    }
}
