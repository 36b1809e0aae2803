/*
 * Event asset that carries an int. Rise stores the value first, then notifies the listeners from
 * last to first, and each listener reads the value back through GetValue. The value stays after
 * the call, so GetValue returns the last raised number until the next Rise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "NewGameEvent_Int", menuName = "Game Event Int", order = 53)]
public class GameEvent_Int : ScriptableObject
{
    private int value;
    List<GameEventListener_Int> listeners = new List<GameEventListener_Int>();

    public void Rise(int newValue)
    {
        value = newValue;
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            listeners[i].OnEventRaised();
        }
    }

    public int GetValue{ get { return value; } }

    public void RegisterListener(GameEventListener_Int listener)
    {
        listeners.Add(listener);
    }

    public void UnregisterListener(GameEventListener_Int listener)
    {
        listeners.Remove(listener);
    }

}
