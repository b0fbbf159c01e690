using UnityEngine;
using System.Collections.Generic;

public static class RandomHelper
{
	/// <summary>
	/// A new list of the same items in a random order, drawn from UnityEngine.Random so a seed
	/// repeats it.
	/// </summary>
	public static List<T> ShuffleRandomly<T>(List<T> list)
	{
		List<T> shuffled = new List<T>(list);
		for (int i = shuffled.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T item = shuffled[i];
			shuffled[i] = shuffled[j];
			shuffled[j] = item;
		}
		return shuffled;
	}
}
