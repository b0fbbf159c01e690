// Stand-in for the Unity engine: rigidbodies moved by their velocity (a solid box lands on the solid box below
// it), colliders as boxes for Raycast, and the ignore lists. There is no other collision detection: the host
// sends OnTriggerEnter, OnCollisionEnter and the like.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
	}

	/// <summary>A box: center and size in the object's space.</summary>
	public class Collider : Component
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		private bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t; t = t.parent) if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}

		/// <summary>The world box: min and max corners.</summary>
		internal void GetBox(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = Vector3.Scale(transform.lossyScale, size);
			Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2f;
			min = c - half;
			max = c + half;
		}
	}

	public class BoxCollider : Collider { }

	public class Collision
	{
		public Collision(Collider other) { collider = other; }

		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		private static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			ignoredLayers.Clear();
			ignoredPairs.Clear();
		}

		/// <summary>
		/// Moves every non-kinematic body by its velocity, after gravity. The one contact resolved: a body whose
		/// own box is solid (not a trigger) stops on top of a solid box it falls onto.
		/// </summary>
		internal static void Simulate(float dt)
		{
			Collider[] solids = Engine.allComponents.OfType<Collider>().Where(c => c && c.enabled && !c.isTrigger && c.gameObject.activeInHierarchy).ToArray();
			foreach (Rigidbody body in Engine.allComponents.OfType<Rigidbody>().ToArray())
			{
				if (!body || body.isKinematic || !body.gameObject.activeInHierarchy) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				Vector3 step = body.velocity * dt;
				Collider own = body.GetComponent<Collider>();
				if (step.y < 0 && own && own.enabled && !own.isTrigger) step.y = Fall(body, own, step.y, solids);
				body.transform.position += step;
			}
		}

		/// <summary>How far the body falls this step: to the top of the first solid box below it, where it stops.</summary>
		private static float Fall(Rigidbody body, Collider own, float dy, Collider[] solids)
		{
			own.GetBox(out Vector3 min, out Vector3 max);
			foreach (Collider c in solids)
			{
				if (c.attachedRigidbody == body || GetIgnoreCollision(own, c)) continue;
				c.GetBox(out Vector3 cMin, out Vector3 cMax);
				if (max.x <= cMin.x || min.x >= cMax.x || min.y < cMax.y - 1e-4f || min.y + dy > cMax.y) continue;
				dy = cMax.y - min.y;
				body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
			}
			return dy;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) { ignoredPairs.Add((collider1, collider2)); ignoredPairs.Add((collider2, collider1)); }
			else { ignoredPairs.Remove((collider1, collider2)); ignoredPairs.Remove((collider2, collider1)); }
		}

		/// <summary>Whether IgnoreCollision holds for the pair (the host asks before it sends a collision).</summary>
		public static bool GetIgnoreCollision(Collider collider1, Collider collider2) { return ignoredPairs.Contains((collider1, collider2)); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in Engine.allComponents.OfType<Collider>())
			{
				if (!c || !c.enabled || !c.gameObject.activeInHierarchy) continue;
				c.GetBox(out Vector3 min, out Vector3 max);
				float tMin = 0f, tMax = float.MaxValue;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(d[i]) < 1e-7f)
					{
						miss = origin[i] < min[i] || origin[i] > max[i];
						continue;
					}
					float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
					tMin = Math.Max(tMin, Math.Min(t1, t2));
					tMax = Math.Min(tMax, Math.Max(t1, t2));
					miss = tMin > tMax;
				}
				bool inside = origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z;
				if (miss || inside || tMin > best) continue;
				best = tMin;
				hitInfo = new RaycastHit { collider = c, point = origin + d * tMin, distance = tMin };
			}
			return hitInfo.collider != null;
		}
	}
}
