/*
 * Shuffles any IList in place by swapping each slot with a random later one, using Unity's global
 * random generator; the overload sets a seed first for a repeatable order.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public static class IListExtensions
{
	/// <summary>
	/// Shuffles the element order of the specified list.
	/// </summary>
	public static void Shuffle<T>(this IList<T> ts)
	{
		var count = ts.Count;
		var last = count - 1;
		for (var i = 0; i < last; ++i)
		{
			// The integer Range excludes count, so r lies in [i, count-1]; with count 3 and i 0, r
			// is 0, 1 or 2.
			var r = Random.Range(i, count);
			var tmp = ts[i];
			ts[i] = ts[r];
			ts[r] = tmp;
		}
	}

	public static void Shuffle<T>(this IList<T> ts, int seed)
	{
		Random.seed = seed;
		var count = ts.Count;
		var last = count - 1;
		for (var i = 0; i < last; ++i)
		{
			var r = Random.Range(i, count);
			var tmp = ts[i];
			ts[i] = ts[r];
			ts[r] = tmp;
		}
		Random.seed = DateTime.Now.Millisecond;
	}
}
