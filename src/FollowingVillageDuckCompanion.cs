/*
 * Village duck that copies another duck's destination. After actionCopyDelay seconds it takes the
 * followed duck's current target, flies there, and on arrival reacts to that target like any
 * village duck. Its Awake skips the base lookups of fly points and sit positions, and its
 * DecideNextFlyPosition never picks a random point.
 */
using UnityEngine;

public class FollowingVillageDuckCompanion : VillageDuckCompanion
{
    public VillageDuckCompanion duckCompanionToFollow;
    public float actionCopyDelay = 1f;

    public FollowingVillageDuckCompanion()
    {

    }

    public override void Awake()
    {
        animationManager = GetComponentInChildren<AnimationManager2D>();
        bodyControl = GetComponent<BodyControl>();
        quackSound = transform.Find("Sounds/QuackSound").GetComponent<SoundObject>();
        swimPatrolComponent = GetComponent<PatrolComponent>();

        if (GetComponent<DalvedexCarryLuckCharmSaveComponent>())
        {
            GetComponent<DalvedexCarryLuckCharmSaveComponent>().Initialize();
        }
        else
        {
            OnStartFlying();
        }
    }

    private void Update()
    {
    }

    public override void OnStartFlying()
    {
        Invoke("DecideNextFlyPosition", actionCopyDelay);
    }

    protected override void DecideNextFlyPosition()
    {
        // Reads the followed duck's target at this moment. The delay applies only to the first
        // copy through OnStartFlying; later arrivals copy again right away.
        target = duckCompanionToFollow.GetTarget();

        bodyControl.ResetMoveSpeed();
        transform.parent = null;

        swimPatrolComponent.StopPatroling();

        SwitchState(DuckState.FLYING_TO_TARGET);
    }
}
