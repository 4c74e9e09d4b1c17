// Stand-in for UnityEngine.Transform: the parent/child hierarchy with local and world position, rotation and scale.
// Setting parent keeps the world placement, as Unity 4 does.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parent_;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lpos, lscale = Vector3.one;
		Quaternion lrot = Quaternion.identity;

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }

		public Vector3 position
		{
			get { return parent_ == null ? lpos : parent_.TransformPoint(lpos); }
			set { lpos = parent_ == null ? value : parent_.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parent_ == null ? lrot : parent_.rotation * lrot; }
			set { lrot = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}
		internal Vector3 lossyScale
		{
			get { return parent_ == null ? lscale : Vector3.Scale(parent_.lossyScale, lscale); }
		}

		public Transform parent
		{
			get { return parent_; }
			set
			{
				if (value == parent_) return;
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				if (parent_ != null) parent_.children.Remove(this);
				parent_ = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				lscale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				Engine.Reparented(go);
			}
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An out-of-range index throws the list's ArgumentOutOfRangeException here. Unity throws
		/// its own "Transform child out of bounds" exception.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string path)
		{
			Transform cur = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (var c in cur.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}
		public Transform FindChild(string path) { return Find(path); }
		public void DetachChildren()
		{
			foreach (var c in children.ToArray()) c.parent = null;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = lpos + lrot * Vector3.Scale(lscale, p);
			return parent_ == null ? local : parent_.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parent_ == null ? p : parent_.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(lrot) * (inParent - lpos);
			return new Vector3(Div(v.x, lscale.x), Div(v.y, lscale.y), Div(v.z, lscale.z));
		}

		public void Translate(Vector3 d) { Translate(d, Space.Self); }
		public void Translate(Vector3 d, Space space)
		{
			position = position + (space == Space.World ? d : rotation * d);
		}
		public void Rotate(Vector3 euler) { Rotate(euler.x, euler.y, euler.z); }
		public void Rotate(float x, float y, float z) { lrot = lrot * Quaternion.Euler(x, y, z); }
	}
}
