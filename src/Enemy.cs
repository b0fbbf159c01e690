/*
 * Base class for enemies. Awake caches child components and the player. A collision with the
 * player hits the player once, then lets the two pass through each other for damageTimeout. OnHit
 * lowers health, plays the hit sound and blood, and either blinks the sprites or starts death.
 * Death runs in two stages: OnDie stops player contact, marks the enemy dead and blinks, then
 * after deathTimeout OnReallyDie dispatches OnBeforeEnemyDies, drops loot and destroys the object.
 * Activate reaches the subclass's OnActivated only after activationTimeout, while Deactivate calls
 * OnDeactivated at once; each is gated by its own flag.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Enemy : DispatchBehaviour
{
    protected AnimationManager2D animationManager;
    protected BodyControl bodyControl;
    protected Transform vitalPoint;
    /// <summary>
    /// Set as soon as Activate runs, before the delayed OnActivated, so IsActivated is already true
    /// while activation is still pending.
    /// </summary>
    private bool isActivated;
    private Transform activationCircleTransform;
    /// <summary>
    /// Copied in Awake, so it holds the inspector value of health before any damage.
    /// </summary>
    protected int originalHealth;
    protected bool isDead;

    public float activationTimeout = 0.5f;
    public int health = 5;
    public float damageTimeout = 0.5f;
    public float deathTimeout = 1f;

    protected bool canDamage = true;
    protected bool canActivate = true;
    protected bool canDeactivate = true;

    private bool hasDropped;

    protected DropContainer lootContainer;

    protected BloodSpawner bloodSpawner;
    protected BloodSplats bloodSplats;

    protected List<Blink2D> blinkSprites;
    protected SoundObject onDeathSound;
    protected SoundObject onHitSound;

    protected Hat hat;

    protected Player globalPlayer;

    public virtual void Awake()
    {
        globalPlayer = SceneUtils.FindObject<Player>();
        hat = GetComponentInChildren<Hat>();
        lootContainer = GetComponentInChildren<DropContainer>();

        vitalPoint = transform.Find( "BodyContainer/VitalPoint" );
        animationManager = GetComponentInChildren<AnimationManager2D>();
        bodyControl = GetComponent<BodyControl>();
        blinkSprites = new List<Blink2D>( GetComponentsInChildren<Blink2D>() );

        bloodSpawner = GetComponentInChildren<BloodSpawner>();
        bloodSplats = GetComponentInChildren<BloodSplats>();

        // Both sounds are optional children: when the path is absent the field stays null, and
        // OnHit and OnDie check it before playing.
        if ( transform.Find( "Sounds/OnDeathSound" ) )
        {
            onDeathSound = transform.Find( "Sounds/OnDeathSound" ).GetComponent<SoundObject>();
        }
        if ( transform.Find( "Sounds/OnHitSound" ) )
        {
            onHitSound = transform.Find( "Sounds/OnHitSound" ).GetComponent<SoundObject>();
        }

        if ( bloodSpawner )
        {
            bloodSpawner.IgnoreCollisionWith( collider );
        }

        originalHealth = health;
    }

    public virtual void Start()
    {
    }

    public virtual void OnCollisionEnter( Collision coll )
    {
        var player = coll.gameObject.GetComponent<Player>();

        // canDamage allows one hit per contact window. While it is false, the player's body and
        // feet colliders ignore this enemy, so the player passes through instead of being hit on
        // every frame of contact.
        if ( player && canDamage )
        {
            canDamage = false;
            // Kept in globalPlayer so that ResetDamage restores collision with the same player's
            // colliders.
            globalPlayer = player;
            PhysicsUtils.IgnoreCollisionBetween( collider, player.collider );
            PhysicsUtils.IgnoreCollisionBetween( collider, player.GetFeetCollider() );
            player.OnHit( player.transform.position.y );
            Invoke( "ResetDamage", damageTimeout );
        }
    }

    private void ResetDamage()
    {
        canDamage = true;
        PhysicsUtils.RestoreCollisionBetween( collider, globalPlayer.collider );
        PhysicsUtils.RestoreCollisionBetween( collider, globalPlayer.GetFeetCollider() );
    }

    /// <summary>
    /// Health may go below zero. With the default 5 and damage 1, the fifth hit reaches 0 and calls
    /// OnDie. Later hits still play sound and blood, and they blink instead of dying again because
    /// isDead is set.
    /// </summary>
    public virtual void OnHit( float onHitPositionY, int damage = 1 )
    {
        health -= damage;

        if ( onHitSound )
        {
            onHitSound.Play( true );
        }
        ShowBlood( onHitPositionY );

        if ( health <= 0 && !isDead )
        {
            OnDie();
        }
        else
        {
            blinkSprites.ForEach( blinkSprite => blinkSprite.Blink() );
        }
    }

    public virtual void OnDie()
    {
        PhysicsUtils.IgnoreCollisionBetween( this.collider, globalPlayer.collider );
        PhysicsUtils.IgnoreCollisionBetween( this.collider, globalPlayer.GetFeetCollider() );

        isDead = true;
        canDamage = false;

        // After death the base GetVitalPoint returns null, so callers of it must handle a missing
        // point.
        vitalPoint = null;

        if ( onDeathSound )
        {
            onDeathSound.PlayIndependent();
        }
        blinkSprites.ForEach( blinkSprite => blinkSprite.usesColor = false );
        blinkSprites.ForEach( blinkSprite => blinkSprite.Blink( 5 ) );

        // The dying enemy stays in the scene deathTimeout more seconds (1 by default) while it
        // blinks, then OnReallyDie destroys it.
        Invoke( "OnReallyDie", deathTimeout );
    }

    /// <summary>
    /// Knife hits spawn one extra blood burst on top of the one ShowBlood spawns, when there is a
    /// blood spawner.
    /// </summary>
    public virtual void OnKnifeHit( float onHitPositionY, int damage = 1 )
    {
        if ( bloodSpawner )
        {
            bloodSpawner.SpawnBlood();
        }
        OnHit( onHitPositionY, damage );
    }

    public virtual void OnReallyDie()
    {
        DispatchMessage("OnBeforeEnemyDies");
        DoDrop();
        if ( hat )
        {
            hat.OnDied();
        }
        Destroy( gameObject );
    }

    /// <summary>
    /// hasDropped stops a second drop when DoDrop is called directly as well as from OnReallyDie;
    /// lootContainer must have been found in Awake.
    /// </summary>
    public void DoDrop()
    {
        if ( !hasDropped )
        {
            lootContainer.Drop();
            hasDropped = true;
        }
    }

    public void Activate()
    {
        if ( canActivate )
        {
            isActivated = true;
            // Cancelling first restarts the delay, so repeated Activate calls within
            // activationTimeout lead to one OnActivated, timed from the last call.
            CancelInvoke( "OnActivated" );
            Invoke( "OnActivated", activationTimeout );
        }

    }

    public void Deactivate()
    {
        if ( canDeactivate )
        {
            // Cancelling the pending OnActivated means an Activate quickly followed by Deactivate
            // never reaches the subclass's OnActivated.
            CancelInvoke( "OnActivated" );
            isActivated = false;
            OnDeactivated();
        }
    }

    public void DisableActivation()
    {
        canActivate = false;
    }

    public void DisableDeactivation()
    {
        canDeactivate = false;
    }
    
    public void EnableActivation()
    {
        canActivate = true;
    }
    
    public void EnableDeactivation()
    {
        canDeactivate = true;
    }

    protected abstract void OnActivated();

    protected abstract void OnDeactivated();

    /// <summary>
    /// Virtual so subclasses can add their own conditions to being active, as the barrel enemy
    /// does.
    /// </summary>
    public virtual bool IsActivated()
    {
        return isActivated;
    }

    public virtual Transform GetVitalPoint()
    {
        return vitalPoint;
    }

    public bool IsDead()
    {
        return isDead;
    }

    public void ShowBlood( float onHitPositionY )
    {
        if ( bloodSpawner )
        {
            bloodSpawner.SpawnBlood();
        }
        if ( bloodSplats )
        {
            bloodSplats.PlayBloodSplatAt(onHitPositionY);
        }
    }

    public virtual void DoAttack()
    {
    }
}
