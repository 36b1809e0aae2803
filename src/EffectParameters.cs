/*
 * The settings of one effect of an ItemEffect: which effect, the object it works on (the item's
 * own object when empty), its delay and duration in seconds, and the values some effects read: an
 * animation name, play or stop, a sound, and the step of the by-amount fades.
 */
using UnityEngine;

/// <summary>
/// One value per Game.Effect_* class, in the order of the EffectsPool asset: the value indexes the
/// pool's effects.
/// </summary>
public enum EffectType
{
	Activate,
	Deactivate,
	FadeIn,
	FadeInByAmount,
	FadeOut,
	FadeOutByAmount,
	PlayAnimation,
	PlayStopParticle,
	PlayStopSound,
	ScaleIn,
	ScaleOut,
}

[System.Serializable]
public struct EffectParameters
{
	public EffectType effectType;
	public GameObject gameObject;
	public float delay;
	public float duration;
	public string stringValue;
	public bool boolValue;
	public AudioName audioName;
	public float normalizedValue;
}
