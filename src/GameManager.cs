using UnityEngine;

/// <summary>
/// Base of the scene managers: OnStart runs once the scene has started, after every Awake.
/// </summary>
public class GameManager : MonoBehaviour
{
	private void Start()
	{
		OnStart();
	}

	public virtual void OnStart()
	{
	}
}
