/*
 * Moves a vertical ScrollRect while an arrow is held and opens or closes the panel by flipping an
 * Animator flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scoll navigation arrows.
/// </summary>
public class ScrollNavButtons : MonoBehaviour {

	ScrollRect scrollRect;

	Animator scrollAnimator;

	[Range(0.1f, 2f)]
	public float scrollSpeed = 1f;


	#region Methods

	// Use this for initialization
	void Awake () {
		// The ScrollRect is looked up among the parent's children, so a sibling object can provide
		// it.
		scrollRect = transform.parent.GetComponentInChildren<ScrollRect>();
		scrollAnimator = GetComponentInParent<Animator>();
	}
	

	public void ToggleInOut()
	{
		scrollAnimator.SetBool("IsOpen", !scrollAnimator.GetBool("IsOpen"));
	}

	public void ScrollUp(){
		CancelInvoke("scrollUpInv");
		// The repeat interval is the frame time at the moment of the press; cancelling first stops
		// a second press from running two loops.
		InvokeRepeating("scrollUpInv", 0f, Time.deltaTime);
	}


	public void ScrollDown(){
		CancelInvoke("scrollDownInv");
		InvokeRepeating("scrollDownInv", 0f, Time.deltaTime);
	}


	/// <summary>
	/// This cancels both directions, since up and down can run at the same time.
	/// </summary>
	public void StopScrolling(){
		CancelInvoke("scrollUpInv");
		CancelInvoke("scrollDownInv");
	}

	#endregion


	#region Private methods
	/// <summary>
	/// Scrolls the up inv.
	/// </summary>
	void scrollUpInv(){
		// Each tick adds deltaTime times speed, for example 0.016 × 1 = 0.016, so at one tick per
		// frame, moving from 0 to 1 takes about one second.
		scrollRect.verticalNormalizedPosition += Time.deltaTime * scrollSpeed;
		Debug.Log ("ScrollUp");
	}

	/// <summary>
	/// Scrolls the down inv.
	/// </summary>
	void scrollDownInv(){
		scrollRect.verticalNormalizedPosition -= Time.deltaTime * scrollSpeed;
		Debug.Log ("ScrollDown");
	}

	#endregion


}
