/*
 * Shows a picture book one page at a time. Awake fills the image and both texts from the first
 * page. Each NextPage call plays a page-turn animation and swaps the content partway through it.
 * Stepping past the last page raises the phase event and closes the enclosing pop-up. A turning
 * flag makes extra calls return early while a turn is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameReadBook : MonoBehaviour
{
    public GameEvent actionDoneInPhase;

    [Header("Book")]
    public Image image;
    public Text textLeft;
    public Text textRight;

    [Header("Pages")]
    public Page[] pages;

    /// <summary>
    /// Awake reads pages[0], so pages must hold at least one entry.
    /// </summary>
    int pageCounter = 0;

    bool turningPage = false;

    private void Awake()
    {
        image.sprite = pages[pageCounter].image;
        textLeft.text = pages[pageCounter].textLeft;
        textRight.text = pages[pageCounter].textRight;
    }

    public void NextPage()
    {
        if (turningPage)
        {
            return;
        }
        // Set before the end check, so once the book is finished the flag stays true and every
        // later call returns early.
        turningPage = true;
        pageCounter++;
        // With 3 pages, the third call moves the counter to 3 and finishes the book instead of
        // turning.
        if (pageCounter >= pages.Length)
        {
            BookFinished();
            return;
        }

        StopCoroutine(SetContent());
        StartCoroutine(SetContent());
    }

    IEnumerator SetContent()
    {
        GetComponentInChildren<Animator>().Play("NextPage");
        // The content changes 0.5 s into the animation and the flag clears 1 s after that, so one
        // turn blocks input for 1.5 s.
        yield return new WaitForSeconds(0.5f);   
        image.sprite = pages[pageCounter].image;
        textLeft.text = pages[pageCounter].textLeft;
        textRight.text = pages[pageCounter].textRight;
        yield return new WaitForSeconds(1f);
        turningPage = false;
    }

    private void BookFinished()
    {
        actionDoneInPhase.Rise();
        GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(GetComponentInParent<Menu>().gameObject);
    }
}
