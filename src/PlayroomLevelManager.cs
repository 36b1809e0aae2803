/*
 * Runs the playroom level: it spawns the baby, then takes the player through plugging in a robot,
 * picking up a plunger and fixing the robot, with timed animations in between. Awake wires
 * OnLevelDone and OnPhaseDone and sets phase 0 last. SetPhase attaches PhaseOneActions and, after
 * a 4-second delay, plays the kick animation and closes the ramp. The action handler uses fixed
 * indices into levelConfig[0].itemsInPhase, so this level works as a single phase. LevelDone puts
 * the bear back to idle and swaps the buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/******************* SCRIPT MANAGES A LEVEL *******************/

public class PlayroomLevelManager : LevelManagerBase
{
    [Header("Playroom Level Manager")]
    [Space(10)]
    public Transform characterHolder;
    public GameObject buttonNext;
    public GameObject buttonHome;
    /// <summary>
    /// Layer 0 drives the train and layer 1 drives the ramp, so both can play at the same time.
    /// </summary>
    public Animator railsAnimator;

    private GameObject babyPrefab;

    /* -- MONOBEHAVIOR METHODS ------------------------------- */
    void Awake()
    {       
        buttonNext.SetActive(false);
        buttonHome.SetActive(true);

        // Setup events.
        OnLevelDone.RemoveAllListeners();
        OnLevelDone.AddListener(LevelDone);

        OnPhaseDone.RemoveAllListeners();
        OnPhaseDone.AddListener(SetPhase);

        // Get Baby
        if (GlobalVariables.selectedCharacter != "") {
            babyPrefab = Instantiate(Resources.Load("Characters/" + GlobalVariables.selectedCharacter), characterHolder) as GameObject;
        } else {
            babyPrefab = Instantiate(Resources.Load("Characters/BabyBoy"), characterHolder) as GameObject;
        }
        babyPrefab.transform.localPosition = Vector3.zero;
        babyPrefab.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

        // Phase 0 is set last, after the baby exists. Its scheduled delegate reads babyPrefab when
        // it fires 4 seconds later.
        SetPhase(0);
    }

    /* -- MAIN METHODS --------------------------------------- */
    public void SetPhase(int phaseToSet)
    {
        Debug.Log("Set Phase: " + phaseToSet);
        // Only phase 0 is handled; any other index is logged and leaves the current handler
        // attached.
        if (phaseToSet == 0)
        {
            OnActionDone.RemoveAllListeners();
            OnActionDone.AddListener(PhaseOneActions);
            Timer.Schedule(this, 4f, 
                                    delegate(){ 
                                        babyPrefab.GetComponentInChildren<Animator>().Play("Action_Kick");
			                            railsAnimator.Play("RampClosed", 1);
                                    });
        }
        else
        {
            Debug.Log("Phase not handeled: " + phaseToSet);
        }
    }

    /// <summary>
    /// Uses items 1 to 3 of the first phase. Action 0 enables the robot's button after 4 seconds.
    /// Action 2 plays the bear hat at 5 seconds and enables the bear's first target at 6 seconds,
    /// so the bear is ready after the hat animation.
    /// </summary>
    public void PhaseOneActions(int compleatedAction) 
    {
        switch(compleatedAction)
        {
            case 0:  // Plug the robot in!
                railsAnimator.Play("TrainIdle", 0);
                railsAnimator.Play("RampOpen", 1);
                babyPrefab.GetComponentInChildren<Animator>().Play("Action_Splash");
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.Play_SoundFX(AudioName.RobotBroken);
                }
                Timer.Schedule(this, 4, 
                                    delegate(){ 
                                        // The robot's Button is looked up in its children here but
                                        // on the item itself in action 1, so both lookups have to
                                        // find the Button the player uses.
                                        levelConfig[0].itemsInPhase[1].GetComponentInChildren<Button>().interactable = true;
                                    });
                break;
            case 1:  // Pick up Plunger!
                levelConfig[0].itemsInPhase[1].GetComponent<Button>().interactable = false;
                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(levelConfig[phasesDone].itemsInPhase[compleatedAction + 1]);
                break; 
            case 2:  // Fix the robot!
				levelConfig[0].itemsInPhase[1].GetComponentInChildren<Animator>().Play("RobotIdle");
                Timer.Schedule(this, 5, 
                                    delegate(){ 
				                        levelConfig[0].itemsInPhase[3].GetComponentInParent<Animator>().Play("BearHat");
                                        babyPrefab.GetComponentInChildren<Animator>().Play("Action_Splash");
                                    });
                
                Timer.Schedule(this, 6, 
                                    delegate(){ 
                                        // The first drop target of item 3 is enabled, and item 3
                                        // is then reset so it can be dragged onto it.
                                        levelConfig[0].itemsInPhase[3].GetComponent<ItemDrag>().targets[0].enabled = true;
                                        levelConfig[0].itemsInPhase[3].GetComponent<ItemDrag>().ItemReset();
                                    });
                break;
            default:
                Debug.Log("Action not handeled: " + compleatedAction);
                break;
        }
    }

    public void LevelDone()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.LevelDone);
        }

        // The bear goes back to its idle animation and its rotation is cleared, in case dragging
        // or the hat animation left it turned.
        levelConfig[0].itemsInPhase[3].GetComponentInParent<Animator>().Play("BearIdle");
        levelConfig[0].itemsInPhase[3].transform.localRotation = Quaternion.identity;
        buttonNext.SetActive(true);
        buttonHome.SetActive(false);
        Debug.Log("Level is done");
        AndroidInterface.Instance.GameFinish();
    }
}
