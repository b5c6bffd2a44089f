// Stand-in for the Unity engine (UnityEngine): 2D physics with boxes and circles, gravity, bodies that
// stand on what they hit, collision and trigger messages and line casts; and the 3D Rigidbody that
// only falls. Scale and rotation are not applied to collider shapes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's 2D physics. On each fixed step, forces and gravity are integrated, and
	/// dynamic bodies move in pieces of at most 0.1 units and are pushed out of other bodies' solid
	/// colliders. Then 3D bodies are stepped, and overlapping pairs are compared with the previous
	/// step's contacts to send Enter, Stay and Exit messages.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public bool fixedAngle;
		public float gravityScale = 1f;
		Vector2 force;
		float torque;

		public void AddForce(Vector2 add) { force += add; }
		public void AddTorque(float add) { torque += add; }

		/// <summary>Forces act over one step on a body of mass 1, as Unity's default force mode does.</summary>
		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				velocity += (Physics2D.gravity * gravityScale + force) * dt;
				angularVelocity += torque * dt;
				if (!fixedAngle) transform.Rotate(new Vector3(0, 0, angularVelocity * dt));
			}
			force = Vector2.zero;
			torque = 0;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal Vector2 center { get { return transform.position; } }

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body) return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float fraction;

		public Transform transform { get { return collider ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
	}

	public struct LayerMask
	{
		public int value;

		/// <summary>
		/// The layer names are fixed here, unlike Unity, which reads them from the project's layer
		/// settings.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Damage", "Player" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		internal static readonly HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();
		const float touching = 0.01f;

		/// <summary>The first enabled collider on a layer in the mask that the line crosses; one that holds the start is hit at once.</summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = ~(1 << 2))
		{
			RaycastHit2D best = new RaycastHit2D { fraction = float.MaxValue };
			foreach (Collider2D c in Host.Live<Collider2D>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = Cross(c, start, end);
				if (t >= 0 && t < best.fraction) best = new RaycastHit2D { collider = c, fraction = t };
			}
			return best.collider ? best : new RaycastHit2D();
		}

		static float Cross(Collider2D c, Vector2 start, Vector2 end)
		{
			Vector2 d = end - start;
			if (c is CircleCollider2D circle)
			{
				Vector2 f = start - c.center;
				float a = Vector2.Dot(d, d), b = 2 * Vector2.Dot(f, d), k = Vector2.Dot(f, f) - circle.radius * circle.radius;
				if (k <= 0) return 0;
				float disc = b * b - 4 * a * k;
				if (a == 0 || disc < 0) return -1;
				float t = (-b - (float)Math.Sqrt(disc)) / (2 * a);
				return t >= 0 && t <= 1 ? t : -1;
			}
			Vector2 half = ((BoxCollider2D)c).size / 2, min = c.center - half, max = c.center + half;
			float enter = 0, exit = 1;
			for (int axis = 0; axis < 2; axis++)
			{
				float s = start[axis], dir = d[axis], lo = min[axis], hi = max[axis];
				if (Math.Abs(dir) < 1e-9f)
				{
					if (s < lo || s > hi) return -1;
					continue;
				}
				float t1 = (lo - s) / dir, t2 = (hi - s) / dir;
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			return enter <= exit ? enter : -1;
		}

		/// <summary>
		/// How far a overlaps b, and the direction that pushes a out of b; a depth of 0 or less is apart.
		/// </summary>
		static float Overlap(Collider2D a, Collider2D b, out Vector2 normal)
		{
			normal = new Vector2(0, 1);
			Vector2 delta = a.center - b.center;
			CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
			if (ca && cb)
			{
				float dist = delta.magnitude;
				if (dist > 1e-6f) normal = delta / dist;
				return ca.radius + cb.radius - dist;
			}
			if (ca || cb)
			{
				CircleCollider2D circle = ca ?? cb;
				BoxCollider2D box = (BoxCollider2D)(ca ? b : a);
				Vector2 half = box.size / 2, from = circle.center - box.center;
				Vector2 near = new Vector2(Mathf.Clamp(from.x, -half.x, half.x), Mathf.Clamp(from.y, -half.y, half.y));
				Vector2 away = from - near;
				float depth;
				if (away.magnitude > 1e-6f)
				{
					depth = circle.radius - away.magnitude;
					normal = away / away.magnitude;
				}
				else
				{
					depth = BoxDepth(from, half, new Vector2(circle.radius, circle.radius), out normal);
				}
				if (cb) normal = -normal;
				return depth;
			}
			return BoxDepth(delta, ((BoxCollider2D)a).size / 2, ((BoxCollider2D)b).size / 2, out normal);
		}

		static float BoxDepth(Vector2 delta, Vector2 halfA, Vector2 halfB, out Vector2 normal)
		{
			float px = halfA.x + halfB.x - Math.Abs(delta.x), py = halfA.y + halfB.y - Math.Abs(delta.y);
			normal = px < py ? new Vector2(Mathf.Sign(delta.x), 0) : new Vector2(0, Mathf.Sign(delta.y));
			return Math.Min(px, py);
		}

		/// <summary>
		/// One fixed step: bodies move (in short pieces, so a fast body does not pass through the ground),
		/// dynamic bodies are pushed out of solid colliders, then contacts that began, stayed or ended are
		/// told to both objects.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Collider2D> colliders = Host.Live<Collider2D>().FindAll(c => c.enabled);
			List<Tuple<Collider2D, Rigidbody2D>> solid = colliders.FindAll(c => !c.isTrigger).ConvertAll(c => Tuple.Create(c, c.attachedRigidbody));
			foreach (Rigidbody2D body in Host.Live<Rigidbody2D>())
			{
				body.Integrate(dt);
				if (body.isKinematic) continue;
				Vector2 move = body.velocity * dt;
				int pieces = Math.Max(1, (int)Math.Ceiling(move.magnitude / 0.1f));
				for (int i = 0; i < pieces; i++)
				{
					body.transform.position += (Vector3)(move / pieces);
					foreach (Tuple<Collider2D, Rigidbody2D> mine in solid)
					{
						if (mine.Item2 != body) continue;
						Collider2D own = mine.Item1;
						foreach (Tuple<Collider2D, Rigidbody2D> theirs in solid)
						{
							if (theirs.Item2 == body) continue;
							Collider2D other = theirs.Item1;
							float depth = Overlap(own, other, out Vector2 normal);
							if (depth <= 0) continue;
							body.transform.position += (Vector3)(normal * depth);
							float into = Vector2.Dot(body.velocity, normal);
							// Only the part of the velocity that points into the surface is
							// removed. There is no friction or bounce, whereas Unity's default 2D
							// material has friction.
							if (into < 0) body.velocity -= normal * into;
						}
					}
				}
			}
			foreach (Rigidbody body in Host.Live<Rigidbody>()) body.Step(dt);

			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ba = a.attachedRigidbody, bb = b.attachedRigidbody;
					if (ba == bb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynamic = ba && !ba.isKinematic || bb && !bb.isKinematic;
					if (!trigger && !dynamic || Overlap(a, b, out _) < -touching) continue;
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
					now.Add(pair);
					Tell(pair, contacts.Contains(pair) ? "Stay" : "Enter");
				}
			}
			foreach (Tuple<Collider2D, Collider2D> gone in contacts)
			{
				if (!now.Contains(gone) && gone.Item1 && gone.Item2) Tell(gone, "Exit");
			}
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static void Tell(Tuple<Collider2D, Collider2D> pair, string phase)
		{
			Collider2D a = pair.Item1, b = pair.Item2;
			if (a.isTrigger || b.isTrigger)
			{
				a.gameObject.SendMessage("OnTrigger" + phase + "2D", b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTrigger" + phase + "2D", a, SendMessageOptions.DontRequireReceiver);
				return;
			}
			a.gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D { collider = b }, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D { collider = a }, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>The 3D body: it falls and spins; nothing collides with it here.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;

		internal void Step(float dt)
		{
			// The 3D body falls with Physics2D.gravity here. Unity uses Physics.gravity, so
			// changing the 2D gravity also changes this body's fall.
			velocity += (Vector3)Physics2D.gravity * dt;
			transform.position += velocity * dt;
			transform.Rotate(angularVelocity * (dt * 180f / Mathf.PI));
		}
	}
}
