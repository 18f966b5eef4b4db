// Stand-in for UnityEngine.PhysicsMaterial2D (Unity engine, 2D physics): surface friction of a collider.
namespace UnityEngine
{
	public class PhysicsMaterial2D : Object
	{
		private float m_Friction = 0.4f;

		public PhysicsMaterial2D()
		{
		}

		// Used by the stand-in's contact solver (tangential damping of resting bodies).
		public float friction
		{
			get { return m_Friction; }
			set { m_Friction = Mathf.Max(0f, value); }
		}
	}
}
