/// <summary>
/// Tells every DispatchBehaviour in the scene that the game pauses or resumes; the caller handles
/// Time.timeScale.
/// </summary>
public static class PauseHelper
{
	public static void PauseGame()
	{
		SceneUtils.FindObjects<DispatchBehaviour>().ForEach(dispatchBehaviour => dispatchBehaviour.OnPauseGame());
	}

	public static void ResumeGame()
	{
		SceneUtils.FindObjects<DispatchBehaviour>().ForEach(dispatchBehaviour => dispatchBehaviour.OnResumeGame());
	}
}
