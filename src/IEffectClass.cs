/*
 * An effect component that ItemEffect adds and runs: DoEffect does its work on the object and with
 * the values the parameters give.
 */
public interface IEffectClass
{
	void DoEffect(EffectParameters effectParameters);
}
