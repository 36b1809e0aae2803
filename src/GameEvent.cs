/*
 * Event asset that carries no value. Listeners add themselves to it, and Rise calls each one.
 * Looping from the end lets a listener unregister itself during the call without causing the loop
 * to skip any other listener.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "NewGameEvent", menuName = "Game Event", order = 52)]
public class GameEvent : ScriptableObject
{
	List<GameEventListener> listeners = new List<GameEventListener>();

    public void Rise() {
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            listeners[i].OnEventRaised();
        }
	}

	public void RegisterListener(GameEventListener listener)
    {
        listeners.Add(listener);
    }

	public void UnregisterListener(GameEventListener listener)
    {
		listeners.Remove(listener);
    }

}
