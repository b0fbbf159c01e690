/*
 * Stages a quick-draw duel. Activation stops the music and tells the duelist to shoot, and the
 * outcome goes to whichever comes first: the player's Shoot press or the duelist's OnDuelistShot
 * event. SwitchState accepts only the first change out of DEFAULT, so a later shot is ignored. The
 * loser dies and the coffin undertaker is sent to that side's move target. When it reports done,
 * the screen fades to black and sceneToLoadOnDone loads.
 */
using UnityEngine;

public class ShootOutMainCutScene : CutSceneComponent
{
	public Collider levelFinisherCollider;
	public Scene sceneToLoadOnDone;
	public SoundObject music;
	private State state;
	public Duelist duelist;
	public Player player;
	private SoundObject shootSound;
	public Fading2D fullScreenFade;
	public CoffinUndertaker coffinUndertaker;

	// Use this for initialization
	void Start()
	{
		duelist.AddEventListener(gameObject);
		shootSound = GetComponentInChildren<SoundObject>();
	}

	void Update()
	{
		if (state == State.DEFAULT && isActivated && Input.GetButtonDown("Shoot"))
		{
			//the player shot first
			SwitchState(State.PLAYERSHOT);
		}
	}

	public override void OnActivated()
	{
		music.Stop();
		duelist.DoShoot();
	}

	public void OnDuelistShot()
	{
		if (state == State.DEFAULT)
		{
			SwitchState(State.DUELISTSHOT);
		}
	}

	private void SwitchState(State newState)
	{
		if (state == State.DEFAULT)
		{
			state = newState;
			if (newState == State.DUELISTSHOT)
			{
				duelist.PlayShootAnimations();
				player.OnDie();
				coffinUndertaker.AddEventListener(gameObject);
				coffinUndertaker.MoveTo(transform.Find("MoveTargetPlayer").GetComponent<TriggerListener>(), true);
				Logger.Log("duelist won");
			}
			if (newState == State.PLAYERSHOT)
			{
				player.GetCharacterControl().OnShot();
				// The duelist's death is saved before OnDie runs.
				duelist.GetComponent<DuelistSaveComponent>().SetDead(true);
				duelist.GetComponent<DuelistSaveComponent>().Save(false);
				duelist.OnDie();
				coffinUndertaker.AddEventListener(gameObject);
				coffinUndertaker.MoveTo(transform.Find("MoveTargetDuelist").GetComponent<TriggerListener>(), true);
				Logger.Log("player won");
			}

			shootSound.Play(true);
			if (newState == State.PLAYERSHOT)
			{
				// After a player win, input and the level finisher collider come back after 2
				// seconds.
				Invoke("ReEnablePlayer", 2f);
			}
		}
	}

	public void OnCoffinUnderTakerDone()
	{
		DoFadeout();
	}

	private void ReEnablePlayer()
	{
		player.GetComponent<CharacterControl>().OnTalkingDone();
		player.GetComponent<PlayerInputComponent>().enabled = true;
		levelFinisherCollider.enabled = true;
	}
	
	private void DoFadeout()
	{
		// This object registers with the fader only here, so OnFadingDone follows the undertaker's
		// finish.
		fullScreenFade.AddEventListener(gameObject);
		fullScreenFade.FadeInto(Color.black, 90f, FadeType.DEFAULT);
	}

	public void OnFadingDone(FadeType fadeType)
	{
		Loader.LoadScene(sceneToLoadOnDone);
	}

	private enum State
	{
		DEFAULT,
		PLAYERSHOT,
		DUELISTSHOT
	}
}
