// Stand-in for the Unity engine's physics (Rigidbody, Collider, BoxCollider, WheelCollider,
// Collision, RaycastHit, Physics), written for this project's scripts and kept plain: bodies move
// by their velocity (no gravity, no collision response, drag if set), boxes are world-aligned, and wheels push
// their body along their own forward, without sliding sideways.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public float mass = 1;
		/// <summary>Air drag: each step the velocity loses drag × step of itself.</summary>
		public float drag;
		[NonSerialized] internal Vector3 force;
		public void AddForce(Vector3 force) { this.force += force; }
	}

	public class Collider : Component
	{
		public bool isTrigger;

		/// <summary>The Rigidbody on this object or the nearest one above it.</summary>
		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		/// <summary>
		/// Min and max use only position, center and size, so the box ignores the object's rotation
		/// and scale. A Unity BoxCollider turns and scales with its transform.
		/// </summary>
		internal Vector3 min { get { return transform.position + center - size / 2; } }
		internal Vector3 max { get { return transform.position + center + size / 2; } }
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float motorTorque;
		public float brakeTorque;
		public float mass = 20;
		public float rpm { get; private set; }

		/// <summary>
		/// Unity's WheelCollider models suspension and tyre friction and uses its own mass. Here
		/// Drive sets the body's velocity straight from motor and brake torque, and the wheel's
		/// mass field is never read.
		/// </summary>
		internal void Drive(float dt)
		{
			Rigidbody rb = body;
			if (rb == null || rb.isKinematic) { rpm = 0; return; }
			Vector3 ahead = transform.forward;
			float along = Vector3.Dot(rb.velocity, ahead);
			float push = motorTorque / radius / rb.mass * dt;
			float brake = Math.Min(Math.Abs(along + push), Math.Abs(brakeTorque) / radius / rb.mass * dt);
			along += push - Math.Sign(along + push) * brake;
			// The wheel rolls and does not slide: the body keeps to the wheel's heading.
			rb.velocity = ahead * along + new Vector3(0, rb.velocity.y, 0);
			rpm = along / (2 * (float)Math.PI * radius) * 60;
		}
	}

	public class Collision
	{
		public Collision(Collider other) { collider = other; }
		public Collider collider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		internal static readonly HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

		static List<T> Active<T>() where T : Component
		{
			return Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Active<Rigidbody>().Where(r => !r.isKinematic))
			{
				rb.velocity = (rb.velocity + rb.force / rb.mass * dt) * Math.Max(0, 1 - rb.drag * dt);
				rb.force = Vector3.zero;
			}
			foreach (WheelCollider wheel in Active<WheelCollider>()) wheel.Drive(dt);
			foreach (Rigidbody rb in Active<Rigidbody>().Where(r => !r.isKinematic))
				rb.transform.position += rb.velocity * dt;

			List<BoxCollider> boxes = Active<BoxCollider>();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					Rigidbody ra = a.body, rb = b.body;
					if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
					now.Add((a, b));
				}
			foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList())
				if (pair.Item1 && pair.Item2) Tell(pair, "Exit");
			foreach (var pair in now) Tell(pair, contacts.Contains(pair) ? "Stay" : "Enter");
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		static void Tell((BoxCollider, BoxCollider) pair, string when)
		{
			BoxCollider a = pair.Item1, b = pair.Item2;
			bool trigger = a.isTrigger || b.isTrigger;
			// Non-trigger pairs get Enter and Stay but never OnCollisionExit here. Unity sends
			// OnCollisionExit when a contact ends.
			if (!trigger && when == "Exit") return;
			string message = (trigger ? "OnTrigger" : "OnCollision") + when;
			Send(a.gameObject, message, trigger ? (object)b : new Collision(b));
			Send(b.gameObject, message, trigger ? (object)a : new Collision(a));
		}

		static void Send(GameObject go, string message, object other)
		{
			if (!go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (mb) Engine.Call(mb, message, other, true);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return Raycast(origin, direction, out RaycastHit _, maxDistance);
		}

		/// <summary>Nearest box along the ray; a ray that starts inside a box or on its face does not hit it.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (BoxCollider box in Active<BoxCollider>())
			{
				float near = 0, far = float.MaxValue;
				Vector3 min = box.min, max = box.max;
				bool hit = Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
					&& Slab(origin.z, d.z, min.z, max.z, ref near, ref far);
				bool inside = origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y && origin.z >= min.z && origin.z <= max.z;
				if (hit && !inside && near <= best)
				{
					best = near;
					hitInfo = new RaycastHit { distance = near, collider = box };
				}
			}
			return hitInfo.collider != null;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}

	/// <summary>Only named by two unused fields.</summary>
	public class NavMeshAgent : Component { }
}
