/*
 * Component that ties a GameEvent to a UnityEvent response. It is registered only while enabled,
 * and each raise invokes the response, whether that response was set in the Inspector or added
 * from code.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class GameEventListener : MonoBehaviour
{
	[SerializeField] GameEvent gameEvent;
	[SerializeField] UnityEvent response = new UnityEvent();
	 
	private void OnEnable() {
		gameEvent.RegisterListener(this);
	}

	private void OnDisable() {
		gameEvent.UnregisterListener(this);
	}

	public void OnEventRaised()
    {
		response.Invoke();
    }

	public void AddListener(UnityAction unityAction)
    {
		Debug.Log("unityAction " + unityAction.Method.Name);
		response.AddListener(unityAction);
    }

	public void RemoveListener(UnityAction unityAction)
    {
		response.RemoveListener(unityAction);
    }

	public void RemoveAllListeners()
    {
		response.RemoveAllListeners();
    }
}
