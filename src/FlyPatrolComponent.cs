/// <summary>
/// Patrols with kinematic moves straight toward the current border target.
/// </summary>
public class FlyPatrolComponent : PatrolComponent
{
    public override void FixedUpdate()
    {
        if (isPatroling)
        {
            bodyControl.MoveKinematic(currentBorderTargetPosition);
            ChooseNewPatrolTarget();
        }
    }

}
