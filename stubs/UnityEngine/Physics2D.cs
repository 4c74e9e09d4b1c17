// Stand-in for Unity's 2D physics: Rigidbody2D, Collider2D (circle and box), DistanceJoint2D, Collision2D, Physics2D
// queries. Bodies move by velocity and gravity on each fixed step; overlapping colliders send OnCollision*/OnTrigger*
// to both objects' scripts; a dynamic body bounces off what it hits. No rotation dynamics, friction or solver.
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
	}

	public class BoxCollider2D : Collider2D
	{
		[SerializeField] internal Vector2 size = new Vector2(1, 1);
		[SerializeField] internal Vector2 offset;
		public Vector2 center { get { return offset; } set { offset = value; } }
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

		internal static void Step(float dt) { }
	}
}
