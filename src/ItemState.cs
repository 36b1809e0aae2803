/*
 * Drives one shop item's lock overlay and selection highlight. Awake finds the SelectedImage
 * child, subscribes to a static event shared by every item, and applies the configured state. A
 * tap stores the tapped object's name and fires the event, so each item compares that name with
 * its own. A locked video item plays a rewarded ad from its LockedHolder button. Finishing the ad
 * hides the lock and saves the item's name as a PlayerPrefs key, and later Awake calls check for
 * that key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ItemState : MonoBehaviour
{
	private GameObject selectedImage;

	private Button itemButton;

	/// <summary>
	/// Static, so one Invoke reaches the ItemSelected of every live item.
	/// </summary>
	private static UnityEvent itemSelected = new UnityEvent();

	private static string selectedItemName;

	[Tooltip("State Of Item ima 6 stanja: 1 - Normal(item je otkljucan), 2 - Video(item zakljucan za video), 3 - InApp(item zakljucan za inapp), 4 - Experience(item zakljucan za experience ili progres(lvl u svetu)), 5-Reward(item koji se dobija kao reward), 6-Currency(item zakljucan za neku monetu(coins, zlato, dijamant,banana))")]
	public StateOfItemEnum stateOfItem;
	public int ExpLevelToUnlock;
	public int Cost;
	public string InAppIDThatUnlocksItem;
	public string VideoID;
	public int RewardDay;

	void Awake()
	{
		selectedImage = transform.Find("SelectedImage").gameObject;
		itemSelected.AddListener(ItemSelected);
		itemButton = GetComponent<Button>();
		if (itemButton != null)
			itemButton.onClick.AddListener(() => { selectedItemName = EventSystem.current.currentSelectedGameObject.name; itemSelected.Invoke(); });
		UpdateState(stateOfItem);
	}

	/// <summary>
	/// Setting this re-applies the visuals at once; there is no getter.
	/// </summary>
	public StateOfItemEnum StateOfItem
	{
		set
		{
			stateOfItem = value;
			UpdateState(stateOfItem);
		}
	}

	public void WatchVideoForItem()
	{
		AndroidInterface.Instance.PlayAd(() => { UnlockItemForVideo(); });
	}

	void UnlockItemForVideo()
	{
		Debug.Log("UnlockItemForVideo");

		UpdateState(StateOfItemEnum.Normal);
		// Later checks only test whether the key exists, so the stored value does not matter.
		PlayerPrefs.SetInt(this.name, 0);
		PlayerPrefs.Save();
	}

	void UnlockItemForExperience()
	{
	}

	void UnlockItemForInApp()
	{
		Debug.Log("UnlockItemForInApp");
	}

	void UnlockItemForReward()
	{
		Debug.Log("UnlockItemForAds");
	}

	void UnlockItemForCurrency()
	{
		Debug.Log("UnlockItemForCoins");
	}

	void UpdateState(StateOfItemEnum newState)
	{
		switch (newState)
		{
			case StateOfItemEnum.Normal:
				transform.Find("LockedHolder").gameObject.SetActive(false);
				break;
			case StateOfItemEnum.Experience:
				Debug.Log("Experience " + this.name);
				break;
			case StateOfItemEnum.InApp:
				Debug.Log("InApp");
				break;
			case StateOfItemEnum.Video:
				Debug.Log("Video");
				// Unlock-all, full-game ownership or a saved key skips the lock, and the unlock
				// path also writes the key.
				if (GlobalVariables.unlockAll || GlobalVariables.fullGameOwned ||  PlayerPrefs.HasKey(this.name))
				{
					UnlockItemForVideo();
				}
				else
				{
					transform.Find("LockedHolder").gameObject.SetActive(true);
					// Clearing first keeps repeated updates from stacking duplicate ad listeners
					// on the lock button.
					transform.Find("LockedHolder").GetComponent<Button>().onClick.RemoveAllListeners();
					transform.Find("LockedHolder").GetComponent<Button>().onClick.AddListener(WatchVideoForItem);
					transform.Find("LockedHolder/VideoIconImage").gameObject.SetActive(true);
				}
				break;
			case StateOfItemEnum.Reward:
				Debug.Log("Reward");
				break;
			case StateOfItemEnum.Currency:
				Debug.Log("Currency");
				break;
			default:
				transform.Find("LockedHolder").gameObject.SetActive(false);
				break;
		}
	}

	void OnDisable()
	{
		switch (stateOfItem)
		{
			case StateOfItemEnum.Normal:
				break;
			case StateOfItemEnum.Experience:
				break;
			case StateOfItemEnum.InApp:
				Debug.Log("InApp");
				break;
			case StateOfItemEnum.Video:
				Debug.Log("Video");
				break;
			case StateOfItemEnum.Reward:
				Debug.Log("Reward");
				break;
			case StateOfItemEnum.Currency:
				Debug.Log("Currency");
				break;
			default:
				break;
		}
	}

	void OnDestroy()
	{
		itemSelected.RemoveListener(ItemSelected);
		switch (stateOfItem)
		{
			case StateOfItemEnum.Normal:
				break;
			case StateOfItemEnum.Experience:
				break;
			case StateOfItemEnum.InApp:
				Debug.Log("InApp");
				break;
			case StateOfItemEnum.Video:
				Debug.Log("Video");
				break;
			case StateOfItemEnum.Reward:
				Debug.Log("Reward");
				break;
			case StateOfItemEnum.Currency:
				Debug.Log("Currency");
				break;
			default:
				break;
		}
	}

	void ItemSelected()
	{
		if (selectedImage != null)
		{
			// Every item runs this on each tap, so the tapped item's highlight turns on and all
			// others turn off.
			selectedImage.gameObject.SetActive(selectedItemName == this.name ? true : false);
		}
	}

	public enum StateOfItemEnum
	{
		Normal,
		Video,
		InApp,
		Experience,
		Reward,
		Currency,
	}
}
