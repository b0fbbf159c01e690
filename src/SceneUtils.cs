using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds the scene's components by type, among active objects.
/// </summary>
public static class SceneUtils
{
	/// <summary>
	/// The first one found, or null when there is none.
	/// </summary>
	public static T FindObject<T>() where T : Component
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	public static List<T> FindObjects<T>() where T : Component
	{
		List<T> found = new List<T>();
		foreach (Object item in Object.FindObjectsOfType(typeof(T)))
		{
			found.Add((T)item);
		}
		return found;
	}
}
