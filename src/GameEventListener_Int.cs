/*
 * Int version of the listener: while enabled it is registered with a GameEvent_Int, and on each
 * raise it reads the event's stored value and passes it to the response.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventListener_Int : MonoBehaviour
{
    [SerializeField] GameEvent_Int gameEvent;
    [SerializeField] UnityEvent_Int response = new UnityEvent_Int();

    private void OnEnable()
    {
        gameEvent.RegisterListener(this);
    }

    private void OnDisable()
    {
        gameEvent.UnregisterListener(this);
    }

    public void OnEventRaised()
    {
        response.Invoke(gameEvent.GetValue);
    }

    public void AddListener( UnityAction<int> action)
    {
        response.AddListener(action);
    }

    public void RemoveListener(UnityAction<int> action)
    {
        response.RemoveListener(action);
    }
}
