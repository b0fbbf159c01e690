using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the CutSceneComponents below it (itself and its children, in order) one after the other, each
/// starting when the one before it finishes, then dispatches "OnCutSceneManagerDone" with itself.
/// </summary>
public class CutSceneManager : DispatchBehaviour
{
	private List<CutSceneComponent> steps = new List<CutSceneComponent>();
	private int currentStep = -1;

	public void StartCutScene()
	{
		StartCutScene(false);
	}

	/// <summary>
	/// With hideUI the UI elements are hidden for the cutscene; whoever gives control back shows them
	/// again. Starting again while running begins anew from the first step.
	/// </summary>
	public void StartCutScene(bool hideUI)
	{
		if (hideUI)
		{
			SceneUtils.FindObjects<UIElement>().ForEach((UIElement uiElement) => {
				uiElement.Hide();
			});
		}
		steps = new List<CutSceneComponent>(GetComponentsInChildren<CutSceneComponent>());
		currentStep = -1;
		NextStep();
	}

	/// <summary>
	/// For a cutscene that takes the player's input away; whoever listens for
	/// "OnCutSceneManagerDone" gives it back.
	/// </summary>
	public void StartCutScene(Player player, bool hideUI)
	{
		player.GetComponent<PlayerInputComponent>().enabled = false;
		StartCutScene(hideUI);
	}

	/// <summary>
	/// A cutscene whose object holds a trigger (the level's end, enabled once the way out is open) starts
	/// when the player enters it, once, taking his input.
	/// </summary>
	void OnTriggerEnter(Collider coll)
	{
		Player player = coll.GetComponent<Player>();
		if (player)
		{
			collider.enabled = false;
			StartCutScene(player, true);
		}
	}

	/// <summary>
	/// Called by the running step when it has finished; any other step is ignored.
	/// </summary>
	public void OnStepFinished(CutSceneComponent step)
	{
		if (currentStep >= 0 && currentStep < steps.Count && steps[currentStep] == step)
		{
			NextStep();
		}
	}

	private void NextStep()
	{
		currentStep++;
		if (currentStep < steps.Count)
		{
			steps[currentStep].Activate(this);
		}
		else
		{
			DispatchMessage("OnCutSceneManagerDone", this);
		}
	}
}
