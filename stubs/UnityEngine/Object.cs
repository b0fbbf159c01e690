// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and MonoBehaviour, with
// Unity's message calls (Awake, OnEnable, Start, Update, ...), Invoke, SendMessage, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type argument is ignored and nothing is stored, so AddComponent adds no required
		/// component here, unlike Unity, which adds the required component when the object lacks
		/// it.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null) && !obj.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj) Engine.ScheduleDestroy(obj, t);
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }

		/// <summary>The first component of that type on an active object, in the order they were made.</summary>
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.allComponents.Where(c => c && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
		}

		internal virtual void DestroyNow() { destroyed = true; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		private Transform ownTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Engine.allObjects.Add(this);
			ownTransform = new Transform();
			ownTransform.Attach(this);
			components.Add(ownTransform);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return ownTransform; } }
		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Unity 4's active: reads activeInHierarchy, writes SetActive.</summary>
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value || destroyed) return;
			bool before = activeInHierarchy;
			activeSelfFlag = value;
			if (before != activeInHierarchy) Engine.HierarchyActiveChanged(this, activeInHierarchy);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			AttachComponent(c);
			Engine.ComponentAdded(c);
			return c;
		}

		internal void AttachComponent(Component c)
		{
			c.Attach(this);
			components.Add(c);
		}

		public T GetComponent<T>() where T : class { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }

		public T[] GetComponents<T>() where T : class { return components.Where(c => c && c is T).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }

		/// <summary>This object and its children, depth first; inactive ones only with includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
		{
			List<T> found = new List<T>();
			Collect(this, found, includeInactive);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, List<T> found, bool includeInactive) where T : class
		{
			if (!go || (!includeInactive && !go.activeInHierarchy)) return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, found, includeInactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// <summary>Calls methodName on every MonoBehaviour of this object that has it, whatever its access level.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					if (c is MonoBehaviour mb && mb && Messages.Call(mb, methodName, value, true)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string path)
		{
			// Only root objects are matched against the first part of the path, so a plain name
			// never finds a child here, unlike Unity's GameObject.Find, which finds an active
			// object of that name at any depth when the name has no slash.
			string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in Engine.allObjects.ToArray())
			{
				if (go && go.activeInHierarchy && go.transform.parent == null && go.name == parts[0])
				{
					if (parts.Length == 1) return go;
					Transform t = go.transform.Find(parts[1]);
					if (t) return t.gameObject;
				}
			}
			return null;
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in components.ToArray()) c.DestroyNow();
			destroyed = true;
			if (transform.parent) transform.parent.children.Remove(transform);
			Engine.allObjects.Remove(this);
		}
	}

	public class Component : Object
	{
		private GameObject owner;

		internal void Attach(GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { owner.name = value; } }

		/// <summary>Unity 4's Component.active: the owner's active.</summary>
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Animation animation { get { return owner.animation; } }
		public Camera camera { get { return owner.camera; } }
		public AudioSource audio { get { return owner.audio; } }

		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() where T : class { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			owner.SendMessage(methodName, value, options);
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is Behaviour b && b.enabled && owner.activeInHierarchy && b.awoken) Messages.Call(this, "OnDisable", null, false);
			if (this is MonoBehaviour mb && mb.awoken) Messages.Call(this, "OnDestroy", null, false);
			destroyed = true;
			Engine.invokes.RemoveAll(i => i.target == this);
			if (!owner.destroyed && !(this is Transform)) owner.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		internal bool awoken;
		internal bool started;
		internal int enabledFrame = -1;

		internal void SetEnabledSilently(bool value) { isEnabled = value; }

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (value) enabledFrame = Time.frameCount;
				if (awoken && gameObject.activeInHierarchy) Messages.Call(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Calls methodName after time seconds of game time (scaled by Time.timeScale).</summary>
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.PendingInvoke { target = this, method = methodName, due = Time.time + Math.Max(0f, time), order = Engine.invokeCounter++ });
		}

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
	}

	/// <summary>Finds and calls a message by name on any access level, as Unity does.</summary>
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		private static MethodInfo[] Find(Type type, string name)
		{
			if (!cache.TryGetValue((type, name), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
					}
				}
				cache[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		public static bool Has(object target, string name) { return Find(target.GetType(), name).Length > 0; }

		/// <summary>Calls the most derived method of that name that fits the argument (one parameter taking it, else none).</summary>
		public static bool Call(object target, string name, object arg, bool passArg)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo chosen = null;
			if (passArg)
			{
				chosen = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(m.GetParameters()[0], arg));
			}
			if (chosen == null) chosen = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (chosen == null)
			{
				chosen = methods.FirstOrDefault(m => m.GetParameters()[0].HasDefaultValue || !m.GetParameters()[0].ParameterType.IsValueType);
				if (chosen == null) return false;
				ParameterInfo p = chosen.GetParameters()[0];
				arg = p.HasDefaultValue ? p.DefaultValue : null;
				passArg = true;
			}
			try
			{
				chosen.Invoke(target, chosen.GetParameters().Length == 1 ? new[] { Convert(arg, chosen.GetParameters()[0].ParameterType) } : null);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		private static bool Fits(ParameterInfo p, object arg)
		{
			Type t = p.ParameterType;
			if (arg == null) return !t.IsValueType;
			if (t.IsInstanceOfType(arg)) return true;
			return t.IsPrimitive && arg.GetType().IsPrimitive || t.IsEnum && arg is int;
		}

		private static object Convert(object arg, Type t)
		{
			if (arg == null || t.IsInstanceOfType(arg)) return arg;
			if (t.IsEnum) return Enum.ToObject(t, arg);
			return System.Convert.ChangeType(arg, t);
		}
	}
}
