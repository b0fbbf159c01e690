using UnityEngine;

/// <summary>
/// Base for one step of the Morton fight. The action manager starts and finishes it, and OnDone
/// asks for the next one.
/// </summary>
public class MortonAction : DispatchBehaviour
{
    public MortonActionType mortonActionType;
	protected bool isActive;
    protected Morton morton;
    protected MortonSon mortonSon;

	/**
     * Initializes the action.
     * Give both the morton and the mortonson instance; the son can also be reached as morton.mortonSon, but the son has no link back to Morton.
     * */
    public void Initialize(Morton morton, MortonSon mortonSon)
    {
        this.morton = morton;
        this.mortonSon = mortonSon;
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    /**
     * Set whatever you need before the first action, for example: starting events.
     * */
    public void StartAction()
    {
        // isActive is set only after OnActionStarted returns, so checks on isActive inside that
        // call still see false.
        OnActionStarted();
        isActive = true;
    }

    /**
     * When an action is done, this method is invoked.
     * */
    public void FinishAction()
    {
        // Cleared first so pending callbacks that check isActive stop before the subclass cleans
        // up.
        isActive = false;
        mortonSon.GetShared().StopShootingAndReloading();
        morton.GetShared().StopShootingAndReloading();
        OnActionFinished();
    }

    protected virtual void OnActionStarted() { }
    protected virtual void OnActionFinished() { }

    /**
     * When the action is done, you have to dispatch that action.
     * Dispatches the next action.
     * */
    protected void OnDone(MortonActionType nextAction)
    {
        // The listener receives the next action type to start.
        DispatchMessage("OnActionDone", nextAction);
    }
}
