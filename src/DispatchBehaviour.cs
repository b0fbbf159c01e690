using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A behaviour that others listen to: DispatchMessage sends a message, as SendMessage does, to every
/// listening GameObject that has a handler of that name, with or without the parameter. PauseHelper calls
/// OnPauseGame and OnResumeGame on every one of them.
/// </summary>
public class DispatchBehaviour : MonoBehaviour
{
	private List<GameObject> eventListeners = new List<GameObject>();

	/// <summary>
	/// A listener already added is not added again.
	/// </summary>
	public void AddEventListener(GameObject listener)
	{
		if (!eventListeners.Contains(listener))
		{
			eventListeners.Add(listener);
		}
	}

	public void RemoveEventListener(GameObject listener)
	{
		eventListeners.Remove(listener);
	}

	/// <summary>
	/// Listeners that were destroyed are dropped; none is required to have a handler.
	/// </summary>
	public void DispatchMessage(string messageName, object param = null)
	{
		eventListeners.RemoveAll(listener => listener == null);
		foreach (GameObject listener in eventListeners.ToArray())
		{
			if (listener)
			{
				listener.SendMessage(messageName, param, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void OnPauseGame()
	{
	}

	public virtual void OnResumeGame()
	{
	}
}
