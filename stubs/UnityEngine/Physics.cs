// Stand-in for the Unity engine: plain axis-aligned physics (rays, bodies, triggers, the character
// controller). Box rotations are ignored.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;

		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public GameObject gameObject;
		public Vector3 moveDirection;
	}

	public class FixedJoint : Component { }

	public class Collider : Component
	{
		public bool isTrigger, enabled = true;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>()) return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Size { get { return Vector3.one; } }

		// The world box: centre and size under the transform's position and scale.
		internal (Vector3 min, Vector3 max) Box()
		{
			Vector3 c = transform.TransformPoint(Center), s = Vector3.Scale(transform.lossyScale, Size) / 2;
			s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			return (c - s, c + s);
		}

		// Whether the box, swept by offset, overlaps the other.
		internal bool Overlaps(Collider o, Vector3 offset = default(Vector3))
		{
			var a = Box();
			var b = o.Box();
			for (int i = 0; i < 3; i++)
				if (a.min[i] + Math.Min(0, offset[i]) >= b.max[i] - 1e-4f || a.max[i] + Math.Max(0, offset[i]) <= b.min[i] + 1e-4f) return false;
			return true;
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			var box = Box();
			for (int i = 0; i < 3; i++) position[i] = Mathf.Clamp(position[i], box.min[i], box.max[i]);
			return position;
		}

		internal bool Moves { get { return attachedRigidbody || this is CharacterController; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return size; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2;
		public Vector3 center, velocity;
		public bool isGrounded;

		internal override Vector3 Center { get { return center; } }
		/// <summary>
		/// The controller is a box of these sides in this stub, unlike Unity's capsule.
		/// </summary>
		internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }

		// Moves, then steps out of each solid collider it went into along the shallowest way.
		public void Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			var touched = new List<Collider>();
			transform.position += motion;
			isGrounded = false;
			foreach (Collider c in Physics.Solid())
				if (c.transform.root != transform.root && Overlaps(c))
				{
					var a = Box();
					var b = c.Box();
					Vector3 push = Vector3.zero;
					float least = float.MaxValue;
					for (int i = 0; i < 3; i++)
					{
						float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i], p = up < down ? up : -down;
						if (Math.Abs(p) >= least) continue;
						least = Math.Abs(p);
						push = Vector3.zero;
						push[i] = p;
					}
					transform.position += push;
					isGrounded |= push.y > 0;
					touched.Add(c);
				}
			velocity = (transform.position - start) / Time.deltaTime;
			foreach (Collider c in touched)
				SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = c, gameObject = c.gameObject, moveDirection = motion.normalized }, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true, freezeRotation;
		[NonSerialized] HashSet<Collider> touching = new HashSet<Collider>();

		Vector3 Change(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return Vector3.zero;
			switch (mode)
			{
				case ForceMode.Force: return f * Time.deltaTime / mass;
				case ForceMode.Acceleration: return f * Time.deltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}

		/// <summary>
		/// The position is ignored here, so no torque arises, unlike Unity.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { velocity += Change(force, mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { velocity += Change(transform.rotation * force, mode); }
		/// <summary>
		/// Angular velocity is stored but never turns the body in this stub's Simulate, unlike
		/// Unity.
		/// </summary>
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) { angularVelocity += Change(transform.rotation * torque, mode); }

		// Falls off with distance; the push starts upwardsModifier below the centre.
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode)
		{
			// A radius of 0 gives no push here, unlike Unity, which then applies the full force at
			// any distance.
			float falloff = 1 - Vector3.Distance(transform.position, position) / radius;
			if (falloff > 0)
				velocity += Change((transform.position - position + Vector3.up * upwardsModifier).normalized * force * falloff, mode);
		}

		// Moves axis by axis; an axis that runs into a solid collider stops, and a new contact
		// gives both sides OnCollisionEnter.
		internal void Simulate(float dt)
		{
			if (useGravity) velocity += Physics.gravity * dt;
			var solid = Physics.Solid();
			var mine = solid.Where(c => c.attachedRigidbody == this).ToList();
			var others = solid.Except(mine).ToList();
			var now = new HashSet<Collider>();
			for (int i = 0; i < 3; i++)
			{
				Vector3 step = Vector3.zero;
				step[i] = velocity[i] * dt;
				foreach (Collider m in mine)
					foreach (Collider o in others)
						if (m.Overlaps(o, step) && !m.Overlaps(o))
						{
							float gap = step[i] > 0 ? o.Box().min[i] - m.Box().max[i] : o.Box().max[i] - m.Box().min[i];
							if (Math.Abs(gap) < Math.Abs(step[i])) step[i] = gap;
							now.Add(o);
							Vector3 v = velocity;
							v[i] = 0;
							velocity = v;
						}
				transform.position += step;
			}
			foreach (Collider o in now.Where(o => !touching.Contains(o)).ToList())
			{
				// Only OnCollisionEnter is sent here; Unity also sends OnCollisionStay and
				// OnCollisionExit.
				mine[0].SendMessage("OnCollisionEnter", new Collision { collider = o }, SendMessageOptions.DontRequireReceiver);
				o.SendMessage("OnCollisionEnter", new Collision { collider = mine[0] }, SendMessageOptions.DontRequireReceiver);
			}
			touching = now;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();

		// Enabled, non-trigger colliders on a layer in the mask (every layer by default).
		internal static List<Collider> Solid(int mask = ~0) { return GameObject.Live<Collider>().Where(c => c.enabled && !c.isTrigger && (mask >> c.gameObject.layer & 1) != 0).ToList(); }

		// The nearest solid collider on a layer in the mask, not one the ray starts inside.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int mask)
		{
			hit = default(RaycastHit);
			Vector3 d = direction.normalized;
			foreach (Collider c in Solid(mask))
			{
				var box = c.Box();
				float near = 0, far = distance;
				int axis = -1;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(d[i]) < 1e-8f)
					{
						if (origin[i] < box.min[i] || origin[i] > box.max[i]) far = -1;
						continue;
					}
					float t1 = (box.min[i] - origin[i]) / d[i], t2 = (box.max[i] - origin[i]) / d[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > near) { near = t1; axis = i; }
					far = Math.Min(far, t2);
				}
				if (axis < 0 || near > far || (hit.collider && hit.distance <= near)) continue;
				Vector3 normal = Vector3.zero;
				normal[axis] = -Math.Sign(d[axis]);
				hit = new RaycastHit { collider = c, point = origin + d * near, normal = normal, distance = near };
			}
			return hit.collider;
		}

		// Every solid collider on a layer in the mask whose box lies within radius of position.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int mask)
		{
			return Solid(mask).Where(c => (c.ClosestPointOnBounds(position) - position).magnitude <= radius).ToArray();
		}

		// The physics step: bodies move, then triggers that start or stop overlapping a body or a
		// character controller tell both sides.
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody r in GameObject.Live<Rigidbody>())
				if (!r.isKinematic && r) r.Simulate(dt);
			var all = GameObject.Live<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && (all[i].Moves || all[j].Moves) && all[i].Overlaps(all[j]))
						now.Add((all[i], all[j]));
			// Only enter and exit are sent; Unity also sends OnTriggerStay while a pair keeps
			// overlapping.
			foreach (var p in now.Where(p => !inside.Contains(p)))
				Tell(p, "OnTriggerEnter");
			foreach (var p in inside.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
				Tell(p, "OnTriggerExit");
			inside = now;
		}

		static void Tell((Collider a, Collider b) p, string message)
		{
			p.a.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
			p.b.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
		}
	}
}
