// Stand-in for UnityEngine.Collider2D (Unity engine, 2D physics): base of the 2D colliders; every shape is handled as its box.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		[SerializeField] private bool m_IsTrigger;
		[SerializeField] private Vector2 m_Offset;
		[SerializeField] private PhysicsMaterial2D m_Material;

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		public Vector2 offset
		{
			get { return m_Offset; }
			set { m_Offset = value; }
		}

		public PhysicsMaterial2D sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		// The nearest Rigidbody2D on this object or a parent: the body this collider moves with.
		public Rigidbody2D attachedRigidbody
		{
			get { return Physics2DWorld.FindBody(this); }
		}

		// World-space axis-aligned box around the collider (rotation and scale of the whole hierarchy applied).
		public Bounds bounds
		{
			get
			{
				Vector2 min, max;
				GetWorldBox(out min, out max);
				Transform t = transform;
				float z = t != null ? t.position.z : 0f;
				Vector2 center = (min + max) * 0.5f;
				Vector2 size = max - min;
				return new Bounds(new Vector3(center.x, center.y, z), new Vector3(size.x, size.y, 0f));
			}
		}

		// Size of the shape's local box, before the transform (a shape other than a box gives its bounding box).
		internal virtual Vector2 LocalSize
		{
			get { return Vector2.zero; }
		}

		// The last world box worked out, and what it was worked out from.
		private int m_BoxVersion = -1;
		private Vector2 m_BoxOffset, m_BoxSize, m_BoxMin, m_BoxMax;

		internal void GetWorldBox(out Vector2 min, out Vector2 max)
		{
			Transform t = transform;
			Vector2 size = LocalSize;
			if (t != null && _BoxHolds(t) && m_BoxOffset.Equals(m_Offset) && m_BoxSize.Equals(size))
			{
				min = m_BoxMin;
				max = m_BoxMax;
				return;
			}
			Vector2 half = size * 0.5f;
			Vector2 c = m_Offset;
			if (t == null)
			{
				min = c - half;
				max = c + half;
				return;
			}
			Vector2 p0 = t.TransformPoint(new Vector3(c.x - half.x, c.y - half.y, 0f));
			Vector2 p1 = t.TransformPoint(new Vector3(c.x + half.x, c.y - half.y, 0f));
			Vector2 p2 = t.TransformPoint(new Vector3(c.x - half.x, c.y + half.y, 0f));
			Vector2 p3 = t.TransformPoint(new Vector3(c.x + half.x, c.y + half.y, 0f));
			min = new Vector2(Mathf.Min(Mathf.Min(p0.x, p1.x), Mathf.Min(p2.x, p3.x)), Mathf.Min(Mathf.Min(p0.y, p1.y), Mathf.Min(p2.y, p3.y)));
			max = new Vector2(Mathf.Max(Mathf.Max(p0.x, p1.x), Mathf.Max(p2.x, p3.x)), Mathf.Max(Mathf.Max(p0.y, p1.y), Mathf.Max(p2.y, p3.y)));
			KeepBox(min, max);
		}

		private bool _BoxHolds(Transform t)
		{
			for (; t != null; t = t.m_Parent)
				if (t.m_Stamp > m_BoxVersion) return false;
			return true;
		}

		// The physics step moved the collider's body: its box, moved along, is the world box now.
		internal void KeepBox(Vector2 min, Vector2 max)
		{
			m_BoxVersion = Transform.s_Version;
			m_BoxOffset = m_Offset;
			m_BoxSize = LocalSize;
			m_BoxMin = min;
			m_BoxMax = max;
		}

		internal override void OnEngineAttach()
		{
			Physics2DWorld.Register(this);
		}

		internal override void OnEngineDetach()
		{
			Physics2DWorld.Unregister(this);
		}
	}
}
