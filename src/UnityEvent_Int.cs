/*
 * Non-generic subclass of UnityEvent<int>, so that the int response can be serialized and edited
 * in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class UnityEvent_Int : UnityEvent<int>
{

}
