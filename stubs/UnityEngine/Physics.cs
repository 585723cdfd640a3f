// Stand-in for the Unity engine (UnityEngine.dll): plain physics, just enough for a throw to play out
// and come to rest. Not Unity's code and no solver: bodies sleep until hit or pushed, move by velocity
// and gravity, stop on static colliders, pass their momentum on to the bodies they hit, and break
// fixed joints with impacts above the joint's breakForce.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Unity's ForceMode also has Acceleration, which this stub lacks.
	/// </summary>
	public enum ForceMode { Force, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		internal Vector3 velocityValue;
		internal bool useGravityValue = true;
		internal bool sleeping = true;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool isKinematic;

		public Vector3 velocity
		{
			get { return velocityValue; }
			set
			{
				velocityValue = value;
				sleeping = false;
			}
		}

		public bool useGravity
		{
			get { return useGravityValue; }
			set
			{
				useGravityValue = value;
				if (value) sleeping = false;
			}
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			// ForceMode.Force changes velocity at once here, scaled by fixedDeltaTime, whereas
			// Unity applies added forces during the next physics step.
			velocity += Change(force, mode);
		}

		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			// Torque is divided by mass here, where Unity uses the body's inertia tensor.
			angularVelocity += Change(torque, mode);
			sleeping = false;
		}

		Vector3 Change(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return f * Time.fixedDeltaTime / mass;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}

		public void AddExplosionForce(float force, Vector3 position, float radius) { AddExplosionForce(force, position, radius, 0, ForceMode.Force); }
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode)
		{
			Vector3 away = transform.position - position;
			float falloff = radius > 0 ? 1 - away.magnitude / radius : 1;
			if (falloff <= 0) return;
			Vector3 direction = away.sqrMagnitude > 1e-6f ? away.normalized : Vector3.up;
			// Unity moves the explosion's apparent position down by upwardsModifier; this stub
			// adds an upward term to the push direction instead.
			AddForce((direction + Vector3.up * upwardsModifier).normalized * force * falloff, mode);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>
		/// This stub has no collider center offset, which Unity colliders have, so every shape is
		/// centred on its transform.
		/// </summary>
		internal Vector3 WorldCenter { get { return transform.position; } }
		internal Vector3 Scale
		{
			get
			{
				Vector3 s = Vector3.one;
				for (Transform t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
				return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			}
		}

		// The point of this collider nearest to p.
		internal virtual Vector3 Closest(Vector3 p) { return WorldCenter; }
		internal virtual bool Overlaps(Collider other) { return (other.Closest(WorldCenter) - WorldCenter).sqrMagnitude < 1e-6f; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float WorldRadius { get { Vector3 s = Scale; return radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)); } }

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 d = p - WorldCenter;
			return d.magnitude <= WorldRadius ? p : WorldCenter + d.normalized * WorldRadius;
		}

		internal override bool Overlaps(Collider other)
		{
			return (other.Closest(WorldCenter) - WorldCenter).magnitude < WorldRadius;
		}
	}

	// Axis-aligned in world space: the scene's boxes are not turned.
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 c = WorldCenter, h = Vector3.Scale(size, Scale) / 2;
			return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
		}

		internal override bool Overlaps(Collider other)
		{
			if (other is SphereCollider) return other.Overlaps(this);
			Vector3 c = WorldCenter, h = Vector3.Scale(size, Scale) / 2;
			BoxCollider b = (BoxCollider)other;
			Vector3 oc = b.WorldCenter, oh = Vector3.Scale(b.size, b.Scale) / 2;
			return Mathf.Abs(c.x - oc.x) < h.x + oh.x && Mathf.Abs(c.y - oc.y) < h.y + oh.y && Mathf.Abs(c.z - oc.z) < h.z + oh.z;
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = float.PositiveInfinity;
	}

	public class FixedJoint : Joint { }

	public class InteractiveCloth : Behaviour { }

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 impactForceSum;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static bool Held(Rigidbody body) { return body.GetComponent<FixedJoint>() != null; }

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Engine.Active<Rigidbody>())
			{
				if (body.sleeping || body.isKinematic) continue;
				if (Held(body))
				{
					body.velocityValue = Vector3.zero;
					continue;
				}
				if (body.useGravity) body.velocityValue += gravity * dt;
				body.transform.position += body.velocityValue * dt;
				Vector3 spin = body.angularVelocity * (dt * 180 / Mathf.PI);
				if (spin.sqrMagnitude > 0) body.transform.rotation = Quaternion.Euler(spin) * body.transform.rotation;
			}

			List<Collider> colliders = Engine.Active<Collider>().Where(c => c.enabled).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.destroyed || b.destroyed || !a.enabled || !b.enabled) continue;
					if (a.rigidbody == null && b.rigidbody == null) continue;
					if (!a.Overlaps(b)) continue;
					now.Add((a, b));
					// Only enter and exit messages are sent here; Unity also sends OnTriggerStay,
					// OnCollisionStay and OnCollisionExit.
					if (a.isTrigger || b.isTrigger)
					{
						if (touching.Contains((a, b))) continue;
						a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
						b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
					}
					else if (touching.Contains((a, b)))
					{
						Rest(a, b);
						Rest(b, a);
					}
					else if (!Moving(a) && !Moving(b)) continue;
					else if (Speed(a) >= Speed(b)) Hit(a, b);
					else Hit(b, a);
				}
			foreach ((Collider a, Collider b) in touching)
				if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && !a.destroyed && !b.destroyed)
				{
					a.gameObject.SendMessage("OnTriggerExit", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerExit", a, SendMessageOptions.DontRequireReceiver);
				}
			touching = now;
		}

		static bool Moving(Collider c) { return c.rigidbody != null && !c.rigidbody.sleeping && c.rigidbody.velocityValue.sqrMagnitude > 0; }
		static float Speed(Collider c) { return c.rigidbody == null ? 0 : c.rigidbody.velocityValue.sqrMagnitude; }

		static bool Static(Collider c) { return c.rigidbody == null || c.rigidbody.isKinematic || Held(c.rigidbody); }

		// A body that already touches a static collider stops and rests there when it moves further into it.
		static void Rest(Collider a, Collider b)
		{
			if (!Moving(a) || !Static(b) || Vector3.Dot(a.rigidbody.velocityValue, b.Closest(a.WorldCenter) - a.WorldCenter) <= 0) return;
			Stop(a.rigidbody);
		}

		static void Stop(Rigidbody body)
		{
			body.velocityValue = Vector3.zero;
			body.angularVelocity = Vector3.zero;
			body.sleeping = true;
		}

		// The moving collider a runs into b.
		static void Hit(Collider a, Collider b)
		{
			Rigidbody ra = a.rigidbody, rb = b.rigidbody;
			Vector3 relative = ra.velocityValue - (rb == null ? Vector3.zero : rb.velocityValue);
			Vector3 impact = relative * ra.mass;
			Vector3 point = b.Closest(a.WorldCenter);
			FixedJoint joint = rb == null ? null : rb.GetComponent<FixedJoint>();
			if (joint != null && impact.magnitude > joint.breakForce)
			{
				Object.DestroyImmediate(joint);
				// Unity passes the force that broke the joint; this stub passes the joint's
				// breakForce threshold.
				b.gameObject.SendMessage("OnJointBreak", joint.breakForce, SendMessageOptions.DontRequireReceiver);
			}
			if (Static(b)) Stop(ra);
			else
			{
				rb.velocity = rb.velocityValue + relative * (ra.mass / rb.mass);
				ra.velocityValue = Vector3.zero;
			}
			ContactPoint[] contacts = { new ContactPoint { point = point } };
			a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, impactForceSum = impact, contacts = contacts }, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, impactForceSum = impact, contacts = contacts }, SendMessageOptions.DontRequireReceiver);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Engine.Active<Collider>().Where(c => c.enabled && (c.Closest(position) - position).magnitude <= radius).ToArray();
		}
	}
}
