// Stand-in for the Unity engine: the player's frame loop. Engine is the host's part, the members that Unity
// keeps inside its player: step a frame, press buttons for the next frame, clear the scene between runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>The host's part: what the Unity player does around the game's scripts.</summary>
	public static class Engine
	{
		internal class PendingInvoke
		{
			public MonoBehaviour target;
			public string method;
			public float due;
			public long order;
		}

		internal static readonly List<GameObject> allObjects = new List<GameObject>();
		internal static readonly List<Component> allComponents = new List<Component>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static long invokeCounter;
		private static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		private static float fixedTimeLeft;

		/// <summary>The length of one frame before Time.timeScale, 1/60 s.</summary>
		public const float FrameTime = 1f / 60f;

		/// <summary>Each line the game logs, with its type.</summary>
		public static event Action<string, LogType> Logged;

		/// <summary>The scene that Application.LoadLevel asked for, once the frame that asked has ended.</summary>
		public static event Action<string> LevelRequested;

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		internal static string pendingLevel;

		/// <summary>Every object of the scene, active or not.</summary>
		public static IEnumerable<GameObject> Objects { get { return allObjects.Where(o => o); } }

		internal static void Log(string message, LogType type)
		{
			if (Logged != null) Logged(message, type);
			else Console.WriteLine(message);
		}

		/// <summary>Clears the scene, the time, the input, the pending calls and the physics settings; PlayerPrefs stays.</summary>
		public static void Reset(int seed = 0)
		{
			DestroyAll();
			invokes.Clear();
			destroys.Clear();
			pendingLevel = null;
			QuitRequested = false;
			Logged = null;
			LevelRequested = null;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Random.seed = seed;
			fixedTimeLeft = 0f;
			Application.loadedLevelName = "";
		}

		private static void DestroyAll()
		{
			foreach (GameObject go in allObjects.ToArray())
			{
				if (go && go.transform.parent == null) go.DestroyNow();
			}
			allObjects.Clear();
			allComponents.Clear();
		}

		/// <summary>
		/// Takes an object tree built inactive out of the scene and keeps it as a prefab: active, but with no
		/// messages and not found, until Instantiate copies it into the scene.
		/// </summary>
		public static T Prefab<T>(T root) where T : Component
		{
			foreach (Component c in root.GetComponentsInChildren<Component>(true)) allComponents.Remove(c);
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) allObjects.Remove(t.gameObject);
			root.gameObject.activeSelfFlag = true;
			return root;
		}

		/// <summary>Holds these buttons (and axes, as "Name=value") for the next frame; the rest are released.</summary>
		public static void Press(params string[] buttonsAndAxes) { Input.SetNextFrame(buttonsAndAxes); }

		/// <summary>Runs n frames of FrameTime each.</summary>
		public static void Step(int n = 1)
		{
			for (int i = 0; i < n && !QuitRequested; i++) Frame();
		}

		/// <summary>Runs frames until seconds of unscaled time have passed.</summary>
		public static void Run(float seconds) { Step(Mathf.CeilToInt(seconds / FrameTime - 0.001f)); }

		private static void Frame()
		{
			Input.NextFrame();
			Time.Advance(FrameTime);
			RunStarts();
			fixedTimeLeft += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && fixedTimeLeft >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedTimeLeft -= Time.fixedDeltaTime;
				CallOnAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			CallOnAll("Update");
			RunInvokes();
			RunDestroys();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				DestroyAll();
				invokes.Clear();
				destroys.Clear();
				Application.loadedLevelName = level;
				if (LevelRequested != null) LevelRequested(level);
			}
		}

		private static bool Live(Behaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		private static void RunStarts()
		{
			foreach (Behaviour b in allComponents.OfType<MonoBehaviour>().ToArray())
			{
				if (!b.started && b.awoken && Live(b))
				{
					b.started = true;
					Messages.Call(b, "Start", null, false);
				}
			}
		}

		/// <summary>A behaviour enabled during this frame waits for the next one, where Start comes first.</summary>
		private static void CallOnAll(string message)
		{
			foreach (Behaviour b in allComponents.OfType<MonoBehaviour>().ToArray())
			{
				if (b.started && Live(b) && b.enabledFrame != Time.frameCount) Messages.Call(b, message, null, false);
			}
		}

		private static void RunInvokes()
		{
			List<PendingInvoke> due = invokes.Where(i => i.due <= Time.time + 1e-5f).OrderBy(i => i.due).ThenBy(i => i.order).ToList();
			foreach (PendingInvoke call in due)
			{
				if (!invokes.Remove(call) || !call.target) continue;
				if (!Messages.Call(call.target, call.method, null, false))
					Debug.LogError("Trying to Invoke method: " + call.target.GetType().Name + "." + call.method + " couldn't be called.");
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroys.Add((obj, Time.time + t));
		}

		private static void RunDestroys()
		{
			foreach (var d in destroys.ToArray())
			{
				if (d.due <= Time.time + 1e-5f)
				{
					destroys.Remove(d);
					if (d.obj) d.obj.DestroyNow();
				}
			}
			allComponents.RemoveAll(c => !c);
		}

		/// <summary>A component was added to a live object: Awake and OnEnable now, when its object is active.</summary>
		internal static void ComponentAdded(Component c)
		{
			allComponents.Add(c);
			if (c is Behaviour b && c.gameObject.activeInHierarchy) Wake(b);
		}

		private static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Messages.Call(b, "Awake", null, false);
			}
			if (b && b.enabled && b.gameObject.activeInHierarchy)
			{
				b.enabledFrame = Time.frameCount;
				Messages.Call(b, "OnEnable", null, false);
			}
		}

		/// <summary>Awakes or enables (or disables) every behaviour under go whose active state changed.</summary>
		internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
		{
			List<Behaviour> behaviours = new List<Behaviour>();
			CollectBehaviours(go, behaviours);
			foreach (Behaviour b in behaviours)
			{
				if (!b) continue;
				if (nowActive) Wake(b);
				else if (b.awoken && b.enabled) Messages.Call(b, "OnDisable", null, false);
			}
		}

		private static void CollectBehaviours(GameObject go, List<Behaviour> found)
		{
			found.AddRange(go.components.OfType<Behaviour>());
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) CollectBehaviours(child.gameObject, found);
			}
		}

		/// <summary>Wakes a tree of objects that was built before it was handed to the scene (Instantiate).</summary>
		internal static void WakeTree(GameObject root)
		{
			if (root.activeInHierarchy) HierarchyActiveChanged(root, true);
		}
	}
}
