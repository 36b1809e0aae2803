/*
 * Connects the game to its Android activity: on Awake it takes the current activity from
 * UnityPlayer and keeps it in jo, which every later call goes through, so no method may run before
 * Awake. Awake then reports game start and reads the contact-us switch into a static flag. A back
 * or escape key press asks the activity to quit. PlayAd keeps the callback that OnAdPlayed later
 * runs.
 */
using System;
using UnityEngine;

/// <summary>
/// This class is a bridge to allow Unity interface with Android and use useful Android functions.
/// </summary>
public class AndroidInterface : SingletonMonoBehaviour<AndroidInterface>
{

	/// <summary>
	/// Android Java classes
	/// </summary>
	private AndroidJavaClass jc;		//!< Unity classes
	private AndroidJavaObject jo;		
	private Action onAdPlayed;
	/// <summary>
	/// Stays false until Awake reads the switch from the activity.
	/// </summary>
	public static bool contactUsControl = false;
	/// <summary>
	/// we awake and grab a reference to the Java code, and save it in a variable. 
	/// This variable comes in handy when we start calling Java class methods.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// The bridge object survives scene loads, so the start report is sent once.
		DontDestroyOnLoad(gameObject);

		GameStart();
		ContactUsControl();
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape))
		{
			Quit();
		}
	}
	/// <summary>
	/// Functions call in Java.
	/// </summary>
	public void GameStart()
	{
		jo.Call("GameStart");

	}

	public void GameFinish()
	{
		jo.Call("GameFinish");

	}

	public void Quit()
	{
		jo.Call("Quit");
	}

	public void PlayAd(Action onAdPlayed)
	{
		// Only one callback is kept, so a second PlayAd replaces the first.
		this.onAdPlayed=onAdPlayed;
		jo.Call("PlayAd");
	}
	public void OnAdPlayed()
	{
		onAdPlayed.Invoke();
	}

	public void ContactUsControl()
	{
		contactUsControl = jo.Call<bool>("ContactUsControl");
	}
}
