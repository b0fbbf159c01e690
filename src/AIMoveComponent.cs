/*
 * Each physics step, an activated enemy looks up the player and moves horizontally with a sign
 * chosen from the direction between them. It moves through whichever movement component it
 * carries. MoveForTime only schedules StopMoving, which dispatches an OnStopMoving message
 * carrying the enemy.
 */
using UnityEngine;

public class AIMoveComponent : DispatchBehaviour {
    private CharacterControl characterControl;
    private BodyControl bodyControl;
    private Enemy enemy;

    public AIMoveComponent()
    {

    }

    private void Awake()
    {
        this.characterControl = GetComponent<CharacterControl>();
        this.bodyControl = GetComponent<BodyControl>();
        this.enemy = GetComponent<Enemy>();
    }

    public void FixedUpdate()
    {
        // Enemy is read without a null check, so this component needs an Enemy on the same object.
        if (enemy.IsActivated())
        {
            Player player = SceneUtils.FindObject<Player>();
            if (player)
            {
                // A positive x component gives -1; anything else, including exactly zero, gives
                // +1.
                if (MathUtils.CalculateDirection(transform.position, player.transform.position).x > 0)
                {
                    Move(-1f);
                }
                else
                {
                    Move(1f);
                }
            }
        }
    }

    public void Move(float direction)
    {
        // CharacterControl wins when both are present; with neither, the call does nothing.
        if (characterControl)
        {
            characterControl.DoMove(direction);
        }
        else if (bodyControl)
        {
            bodyControl.Move(direction);
        }
    }

    public void MoveForTime(float time)
    {
        // Nothing starts movement here; Invoke calls StopMoving by name after the given number of
        // seconds.
        Invoke("StopMoving", time);
    }

    public void StopMoving()
    {
        this.DispatchMessage("OnStopMoving", enemy);
    }
}
