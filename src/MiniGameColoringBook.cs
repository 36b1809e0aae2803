/*
 * A coloring mini-game that spawns a random episode under its first child each time it is enabled.
 * It fills a scrollable palette with one button per color. Each click raycasts at the pointer and
 * paints the hit sprite with currentColor, recording an undo step first. ColoringDone raises
 * miniGameDone with miniGameIndex and closes the popup. Disabling hides the UI and destroys the
 * spawned episode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameColoringBook : MonoBehaviour
{
    public int miniGameIndex;
    public GameEvent_Int miniGameDone;
    public Color currentColor = Color.red;

    [Space(10)]
    public ColorPalette colorPalette;
    public Transform colorsContentHolder;
    public GameObject colorPrefab;

    [Space(10)]
    public GameObject[] episodes;

    public UndoController undoController;

    [Space(10)]
    public GameObject coloringBookUI;
    public GraphicRaycaster graphicRaycaster;

    private void Awake()
    {
        // The scale is set once, at wake, from the camera's aspect. For example, 2.17 (19.5:9)
        // shrinks to 0.9, 1.33 (4:3) grows to 1.3, and 1.78 (16:9) keeps the existing scale.
        if (Camera.main.aspect >= 2)
        {
            transform.localScale = new Vector3(.9f, .9f, .9f);
        }
        else if (Camera.main.aspect <= 1.4f)
        {
            transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        }
    }

    private void Start()
    {
        StartCoroutine(InitializeColors());
    }

    private void OnEnable()
    {
        coloringBookUI.SetActive(true);
        graphicRaycaster.enabled = false;

        // The int overload of Range excludes its upper bound, so any index from 0 to Length - 1
        // can be picked. An empty array throws here.
        GameObject episode = Instantiate(episodes[Random.Range(0, episodes.Length)], transform.GetChild(0));

        episode.transform.localPosition = Vector3.zero;
        episode.transform.localScale = Vector3.one;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            TargetDraw();
        }
    }

    public void ColoringDone()
    {
        miniGameDone.Rise(miniGameIndex);
        graphicRaycaster.enabled = enabled;
        coloringBookUI.SetActive(false);
        GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(GetComponentInParent<Menu>().gameObject);
    }

    void OnDisable()
    {
        coloringBookUI.SetActive(false);
        graphicRaycaster.enabled = true;

        // Only the first child is removed, which matches the single episode spawned on each
        // enable.
        if (transform.GetChild(0).childCount > 0)
        {
            Destroy(transform.GetChild(0).GetChild(0).gameObject);
        }
    }


    void TargetDraw()
    {
        Debug.Log("TargetDraw!");
        // A zero direction makes the ray test only the point under the pointer.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null)
        {
            Debug.Log("HIT! " + hit.collider.name + hit.collider.tag);
            if (hit.collider.tag == "Drawable" || hit.collider.tag == "Background" || hit.collider.tag == "Sky")
            {
                // Sky passes the tag check but is never painted. A click on a sprite that already
                // has the current color adds no undo step.
                if (hit.transform.gameObject.GetComponent<SpriteRenderer>().color != currentColor && hit.collider.tag != "Sky")
                {
                    // The step stores the old color in color and the newly applied one in
                    // previewColor.
                    Step step = new Step();
                    step.type = 2;
                    step.target = hit.transform.gameObject;
                    step.color = hit.transform.gameObject.GetComponent<SpriteRenderer>().color;
                    step.previewColor = currentColor;
                    undoController.AddStep(step);

                    hit.transform.gameObject.GetComponent<SpriteRenderer>().color = currentColor;
                    if (hit.transform.gameObject.GetComponent<ComplexDrawable>() != null)
                    {
                        hit.transform.gameObject.GetComponent<ComplexDrawable>().PaintObjects(currentColor);
                    }
                }
            }
        }
        else
        {
            Debug.Log("Hit collider was null!");
        }
    }

    /// <summary>
    /// Sizes the holder at 100 units of height per color, so 12 colors give 232 by 1200, then
    /// spawns one button per palette color.
    /// </summary>
    IEnumerator InitializeColors()
    {
        // To make content expandable.
        colorsContentHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(232, 100 * colorPalette.colors.Count);

        for (int i = 0; i < colorPalette.colors.Count; i++)
        {
            GameObject newColorBtn;

            newColorBtn = Instantiate(colorPrefab, colorsContentHolder) as GameObject;
            newColorBtn.GetComponent<ButtonColor>().color.color = colorPalette.colors[i];
        }

        // Waits one frame so the new buttons have started, then clicks the first one. Child 0 must
        // exist.
        yield return null;
        colorsContentHolder.GetChild(0).GetComponent<ButtonColor>().OnButtonClick();
    }

    public void SetColor(Color c)
    {
        currentColor = c;
    }

    public void ToggleColors()
    {
        coloringBookUI.GetComponent<Animator>().SetBool("ShowColors", !coloringBookUI.GetComponent<Animator>().GetBool("ShowColors"));
    }
}
