/*
 * Moves the tutorial pointer for the current step of the TutorialController above it in the
 * hierarchy. InitialPosition snaps the pointer to the step's first point. For Drag steps only,
 * StartMoving glides it through the remaining points in order and then fires the Animator trigger
 * "EndDragTrigger". Both methods do nothing once the controller's steps are used up.
 */
using UnityEngine;
using System.Collections;

public class TutorialAnimEvents : MonoBehaviour {

    TutorialController tutorialController;
    /// <summary>
    /// Reset for each segment to that segment's starting distance, so every segment takes about one
    /// second whatever its length.
    /// </summary>
    float initialDistance = 10f;

    // Use this for initialization
    void Awake () {
        tutorialController = GetComponentInParent<TutorialController>();
    }

    public void StartMoving()
    {
        if (tutorialController != null && tutorialController.GetCurrentStep()!=null)
        {
            MoveTutorialPointer(tutorialController.GetCurrentStep());
        }
    }

    public void InitialPosition()
    {
        if (tutorialController != null && tutorialController.GetCurrentStep()!=null)
        {
            transform.position = tutorialController.GetCurrentStep().positionPoints[0].position;
        }
    }

    void MoveTutorialPointer(TutorialStep step)
    {
        if (step.stepType == TutorialStepType.Drag)
        {
            StopCoroutine("MoveTutorialPointerCoroutine");
            StartCoroutine("MoveTutorialPointerCoroutine", step);
        }else
        {
            Debug.Log("Step type is not Drag!");
        }

    }

    IEnumerator MoveTutorialPointerCoroutine(TutorialStep step)
    {
        yield return null;
           // With fewer than two points the loop never runs, and the end trigger fires straight
           // away.
           for (int i = 0; i < step.positionPoints.Count-1; i++)
           {
               // Used as the speed per second: a point 5 units away is approached at 5 units/s and
               // reached in about 1 s.
               initialDistance = Vector3.Distance(transform.position, step.positionPoints[i + 1].position);

               while (Vector3.Distance(transform.position, step.positionPoints[i + 1].position) > 0.1f)
               {
                   transform.position = Vector3.MoveTowards(transform.position, step.positionPoints[i + 1].position, initialDistance * Time.deltaTime);
                   yield return null;
               }
            // Snaps exactly onto the point, because the loop stops anywhere within 0.1 units of
            // it.
            transform.position = step.positionPoints[i + 1].position;
            yield return null;
        }
        GetComponent<Animator>().SetTrigger("EndDragTrigger");
    }
}
