/*
 * Abstract base for target checks. Subclasses implement the condition, reset, and effect start and
 * stop, while UnityEvents announce when a target is done, entered or left.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class TargetConditionBase : MonoBehaviour {
    public EEffectTriggerEnum effectTriggerEnum;

    public UnityEvent event_TargetDone;
    public UnityEvent event_TargetTriggerEnter;
    public UnityEvent event_TargetTriggerExit;

    public bool countTarget = true;

    public abstract void TargetCondition(Transform item);
    public abstract void TargetReset();
    public abstract void TargetEffects_Start();
    public abstract void TargetEffects_Stop();
}
