// Stand-in for Unity's 2D physics: Rigidbody2D, Collider2D (circle and box), DistanceJoint2D, Collision2D, Physics2D
// queries. On each fixed step, dynamic bodies (not kinematic) move by velocity and gravity (Physics.gravity, which
// the scripts' own trajectory preview uses too); a dynamic body is pushed out of what it overlaps and bounces off it
// (the normal component reflected, scaled by the larger bounciness of the two colliders' materials); a joint keeps its
// body within its distance. When two colliders start, keep and stop touching (at least one on a dynamic body, enabled,
// on active objects, on layers that meet), OnCollisionEnter2D/Stay2D/Exit2D, or OnTriggerEnter2D/Exit2D where either
// is a trigger, go to both objects' scripts, first to the one that was hit. No rotation dynamics, friction or solver.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		public float angularDrag { get; set; }
		[SerializeField] internal float gravityScale = 1;
		[SerializeField] internal float mass = 1;
		public void AddForce(Vector2 force) { velocity = (Vector3)velocity + force * (Time.fixedDeltaTime / mass); }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
				{
					var rb = t.go.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
		internal bool Active { get { return !destroyed && enableCalled; } }
		internal virtual bool Contains(Vector2 p, float pad) { return false; }
		/// <summary>The collider's shape in world space.</summary>
		internal virtual Shape World() { return new Shape(); }
	}

	/// <summary>A circle (c, r) or a box (centre c, unit axes ux/uy, half extents hx/hy) in world space.</summary>
	internal struct Shape
	{
		public bool circle;
		public Vector2 c, ux, uy;
		public float r, hx, hy;
	}

	public class CircleCollider2D : Collider2D
	{
		[SerializeField] internal float r = 0.5f;
		[SerializeField] internal Vector2 offset;
		public float radius { get { return r; } set { r = value; } }
		internal Vector2 Center { get { return transform.TransformPoint(offset); } }
		internal float WorldRadius
		{
			get { var s = transform.lossyScale; return r * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y)); }
		}
		internal override bool Contains(Vector2 p, float pad)
		{
			float rr = WorldRadius + pad;
			return (p - Center).sqrMagnitude <= rr * rr;
		}
		internal override Shape World() { return new Shape { circle = true, c = Center, r = WorldRadius }; }
	}

	public class BoxCollider2D : Collider2D
	{
		[SerializeField] internal Vector2 size = new Vector2(1, 1);
		[SerializeField] internal Vector2 offset;
		public Vector2 center { get { return offset; } set { offset = value; } }
		/// <summary>As Unity sizes a box added to an object with a sprite: to the sprite's size.</summary>
		internal void FitSprite()
		{
			var sprite = go.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null && sprite.sprite.size.x > 0) size = sprite.sprite.size;
		}
		/// <summary>The point of the box nearest to p, in world space.</summary>
		internal Vector2 Nearest(Vector2 p)
		{
			Vector2 local = transform.InverseTransformPoint(p);
			float hx = size.x / 2, hy = size.y / 2;
			float x = System.Math.Max(offset.x - hx, System.Math.Min(offset.x + hx, local.x));
			float y = System.Math.Max(offset.y - hy, System.Math.Min(offset.y + hy, local.y));
			return transform.TransformPoint(new Vector3(x, y, 0));
		}
		internal override bool Contains(Vector2 p, float pad)
		{
			return (Nearest(p) - p).sqrMagnitude <= pad * pad + 1e-8f;
		}
		internal override Shape World()
		{
			var q = transform.rotation;
			var s = transform.lossyScale;
			return new Shape
			{
				c = transform.TransformPoint(offset), ux = q * Vector3.right, uy = q * new Vector3(0, 1, 0),
				hx = size.x / 2 * System.Math.Abs(s.x), hy = size.y / 2 * System.Math.Abs(s.y)
			};
		}
	}

	public class DistanceJoint2D : Behaviour
	{
		public float distance { get; set; } = 1;
		public Rigidbody2D connectedBody { get; set; }
		[SerializeField] internal Vector2 connectedAnchor;
	}

	public class Collision2D
	{
		internal Collider2D other;
		public Collider2D collider { get { return other; } }
		public GameObject gameObject { get { return other.gameObject; } }
		public Rigidbody2D rigidbody { get { return other.attachedRigidbody; } }
		public Transform transform { get { return other.transform; } }
	}

	public struct RaycastHit2D
	{
		internal Collider2D col;
		public Transform transform { get { return col != null ? col.transform : null; } }
	}

	public static class Physics2D
	{
		static IEnumerable<Collider2D> Colliders(int mask)
		{
			foreach (var go in Engine.sceneObjects.ToArray())
			{
				if (!go.activeInHierarchy || (mask & (1 << go.layer)) == 0) continue;
				foreach (var c in go.components)
				{
					var col = c as Collider2D;
					if (col != null && col.Active) yield return col;
				}
			}
		}
		public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, ~0); }
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			foreach (var c in Colliders(layerMask)) if (c.Contains(point, radius)) return c;
			return null;
		}
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			var list = new List<Collider2D>();
			foreach (var c in Colliders(layerMask)) if (c.Contains(point, radius)) list.Add(c);
			return list.ToArray();
		}
		/// <summary>With a zero direction (the only use) this finds the collider at the point.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			foreach (var c in Colliders(~(1 << 2))) if (c.Contains(origin, 0)) return new RaycastHit2D { col = c };
			return new RaycastHit2D();
		}
		/// <summary>The collider at the point nearest the camera (lowest z), as the mouse messages pick it.</summary>
		internal static Collider2D Topmost(Vector2 point)
		{
			Collider2D top = null;
			foreach (var c in Colliders(~(1 << 2)))
				if (c.Contains(point, 0) && (top == null || c.transform.position.z < top.transform.position.z)) top = c;
			return top;
		}

		// ---- dynamics ----

		/// <summary>Which layers meet. The trajectory preview's ball ("ghost") meets only what it previews
		/// ("obstacles", "collectItem"); a ball spent on an urn's cap ("usedbullet") meets only the Default layer (the
		/// floor) and drops out; all other layers meet each other.</summary>
		static bool Meet(int a, int b) { return Allows(a, b) && Allows(b, a); }
		static bool Allows(int layer, int other)
		{
			if (layer == LayerMask.NameToLayer("ghost")) return other == LayerMask.NameToLayer("obstacles") || other == LayerMask.NameToLayer("collectItem");
			if (layer == LayerMask.NameToLayer("usedbullet")) return other == 0;
			return true;
		}

		const float Skin = 0.005f, MaxMove = 0.05f;

		struct Pair
		{
			public Collider2D hit, mover;
			public bool trigger;
		}
		static Dictionary<long, Pair> touching = new Dictionary<long, Pair>();

		static Rigidbody2D Dynamic(Collider2D c, Dictionary<Collider2D, Rigidbody2D> bodies)
		{
			Rigidbody2D rb;
			if (!bodies.TryGetValue(c, out rb)) bodies[c] = rb = c.attachedRigidbody;
			return rb != null && !rb.isKinematic ? rb : null;
		}

		internal static void Step(float dt)
		{
			var colliders = new List<Collider2D>();
			var movers = new List<Rigidbody2D>();
			var joints = new List<DistanceJoint2D>();
			foreach (var go in Engine.sceneObjects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.components)
				{
					if (c is Collider2D && ((Collider2D)c).Active) colliders.Add((Collider2D)c);
					else if (c is Rigidbody2D && !c.destroyed && !((Rigidbody2D)c).isKinematic) movers.Add((Rigidbody2D)c);
					else if (c is DistanceJoint2D && ((DistanceJoint2D)c).enableCalled) joints.Add((DistanceJoint2D)c);
				}
			}
			var bodies = new Dictionary<Collider2D, Rigidbody2D>();
			var now = new Dictionary<long, Pair>();
			float fastest = 0;
			foreach (var rb in movers) fastest = Math.Max(fastest, rb.velocity.magnitude * dt);
			int steps = Math.Min(20, Math.Max(1, (int)Math.Ceiling(fastest / MaxMove)));
			float h = dt / steps;
			for (int s = 0; s < steps; s++)
			{
				foreach (var rb in movers)
				{
					rb.velocity = (Vector3)rb.velocity + Physics.gravity * (rb.gravityScale * h);
					rb.transform.position = rb.transform.position + (Vector3)rb.velocity * h;
				}
				foreach (var j in joints) Hold(j);
				for (int i = 0; i < colliders.Count; i++)
				{
					var a = colliders[i];
					var ra = Dynamic(a, bodies);
					if (ra == null) continue;
					for (int k = 0; k < colliders.Count; k++)
					{
						var b = colliders[k];
						var rb = Dynamic(b, bodies);
						if (k == i || bodies[b] == ra || (rb != null && k < i) || !Meet(a.go.layer, b.go.layer)) continue;
						Vector2 n; float depth;
						if (!Touch(a.World(), b.World(), out n, out depth) || depth <= -Skin) continue;
						bool trigger = a.isTrigger || b.isTrigger;
						long key = ((long)a.id << 32) | (uint)b.id;
						if (!now.ContainsKey(key)) now[key] = new Pair { hit = b, mover = a, trigger = trigger };
						if (!trigger) Resolve(ra, rb, Math.Max(depth, 0), n, Math.Max(Bounciness(a), Bounciness(b)));
					}
				}
			}
			var before = touching;
			touching = now;
			foreach (var p in now)
				if (!before.ContainsKey(p.Key)) Send(p.Value, p.Value.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
				else if (!p.Value.trigger) Send(p.Value, "OnCollisionStay2D");
			foreach (var p in before)
				if (!now.ContainsKey(p.Key)) Send(p.Value, p.Value.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
		}

		static float Bounciness(Collider2D c) { return c.sharedMaterial != null ? c.sharedMaterial.bounciness : 0; }

		/// <summary>Pushes a out of b along n (from b to a) and reflects the approaching normal velocity.</summary>
		static void Resolve(Rigidbody2D a, Rigidbody2D b, float depth, Vector2 n, float bounciness)
		{
			float ia = 1 / a.mass, ib = b != null ? 1 / b.mass : 0, total = ia + ib;
			a.transform.position = a.transform.position + (Vector3)(n * (depth * ia / total));
			if (b != null) b.transform.position = b.transform.position - (Vector3)(n * (depth * ib / total));
			Vector2 vb = b != null ? b.velocity : Vector2.zero;
			float vn = Vector2.Dot(a.velocity - vb, n);
			if (vn >= 0) return;
			float j = -(1 + bounciness) * vn / total;
			a.velocity = (Vector3)a.velocity + n * (j * ia);
			if (b != null) b.velocity = b.velocity - n * (j * ib);
		}

		static void Hold(DistanceJoint2D joint)
		{
			var rb = joint.go.GetComponent<Rigidbody2D>();
			// A joint whose connected body is gone holds nothing (Box2D destroys a body's joints with it).
			if (rb == null || rb.isKinematic || ((object)joint.connectedBody != null && joint.connectedBody == null)) return;
			Vector2 anchor = joint.connectedBody != null ? (Vector2)joint.connectedBody.transform.TransformPoint(joint.connectedAnchor) : joint.connectedAnchor;
			Vector2 d = rb.transform.position - (Vector3)anchor;
			float len = d.magnitude;
			if (len <= joint.distance || len == 0) return;
			Vector2 dir = d * (1 / len);
			rb.transform.position = new Vector3(anchor.x + dir.x * joint.distance, anchor.y + dir.y * joint.distance, rb.transform.position.z);
			float outward = Vector2.Dot(rb.velocity, dir);
			if (outward > 0) rb.velocity = rb.velocity - dir * outward;
		}

		static void Send(Pair p, string message)
		{
			if (p.trigger)
			{
				p.hit.go.SendMessage(message, p.mover, SendMessageOptions.DontRequireReceiver);
				p.mover.go.SendMessage(message, p.hit, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				p.hit.go.SendMessage(message, new Collision2D { other = p.mover }, SendMessageOptions.DontRequireReceiver);
				p.mover.go.SendMessage(message, new Collision2D { other = p.hit }, SendMessageOptions.DontRequireReceiver);
			}
		}

		// ---- shapes ----

		/// <summary>Whether a and b overlap or nearly touch: n points from b to a, depth is the overlap (negative: the gap).</summary>
		static bool Touch(Shape a, Shape b, out Vector2 n, out float depth)
		{
			if (a.circle && b.circle)
			{
				Vector2 d = a.c - b.c;
				float len = d.magnitude;
				n = len > 1e-6f ? d * (1 / len) : new Vector2(0, 1);
				depth = a.r + b.r - len;
				return true;
			}
			if (a.circle || b.circle)
			{
				bool flip = b.circle;
				Shape c = flip ? b : a, box = flip ? a : b;
				CircleBox(c, box, out n, out depth);
				if (flip) n = n * -1;
				return true;
			}
			return BoxBox(a, b, out n, out depth);
		}

		static void CircleBox(Shape c, Shape box, out Vector2 n, out float depth)
		{
			Vector2 d = c.c - box.c;
			float px = Vector2.Dot(d, box.ux), py = Vector2.Dot(d, box.uy);
			float qx = Math.Max(-box.hx, Math.Min(box.hx, px)), qy = Math.Max(-box.hy, Math.Min(box.hy, py));
			if (qx != px || qy != py)
			{
				Vector2 diff = box.ux * (px - qx) + (Vector3)(box.uy * (py - qy));
				float len = diff.magnitude;
				n = diff * (1 / len);
				depth = c.r - len;
				return;
			}
			float dx = box.hx - Math.Abs(px), dy = box.hy - Math.Abs(py);
			if (dx < dy) { n = box.ux * (px < 0 ? -1 : 1); depth = c.r + dx; }
			else { n = box.uy * (py < 0 ? -1 : 1); depth = c.r + dy; }
		}

		static bool BoxBox(Shape a, Shape b, out Vector2 n, out float depth)
		{
			n = new Vector2(0, 1);
			depth = float.MaxValue;
			Vector2 d = a.c - b.c;
			foreach (var axis in new[] { a.ux, a.uy, b.ux, b.uy })
			{
				float ra = a.hx * Math.Abs(Vector2.Dot(a.ux, axis)) + a.hy * Math.Abs(Vector2.Dot(a.uy, axis));
				float rb = b.hx * Math.Abs(Vector2.Dot(b.ux, axis)) + b.hy * Math.Abs(Vector2.Dot(b.uy, axis));
				float dist = Vector2.Dot(d, axis), overlap = ra + rb - Math.Abs(dist);
				if (overlap < depth) { depth = overlap; n = axis * (dist < 0 ? -1 : 1); }
			}
			return true;
		}
	}
}
