/*
 * Adds an effect component for each configured effect, then runs those components with their
 * parameters. Awake adds the components and Start collects them. Execution pairs each component
 * with the effect at the same index.
 */
using UnityEngine;
using System;
using Game;

public class ItemEffect : MonoBehaviour {
    public EffectParameters[] effects;

    EffectsPool effectsPool;
    IEffectClass[] effectClasses;
    Type tp;

    void Awake() {
        effectsPool = Resources.Load("EffectsPool") as EffectsPool;

        foreach (var effect in effects) {
            Debug.Log("efekat tipa: " + effectsPool.effects[(int)effect.effectType].name);
            // The effect type's enum value indexes the pool's effects array, so value 2 picks
            // effects[2], whose script name resolves to its class in namespace Game.
            tp = Type.GetType("Game." + effectsPool.effects[(int)effect.effectType].name);
            gameObject.AddComponent(tp);
        }
    }

    void Start() {
        if (GetComponents<IEffectClass>() == null) {
            Debug.LogError("Component of type: " + tp.Name + " does not implement IEffectClass interface");
            return;
        }

        effectClasses = GetComponents<IEffectClass>();
    }

    public void ExecuteAllEffects() {
        Debug.Log("Execute effects ");
        for (int i = 0; i < effectClasses.Length; i++) {
            // A missing target falls back to this item's own GameObject, and that value is stored
            // in the parameters for later runs.
            if (effects[i].gameObject == null) {
                effects[i].gameObject = gameObject;
            }
            effectClasses[i].DoEffect(effects[i]);
        }
    }

    public void ExecuteEffect(int index) {
        if (index >= effects.Length) {
            Debug.Log("There is no effect at index of: " + index);
            return;
        }

        if (effects[index].gameObject == null) {
            effects[index].gameObject = gameObject;
        }
        effectClasses[index].DoEffect(effects[index]);
    }
}
