/*
 * The effects ItemEffect_MethodBased can run, in the order of its table of methods.
 */
public enum BasicEffectType
{
	ScaleIn,
	ScaleOut,
	FadeIn,
	FadeOut,
	EnableObject,
	DisableObject,
}
