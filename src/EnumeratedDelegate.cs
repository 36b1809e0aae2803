/*
 * Holds one delegate per value of an enum: the delegate at index n belongs to the value n.
 * CurrentMode picks a value, and CurrentFunction is the delegate that value stands for.
 */
using System;

public class EnumeratedDelegate<TEnum, TDelegate> where TEnum : struct, IConvertible
{
	readonly TDelegate[] functions;

	public EnumeratedDelegate(TDelegate[] functions)
	{
		this.functions = functions;
	}

	public TEnum CurrentMode { get; set; }

	public TDelegate CurrentFunction
	{
		get { return functions[CurrentMode.ToInt32(null)]; }
	}
}
