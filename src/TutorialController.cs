/*
 * Runs a list of tutorial steps by playing an Animator state named after each step's type once the
 * step's delay has passed, tracking the current step in stepCounter. With blockEnabled, it records
 * the enabled state of every GraphicRaycaster under "Canvas" and disables them all except the one
 * on the current step's first point. Those states are restored shortly after the last step. A
 * mouse press hides the pointer, and the release replays the current step unless a delay is
 * pending. NextStep and JumpToStep move between steps, and GetCurrentStep feeds
 * TutorialAnimEvents.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using System.Linq;

public class TutorialController : MonoBehaviour {
    //steps configuration
    [Header("Steps configuration")]
    public List<TutorialStep> tutorialSteps;

    [Header("Tutorial configuration")]
    public bool reInitializeOnEnable;
    /// <summary>
    /// When true, input reaches only the raycaster on the current step's first point while the
    /// tutorial runs.
    /// </summary>
    public bool blockEnabled;

    //tutorial component objects
    Animator tutorialAnim;
    int stepCounter;

    GraphicRaycaster[] raycasters;
    /// <summary>
    /// Filled in Init in the same order as raycasters, so RestoreRaycasters can put each one back.
    /// </summary>
    bool[] raycasterStates;

    bool initialized;
    /// <summary>
    /// True while a step's delayed animation is scheduled; it stops a mouse release from
    /// rescheduling the same step.
    /// </summary>
    bool inDelay;

    void Awake()
    {
        tutorialAnim = GetComponentInChildren<Animator>();
        // Requires an object named "Canvas"; passing true includes inactive raycasters, so their
        // states are recorded and restored too.
        raycasters = GameObject.Find("Canvas").GetComponentsInChildren<GraphicRaycaster>(true);
    }

    void OnEnable()
    {
        // Runs on the first enable, or on every enable when reInitializeOnEnable is set, and
        // always restarts at step 0, after giving back the raycasters an earlier run blocked.
        if (!initialized || reInitializeOnEnable)
        {
            if (raycasterStates != null) RestoreRaycasters();
            stepCounter = 0;
            StopCoroutine("Init");
            StartCoroutine("Init");
        }
    }

    IEnumerator Init()
    {
        if (blockEnabled)
        {
            raycasterStates = new bool[raycasters.Length];
            for(int i = 0; i < raycasters.Length; i++)
            {
                raycasterStates[i] = raycasters[i].enabled;
            }
            // States are recorded before the one-frame wait and the disabling, so the saved values
            // are the ones from before the tutorial changed anything.
            yield return null;
            DisableRaycasters();
        }

        // tutorialSteps must hold at least one step, since index 0 is read here.
        Invoke("playCurrentStepAnimation", tutorialSteps[stepCounter].delay);
        inDelay = true;
        yield return null;
        initialized = true;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //Hide the tutorial on mouse click
            tutorialAnim.GetComponent<TutorialAnimEvents>().StopAllCoroutines();
            // The "None" state serves as the hidden-pointer state.
            tutorialAnim.Play(TutorialStepType.None.ToString());
        }
        if (Input.GetMouseButtonUp(0)&&!inDelay)
        {
            //Replay the current step on mouse up
            JumpToStep(stepCounter);
        }
    }

    public void NextStep()
    {
        tutorialAnim.Play(TutorialStepType.None.ToString());
        // Cancels any animation still pending from the previous step, so only the new step's
        // animation plays.
        CancelInvoke("playCurrentStepAnimation");

        inDelay = false;
        stepCounter++;

        if (stepCounter < tutorialSteps.Count)
        {
            if (blockEnabled)
            {
                DisableRaycasters();
            }

            Invoke("playCurrentStepAnimation", tutorialSteps[stepCounter].delay);
            inDelay = true;
        }
        else
        {
            if (blockEnabled)
            {
                CancelInvoke("RestoreRaycasters");
                // Cancelling first keeps repeated calls past the last step down to a single
                // restore, 0.2 s later.
                Invoke("RestoreRaycasters", 0.2f);
            }
        }
    }

    public void JumpToStep(int index)
    {
        tutorialAnim.Play(TutorialStepType.None.ToString());
        CancelInvoke("playCurrentStepAnimation");
        inDelay = false;
        stepCounter = index;
        // An index at or past the end finishes the tutorial in the same way NextStep does.
        if (index < tutorialSteps.Count)
        {
            if (blockEnabled)
            {
                DisableRaycasters();
            }
            Invoke("playCurrentStepAnimation", tutorialSteps[index].delay);
            inDelay = true;
        }
        else
        {
            if (blockEnabled)
            {
                CancelInvoke("RestoreRaycasters");
                Invoke("RestoreRaycasters", 0.2f);
            }
        }
    }

    void DisableRaycasters()
    {
        // A very large drag threshold keeps the event system from starting drags while input is
        // blocked; RestoreRaycasters sets it back to 25.
        UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold = 250000;
        for (int i = 0; i < raycasters.Length; i++)
        {
        	if (raycasters[i].enabled == true){
        		raycasters[i].enabled = false;	
        	}
            
        }

        try
        {
            // Re-enables the raycaster on the step's first point so that object alone gets input;
            // a step without points or without that component is logged and skipped.
            tutorialSteps[stepCounter].positionPoints[0].GetComponent<GraphicRaycaster>().enabled = true;
        }catch(System.Exception e)
        {
            Debug.Log("Caught exeption in DisableRaycasters: " + e.Message);
        }
    }

    void RestoreRaycasters()
    {
        for (int i = 0; i < raycasters.Length; i++)
        {
            // raycasterStates exists only if Init ran with blockEnabled set.
            raycasters[i].enabled = raycasterStates[i];
        }
        UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold = 25;
    }

    public TutorialStep GetCurrentStep(){
        // Returns null once stepCounter passes the last step, which is what TutorialAnimEvents
        // checks for.
        if (stepCounter < tutorialSteps.Count)
        {
            return tutorialSteps[stepCounter];
        }else
        {
            return null;
        }
    }

    void playCurrentStepAnimation()
    {
        // Plays on layer 0 from normalized time 0, so replaying a step restarts its animation from
        // the beginning.
        tutorialAnim.Play(tutorialSteps[stepCounter].stepType.ToString(),0,0);
        inDelay = false;
    }
}
