/*
 * A target that is done once an item has stayed on it for periodOfTime seconds in all, or at once
 * when periodOfTime is 0. The dragged item hands itself over once a step while it is on the target;
 * the first step announces the enter, and TargetEffects_Stop, when the item leaves, the exit. With
 * WhileItemStays the target's effects run once a step, so the by-amount fades fill as time passes;
 * with OnTargetDone they run once, when the target is done. event_TargetDone is raised once, until
 * TargetReset makes the target reachable again.
 */
using UnityEngine;

/// <summary>
/// When a target runs its effects.
/// </summary>
public enum EEffectTriggerEnum
{
    None,
    WhileItemStays,
    OnTargetDone,
}

public class TargetCondition_FinishAfterPeriodOfTime : TargetConditionBase {
    [Tooltip("Seconds an item must stay on the target; 0 finishes at once")]
    public float periodOfTime;
    public ItemEffect targetEffects;

    float timeOnTarget;
    bool itemOnTarget;
    bool targetDone;

    public override void TargetCondition(Transform item) {
        if (targetDone)
            return;

        if (!itemOnTarget) {
            itemOnTarget = true;
            event_TargetTriggerEnter.Invoke();
        }

        if (effectTriggerEnum == EEffectTriggerEnum.WhileItemStays)
            TargetEffects_Start();

        timeOnTarget += Time.deltaTime;
        // A small margin keeps float sums of the frame time from needing one step more.
        if (timeOnTarget >= periodOfTime - 0.001f) {
            targetDone = true;
            if (effectTriggerEnum == EEffectTriggerEnum.OnTargetDone)
                TargetEffects_Start();
            event_TargetDone.Invoke();
        }
    }

    public override void TargetReset() {
        timeOnTarget = 0f;
        itemOnTarget = false;
        targetDone = false;
    }

    public override void TargetEffects_Start() {
        if (targetEffects != null)
            targetEffects.ExecuteAllEffects();
    }

    public override void TargetEffects_Stop() {
        if (itemOnTarget && !targetDone) {
            itemOnTarget = false;
            event_TargetTriggerExit.Invoke();
        }
    }
}
