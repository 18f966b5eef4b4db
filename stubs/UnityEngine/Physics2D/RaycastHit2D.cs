// Stand-in for UnityEngine.RaycastHit2D (Unity engine, 2D physics): one hit of a ray or box cast.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		private Collider2D m_Collider;
		private Vector2 m_Point;
		private Vector2 m_Normal;
		private float m_Distance;

		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
		{
			m_Collider = collider;
			m_Point = point;
			m_Normal = normal;
			m_Distance = distance;
		}

		public Collider2D collider { get { return m_Collider; } }
		public Vector2 point { get { return m_Point; } set { m_Point = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
	}
}
