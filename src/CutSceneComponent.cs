using UnityEngine;

/// <summary>
/// One step of a cutscene. The CutSceneManager activates it; the step acts in OnActivated and ends
/// through DeActivate (often Invoke'd by name), whose OnDeActivated by default tells the manager through
/// OnFinished, which starts the next step.
/// </summary>
public class CutSceneComponent : MonoBehaviour
{
	protected bool isActivated;
	private CutSceneManager cutSceneManager;

	public void Activate(CutSceneManager manager)
	{
		cutSceneManager = manager;
		isActivated = true;
		OnActivated();
	}

	public virtual void OnActivated()
	{
	}

	/// <summary>
	/// Ends the step; harmless when it is no longer active.
	/// </summary>
	public void DeActivate()
	{
		if (!isActivated)
		{
			return;
		}
		isActivated = false;
		OnDeActivated();
	}

	public virtual void OnDeActivated()
	{
		OnFinished();
	}

	protected void OnFinished()
	{
		if (cutSceneManager)
		{
			cutSceneManager.OnStepFinished(this);
		}
	}
}
