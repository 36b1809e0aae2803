/*
 * Keeps undo and redo histories of Step records and replays them on scene objects. AddStep pushes
 * new actions; UndoLastStep pops one, applies its reverse and moves it to the redo stack, and
 * RedoLastStep makes the return trip, so the same Step objects travel between the two stacks. Move
 * and paint steps swap the stored value with the current one, so one record serves both
 * directions. The public doingWork flag blocks overlapping undo or redo calls, and show or hide
 * steps keep it set until PlacementSort ends at the end of the frame. In the Construct game mode,
 * replaying a step also switches the SceneController into the matching mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class UndoController : MonoBehaviour
{
    /// <summary>
    /// Undo history; the top is the most recent action.
    /// </summary>
    private Stack<Step> steps;
    /// <summary>
    /// Steps already undone and ready to be redone; the top is the most recently undone.
    /// </summary>
    private Stack<Step> redoSteps;
    /// <summary>
    /// Set while a step is replayed or while ClearSteps filters; undo and redo return without
    /// acting while it is true.
    /// </summary>
    public bool doingWork = false;
    private SceneController sceneController;

    void Awake()
    {
        steps = new Stack<Step>();
        redoSteps = new Stack<Step>();
        sceneController = gameObject.GetComponent<SceneController>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Pushes a newly performed action onto the undo stack; the redo stack is left as it is.
    /// </summary>
    public void AddStep(Step step)
    {
        Debug.Log("Add step: " + step.type + " " + step.target.name + " color: " + step.color);
        if(step != null && steps != null)
        {
            steps.Push(step);
        }
        else
        {
            Debug.Log("ERROR!");
        }
    }

    /// <summary>
    /// In any game mode except Construct both histories are wiped. In Construct each stack is
    /// filtered by step type, depending on the current SceneController mode.
    /// </summary>
    public void ClearSteps()
    {
        doingWork = true;
        if (GameController.gameMode != (int)GameController.gameModes.Construct)
        {
            steps.Clear();
            redoSteps.Clear();
        }
        else
        {
            if (sceneController.mode == SceneController.SceneMode.Move)
            {
                //we only want to remove painted steps.
                Stack<Step> keptSteps = new Stack<Step>();
                // Popping into a temporary stack and popping back keeps the survivors' order:
                // bottom to top [A move, B paint, C show] pops as C, B, A; C and A go into the
                // temporary stack with A on top, then return A first, so A again lies below C.
                while (steps.Count != 0)
                {
                    var currentStep = steps.Pop();
                    if (currentStep.type != 2)
                    {
                        keptSteps.Push(currentStep);
                    }
                    
                }

                while (keptSteps.Count != 0)
                {
                    steps.Push(keptSteps.Pop());
                }
                keptSteps.Clear();

                // The redo stack gets the same filter, with its order kept the same way.
                while (redoSteps.Count != 0)
                {
                    var currentStep = redoSteps.Pop();
                    if (currentStep.type != 2)
                    {
                        keptSteps.Push(currentStep);
                    }

                }

                while (keptSteps.Count != 0)
                {
                    redoSteps.Push(keptSteps.Pop());
                }

            }
            else
            {
                // Outside Move mode the opposite filter runs: only paint steps (type 2) survive in
                // both stacks, in their original order.
                Stack<Step> keptSteps = new Stack<Step>();
                while (steps.Count != 0)
                {
                    var currentStep = steps.Pop();
                    if (currentStep.type == 2)
                    {
                        keptSteps.Push(currentStep);
                    }
                }

                while (keptSteps.Count != 0)
                {
                    steps.Push(keptSteps.Pop());
                }
                keptSteps.Clear();

                while (redoSteps.Count != 0)
                {
                    var currentStep = redoSteps.Pop();
                    if (currentStep.type == 2)
                    {
                        keptSteps.Push(currentStep);
                    }

                }

                while (keptSteps.Count != 0)
                {
                    redoSteps.Push(keptSteps.Pop());
                }


            }
        }
        doingWork = false;
    }

    /// <summary>
    /// Empties both histories in every game mode and leaves doingWork untouched.
    /// </summary>
    public void ExitClean()
    {
        steps.Clear();
        redoSteps.Clear();
    }

    /// <summary>
    /// Type 0 hides the target, types 1 and 2 restore the stored position or colour, and type 3
    /// shows the target again.
    /// </summary>
    public void UndoLastStep()
    {

        if (!doingWork && steps.Count > 0)
        {
            doingWork = true;
            var step = steps.Pop();
            switch (step.type)
            {
                case 0: //visible
                    if(GameController.gameMode == (int)GameController.gameModes.Construct)
                    {
                        if (gameObject.GetComponent<SceneController>().mode == SceneController.SceneMode.Move)
                        {
                            gameObject.GetComponent<SceneController>().SwitchToConstructMode();
                        }
                    }
                    // Hiding ends with PlacementSort, which is what clears doingWork for this
                    // case.
                    step.target.SetActive(false);
                    StartCoroutine(PlacementSort());
                    break;
                case 1: //move
                    // Swap rather than overwrite: the position held before the undo stays in the
                    // step, so redo can move the object back.
                    var temp = step.target.transform.localPosition;
                    step.target.transform.localPosition = step.position;
                    step.position = temp;
                    doingWork = false;
                    break;
                case 2: //paint change

                    if (step.target.activeInHierarchy) //only if the target is active do we want to do anything
                    {
                        if (GameController.gameMode == (int)GameController.gameModes.Construct)
                        {
                            if (gameObject.GetComponent<SceneController>().mode == SceneController.SceneMode.Move || gameObject.GetComponent<SceneController>().mode == SceneController.SceneMode.Construct)
                            {
                                gameObject.GetComponent<SceneController>().SwitchToDrawMode();
                            }
                        }
                        // Colour is swapped the same way as position; a ComplexDrawable on the
                        // target, when present, gets the restored colour as well.
                        var cacheColor = step.target.GetComponent<SpriteRenderer>().color;

                        step.target.GetComponent<SpriteRenderer>().color = step.color;
                        if (step.target.GetComponent<ComplexDrawable>() != null)
                        {
                            step.target.GetComponent<ComplexDrawable>().PaintObjects(step.color);
                        }
                        step.color = cacheColor;
                        
                        doingWork = false;

                    }
                    else
                    {
                        // A paint step on an inactive object still moves to the redo stack, only
                        // without changing anything.
                        doingWork = false;
                    }

                    break;
                case 3: //hidden
                    if (GameController.gameMode == (int)GameController.gameModes.Construct)
                    {
                        if (gameObject.GetComponent<SceneController>().mode == SceneController.SceneMode.Move)
                        {
                            gameObject.GetComponent<SceneController>().SwitchToConstructMode();
                        }
                    }
                    step.target.SetActive(true);
                    //reposition the item so that it is in front of everything else already added
                    step.target.transform.localPosition = new Vector3(step.target.transform.localPosition.x, step.target.transform.localPosition.y, -6f);
                    StartCoroutine(PlacementSort());
                    break;
            }

            redoSteps.Push(step);
            // If the target is now inactive, the next step is tried too. After a type 0 undo this
            // call returns at once because doingWork stays set until PlacementSort finishes; after
            // a type 1 or 2 step on a hidden object it undoes one more step.
            if (!step.target.activeInHierarchy)
            {
                UndoLastStep();
            }

        }

    }

    /// <summary>
    /// Types 0 and 3 show or hide the target in the opposite sense to undo, and types 1 and 2 swap
    /// the stored value back. The step then returns to the undo stack.
    /// </summary>
    public void RedoLastStep()
    {

        if (!doingWork && redoSteps.Count > 0)
        {
            doingWork = true;
            var step = redoSteps.Pop();
            Debug.Log("Redo last step: " + step.type + " " + step.target.name);
            switch (step.type)
            {
                case 0: //VISIBLE

                    if (GameController.gameMode == (int)GameController.gameModes.Construct)
                    {
                        if (gameObject.GetComponent<SceneController>().mode == SceneController.SceneMode.Move)
                        {
                            gameObject.GetComponent<SceneController>().SwitchToConstructMode();
                        }
                    }
                    step.target.SetActive(true);
                    // A re-shown object is placed at z -6, the same depth undo uses for type 3.
                    step.target.transform.localPosition = new Vector3(step.target.transform.localPosition.x, step.target.transform.localPosition.y, -6f);
                    StartCoroutine(PlacementSort());
                    break;
                case 1: //MOVE

                    var cacheTemp = step.target.transform.localPosition;
                    step.target.transform.localPosition = step.position;
                    step.position = cacheTemp;
                    doingWork = false;
                    break;
                case 2: //paint change

                    if (step.target.activeInHierarchy)
                    {
                        if (GameController.gameMode == (int)GameController.gameModes.Construct)
                        {
                            if (gameObject.GetComponent<SceneController>().mode == SceneController.SceneMode.Move || gameObject.GetComponent<SceneController>().mode == SceneController.SceneMode.Construct)
                            {
                                gameObject.GetComponent<SceneController>().SwitchToDrawMode();
                            }
                        }

                        var cacheColor = step.target.GetComponent<SpriteRenderer>().color;

                        step.target.GetComponent<SpriteRenderer>().color = step.color;
                        if (step.target.GetComponent<ComplexDrawable>() != null)
                        {
                            step.target.GetComponent<ComplexDrawable>().PaintObjects(step.color);
                        }
                        step.color = cacheColor;
                        doingWork = false;

                    }
                    else
                    {
                        doingWork = false;
                    }

                    break;
                case 3:
                    if (GameController.gameMode == (int)GameController.gameModes.Construct)
                    {
                        if (gameObject.GetComponent<SceneController>().mode == SceneController.SceneMode.Move)
                        {
                            gameObject.GetComponent<SceneController>().SwitchToConstructMode();
                        }
                    }
                    step.target.SetActive(false);
                    StartCoroutine(PlacementSort());
                    break;
            }

            steps.Push(step);
            // Same chaining as in undo: an inactive target triggers another redo, which only
            // proceeds when doingWork is already clear.
            if (!step.target.activeInHierarchy)
            {
                RedoLastStep();
            }
        }
    }


    /// <summary>
    /// Waits until the end of the frame, then clears doingWork; show and hide steps keep undo and
    /// redo blocked until then.
    /// </summary>
    private IEnumerator PlacementSort()
    {
        yield return new WaitForEndOfFrame();
        List<GameObject> childList = new List<GameObject>();
        // Orders by depth, then assigns z values -4, -3, -2 and so on in that order.
        childList = childList.OrderBy(o => o.transform.localPosition.z).ToList();
        for (int i = 0; i < childList.Count; ++i)
        {
            childList[i].transform.localPosition = new Vector3(childList[i].transform.localPosition.x, childList[i].transform.localPosition.y, -4 + i);
        }
        childList.Clear();
        doingWork = false;
    }

    /// <summary>
    /// Returns the paint steps in the undo history, oldest first, and leaves the stack unchanged.
    /// new Stack(steps) enumerates top to bottom while pushing, so the copy is reversed: for [P1,
    /// M, P2] bottom to top the copy pops P1, M, P2 and the result is [P1, P2]. The entries are the
    /// same Step instances that the history holds.
    /// </summary>
    public List<Step> GetPreviewSteps()
    {
        var cacheSteps = new Stack<Step>(steps);
        List<Step> result = new List<Step>();
        while (cacheSteps.Count !=0)
        {
            Step cStep = cacheSteps.Pop();
            if(cStep.type == 2)
            {
                result.Add(cStep);
            }
        }

        return result;
    }

}
