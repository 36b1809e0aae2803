/*
 * Runs the lunch level: it spawns the selected baby character, then answers numbered action events
 * by enabling, hiding, resetting and animating the items listed for the current phase. Awake
 * points OnLevelDone at LevelDone and OnPhaseDone at SetPhase. SetPhase swaps which of four phase
 * handlers listens to OnActionDone. Each handler finds its items through
 * levelConfig[phasesDone].itemsInPhase. A phase's last action prepares the first item of the next
 * phase, so the phases run as a chain. LevelDone swaps the home button for the next button and
 * reports the finished game.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


/******************* SCRIPT MANAGES A LEVEL *******************/

public class LunchLevelManager : LevelManagerBase
{
    /// <summary>
    /// Awake shows index 0, and the last actions of phases one, two and three show indices 1, 2 and
    /// 3, so the array needs at least four sprites.
    /// </summary>
    [Header("Thoughts")]
    public Sprite[] thoughts;

    /* -- VARIABLES ------------------------------------------ */
    [Header("Lunch Level Manager")]
    [Space(10)]
    public Transform characterHolder;
    /// <summary>
    /// Hidden in Awake and shown by LevelDone, always the opposite of buttonHome.
    /// </summary>
    public GameObject buttonNext;
    public GameObject buttonHome;

    /// <summary>
    /// Holds the character spawned under characterHolder in Awake. The action handlers animate it
    /// and change its thought bubble, so Awake must run before any action arrives.
    /// </summary>
    private GameObject babyPrefab;

    /* -- MONOBEHAVIOR METHODS ------------------------------- */
    void Awake()
    {
        // Only very wide screens take this branch; 2340x1080, for example, gives an aspect of
        // about 2.17. The object named "AspectFix" is then shrunk to 90% and moved down to y =
        // -220.
        if (Camera.main.aspect > 2.0f)
        {
            GameObject aspectFix = GameObject.Find("AspectFix");
            aspectFix.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
            aspectFix.GetComponent<RectTransform>().anchoredPosition = new Vector3(0.0f, -220.0f, 0.0f);
        }
        buttonNext.SetActive(false);
        buttonHome.SetActive(true);

        // Setup events.
        OnLevelDone.RemoveAllListeners();
        // Listeners are cleared before adding, so LevelDone is the only handler and runs just once
        // per event.
        OnLevelDone.AddListener(LevelDone);
        // This direct call attaches PhaseOneActions to OnActionDone straight away, even though
        // OnPhaseDone is wired only afterwards.
        SetPhase(0);

        OnPhaseDone.RemoveAllListeners();
        // OnPhaseDone sends the new phase index to SetPhase, which picks the handler for later
        // actions.
        OnPhaseDone.AddListener(SetPhase);


        // Get Baby
        if (GlobalVariables.selectedCharacter != "") {
            // The prefab is loaded by name from the Resources "Characters" folder and parented to
            // characterHolder. An empty selectedCharacter falls back to the "BabyBoy" prefab.
            babyPrefab = Instantiate(Resources.Load("Characters/" + GlobalVariables.selectedCharacter), characterHolder) as GameObject;
        } else {
            babyPrefab = Instantiate(Resources.Load("Characters/BabyBoy"), characterHolder) as GameObject;
        }
        // The spawn is reset to the holder's origin at unit scale, so the holder alone decides
        // where the baby sits and how big it is.
        babyPrefab.transform.localPosition = Vector3.zero;
        babyPrefab.transform.localScale = Vector3.one;
        babyPrefab.GetComponent<BabyCharacter>().ShowThought(thoughts[0]);
    }

    /* -- MAIN METHODS --------------------------------------- */
    public void SetPhase(int phaseToSet)
    {
        Debug.Log("Set Phase: " + phaseToSet);
        // Indices 0 to 3 map to the four phase handlers. Each case clears OnActionDone first, so
        // only one phase reacts to actions. Any other index is only logged, and the handler
        // already attached keeps running.
        switch(phaseToSet)
        {
            case 0:
                OnActionDone.RemoveAllListeners();
                OnActionDone.AddListener(PhaseOneActions);
                break;
            case 1:
                OnActionDone.RemoveAllListeners();
                OnActionDone.AddListener(PhaseTwoActions);
                break;
            case 2:
                OnActionDone.RemoveAllListeners();
                OnActionDone.AddListener(PhaseThreeActions);
                break;
            case 3:
                OnActionDone.RemoveAllListeners();
                OnActionDone.AddListener(PhaseFourActions);
                break;
            default: 
                Debug.Log("Phase not handeled: " + phaseToSet);
                break;
        }
    }

