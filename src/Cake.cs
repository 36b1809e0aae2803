/*
 * Makes a cake whose candles can be blown out once each time it is enabled.
 */
using UnityEngine;

public class Cake : MonoBehaviour {

	bool candlesOut;

	/// <summary>
	/// Re-enabling relights the candles, restarting FlameIdle on layer 0 and allowing another blow.
	/// </summary>
	void OnEnable()
	{
		foreach (Animator a in GetComponentsInChildren<Animator>()) {
			a.Play ("FlameIdle", 0, 0);
		}
		candlesOut = false;
	}
	#region Launcher functions

	public void BlowCandles()
	{
		// Later blows are ignored until the cake is enabled again.
		if (candlesOut)
			return;

		candlesOut = true;
		foreach (Animator a in GetComponentsInChildren<Animator>()) {
			a.Play ("BlowCandle");
		}
	}

	#endregion
}
