/*
 * Switches among the MortonAction components in this object's children. Initialize collects them,
 * hands each the Morton and son, and subscribes this object to their events; StartFirstAction then
 * runs the configured starting type. Each finished action reports the next type through
 * OnActionDone, and a switch finishes the current action before it starts the new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class MortonActionManager : MonoBehaviour {

	public MortonActionType actionToStartWith;

	public MortonAction currentAction;

	private List<MortonAction> mortonActions;

	private void Awake() {

	}
	
	public void Initialize(Morton morton, MortonSon mortonSon) {
		mortonActions = new List<MortonAction>(GetComponentsInChildren<MortonAction>());
		for (int index = 0; index < mortonActions.Count; index++) {
			mortonActions[index].Initialize(morton, mortonSon);
			mortonActions[index].AddEventListener(gameObject);
		}
	}

	public void StartFirstAction() {
		SwitchToNewAction(actionToStartWith);
	}

	private void Update() {
	}

	public void OnActionDone(MortonActionType newActionType) {
		SwitchToNewAction(newActionType);
	}

	public MortonActionType GetCurrentActionType() {
		return currentAction.mortonActionType;
	}

	private void SwitchToNewAction(MortonActionType newActionType) {
		if (currentAction) {
			currentAction.FinishAction();
		}
		currentAction = FindActionByType(newActionType);

		Logger.Log("switching to " + currentAction );
		currentAction.StartAction();
	}

	/// <summary>
	/// Returns the first child action with that type, or null if none matches.
	/// </summary>
	private MortonAction FindActionByType(MortonActionType mortonActionType) {
		return mortonActions.Find(
                delegate(MortonAction mortonAction) {
                    return mortonAction.mortonActionType == mortonActionType;
                });
	}
}
