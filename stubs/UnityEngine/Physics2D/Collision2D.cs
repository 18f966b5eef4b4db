// Stand-in for UnityEngine.Collision2D (Unity engine, 2D physics): what OnCollision*2D receives about the other side.
namespace UnityEngine
{
	public class Collision2D
	{
		internal Collider2D m_Collider;
		internal Rigidbody2D m_Rigidbody;
		internal Vector2 m_RelativeVelocity;

		// The other collider and its body.
		public Collider2D collider { get { return m_Collider; } }

		public GameObject gameObject
		{
			get
			{
				if (m_Rigidbody != null) return m_Rigidbody.gameObject;
				return m_Collider != null ? m_Collider.gameObject : null;
			}
		}

		// Velocity of the other side relative to the receiver, at the moment of impact.
		public Vector2 relativeVelocity { get { return m_RelativeVelocity; } }
	}
}
