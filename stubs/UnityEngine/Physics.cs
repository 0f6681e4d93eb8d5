// Stand-in for the Unity engine (UnityEngine): physics. Rigidbodies integrate forces, torques and gravity,
// push each other apart and rest on static colliders, which count as their world bounds (boxes and spheres
// alike); contacts send OnCollisionEnter/Exit, a first overlap with a trigger sends OnTriggerEnter to both sides.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2 }

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public class Collider : Component
	{
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t; t = t.parent)
					if (t.rigidbody)
						return t.rigidbody;
				return null;
			}
		}

		internal virtual Vector3 LocalCenter => Vector3.zero;
		internal virtual Vector3 HalfSize => Vector3.one * 0.5f;

		internal Vector3[] Corners()
		{
			Vector3 c = LocalCenter, h = HalfSize;
			Vector3[] corners = new Vector3[8];
			for (int i = 0; i < 8; i++)
				corners[i] = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
			return corners;
		}

		/// <summary>World bounds: the smallest axis-aligned box around the collider.</summary>
		internal (Vector3 min, Vector3 max) Bounds()
		{
			Vector3[] c = Corners();
			Vector3 min = c[0], max = c[0];
			foreach (Vector3 p in c)
				for (int a = 0; a < 3; a++)
				{
					min[a] = Math.Min(min[a], p[a]);
					max[a] = Math.Max(max[a], p[a]);
				}
			return (min, max);
		}

		internal bool Live => gameObject.isActive && !destroyed && !gameObject.asset;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 HalfSize => size * 0.5f;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 HalfSize => Vector3.one * radius;
	}

	public class Rigidbody : Component
	{
		public float mass = 1, angularDrag = 0.05f;
		/// <summary>
		/// centerOfMass stays at the object's origin unless it is set, whereas Unity computes it
		/// from the attached colliders.
		/// </summary>
		public Vector3 velocity, angularVelocity, centerOfMass;
		Vector3 acceleration, velocityChange, torque, angularChange;
		bool sleeping;
		Collider shape;

		public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			sleeping = false;
			// Impulse and VelocityChange are both divided by mass here, whereas Unity applies
			// VelocityChange without regard to mass.
			if (mode == ForceMode.Force) acceleration += force / mass;
			else velocityChange += force / mass;
		}

		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
		{
			sleeping = false;
			// Only Force torques pass through the inertia, which Integrate does; an Impulse or
			// VelocityChange torque is added to the angular velocity as it is, whereas Unity
			// scales an Impulse torque by the inertia too.
			if (mode == ForceMode.Force) torque += t;
			else angularChange += t;
		}

		public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) => AddTorque(transform.rotation * t, mode);

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForce(force);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force));
		}

		public Vector3 GetPointVelocity(Vector3 point) => velocity + Vector3.Cross(angularVelocity, point - worldCenterOfMass);

		public void Sleep()
		{
			sleeping = true;
			velocity = angularVelocity = Vector3.zero;
		}

		public void WakeUp() => sleeping = false;
		public bool IsSleeping() => sleeping;

		/// <summary>The inverse inertia applied to a world vector, from the body's first box or sphere.</summary>
		internal Vector3 InverseInertia(Vector3 v)
		{
			if (!shape)
				shape = gameObject.GetComponentsInChildren(typeof(Collider)).Cast<Collider>().FirstOrDefault(c => !c.isTrigger);
			Vector3 s = shape ? shape.HalfSize * 2 : Vector3.one;
			Vector3 inertia = new Vector3(s.y * s.y + s.z * s.z, s.x * s.x + s.z * s.z, s.x * s.x + s.y * s.y) * (mass / 12f);
			Quaternion r = transform.rotation;
			Vector3 local = Quaternion.Inverse(r) * v;
			return r * new Vector3(local.x / inertia.x, local.y / inertia.y, local.z / inertia.z);
		}

		internal void Integrate(float dt)
		{
			if (sleeping)
			{
				acceleration = velocityChange = torque = angularChange = Vector3.zero;
				return;
			}
			velocity += (acceleration + Physics.gravity) * dt + velocityChange;
			angularVelocity += InverseInertia(torque * dt) + angularChange;
			acceleration = velocityChange = torque = angularChange = Vector3.zero;
			angularVelocity *= 1f / (1f + angularDrag * dt);
			if (angularVelocity.magnitude > 7f)
				angularVelocity = angularVelocity.normalized * 7f;
			Vector3 center = worldCenterOfMass + velocity * dt;
			Quaternion rotation = transform.rotation;
			float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (turn > 0)
				rotation = Quaternion.AngleAxis(turn, angularVelocity) * rotation;
			transform.rotation = rotation;
			transform.position = center - rotation * centerOfMass;
		}

		/// <summary>Stops the body going into a static collider: an impulse at each corner inside it, then a push out.</summary>
		internal void Resolve(Collider own, Collider other, (Vector3 min, Vector3 max) box)
		{
			float deepest = 0;
			Vector3 pushOut = Vector3.zero;
			List<(Vector3 point, Vector3 normal, float depth)> contacts = new List<(Vector3, Vector3, float)>();
			foreach (Vector3 p in own.Corners())
				if (Physics.Inside(p, box))
					contacts.Add(Physics.Penetration(p, box));
			if (contacts.Count == 0)
				contacts.Add(Physics.Across(own.Bounds(), box));
			for (int pass = 0; pass < 4; pass++)
				foreach (var (point, normal, depth) in contacts)
				{
					Vector3 r = point - worldCenterOfMass;
					Vector3 v = GetPointVelocity(point);
					float vn = Vector3.Dot(v, normal);
					if (vn >= 0)
						continue;
					float k = 1f / mass + Vector3.Dot(normal, Vector3.Cross(InverseInertia(Vector3.Cross(r, normal)), r));
					float j = -vn / k;
					Vector3 tangent = v - normal * vn;
					Vector3 impulse = normal * j;
					if (tangent.sqrMagnitude > 1e-6f)
						impulse -= tangent.normalized * Math.Min(0.5f * j, tangent.magnitude / k);
					velocity += impulse / mass;
					angularVelocity += InverseInertia(Vector3.Cross(r, impulse));
				}
			foreach (var (point, normal, depth) in contacts)
				if (depth > deepest)
				{
					deepest = depth;
					pushOut = normal * depth;
				}
			transform.position += pushOut;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
		static List<(Rigidbody, Collider)> contacts = new List<(Rigidbody, Collider)>();
		static List<Collider> colliders = new List<Collider>();

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			ignored.Clear();
			triggers.Clear();
			contacts.Clear();
		}

		static (Collider, Collider) Pair(Collider a, Collider b) =>
			a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore)
				ignored.Add(Pair(collider1, collider2));
			else
				ignored.Remove(Pair(collider1, collider2));
		}

		internal static bool Inside(Vector3 p, (Vector3 min, Vector3 max) box, float skin = 0) =>
			p.x > box.min.x - skin && p.x < box.max.x + skin && p.y > box.min.y - skin && p.y < box.max.y + skin && p.z > box.min.z - skin && p.z < box.max.z + skin;

		static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b, float skin = 0)
		{
			for (int i = 0; i < 3; i++)
				if (a.min[i] > b.max[i] + skin || a.max[i] < b.min[i] - skin)
					return false;
			return true;
		}

		/// <summary>The nearest face of the box to a point inside it: the point, the face's outward normal and the depth.</summary>
		internal static (Vector3 point, Vector3 normal, float depth) Penetration(Vector3 p, (Vector3 min, Vector3 max) box)
		{
			float best = float.MaxValue;
			Vector3 normal = Vector3.up;
			for (int a = 0; a < 3; a++)
			{
				Vector3 n = Vector3.zero;
				if (box.max[a] - p[a] < best) { best = box.max[a] - p[a]; n[a] = 1; normal = n; }
				n = Vector3.zero;
				if (p[a] - box.min[a] < best) { best = p[a] - box.min[a]; n[a] = -1; normal = n; }
			}
			return (p, normal, best);
		}

		/// <summary>Where two boxes overlap: the overlap's middle, the face of the second box nearest to it, and the overlap's depth across that face.</summary>
		internal static (Vector3 point, Vector3 normal, float depth) Across((Vector3 min, Vector3 max) own, (Vector3 min, Vector3 max) box)
		{
			Vector3 lo = Vector3.zero, hi = Vector3.zero;
			for (int a = 0; a < 3; a++)
			{
				lo[a] = Math.Max(own.min[a], box.min[a]);
				hi[a] = Math.Min(own.max[a], box.max[a]);
			}
			var (point, normal, _) = Penetration((lo + hi) * 0.5f, box);
			int axis = Math.Abs(normal.x) > 0.5f ? 0 : Math.Abs(normal.y) > 0.5f ? 1 : 2;
			return (point, normal, (hi - lo)[axis]);
		}

		/// <summary>Two bodies that meet are pushed apart across their overlap, each moved and its velocity changed by its share of the masses.</summary>
		static void Separate(Rigidbody a, Rigidbody b, (Vector3 min, Vector3 max) own, (Vector3 min, Vector3 max) box)
		{
			var (_, normal, depth) = Across(own, box);
			// Only positions and velocities change here, and neither body is made to spin, whereas
			// Unity's contacts between bodies can also turn them.
			float share = b.mass / (a.mass + b.mass);
			a.transform.position += normal * (depth * share);
			b.transform.position -= normal * (depth * (1 - share));
			float closing = Vector3.Dot(a.velocity - b.velocity, normal);
			if (closing < 0)
			{
				a.velocity -= normal * (closing * share);
				b.velocity += normal * (closing * (1 - share));
			}
		}

		internal static void Step(List<GameObject> live)
		{
			float dt = Time.fixedDeltaTime;
			colliders = live.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();
			List<Rigidbody> bodies = live.Where(g => g.isActive).Select(g => g.rigidbody).Where(b => b).ToList();
			List<(Rigidbody, Collider)> touching = new List<(Rigidbody, Collider)>();
			List<Rigidbody> done = new List<Rigidbody>();
			HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody body in bodies)
			{
				body.Integrate(dt);
				List<Collider> own = colliders.Where(c => c.attachedRigidbody == body).ToList();
				foreach (Collider mine in own)
					foreach (Collider other in colliders)
					{
						if (other.attachedRigidbody == body || ignored.Contains(Pair(mine, other)))
							continue;
						var box = other.Bounds();
						// Only OnTriggerEnter is sent for triggers here, whereas Unity also sends
						// OnTriggerStay while they overlap and OnTriggerExit when they part.
						if (mine.isTrigger || other.isTrigger)
						{
							if (Overlap(mine.Bounds(), box) && overlapping.Add(Pair(mine, other)) && !triggers.Contains(Pair(mine, other)))
							{
								Send(mine, "OnTriggerEnter", other);
								Send(other, "OnTriggerEnter", mine);
							}
						}
						else if (!done.Contains(other.attachedRigidbody) && Overlap(mine.Bounds(), box, 0.02f))
						{
							// Two bodies meet once a step, when the first of them moves.
							if (Overlap(mine.Bounds(), box))
							{
								if (other.attachedRigidbody)
									Separate(body, other.attachedRigidbody, mine.Bounds(), box);
								else
									body.Resolve(mine, other, box);
							}
							// No OnCollisionStay is sent while the contact lasts, whereas Unity
							// sends it on every physics step of a lasting contact.
							if (!touching.Contains((body, other)))
							{
								touching.Add((body, other));
								if (!contacts.Contains((body, other)))
								{
									Send(mine, "OnCollisionEnter", new Collision { collider = other });
									Send(other, "OnCollisionEnter", new Collision { collider = mine });
								}
							}
						}
					}
				done.Add(body);
			}
			foreach (var (body, other) in contacts.Where(c => !touching.Contains(c) && c.Item1 && c.Item2))
			{
				Engine.SendMessage(body.gameObject, "OnCollisionExit", new Collision { collider = other });
				Engine.SendMessage(other.gameObject, "OnCollisionExit", new Collision { collider = body.collider });
			}
			contacts = touching;
			triggers = overlapping;
		}

		/// <summary>To the collider's object and, where another object holds its rigidbody, to that one too.</summary>
		static void Send(Collider to, string message, object arg)
		{
			Engine.SendMessage(to.gameObject, message, arg);
			Rigidbody holder = to.attachedRigidbody;
			if (holder && holder.gameObject != to.gameObject)
				Engine.SendMessage(holder.gameObject, message, arg);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -5)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			float nearest = distance;
			foreach (Collider c in Engine.Live().SelectMany(g => g.components.OfType<Collider>()))
			{
				if (!c.Live || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				var box = c.Bounds();
				if (Inside(origin, box) || !Enter(origin, d, box, out float t) || t > nearest)
					continue;
				nearest = t;
				hitInfo = new RaycastHit { point = origin + d * t, distance = t, collider = c };
			}
			return hitInfo.collider;
		}

		/// <summary>True when a collider's bounds, grown by the radius, meet the segment from start to end.</summary>
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layermask)
		{
			Vector3 d = end - start;
			foreach (Collider c in Engine.Live().SelectMany(g => g.components.OfType<Collider>()))
			{
				if (!c.Live || c.isTrigger || (layermask & (1 << c.gameObject.layer)) == 0)
					continue;
				var (min, max) = c.Bounds();
				var grown = (min - Vector3.one * radius, max + Vector3.one * radius);
				if (Inside(start, grown) || Enter(start, d.normalized, grown, out float t) && t <= d.magnitude)
					return true;
			}
			return false;
		}

		/// <summary>Where a ray from outside enters a box (the slab method).</summary>
		static bool Enter(Vector3 o, Vector3 d, (Vector3 min, Vector3 max) box, out float enter)
		{
			enter = 0;
			float exit = float.MaxValue;
			for (int a = 0; a < 3; a++)
			{
				if (Math.Abs(d[a]) < 1e-8f)
				{
					if (o[a] < box.min[a] || o[a] > box.max[a])
						return false;
					continue;
				}
				float t1 = (box.min[a] - o[a]) / d[a], t2 = (box.max[a] - o[a]) / d[a];
				if (t1 > t2)
					(t1, t2) = (t2, t1);
				enter = Math.Max(enter, t1);
				exit = Math.Min(exit, t2);
				if (enter > exit)
					return false;
			}
			return true;
		}
	}
}
