/*
 * Runs a parameterless callback once, after a delay in seconds, by starting a coroutine on the
 * given MonoBehaviour. The wait ends early if that behaviour's object is destroyed or deactivated.
 */
using UnityEngine;
using System.Collections;

public class Timer
{
    public delegate void Task();

    static MonoBehaviour behaviour;

    public static void Schedule(MonoBehaviour _behaviour, float delay, Task task)
    {
        behaviour = _behaviour;
        behaviour.StartCoroutine(DoTask(task, delay));
    }

    static IEnumerator DoTask(Task task, float delay)
    {
        yield return new WaitForSeconds(delay);
        task();
    }
}
