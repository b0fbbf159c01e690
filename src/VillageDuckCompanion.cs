/*
 * Ambient village duck run by a small state machine. It flies kinematically to a target, either a
 * random VillageFlyPosition or a special target given from outside. On arrival it sits on a target
 * with a DuckSitPosition, floats and patrols between the borders of a target with a
 * DuckSwimPosition, or otherwise picks a new random point. Sitting and floating end through an
 * Invoke of DecideNextFlyPosition, which detaches the duck, stops patrolling and resets its speed.
 * Only FLYING_TO_TARGET does work on each physics step.
 */
using UnityEngine;
using System.Collections.Generic;

public class VillageDuckCompanion : DispatchBehaviour {

    protected enum DuckState
    {
        FLYING_RANDOMLY,
        FLOATING,
        FLYING_TO_TARGET,
        SITTING_ON_SITPOSITION,
        FLYING_TO_SITPOSITION
    }

    public float sitTime = 2f;
    public float swimTime = 3f;
    public float swimSpeed = 0.05f;
    public float closeToTargetDistance = 0.5f;

    protected AnimationManager2D animationManager;
    protected DuckState duckState;
    private List<VillageFlyPosition> randomVillageFlyPoints;
    private List<DuckSitPosition> duckSitPositions;
    protected Transform target;
    private Transform specialTarget;
    protected BodyControl bodyControl;
    protected SoundObject quackSound;

    protected PatrolComponent swimPatrolComponent;

    public VillageDuckCompanion()
    {
    }

    public virtual void Awake()
    {
        animationManager = GetComponentInChildren<AnimationManager2D>();
        randomVillageFlyPoints = SceneUtils.FindObjects<VillageFlyPosition>();
        duckSitPositions = SceneUtils.FindObjects<DuckSitPosition>();
        bodyControl = GetComponent<BodyControl>();
        quackSound = transform.Find("Sounds/QuackSound").GetComponent<SoundObject>();
        swimPatrolComponent = GetComponent<PatrolComponent>();

        // When a DalvedexCarryLuckCharmSaveComponent is present, its Initialize runs instead of
        // starting the first flight here.
        if (GetComponent<DalvedexCarryLuckCharmSaveComponent>())
        {
            GetComponent<DalvedexCarryLuckCharmSaveComponent>().Initialize();
        }
        else
        {
            OnStartFlying();
        }
    }

    ///<summary>
    ///Pass a target that the duck should fly to, as long as we don't change state
    ///</summary>
    public void FlyToSpecialTarget(Transform specialTarget)
    {
        // Remembering the special target lets FixedUpdate recognise it on arrival and dispatch
        // OnSpecialTargetReached.
        this.specialTarget = specialTarget;
        this.target = specialTarget;

        SwitchState(DuckState.FLYING_TO_TARGET);
    }

    public virtual void OnStartFlying()
    {
        DecideNextFlyPosition();
    }

    void FixedUpdate()
    {
        switch (duckState)
        {
            case DuckState.FLYING_TO_TARGET:
                // With closeToTargetDistance at 0.5, a target 0.6 away keeps the duck moving,
                // while 0.4 counts as arrived.
                if (Vector3.Distance(target.position, transform.position) > closeToTargetDistance)
                {
                    bodyControl.MoveKinematic(target.position);
                }
                else
                {
                    //reached target
                    if (target == specialTarget)
                    {
                        // The message is dispatched before OnArrivedAtTarget, which may then
                        // switch the duck to sitting or floating.
                        DispatchMessage("OnSpecialTargetReached", null);
                    }
                    OnArrivedAtTarget();
                }
                break;
        }
    }

    protected virtual void DecideNextFlyPosition()
    {
        //always defaults to flying action
        int randomIndex = Random.Range(0, randomVillageFlyPoints.Count);
        // Random.Range with ints excludes the maximum: with 4 points the index runs from 0 to 3.
        target = randomVillageFlyPoints[randomIndex].transform;

        bodyControl.ResetMoveSpeed();
        // Clearing the parent undoes AttachTo from sitting, so the duck moves freely again.
        transform.parent = null;

        // Stops a swim patrol that may still be running from FLOATING.
        swimPatrolComponent.StopPatroling();

        SwitchState(DuckState.FLYING_TO_TARGET);
    }

    public void DispatchTargetDelayed()
    {
        DispatchMessage("OnNewFlyPositionFound", target);
    }

    private void OnArrivedAtTarget()
    {
        // A sit position takes precedence over a swim position when a target carries both.
        DuckSitPosition sitPosition = target.gameObject.GetComponent<DuckSitPosition>();

        if (sitPosition)
        {
            SwitchState(DuckState.SITTING_ON_SITPOSITION);
            return;
        }
        DuckSwimPosition swimPosition = target.gameObject.GetComponent<DuckSwimPosition>();

        if (swimPosition)
        {
            SwitchState(DuckState.FLOATING);
            return;
        }
        //no specific action scheduled, pick new random fly position
        DecideNextFlyPosition();
    }

    private void AttachTo(Transform newParent)
    {
        transform.parent = newParent;
        transform.localPosition = Vector3.zero;
    }

    protected void SwitchState(DuckState duckState)
    {
        switch (duckState)
        {
            case DuckState.FLOATING:
                // The swim component is taken from the target, so FLOATING only applies right
                // after arriving at a swim position.
                DuckSwimPosition swimPosition = target.gameObject.GetComponent<DuckSwimPosition>();

                if (swimPosition)
                {
                    bodyControl.SetMoveSpeed(swimSpeed);
                    //starts swimming
                    swimPatrolComponent.SetNewBorders(swimPosition.leftBorder, swimPosition.rightBorder);
                    swimPatrolComponent.StartPatroling();
                    animationManager.PlayAnimationByName("Floating", true, false);
                    // When swimTime runs out, a new flight starts and the patrol is stopped.
                    Invoke("DecideNextFlyPosition", swimTime);
                }
                else
                {
                    //error, default to flying random
                    Logger.Log("something went wrong, no swim position found!", LogType.Warning);
                    DecideNextFlyPosition();
                }
                break;
            case DuckState.FLYING_RANDOMLY:
                animationManager.PlayAnimationByName("Flying", true, false);
                break;
            case DuckState.FLYING_TO_TARGET:
                animationManager.PlayAnimationByName("Flying", true, false);
                break;
            case DuckState.SITTING_ON_SITPOSITION:
                // Parenting to the sit target keeps the duck on it even if the target moves.
                AttachTo(target);
                Invoke("DecideNextFlyPosition", sitTime);
                animationManager.PlayAnimationByName("Idle", true, false);
                break;
            case DuckState.FLYING_TO_SITPOSITION:
                animationManager.PlayAnimationByName("Flying", true, false);
                break;
        }
        this.duckState = duckState;
    }

    public void DoQuack()
    {
        quackSound.Play(true);
    }

    public Transform GetTarget()
    {
        return this.target;
    }
}
