/*
 * Keeps an activated enemy's body turned along the horizontal direction given by the player's
 * position and its own, and turns only when that direction changes. A canTurn flag gates both the
 * per-step tracking and Turn. The Forced variants call the body directly and so still turn while
 * turning is disabled. DuckConfuse pairs DisableTurning with TurnFromPlayerForced and later
 * restores both.
 */
using UnityEngine;

public class AITurnComponent : MonoBehaviour
{
    private BodyControl body;
    private Enemy enemy;
    private Player player;

    private Direction currentDirection;
    private bool canTurn = true;

    public AITurnComponent()
    {

    }

    private void Awake()
    {
        this.body = GetComponent<BodyControl>();
        this.enemy = GetComponent<Enemy>();
        // The player is looked up once in Awake, so FixedUpdate and the turn methods depend on a
        // Player already existing in the scene at that moment.
        this.player = SceneUtils.FindObject<Player>();
    }

    public void FixedUpdate()
    {
        if (enemy && enemy.IsActivated() && canTurn)
        {
            Direction newDirection = MathUtils.GetHorizontalDirection(player.transform.position, transform.position);
            // currentDirection caches the last direction issued, so the body is turned once per
            // change rather than every step.
            if (newDirection != currentDirection)
            {
                currentDirection = newDirection;
                Turn(currentDirection);
            }
        }
    }

    public void TurnToPlayer()
    {
        Direction newDirection = MathUtils.GetHorizontalDirection(player.transform.position, transform.position);
        Turn(newDirection);
    }

    public void TurnToPlayerForced()
    {
        Direction newDirection = MathUtils.GetHorizontalDirection(player.transform.position, transform.position);
        this.body.Turn((int)newDirection);
    }

    public void TurnFromPlayerForced()
    {
        // Swapping the arguments gives the opposite direction, away from the player.
        Direction newDirection = MathUtils.GetHorizontalDirection(transform.position, player.transform.position);
        this.body.Turn((int)newDirection);
    }

    public void DisableTurning()
    {
        canTurn = false;
    }

    public void EnableTurning()
    {
        canTurn = true;
    }

    public void Turn(Direction direction)
    {
        if (canTurn)
        {
            this.body.Turn((int)direction);
        }
    }
}
