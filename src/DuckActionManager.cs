/*
 * Runs the duck's behaviours as a state machine. At Start it collects every DuckAction component
 * on the child named Actions, gives each the body and duck components, and starts the configured
 * initial action. A switch unhooks this object from the old action, disables it, then registers on
 * the new one and starts it. Ordinary switches first ask CanSwitchToState, while forced ones skip
 * that check. Trigger events go to whichever action is current, and a rolling event cuts a rest
 * short into idle flight.
 */
using System.Collections.Generic;
using UnityEngine;

public class DuckActionManager : MonoBehaviour
{
    #region Public Vars
    public DuckActionType startDuckActionType;
    #endregion

    #region Private Vars

    /// <summary>
    /// Filled in Start, or earlier on demand by GetDuckActionByType; it holds one entry per
    /// DuckAction on the Actions child.
    /// </summary>
    private List<DuckAction> duckActions;

    public DuckAction currentDuckAction;

    #endregion

    #region Unity Method


    private void Start()
    {
        // transform.Find returns the first child named Actions, and all DuckAction components on
        // it form the state set.
        duckActions = new List<DuckAction>(transform.Find("Actions").GetComponents<DuckAction>());

        foreach (DuckAction duckAction in duckActions)
        {
            duckAction.SetBodyControl(GetComponent<BodyControl>());
            duckAction.SetDuck(GetComponent<DuckCompanion>());
        }

        SwitchState(startDuckActionType);
    }

    void FixedUpdate()
    {
    }
    #endregion

    #region Public Method

    public void OnRolling()
    {
        // Only a rest is interrupted here; Detach runs before the switch so the duck is released
        // from whatever it was attached to before it flies.
        if (currentDuckAction.duckActionType == DuckActionType.REST)
        {
            currentDuckAction.Detach();

            SwitchState(DuckActionType.FLYIDLE);
        }
    }

    public void SwitchStateAndSetFlyTarget(DuckActionType newDuckActionType, GameObject newTarget, bool forced = false)
    {
        DuckAction newDuckAction = GetDuckActionByType(newDuckActionType);

        // With no current action nothing happens at all, so this method cannot start the first
        // action.
        if (currentDuckAction)
        {
            if (forced)
            {
                // The target is set on the new action before the switch begins, so the action
                // already holds it when started.
                newDuckAction.SetFlyTarget(newTarget);
                SwitchStateForced(newDuckActionType);
            }
            else
            {
                // The target is assigned only when the switch is allowed, so a refused switch
                // leaves the action's old target untouched.
                if (CanSwitchToState(newDuckAction))
                {
                    newDuckAction.SetFlyTarget(newTarget);
                    SwitchState(newDuckActionType);
                }
            }
        }
    }

    public void SwitchStateForced(DuckActionType newDuckActionType)
    {
        DuckAction newDuckAction = GetDuckActionByType(newDuckActionType);

        // A NONE request is ignored.
        if (newDuckActionType != DuckActionType.NONE)
        {
            DoSwitch(newDuckAction);
        }
    }

    public void SwitchState(DuckActionType newDuckActionType)
    {
        DuckAction newDuckAction = GetDuckActionByType(newDuckActionType);

        if (newDuckActionType != DuckActionType.NONE)
        {
            // The very first action has nothing to compare against, so it starts unconditionally.
            if (currentDuckAction)
            {
                if (!CanSwitchToState(newDuckAction))
                {
                    return;
                }
            }

            DoSwitch(newDuckAction);
        }
    }

    private void DoSwitch(DuckAction newDuckAction)
    {
        if (currentDuckAction)
        {
            // The outgoing action is unhooked and disabled first, so this object is registered as
            // listener on only one action at a time.
            currentDuckAction.RemoveEventListener(gameObject);
            currentDuckAction.Disable();
        }

        currentDuckAction = newDuckAction;
        currentDuckAction.AddEventListener(gameObject);
        currentDuckAction.StartAction();
    }

    /// <summary>
    /// Returns true unless the current action is still active and cannot be interrupted or has a higher priority than the action we want to switch to.
    /// </summary>
    /// <param name="newDuckAction"></param>
    /// <returns></returns>
    private bool CanSwitchToState(DuckAction newDuckAction)
    {
        bool canSwitch = true;

        //if it cannot be interrupted, 
        if (!currentDuckAction.canBeInterrupted
            && currentDuckAction.IsActive())
        {
            Logger.Log("wanting to switch state, but state " + currentDuckAction +
                            " cannot be interrupted and is not done yet");
            canSwitch = false;
        }

        // Equal priority counts as allowed. With current priority 2, a new priority of 1 is
        // refused while the current action is active, but 2 or 3 proceeds. Both checks pass once
        // the current action reports inactive.
        if (newDuckAction.priority < currentDuckAction.priority
            && currentDuckAction.IsActive())
        {
            Logger.Log("wanting to switch state, but " + newDuckAction + "'s priority is lower than " +
                            currentDuckAction + "'s priority");
            canSwitch = false;
        }

        return canSwitch;
    }

    public void OnTriggerEnter(Collider coll)
    {
        // Triggers arriving before any action is set are dropped.
        if (currentDuckAction)
        {
            currentDuckAction.OnTriggered(coll);
        }
    }

    private DuckAction GetDuckActionByType(DuckActionType duckActionType)
    {
        // If another component requests a switch before this Start has run, Start is called
        // directly here. That builds the list and also starts startDuckActionType, and the outer
        // request then continues.
        if (duckActions == null)
        {
            Start();
        }

        // Returns the first action of that type, or null if none matches.
        return duckActions.Find(duckAction => duckAction.duckActionType == duckActionType);
    }

    #endregion

}
