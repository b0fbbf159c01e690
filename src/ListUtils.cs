using System.Collections.Generic;

public static class ListUtils
{
	/// <summary>
	/// The item after the given one, the first after the last. An item not in the list gives the
	/// first item.
	/// </summary>
	public static T NextTo<T>(List<T> list, T item)
	{
		return list[(list.IndexOf(item) + 1) % list.Count];
	}

	/// <summary>
	/// The item before the given one, the last before the first.
	/// </summary>
	public static T PreviousOf<T>(List<T> list, T item)
	{
		return list[(list.IndexOf(item) - 1 + list.Count) % list.Count];
	}
}
