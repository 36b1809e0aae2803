/*
 * Dresses the baby for each activity by switching clothing objects on and off, and shows or hides
 * a thought bubble. The bubble's sprite is set first, then an animation on the first Animator
 * found in the hierarchy plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class BabyCharacter : MonoBehaviour {

	

	#region Thought thing

	[Header("Thought")]
	public Image thought;

	#endregion

	#region Sprites
	[Header("Sprites")]
	public Sprite[] dirt;

	#endregion

	#region Clothes functions

	[Header("Clothes references")]
	public GameObject dieper;				//nappy
	public GameObject flower;
	public GameObject bib;
	public GameObject[] shirt;
	public GameObject[] onesie;
	public GameObject[] shorts;
	public GameObject[] socks;

	public void SetBabyClothes(BabyClothesStyle state) {

		// Values missing from the switch change nothing.
		switch (state) {

		//What the baby wears depending of the state screen
		case BabyClothesStyle.Naked:			//Baby doing exercise activity
			ShirtState (false);
			OnesseState (false);
			ShortsState (false);
			SocksState (false);
			dieper.SetActive (false);
			bib.SetActive (false);
			flower.SetActive (true);
			break;
		

		// Sleep shows the onesie, nappy and bib, with no shirt, shorts or socks.
		case BabyClothesStyle.Sleep:			//Baby sleeping
			ShirtState (false);
			OnesseState (true);
			ShortsState (false);
			SocksState (false);
			dieper.SetActive (true);
			bib.SetActive (true);
			break;

		// Lunch and Play differ only in the bib, which is worn at lunch.
		case BabyClothesStyle.Lunch:			//Baby having lunch activity
			ShirtState (true);
			OnesseState (false);
			ShortsState (true);
			SocksState (true);
			dieper.SetActive (false);
			bib.SetActive (true);
			break;

		case BabyClothesStyle.Play:				//Baby playing
			ShirtState (true);
			OnesseState (false);
			ShortsState (true);
			SocksState (true);
			dieper.SetActive (false);
			bib.SetActive (false);
			break;
		}

	}
	public void BibState(bool state){
		bib.SetActive (state);
	}

	#endregion


	#region Methods ************************
	/// <summary>
	/// Changes the thought sprite and plays the animation.
	/// </summary>
	public void ShowThought(Sprite s = null)
	{
		// With no argument, the image is left with no sprite.
		thought.sprite = s;
		// Plays Thought_Show on layer 3 from the start, so showing it again restarts the
		// animation.
		GetComponentInChildren<Animator>().Play("Thought_Show", 3, 0f);
	}

	public void HideThought()
	{
		thought.sprite = null;
		GetComponentInChildren<Animator>().Play("Thought_Hide", 3, 0f);
	}

	#endregion

	#region Private methods ********************

	/// <summary>
	/// Each helper sets every object in its array to the same state, and an empty array changes
	/// nothing.
	/// </summary>
	void ShirtState(bool enabled) {
		for (int i = 0; i < shirt.Length; i++) {
			shirt [i].gameObject.SetActive (enabled);
		}
	}

	void OnesseState(bool enabled) { 
		for (int i = 0; i < onesie.Length; i++) {
			onesie [i].gameObject.SetActive (enabled);
		}
	}
	void ShortsState(bool enabled) { 
		for (int i = 0; i < shorts.Length; i++) {
			shorts [i].gameObject.SetActive (enabled);
		}
	}

	void SocksState(bool enabled) { 
		for (int i = 0; i < socks.Length; i++) {
			socks [i].gameObject.SetActive (enabled);
		}
	}


	#endregion

}
