/*
 * Paints a clicked sprite with a fixed color. On mouse down it records an undo step, then recolors
 * either itself or a ComplexDrawable group. It plays an OnClick state on a parent Animator's layer
 * 1 if that state exists. Finally it moves a shared sparkle particle system to the click point and
 * tints it with the same color. In the Gameplay scene, clicks only count while the scene
 * controller is in Draw mode.
 */
using UnityEngine;

public class ColorizeDefault : MonoBehaviour
{
    public Color interactionColor;
    private GameObject interactionParticles;
    public string audioName;
    public bool dontPaint;

    void Start()
    {
        interactionParticles = GameObject.Find("SparklesColor");
    }

    void OnMouseDown()
    {
        // Outside the Gameplay scene the Draw-mode check is skipped, so clicks paint whatever mode
        // the scene controller is in.
        if (Application.loadedLevelName == "Gameplay")
        {
            if (Camera.main.gameObject.GetComponent<SceneController>().mode != SceneController.SceneMode.Draw)
            {
                return;
            }
        }

        if (!dontPaint)
        {
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                // An undo step is recorded only when the color actually changes, so repeated
                // clicks with the same color add no steps; the step stores white as its color and
                // the new color as its preview.
                if (gameObject.GetComponent<SpriteRenderer>().color != interactionColor)
                {
                    Step newStep = new Step();
                    newStep.type = 2;
                    newStep.target = this.gameObject;
                    newStep.color = Color.white;
                    newStep.previewColor = interactionColor;
                    if (Camera.main.GetComponent<UndoController>() != null)
                    {
                        Camera.main.GetComponent<UndoController>().AddStep(newStep);
                    }
                }
            }
            if (GetComponent<ComplexDrawable>() != null)
            {
                GetComponent<ComplexDrawable>().PaintObjects(interactionColor);
            }
            else
            {
                Paint(transform);
            }

            Animator parentAnimator = this.transform.GetComponentInParent<Animator>();
            if (parentAnimator != null && parentAnimator.HasState(1, Animator.StringToHash("OnClick")))
            {
                this.transform.GetComponentInParent<Animator>().Play("OnClick", 1);
            }            

            if (interactionParticles != null)
            {
                Vector3 currentMousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
                // Z is forced to 21 so the sparkles sit at a fixed depth instead of the depth
                // returned by ScreenToWorldPoint.
                interactionParticles.transform.position = new Vector3(currentMousePosition.x, currentMousePosition.y, 21f);
                interactionParticles.GetComponent<ParticleSystem>().startColor = interactionColor;
                interactionParticles.GetComponent<ParticleSystem>().Play(true);
            }
        }
    }

    void Paint(Transform root)
    {
        if (root.gameObject.GetComponent<SpriteRenderer>() != null)
        {
            root.gameObject.GetComponent<SpriteRenderer>().color = interactionColor;
        }
    }
}