    /// <summary>
    /// compleatedAction is both the case and an index into the current phase's itemsInPhase, and
    /// most cases set up item compleatedAction + 1 as the next step. For example, action 3 hides
    /// item 3 and opens the popup for item 4. The phase therefore needs at least seven items.
    /// </summary>
    public void PhaseOneActions(int compleatedAction) 
    {
        switch(compleatedAction)
        {
            case 0:  // Udderly delicious!
                // The button is turned off before the item is hidden, so the item can't be clicked
                // again if something shows it later.
                levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<Button>().interactable = false;
                levelConfig[phasesDone].itemsInPhase[compleatedAction].SetActive(false);
                // The literal 1 here is the same as compleatedAction + 1, the item that follows.
                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(levelConfig[phasesDone].itemsInPhase[1]);
                break;
            case 1:  // Stir the milk!
                // Item 2 is made draggable and its first child is shown. The image named "Poridge"
                // on the same parent is also enabled.
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].transform.GetChild(0).gameObject.SetActive(true);
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].transform.parent.Find("Poridge").GetComponent<Image>().enabled = true;
                break;
            case 2:  // Stir it!
                levelConfig[phasesDone].itemsInPhase[compleatedAction].transform.GetChild(0).gameObject.SetActive(false);

                // Item 3 appears 3 seconds after the action. The delegate keeps compleatedAction
                // (2), so it always opens item 3 of levelConfig[0], whatever phasesDone is when
                // the timer fires.
                Timer.Schedule(this, 3, 
                                    delegate(){ 
                                        levelConfig[0].itemsInPhase[compleatedAction + 1].SetActive(true);
                                        levelConfig[0].itemsInPhase[compleatedAction + 1].GetComponent<Button>().interactable = true;
                                    });

