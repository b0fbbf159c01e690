/*
 * Moves a horse through BodyControl and keeps its animation matched to a State value. Start caches
 * components and applies startState half a second later. FixedUpdate then runs the
 * player-following states, switching between waiting, walking and running by horizontal distance.
 * RunAway and DoMove are called from outside, for example by HorsePlayerInput, and SwitchState
 * plays the matching animation before storing the new state.
 */
using UnityEngine;

public class Horse : MonoBehaviour {
	
	public Horse.State startState = Horse.State.IDLE;
	
	/// <summary>
	/// All thresholds are compared with the absolute x distance to the player. Each start value is
	/// above its stop value (walk 10/5, run 50/10), so a distance between the two keeps the current
	/// state.
	/// </summary>
	public float maximumDistanceToStartWalking = 10f;
	public float minimumDistanceToStopWalking = 5f;
	public float maximumDistanceToStartRunning = 50f;
	public float minimumDistanceToStopRunning = 10f;
	
	private Horse.State state;
	private AnimationManager2D animationManager;
	
	private BodyControl bodyControl;
	
	private HorseRideCollider horseRideCollider;
	
	private Player player;
	
	private float currentRunningSpeed;
	
	// Use this for initialization
	void Start () {
		horseRideCollider = GetComponentInChildren<HorseRideCollider>();
		
		player = SceneUtils.FindObject<Player>();

		animationManager = GetComponentInChildren<AnimationManager2D>();
		
		// Until DoLateStart runs, state keeps its default IDLE, which FixedUpdate does not act on.
		Invoke("DoLateStart", 0.5f);
		
		bodyControl = GetComponent<BodyControl>();
	}
	
	private void DoLateStart(){
		SwitchState(startState);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The state blocks run in sequence within one call, so a switch made in one block lets a later
	/// block act in the same step. For example, running at distance 8 switches to walking, and the
	/// walking block then sees 8 &gt; 5 and walks.
	/// </summary>
	void FixedUpdate(){
		if(state == Horse.State.RUNNINGAWAY){
			DoMove(bodyControl.moveSpeed);
		}
		
		if(state == Horse.State.FOLLOWINGPLAYER_RUNNING){
			if(Mathf.Abs(player.transform.position.x - transform.position.x) > minimumDistanceToStopRunning){
				DoMove(bodyControl.moveSpeed * (int)MathUtils.GetHorizontalDirection(player.transform.position, transform.position));
			}else{
				SwitchState(Horse.State.FOLLOWINGPLAYER_WALKING);
			}
		}
		
		if(state == Horse.State.FOLLOWINGPLAYER_WALKING){
			if(Mathf.Abs(player.transform.position.x - transform.position.x) > minimumDistanceToStopWalking){
				// Crossing the running threshold switches state, yet this step still moves at
				// walkSpeed; moveSpeed applies from the next physics step.
				if(Mathf.Abs(player.transform.position.x - transform.position.x) > maximumDistanceToStartRunning){
					SwitchState(Horse.State.FOLLOWINGPLAYER_RUNNING);
				}
				
				DoMove(bodyControl.walkSpeed * (int)MathUtils.GetHorizontalDirection(player.transform.position, transform.position));
			}else{
				SwitchState(Horse.State.WAITINGFORPLAYER);
			}
		}
		
		if(state == Horse.State.WAITINGFORPLAYER){
			if(Mathf.Abs(player.transform.position.x - transform.position.x) > maximumDistanceToStartWalking){
				SwitchState(Horse.State.FOLLOWINGPLAYER_WALKING);
			}
		}
	}
	
	/// <summary>
	/// Detaching from the parent lets the horse move on its own. RUNNINGAWAY then applies the
	/// unscaled moveSpeed every physics step, and with destroyOnFinish the object is destroyed
	/// after runAwayTime seconds.
	/// </summary>
	public void RunAway(float runAwayTime, bool destroyOnFinish = true){
		transform.parent = null;
		SwitchState(Horse.State.RUNNINGAWAY);
		if(destroyOnFinish){
			Invoke("DoDestroy", runAwayTime);
		}
	}
	
	private void DoDestroy(){
		Destroy(gameObject);
	}
		
	/// <summary>
	/// Without a BodyControl this does nothing. A zero amount switches to IDLE whatever the current
	/// state. A nonzero amount moves a kinematic body directly or a dynamic one through Move, then
	/// forces RUNNING unless the horse is running away or following.
	/// </summary>
	public void DoMove(float amount){
		if(bodyControl){
				
				if(amount == 0f){
					SwitchState(Horse.State.IDLE);
				}else{
					
					
					if(rigidbody.isKinematic){
							bodyControl.MoveKinematicInDirection(new Vector3(amount, 0f, 0f));
					}else{
						bodyControl.Move(amount);
					}
					
					if(state != Horse.State.RUNNINGAWAY && state != Horse.State.FOLLOWINGPLAYER_RUNNING && state != Horse.State.FOLLOWINGPLAYER_WALKING){
						SwitchState(Horse.State.RUNNING);
					}
				}
		}
	}
	
	/// <summary>
	/// IDLE and WAITINGFORPLAYER replay Idle, while the moving states resume Running or Walking by
	/// name. The state is stored only after the animation call.
	/// </summary>
	public void SwitchState(Horse.State newState){
		switch(newState){
			case State.IDLE:
			case State.WAITINGFORPLAYER:
				animationManager.PlayAnimationByName("Idle", true, false);
				break;
			case State.RUNNING: case State.RUNNINGAWAY:
				animationManager.ResumeAnimationByName("Running");
				break;
			case State.FOLLOWINGPLAYER_RUNNING:
				animationManager.ResumeAnimationByName("Running");
				break;
			case State.FOLLOWINGPLAYER_WALKING:
				animationManager.ResumeAnimationByName("Walking");
				break;
			case State.WALKING:
				animationManager.ResumeAnimationByName("Walking");
				break;
		}
		
		state = newState;
	}
	
	public HorseRideCollider GetHorseRideCollider(){
		return horseRideCollider;
	}

	public enum State{
		IDLE, WALKING, RUNNING, RUNNINGAWAY, FOLLOWINGPLAYER_RUNNING, FOLLOWINGPLAYER_WALKING, WAITINGFORPLAYER
	}
}
