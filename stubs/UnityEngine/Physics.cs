// Stand-in for the Unity 4 engine API, plain physics: rigidbodies, colliders, raycasts, overlap and trigger/collision messages, joints.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112 }
	public enum PhysicMaterialCombine { Average = 0, Multiply = 1, Minimum = 2, Maximum = 3 }

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero, angularVelocity = Vector3.zero, centerOfMass = Vector3.zero;
		public float mass = 1f;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		Vector3 Change(Vector3 f, ForceMode mode)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) f = f / mass;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) f = f * Time.fixedDeltaTime;
			return f;
		}
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Velocity changes at once here: for Force it gains force divided by mass times
		/// fixedDeltaTime. Unity instead adds forces to the next simulation step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += Change(force, mode); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
		public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += Change(torque, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			// The torque part is divided by mass alone, where Unity uses the body's inertia
			// tensor.
			if (!isKinematic) angularVelocity += Change(Vector3.Cross(position - transform.TransformPoint(centerOfMass), force), mode);
		}
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 p = transform.position;
			float dist = Vector3.Distance(p, explosionPosition);
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((p - explosionPosition + Vector3.up * upwardsModifier).normalized * explosionForce * falloff);
		}

		/// <summary>
		/// The body moves only by its own velocities. There is no gravity, drag or collision
		/// response here, whereas Unity applies gravity to a non-kinematic body by default.
		/// </summary>
		internal void Advance(float dt)
		{
			if (isKinematic) return;
			int c = (int)constraints;
			Vector3 v = velocity;
			if ((c & 2) != 0) v.x = 0f;
			if ((c & 4) != 0) v.y = 0f;
			if ((c & 8) != 0) v.z = 0f;
			transform.position += v * dt;
			float w = angularVelocity.magnitude;
			// Any one of the rotation freeze bits stops all rotation here. Unity freezes each
			// rotation axis on its own.
			if ((c & 112) == 0 && w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction, staticFriction, bounciness, dynamicFriction2, staticFriction2;
		public Vector3 frictionDirection2;
		public PhysicMaterialCombine frictionCombine, bounceCombine;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		// The shape in local space: a box (center, size), or a sphere when radius > 0. False: no shape.
		internal virtual bool Shape(out Vector3 center, out Vector3 size, out float radius)
		{
			center = size = Vector3.zero; radius = 0f;
			return false;
		}

		internal static float MaxScale(Transform t)
		{
			Vector3 s = t.lossyScale;
			return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}

		// World axis-aligned bounds (the box around the rotated box).
		internal bool Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c, size; float r;
			min = max = Vector3.zero;
			if (!Shape(out c, out size, out r)) return false;
			Transform t = transform;
			Vector3 p = t.TransformPoint(c), e;
			if (r > 0f) { r *= MaxScale(t); e = new Vector3(r, r, r); }
			else
			{
				Vector3 h = Vector3.Scale(size * 0.5f, t.lossyScale);
				Quaternion q = t.rotation;
				e = Abs(q * new Vector3(h.x, 0f, 0f)) + Abs(q * new Vector3(0f, h.y, 0f)) + Abs(q * new Vector3(0f, 0f, h.z));
			}
			min = p - e; max = p + e;
			return true;
		}

		static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
		static float At(Vector3 v, int i) { return i == 0 ? v.x : (i == 1 ? v.y : v.z); }

		// Distance along the (normalized) ray to the shape's surface, or -1; a ray starting inside misses, as in Unity.
		internal float Hit(Vector3 o, Vector3 d, out Vector3 normal)
		{
			Vector3 c, size; float r;
			normal = Vector3.zero;
			if (!Shape(out c, out size, out r)) return -1f;
			Transform t = transform;
			if (r > 0f)
			{
				Vector3 p = t.TransformPoint(c), m = o - p;
				r *= MaxScale(t);
				float b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - r * r, disc = b * b - q;
				if (q < 0f || b > 0f || disc < 0f) return -1f;
				float dist = -b - (float)System.Math.Sqrt(disc);
				normal = (o + d * dist - p).normalized;
				return dist;
			}
			Vector3 lo = t.InverseTransformPoint(o), ld = t.InverseTransformPoint(o + d) - lo;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				float a = At(lo, i), v = At(ld, i), lmin = At(c, i) - At(size, i) * 0.5f, lmax = At(c, i) + At(size, i) * 0.5f;
				if (Mathf.Abs(v) < 1e-9f)
				{
					if (a < lmin || a > lmax) return -1f;
					continue;
				}
				float t1 = (lmin - a) / v, t2 = (lmax - a) / v;
				if (Mathf.Min(t1, t2) > near) { near = Mathf.Min(t1, t2); axis = i; }
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			if (near > far || near < 0f) return -1f;
			float s = At(ld, axis) > 0f ? -1f : 1f;
			normal = (t.rotation * (axis == 0 ? new Vector3(s, 0f, 0f) : axis == 1 ? new Vector3(0f, s, 0f) : new Vector3(0f, 0f, s))).normalized;
			return near;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override bool Shape(out Vector3 c, out Vector3 s, out float r) { c = center; s = size; r = 0f; return true; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override bool Shape(out Vector3 c, out Vector3 s, out float r) { c = center; s = Vector3.zero; r = radius; return true; }
	}

	/// <summary>
	/// Its torques, steer angle and rpm are plain fields that nothing reads or updates, unlike
	/// Unity, where they drive the wheel and report its speed.
	/// </summary>
	public class WheelCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, suspensionDistance = 0.3f, motorTorque, brakeTorque, steerAngle, rpm;
	}

	// Moves only where told; a downward move stops on the collider below. The shape is its upright box.
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float height = 2f, radius = 0.5f;
		Vector3 vel = Vector3.zero;
		bool grounded;

		public Vector3 velocity { get { return vel; } }
		public bool isGrounded { get { return grounded; } }

		internal override bool Shape(out Vector3 c, out Vector3 s, out float r) { c = center; s = new Vector3(radius * 2f, height, radius * 2f); r = 0f; return true; }

		/// <summary>
		/// Unlike Unity, Move returns no CollisionFlags and does not slide along colliders it meets
		/// sideways or upward.
		/// </summary>
		public void Move(Vector3 motion)
		{
			RaycastHit hit;
			if (motion.y < 0f && Physics.Cast(Bottom(), -Vector3.up, 0.01f - motion.y, ~0, out hit, transform))
				motion.y = Mathf.Max(motion.y, hit.point.y - Bottom().y + 0.01f);
			transform.position += motion;
			vel = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			// Grounded comes from a short downward ray from just above the box bottom, while Unity
			// sets isGrounded from what the last Move touched.
			grounded = Physics.Cast(Bottom(), -Vector3.up, 0.01f + 0.08f + 0.05f, ~0, out hit, transform);
		}

		// A point just above the bottom of its box.
		Vector3 Bottom() { return transform.TransformPoint(center - Vector3.up * (height * 0.5f)) + Vector3.up * 0.01f; }
	}

	/// <summary>
	/// Joints here hold only their fields and tie no bodies together, unlike Unity's joints.
	/// </summary>
	public class Joint : Component
	{
		public Rigidbody connectedBody;
	}
	public class FixedJoint : Joint { }
	public class HingeJoint : Joint { }
	public class SpringJoint : Joint { public float maxDistance; }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	/// <summary>
	/// Carries only the other collider, while Unity's Collision also gives contacts,
	/// relativeVelocity, rigidbody and transform.
	/// </summary>
	public class Collision
	{
		Collider other;
		internal Collision(Collider other) { this.other = other; }
		public Collider collider { get { return other; } }
		public GameObject gameObject { get { return other.gameObject; } }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~4;
		static HashSet<long> ignoredPairs = new HashSet<long>();
		static HashSet<long> ignoredLayers = new HashSet<long>();
		static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit hit; return Cast(origin, direction, distance, layerMask, out hit, null); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Cast(origin, direction, distance, DefaultRaycastLayers, out hitInfo, null); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Cast(ray.origin, ray.direction, Mathf.Infinity, DefaultRaycastLayers, out hitInfo, null); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Cast(ray.origin, ray.direction, distance, DefaultRaycastLayers, out hitInfo, null); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(ray.origin, ray.direction, distance, layerMask, out hitInfo, null); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Cast(start, end - start, (end - start).magnitude, layerMask, out hitInfo, null); }

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders())
			{
				Vector3 min, max;
				if (!c.Bounds(out min, out max)) continue;
				Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				if ((p - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (ignore) ignoredPairs.Add(Key(collider1.GetInstanceID(), collider2.GetInstanceID()));
			else ignoredPairs.Remove(Key(collider1.GetInstanceID(), collider2.GetInstanceID()));
		}
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore) ignoredLayers.Add(Key(layer1, layer2));
			else ignoredLayers.Remove(Key(layer1, layer2));
		}

		static long Key(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }

		static List<Collider> Colliders()
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
		}

		// The nearest hit over the enabled colliders of the scene. With self set (a CharacterController), triggers
		// and self's own hierarchy are skipped.
		internal static bool Cast(Vector3 origin, Vector3 direction, float distance, int layerMask, out RaycastHit hit, Transform self)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (self != null && (c.isTrigger || c.transform.IsChildOf(self))) continue;
				Vector3 n;
				float dist = c.Hit(origin, d, out n);
				if (dist < 0f || dist > distance || (hit.collider != null && dist >= hit.distance)) continue;
				hit.collider = c; hit.distance = dist; hit.normal = n; hit.point = origin + d * dist;
			}
			return hit.collider != null;
		}

		/// <summary>
		/// Only sends messages, and tests contact with world bounding boxes. Overlapping bodies are
		/// not pushed apart, and OnCollisionStay, OnTriggerStay and OnCollisionExit are never sent,
		/// where Unity resolves contacts on the real shapes and sends all of these.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody r in Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToArray()) r.Advance(dt);
			List<Collider> cs = Colliders();
			int n = cs.Count;
			Vector3[] lo = new Vector3[n], hi = new Vector3[n];
			bool[] shaped = new bool[n];
			Rigidbody[] rb = new Rigidbody[n];
			for (int i = 0; i < n; i++) { shaped[i] = cs[i].Bounds(out lo[i], out hi[i]); rb[i] = cs[i].attachedRigidbody; }
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			const float e = 1e-4f;
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Collider a = cs[i], b = cs[j];
					if (!shaped[i] || !shaped[j] || a.gameObject == b.gameObject || (rb[i] != null && rb[i] == rb[j])) continue;
					if (rb[i] == null && rb[j] == null && !(a is CharacterController) && !(b is CharacterController)) continue;
					long key = Key(a.GetInstanceID(), b.GetInstanceID());
					if (ignoredPairs.Contains(key) || ignoredLayers.Contains(Key(a.gameObject.layer, b.gameObject.layer))) continue;
					if (lo[i].x < hi[j].x - e && lo[j].x < hi[i].x - e && lo[i].y < hi[j].y - e && lo[j].y < hi[i].y - e && lo[i].z < hi[j].z - e && lo[j].z < hi[i].z - e)
						now[key] = new[] { a, b };
				}
			Dictionary<long, Collider[]> before = touching;
			touching = now;
			foreach (KeyValuePair<long, Collider[]> p in now)
			{
				if (before.ContainsKey(p.Key)) continue;
				Collider a = p.Value[0], b = p.Value[1];
				if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); }
				else { Tell(a, "OnCollisionEnter", new Collision(b)); Tell(b, "OnCollisionEnter", new Collision(a)); }
			}
			foreach (KeyValuePair<long, Collider[]> p in before)
			{
				Collider a = p.Value[0], b = p.Value[1];
				if (now.ContainsKey(p.Key) || !(a.isTrigger || b.isTrigger) || !cs.Contains(a) || !cs.Contains(b)) continue;
				Tell(a, "OnTriggerExit", b); Tell(b, "OnTriggerExit", a);
			}
		}

		// Sends to the collider's object and, when it is another one, to its rigidbody's object.
		static void Tell(Collider c, string message, object arg)
		{
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset()
		{
			ignoredPairs.Clear(); ignoredLayers.Clear(); touching.Clear();
		}
	}
}
