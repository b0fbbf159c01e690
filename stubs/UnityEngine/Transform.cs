// Stand-in for the Unity engine: Transform (position, rotation and scale in a parent chain) and the copy
// that Instantiate makes of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			// Unity's parent setter also keeps world scale by changing localScale. This stub keeps
			// only world position and rotation and leaves localScale as it was.
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				bool wasActive = gameObject.activeInHierarchy;
				if (parentTransform) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value) value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				if (wasActive != gameObject.activeInHierarchy) Engine.HierarchyActiveChanged(gameObject, gameObject.activeInHierarchy);
			}
		}

		/// <summary>Puts this transform under parent keeping its local values (Unity's SetParent(p, false)).</summary>
		internal void SetParentLocal(Transform newParent)
		{
			if (parentTransform) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent) newParent.children.Add(this);
		}

		public Transform root { get { return parentTransform ? parentTransform.root : this; } }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		/// <summary>
		/// Here lossyScale is the component-wise product of the local scales up the chain and
		/// ignores rotation between levels. With a rotated parent and non-uniform scale, both this
		/// value and TransformPoint differ from Unity's.
		/// </summary>
		public Vector3 lossyScale
		{
			get { return parentTransform ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale; }
		}

		public Vector3 position
		{
			get { return parentTransform ? parentTransform.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentTransform ? parentTransform.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x != 0 ? local.x / s.x : 0, s.y != 0 ? local.y / s.y : 0, s.z != 0 ? local.z / s.z : 0);
		}

		/// <summary>Rotates by euler degrees about the local axes.</summary>
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		/// <summary>Finds a descendant by a path of names ("A/B"), active or not.</summary>
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.children.FirstOrDefault(c => c && c.gameObject.name == part);
				if (current == null) return null;
			}
			return current;
		}
	}

	/// <summary>Copies an object tree as Instantiate does: serialized fields copied, references into the tree pointed at the copy.</summary>
	internal static class Cloner
	{
		public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList()) CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			Engine.WakeTree(copy);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParentLocal(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || !c) continue;
				Component componentCopy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AttachComponent(componentCopy);
				Engine.allComponents.Add(componentCopy);
				if (c is Behaviour b) ((Behaviour)componentCopy).SetEnabledSilently(b.enabled);
				map[c] = componentCopy;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
		private static FieldInfo[] SerializedFields(Type type)
		{
			if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized;
						if (serialized || t.Assembly == typeof(Object).Assembly) list.Add(f);
					}
				}
				fieldCache[type] = fields = list.ToArray();
			}
			return fields;
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			if (from is GameObject || from is Transform) return;
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				if (f.DeclaringType.Assembly == typeof(Object).Assembly && !Copyable(f.FieldType)) continue;
				object value = f.GetValue(from);
				if (Copyable(f.FieldType)) f.SetValue(to, CopyValue(value, map));
			}
		}

		/// <summary>
		/// In this stub a field whose type is a game's own [Serializable] class or struct is not
		/// copied, and neither is an array or list of them, so the clone keeps the value its
		/// constructor gave. Unity's Instantiate copies such fields.
		/// </summary>
		private static bool Copyable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return t.Namespace == "UnityEngine";
			if (t.IsArray) return Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
			return false;
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return o && map.TryGetValue(o, out Object mapped) ? mapped : value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
