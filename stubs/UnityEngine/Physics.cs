// Stands in for the Unity engine: plain axis-aligned box physics, rigidbodies, contacts, triggers, raycasts and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	public struct LayerMask
	{
		/// <summary>
		/// Layer names are fixed in code here instead of being read from the project's layer
		/// settings as in Unity, and unnamed slots hold null.
		/// </summary>
		static readonly string[] sNames = new string[32];
		static LayerMask()
		{
			string[] n = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
				"Obstacles", "Enemy", "Pickups", "Gadget", "Player", "LevelBlocks" };
			Array.Copy(n, sNames, n.Length);
		}

		public static int NameToLayer(string layerName) { return Array.IndexOf(sNames, layerName); }
	}

	public class Collider : Component
	{
		bool pEnabled = true;
		public bool enabled { get { return pEnabled; } set { pEnabled = value; } }
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		/// <summary>
		/// Colliders other than BoxCollider give no box here, so they never collide, trigger or get
		/// hit by a raycast, unlike Unity.
		/// </summary>
		internal virtual bool GetBox(out Vector3 min, out Vector3 max) { min = max = transform.position; return false; }

		internal bool Takes { get { return !pDestroyed && pEnabled && !gameObject.pAsset && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// rotation is ignored: an axis-aligned box of center/size times the lossy scale
		internal override bool GetBox(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(center, s);
			Vector3 h = Vector3.Scale(size, s) * 0.5f;
			h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
			min = c - h;
			max = c + h;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		internal Vector3 pAccel;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force) { pAccel += force / mass; }

		internal bool Frozen(int axis) { return ((int)constraints & (2 << axis)) != 0; }
	}

	public struct ContactPoint
	{
		internal Vector3 pPoint, pNormal;
		public Vector3 point { get { return pPoint; } }
		public Vector3 normal { get { return pNormal; } }
	}

	public class Collision
	{
		internal ContactPoint[] pContacts;
		internal Collider pCollider;
		public ContactPoint[] contacts { get { return pContacts; } }
		public GameObject gameObject { get { return pCollider.gameObject; } }
	}

	public struct RaycastHit
	{
		internal Collider pCollider;
		public float distance { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Transform transform
		{
			get
			{
				if (pCollider == null) return null;
				Rigidbody rb = pCollider.attachedRigidbody;
				return rb != null ? rb.transform : pCollider.transform;
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		struct Box { internal Collider c; internal Vector3 min, max; }
		class Contact { internal Collider a, b; internal Vector3 normal, point; }

		const float Eps = 1e-4f;
		static Dictionary<(int, int), Contact> sTouching = new Dictionary<(int, int), Contact>();
		static Dictionary<(int, int), (Collider, Collider)> sTriggers = new Dictionary<(int, int), (Collider, Collider)>();

		internal static void Reset()
		{
			sTouching.Clear();
			sTriggers.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float eps)
		{
			for (int i = 0; i < 3; i++)
				if (amax[i] - bmin[i] <= eps || bmax[i] - amin[i] <= eps) return false;
			return true;
		}

		static List<Box> LiveBoxes()
		{
			var boxes = new List<Box>();
			foreach (Collider c in Engine.sColliders)
				if (c.Takes && c.GetBox(out Vector3 min, out Vector3 max)) boxes.Add(new Box { c = c, min = min, max = max });
			return boxes;
		}

		// A body's own colliders and those below or above it in its hierarchy take no part in its tests.
		static bool Related(Rigidbody rb, Collider c)
		{
			return c.transform.IsChildOf(rb.transform) || rb.transform.IsChildOf(c.transform);
		}

		static bool Owns(Rigidbody rb, Collider c) { return c.attachedRigidbody == rb; }

		internal static void Step(float dt)
		{
			List<Box> all = LiveBoxes();
			var contacts = new Dictionary<(int, int), Contact>();
			var triggers = new Dictionary<(int, int), (Collider, Collider)>();
			foreach (Rigidbody rb in Engine.sBodies.ToArray())
			{
				if (rb.pDestroyed || rb.gameObject.pAsset || !rb.gameObject.activeInHierarchy) continue;
				List<Box> own = all.Where(b => b.c.transform.IsChildOf(rb.transform) && Owns(rb, b.c)).ToList();
				List<Box> others = all.Where(b => !Related(rb, b.c)).ToList();
				Move(rb, dt, own, others, contacts);
				// trigger overlaps where the body's boxes are now
				foreach (Box b in own)
				{
					b.c.GetBox(out Vector3 min, out Vector3 max);
					foreach (Box o in others)
						if ((b.c.isTrigger || o.c.isTrigger) && Overlap(min, max, o.min, o.max, 0f))
							triggers[Key(b.c, o.c)] = (b.c, o.c);
				}
			}
			// messages once everything has moved
			foreach (var pair in contacts)
			{
				Contact k = pair.Value;
				string msg = sTouching.ContainsKey(pair.Key) ? "OnCollisionStay" : "OnCollisionEnter";
				SendCollision(msg, k.a, k.b, k.normal, k.point);
				SendCollision(msg, k.b, k.a, Flip(k.normal), k.point);
			}
			foreach (var pair in sTouching)
				if (!contacts.ContainsKey(pair.Key) && Alive(pair.Value.a) && Alive(pair.Value.b))
				{
					Contact k = pair.Value;
					SendCollision("OnCollisionExit", k.a, k.b, k.normal, k.point);
					SendCollision("OnCollisionExit", k.b, k.a, Flip(k.normal), k.point);
				}
			sTouching = contacts;
			foreach (var pair in triggers)
				if (!sTriggers.ContainsKey(pair.Key)) SendTrigger("OnTriggerEnter", pair.Value.Item1, pair.Value.Item2);
			foreach (var pair in sTriggers)
				if (!triggers.ContainsKey(pair.Key) && Alive(pair.Value.Item1) && Alive(pair.Value.Item2))
					SendTrigger("OnTriggerExit", pair.Value.Item1, pair.Value.Item2);
			sTriggers = triggers;
		}

		static bool Alive(Collider c) { return !c.pDestroyed; }
		static Vector3 Flip(Vector3 n) { return new Vector3(0f - n.x, 0f - n.y, 0f - n.z); }

		static (int, int) Key(Collider a, Collider b) { return a.pId < b.pId ? (a.pId, b.pId) : (b.pId, a.pId); }

		/// <summary>
		/// Only the position changes, so bodies never rotate here, whereas a Unity rigidbody turns
		/// in response to contacts unless its rotation is frozen.
		/// </summary>
		static void Move(Rigidbody rb, float dt, List<Box> own, List<Box> others, Dictionary<(int, int), Contact> contacts)
		{
			Transform t = rb.transform;
			Vector3 start = t.position, pos = start;
			if (rb.isKinematic)
			{
				rb.pAccel = Vector3.zero;
				t.position = pos;
				return;
			}
			Vector3 v = rb.velocity;
			if (rb.useGravity) v += gravity * dt;
			v += rb.pAccel * dt;
			rb.pAccel = Vector3.zero;
			for (int i = 0; i < 3; i++) if (rb.Frozen(i)) v[i] = 0f;

			var solid = own.Where(b => !b.c.isTrigger).ToList();
			var walls = others.Where(b => !b.c.isTrigger).ToList();
			// offsets of the body's boxes from its position
			var offMin = solid.Select(b => b.min - start).ToList();
			var offMax = solid.Select(b => b.max - start).ToList();

			// move one axis at a time (y, x, z) and stop at the first face entered
			foreach (int axis in new[] { 1, 0, 2 })
			{
				float d = v[axis] * dt;
				if (d == 0f) continue;
				Vector3 before = pos;
				pos[axis] += d;
				for (int i = 0; i < solid.Count; i++)
					foreach (Box w in walls)
					{
						if (Overlap(before + offMin[i], before + offMax[i], w.min, w.max, Eps)) continue;
						if (!Overlap(pos + offMin[i], pos + offMax[i], w.min, w.max, Eps)) continue;
						Vector3 n = Vector3.zero;
						if (d > 0f) { pos[axis] -= (pos + offMax[i])[axis] - w.min[axis]; n[axis] = -1f; }
						else { pos[axis] += w.max[axis] - (pos + offMin[i])[axis]; n[axis] = 1f; }
						// Velocity into the face is zeroed with no bounce, and motion along the
						// face keeps its speed, unlike Unity, whose default physic material
						// applies friction.
						if (v[axis] * d > 0f) v[axis] = 0f;
						AddContact(contacts, solid[i].c, w.c, n, pos + offMin[i], pos + offMax[i], w);
					}
			}
			// anything still overlapping: push out along the free axis of least penetration
			for (int i = 0; i < solid.Count; i++)
				foreach (Box w in walls)
				{
					Vector3 min = pos + offMin[i], max = pos + offMax[i];
					if (!Overlap(min, max, w.min, w.max, Eps)) continue;
					int best = -1;
					float push = 0f;
					for (int a = 0; a < 3; a++)
					{
						if (rb.Frozen(a)) continue;
						float up = w.max[a] - min[a], down = max[a] - w.min[a];
						float p = up < down ? up : -down;
						if (best < 0 || Math.Abs(p) < Math.Abs(push)) { best = a; push = p; }
					}
					if (best < 0) continue;
					pos[best] += push;
					Vector3 n = Vector3.zero;
					n[best] = Math.Sign(push);
					if (v[best] * push < 0f) v[best] = 0f;
					AddContact(contacts, solid[i].c, w.c, n, pos + offMin[i], pos + offMax[i], w);
				}
			rb.velocity = v;
			t.position = pos;
		}

		static void AddContact(Dictionary<(int, int), Contact> contacts, Collider a, Collider b, Vector3 n, Vector3 amin, Vector3 amax, Box w)
		{
			var key = Key(a, b);
			if (contacts.ContainsKey(key)) return;
			Vector3 p = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (n[i] != 0f) p[i] = n[i] > 0f ? w.max[i] : w.min[i];
				else p[i] = (Math.Max(amin[i], w.min[i]) + Math.Min(amax[i], w.max[i])) * 0.5f;
			}
			contacts[key] = new Contact { a = a, b = b, normal = n, point = p };
		}

		// to the collider's object and, when it differs, the object of its rigidbody
		static IEnumerable<GameObject> Receivers(Collider c)
		{
			yield return c.gameObject;
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) yield return rb.gameObject;
		}

		static void SendCollision(string msg, Collider self, Collider other, Vector3 normal, Vector3 point)
		{
			// Each Collision holds one contact point and no relative velocity, while Unity can
			// report several points for one collision.
			var col = new Collision
			{
				pCollider = other,
				pContacts = new[] { new ContactPoint { pPoint = point, pNormal = normal } }
			};
			foreach (GameObject go in Receivers(self).ToArray()) SendAll(go, msg, col);
		}

		static void SendTrigger(string msg, Collider a, Collider b)
		{
			foreach (GameObject go in Receivers(a).ToArray()) SendAll(go, msg, b);
			foreach (GameObject go in Receivers(b).ToArray()) SendAll(go, msg, a);
		}

		// physics messages also reach disabled behaviours, as in Unity
		static void SendAll(GameObject go, string msg, object arg)
		{
			if (go.pDestroyed || !go.activeInHierarchy) return;
			foreach (MonoBehaviour b in go.pComponents.OfType<MonoBehaviour>().ToArray())
				if (!b.pDestroyed && b.pAwoken) Messages.Call(b, msg, arg, true);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return Raycast(origin, direction, out RaycastHit hit, distance, layerMask);
		}

		// the nearest enabled solid box in the mask; boxes holding the origin are not hit
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			float best = float.MaxValue;
			foreach (Box b in LiveBoxes())
			{
				// Triggers are always skipped here, unlike Unity, whose raycasts hit triggers by
				// default through Physics.queriesHitTriggers.
				if (b.c.isTrigger || (layerMask & (1 << b.c.gameObject.layer)) == 0) continue;
				if (Inside(origin, b)) continue;
				float tmin = 0f, tmax = float.MaxValue;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(dir[i]) < 1e-9f)
					{
						if (origin[i] < b.min[i] || origin[i] > b.max[i]) miss = true;
						continue;
					}
					float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) miss = true;
				}
				if (miss || axis < 0 || tmin > distance || tmin >= best) continue;
				best = tmin;
				Vector3 n = Vector3.zero;
				n[axis] = dir[axis] > 0f ? -1f : 1f;
				hitInfo = new RaycastHit { pCollider = b.c, distance = tmin, point = origin + dir * tmin, normal = n };
			}
			return best < float.MaxValue;
		}

		static bool Inside(Vector3 p, Box b)
		{
			for (int i = 0; i < 3; i++) if (p[i] <= b.min[i] || p[i] >= b.max[i]) return false;
			return true;
		}
	}
}
