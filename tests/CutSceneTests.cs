/*
 * Checks that a CutSceneManager runs the step components on its child objects one after another,
 * each starting when the one before it ends, and that it tells its listeners once the last step is
 * done. A second class checks the manager's listener dispatch on its own. Each test builds its
 * scene from plain GameObjects, advances simulated time with Engine.Run and asserts on the state
 * between runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class CutSceneTests : SceneTest
{
	/// <summary>
	/// Records the time the done message arrives. The starting value of -1 marks "not received", so
	/// a message at time 0 can still be told apart from none at all.
	/// </summary>
	private class DoneListener : MonoBehaviour
	{
		public float doneAt = -1f;

		/// <summary>
		/// Takes the manager as its parameter, which is how the test receives the done
		/// notification.
		/// </summary>
		private void OnCutSceneManagerDone(CutSceneManager manager) { doneAt = Time.time; }
	}

	/// <summary>
	/// Adds a new child under the cut scene object. The test expects the steps to run in the order
	/// they are added here.
	/// </summary>
	private static T Step<T>(GameObject cutScene, string name) where T : Component
	{
		GameObject step = new GameObject(name);
		step.transform.parent = cutScene.transform;
		return step.AddComponent<T>();
	}

	private static SoundObject Sound(string name, float length = 10f)
	{
		GameObject go = new GameObject(name);
		// A ten second clip keeps each sound playing through the test's roughly 1.6 seconds of
		// simulated time.
		go.AddComponent<AudioSource>().clip = new AudioClip { length = length };
		return go.AddComponent<SoundObject>();
	}

	[Fact]
	public void StepsRunInOrderEachAtItsTimeAndTheManagerReportsDone()
	{
		GameObject door = new GameObject("Door");
		door.SetActive(false);
		SoundObject oldMusic = Sound("OldMusic"), newMusic = Sound("NewMusic");
		oldMusic.Play();
		Animation2D banner = new GameObject("Banner").AddComponent<Animation2D>();
		banner.frames = new Sprite[3];
		banner.loop = false;
		banner.outputRenderer = banner.gameObject.AddComponent<SpriteRenderer>();
		SoundObject fadedMusic = Sound("FadedMusic");
		FadingAudio fading = fadedMusic.gameObject.AddComponent<FadingAudio>();
		fadedMusic.Play();

		GameObject cutScene = new GameObject("CutScene");
		CutSceneManager manager = cutScene.AddComponent<CutSceneManager>();
		// The one-second wait is the only step that holds things up before the fade. The door,
		// music and banner steps that follow it all take effect in the same span that crosses the
		// one-second mark.
		Step<WaitForTimeCutSceneComponent>(cutScene, "Wait").waitTime = 1f;
		Step<ActivateObjectCutSceneComponent>(cutScene, "OpenDoor").gameObjectToActivate = door;
		ChangeMusicCutSceneComponent music = Step<ChangeMusicCutSceneComponent>(cutScene, "Music");
		music.oldMusic = new List<SoundObject> { oldMusic };
		music.newMusic = new List<SoundObject> { newMusic };
		Step<PlayOrStopAnimation2D>(cutScene, "Banner").animation2D = banner;
		FadeMusicCutSceneComponent fade = Step<FadeMusicCutSceneComponent>(cutScene, "Fade");
		fade.soundsToFade = new List<FadingAudio> { fading };
		// With waitForFading the step lasts until the fade ends. Fading at speed 2 takes about
		// half a second, so the done time is expected between 1.45 and 1.6.
		fade.waitForFading = true;
		fade.fadeSpeed = 2f;
		DoneListener listener = new GameObject("Listener").AddComponent<DoneListener>();
		manager.AddEventListener(listener.gameObject);

		manager.StartCutScene();
		// This stops just short of the one-second wait, so none of the later steps may have run
		// yet.
		Engine.Run(0.95f);
		Assert.False(door.activeSelf);
		Assert.True(oldMusic.audio.isPlaying);
		Assert.False(banner.IsPlaying());

		// This crosses the one-second mark. The fade has begun, so the volume is below 1, but it
		// has not finished, so no done message has been sent.
		Engine.Run(0.1f);
		Assert.True(door.activeSelf);
		Assert.False(oldMusic.active);
		Assert.True(newMusic.audio.isPlaying);
		Assert.True(banner.IsPlaying());
		Assert.True(fadedMusic.audio.volume < 1f);
		Assert.Equal(-1f, listener.doneAt);

		// By about 1.55 seconds the faded sound has stopped and the manager has reported done.
		Engine.Run(0.5f);
		Assert.False(fadedMusic.active);
		Assert.InRange(listener.doneAt, 1.45f, 1.6f);
	}
}

public class DispatchTests : SceneTest
{
	/// <summary>
	/// Counts both messages. OnCutSceneManagerDone takes no parameter here, unlike in the cut scene
	/// test's listener.
	/// </summary>
	private class Counter : MonoBehaviour
	{
		public int calls;

		private void OnSomething() { calls++; }

		private void OnCutSceneManagerDone() { calls++; }
	}

	[Fact]
	public void AListenerAddedTwiceHearsOnceAndAHandlerWithoutParameterIsReached()
	{
		CutSceneManager dispatcher = new GameObject("Dispatcher").AddComponent<CutSceneManager>();
		Counter counter = new GameObject("Listener").AddComponent<Counter>();
		dispatcher.AddEventListener(counter.gameObject);
		// Adding the same listener a second time must not make it receive each message twice.
		dispatcher.AddEventListener(counter.gameObject);
		// The argument 42 is sent to a handler that takes no parameter, and the call must still
		// reach it.
		dispatcher.DispatchMessage("OnSomething", 42);
		Assert.Equal(1, counter.calls);
		// After removal the listener receives nothing, so the count stays at 1.
		dispatcher.RemoveEventListener(counter.gameObject);
		dispatcher.DispatchMessage("OnSomething");
		Assert.Equal(1, counter.calls);
	}

	[Fact]
	public void AStepDeActivatedAgainAfterItEndedDoesNotSkipTheNextStep()
	{
		GameObject cutScene = new GameObject("CutScene");
		CutSceneManager manager = cutScene.AddComponent<CutSceneManager>();
		WaitForTimeCutSceneComponent first = new GameObject("First").AddComponent<WaitForTimeCutSceneComponent>();
		first.transform.parent = cutScene.transform;
		first.waitTime = 0.5f;
		WaitForTimeCutSceneComponent second = new GameObject("Second").AddComponent<WaitForTimeCutSceneComponent>();
		second.transform.parent = cutScene.transform;
		second.waitTime = 1f;
		Counter done = new GameObject("Listener").AddComponent<Counter>();
		manager.AddEventListener(done.gameObject);
		manager.StartCutScene();
		Engine.Run(0.6f);
		// The first step ended at 0.5 seconds, so this call lands on a step that is already over.
		// The second step, which started at 0.5 seconds, must still run its full second: nothing
		// at 1.2 seconds, done by 1.7.
		first.DeActivate();
		Engine.Run(0.6f);
		Assert.Equal(0, done.calls);
		Engine.Run(0.5f);
		Assert.Equal(1, done.calls);
	}
}
