using UnityEngine;

/// <summary>
/// Waits fadeTimeout seconds, fades to black, then asks the LevelFinisher to load the next scene.
/// </summary>
[RequireComponent(typeof(LevelFinisher))]
public class LevelFadeOutFinisherCutScene : CutSceneComponent
{
	public CharacterControl characterControl;
	private Player player;
	public Fading2D fader;
	public float fadeTimeout = 2f;

	// Use this for initialization
	void Awake()
	{
		// Player and the fader listener are set up in Awake, so both are ready before any
		// activation.
		player = SceneUtils.FindObject<Player>();
		fader.AddEventListener(gameObject);
	}

	void FixedUpdate()
	{
	}

	public override void OnActivated()
	{
		// Camera and player input are frozen for the whole fade; nothing here turns them back on,
		// because a new scene follows.
		SceneUtils.FindObject<FollowCamera2D>().enabled = false;
		player.GetComponent<PlayerInputComponent>().enabled = false;
		Invoke("StartFading", fadeTimeout);
	}

	private void StartFading()
	{
		// Example: with fadeTimeout 2 the fade starts two seconds after activation.
		fader.FadeInto(Color.black, 60f, FadeType.DEFAULT);
	}

	public void OnFadingDone(FadeType fadeType)
	{
		DeActivate();
	}

	public override void OnDeActivated()
	{
		// base.OnDeActivated is not called; the level-end save and the scene load are the only
		// follow-up.
		this.GetComponent<LevelFinisher>().SaveData();
		this.GetComponent<LevelFinisher>().DoLoadSceneWithDelay();
	}
}