                // The jar animation plays on the nearest Animator in the item's parents, not on
                // the item.
                levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponentInParent<Animator>().Play("JarSpill");
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Splash");
                break;
            case 3:  // The milk is on it's way!
                levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponentInParent<Animator>().Play("JarIdle");
                levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<Button>().interactable = false;
                levelConfig[phasesDone].itemsInPhase[compleatedAction].SetActive(false);
                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(levelConfig[phasesDone].itemsInPhase[compleatedAction+1]);
                break;
            case 4:  // Get Cherries!
                // Targets are reset before the item itself, so item 5 starts its drag with fresh
                // drop targets.
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ResetTargets();
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].transform.GetChild(0).gameObject.SetActive(true);
                break;
            case 5:  // Eat the cherry!
                levelConfig[phasesDone].itemsInPhase[compleatedAction].transform.GetChild(0).gameObject.SetActive(false);
                // Item 6 must have at least one drop target, and that target must carry an
                // ItemEffect; effect 0 runs on it before item 6 is reset.
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().targets[0].gameObject.GetComponent<ItemEffect>().ExecuteEffect(0);
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Eat");
                babyPrefab.GetComponent<BabyCharacter>().HideThought();
                break;
            case 6: // Get Bananas!
                // The baby goes back to its default animation and shows the second thought, which
                // marks the end of phase one.
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Default");
                babyPrefab.GetComponent<BabyCharacter>().ShowThought(thoughts[1]);
                // phasesDone still points at phase one here, so phasesDone + 1 reaches the first
                // item of phase two and makes it draggable. levelConfig must therefore have a next
                // entry.
                levelConfig[phasesDone + 1].itemsInPhase[0].GetComponent<ItemDrag>().ItemReset();
                break;
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }

    /// <summary>
    /// Phase two has two actions. Action 0 readies item 1 and tints its first target. Action 1
    /// closes the phase and shows the first item of phase three.
    /// </summary>
    public void PhaseTwoActions(int compleatedAction) 
    {
        switch(compleatedAction)
        {
            case 0: // Eat Banana!
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Chew");
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ResetTargets();
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                // The tint is written into the first child of item 1's first target with alpha 0,
                // before effect 2 runs on that target.
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().targets[0].transform.GetChild(0).GetComponent<Image>().color = new Color(0.9f, 0.6f, 0.3f, 0); // Banana Color
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().targets[0].gameObject.GetComponent<ItemEffect>().ExecuteEffect(2); // Banana Color Fade In
                babyPrefab.GetComponent<BabyCharacter>().HideThought();
                break;
            case 1: // Eat Banana!
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Default");
                babyPrefab.GetComponent<BabyCharacter>().ShowThought(thoughts[2]);
                // The next phase's first item is shown and made clickable. Both steps are needed,
                // because phase one's opening item was hidden and disabled in the same way.
                levelConfig[phasesDone + 1].itemsInPhase[0].SetActive(true);
                levelConfig[phasesDone + 1].itemsInPhase[0].GetComponent<Button>().interactable = true;
                break;
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }

    /// <summary>
    /// Phase three needs at least four items and a phase after it. Action 3 opens the first item of
    /// phase four and shows thoughts[3].
    /// </summary>
    public void PhaseThreeActions(int compleatedAction)
    {
        switch(compleatedAction)
        {
            case 0: // Titty milk?
                levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<Button>().interactable = false;
                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(levelConfig[phasesDone].itemsInPhase[compleatedAction + 1]);
                break;
            case 1: // Put Mango!
                // The same colour goes on the grandchild of item 2's first target and on item 2's
                // own first child, so the two images match.
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().targets[0].transform.GetChild(0).GetChild(0).GetComponent<Image>().color = new Color(1f, 0.9f, 0.6f, 1); // Boob Color
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.9f, 0.6f, 1); // Mango Color
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].transform.GetChild(0).gameObject.SetActive(true);
                // Item 0 and the first child of its parent are hidden. Item 2's parent is shown in
                // their place.
                levelConfig[phasesDone].itemsInPhase[compleatedAction - 1].SetActive(false);
                levelConfig[phasesDone].itemsInPhase[compleatedAction - 1].transform.parent.GetChild(0).gameObject.SetActive(false);
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].transform.parent.gameObject.SetActive(true);
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ResetTargets();
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                break;
            case 2: // Get Avocado!
                levelConfig[phasesDone].itemsInPhase[compleatedAction].transform.GetChild(0).gameObject.SetActive(false);
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ResetTargets();
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                // The colour is set with alpha 0 before effect 0 runs on the same target.
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().targets[0].transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 0.9f, 0.6f, 0); // Mango Fade Out
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().targets[0].gameObject.GetComponent<ItemEffect>().ExecuteEffect(0);
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Eat");
                babyPrefab.GetComponent<BabyCharacter>().HideThought();
                break;
            case 3: // Eat Avocado!
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Default");
                // phasesDone + 1 reaches phase four's first item, which phase four's action 0
                // handles.
                levelConfig[phasesDone + 1].itemsInPhase[0].SetActive(true);
                levelConfig[phasesDone + 1].itemsInPhase[0].GetComponent<Button>().interactable = true;
                babyPrefab.GetComponent<BabyCharacter>().ShowThought(thoughts[3]);
                break;
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }

    /// <summary>
    /// This is the last phase. Unlike the earlier phases, no case prepares a next phase, and the
    /// final action only puts the baby back to its default animation.
    /// </summary>
    public void PhaseFourActions(int compleatedAction)
    {
        switch(compleatedAction)
        {
            case 0: // Pour Juice!
                levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponentInParent<Animator>().Play("Juice_Pour");
                levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<Button>().interactable = false;
                // The button is disabled at once so the pour can't be started twice. phasesDone is
                // a field, so the delegate reads it when it runs 4.5 seconds later, not when it
                // was scheduled.
                Timer.Schedule(this, 4.5f, 
                                    delegate(){ 
                                        levelConfig[phasesDone].itemsInPhase[compleatedAction].GetComponent<Button>().interactable = false;
                                        levelConfig[phasesDone].itemsInPhase[compleatedAction].SetActive(false);
                                        levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                                    });
                break;
            case 1: // Eat Grapes!
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Eat");
                babyPrefab.GetComponent<BabyCharacter>().HideThought();
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().targets[0].transform.GetChild(0).GetComponent<Image>().color = new Color(0.95f, 0.6f, 0.15f, 0); // Grape Color
                levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().targets[0].gameObject.GetComponent<ItemEffect>().ExecuteEffect(2); // Grape Color
                // Item 2's targets and drag state are reset 3.5 seconds after the eating animation
                // starts.
                Timer.Schedule(this, 3.5f, 
                                    delegate(){ 
                                        levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ResetTargets();
                                        levelConfig[phasesDone].itemsInPhase[compleatedAction + 1].GetComponent<ItemDrag>().ItemReset();
                                    });
                break;
            case 2: // Drink Juice!
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Default");
                break;
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }

    /// <summary>
    /// The sound is skipped when no SoundManager exists. The buttons are still swapped, and
    /// GameFinish is called on AndroidInterface.Instance.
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
}
