// Stand-in for UnityEngine.Rigidbody2D (Unity engine, 2D physics): a body moved by velocity, gravity and forces (it does not turn).
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		[SerializeField] private float m_Mass = 1f;
		[SerializeField] private float m_GravityScale = 1f;
		[SerializeField] private bool m_IsKinematic;
		[System.NonSerialized] private Vector2 m_Velocity;
		[System.NonSerialized] private float m_AngularVelocity;
		[System.NonSerialized] internal Vector2 m_Force;

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		// Degrees per second. Kept and fed by torques, but the stand-in never turns a body.
		public float angularVelocity
		{
			get { return m_AngularVelocity; }
			set { m_AngularVelocity = value; }
		}

		public float mass
		{
			get { return m_Mass; }
			set { m_Mass = Mathf.Max(0.0001f, value); }
		}

		public float gravityScale
		{
			get { return m_GravityScale; }
			set { m_GravityScale = value; }
		}

		public void AddForce(Vector2 force)
		{
			AddForce(force, ForceMode2D.Force);
		}

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (m_IsKinematic)
			{
				return;
			}
			if (mode == ForceMode2D.Impulse)
			{
				m_Velocity += force / m_Mass;
			}
			else
			{
				m_Force += force;
			}
		}

		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
		{
			if (m_IsKinematic)
			{
				return;
			}
			AddForce(force, mode);
			// Torque about the body's centre: feeds angularVelocity (degrees/s) the way a box of this size would.
			Vector2 center, size;
			Physics2DWorld.GetBodyBox(this, out center, out size);
			Vector2 r = position - center;
			float torque = r.x * force.y - r.y * force.x;
			float inertia = m_Mass * (size.x * size.x + size.y * size.y) / 12f;
			if (inertia <= 0f)
			{
				return;
			}
			float dw = torque / inertia * Mathf.Rad2Deg;
			m_AngularVelocity += mode == ForceMode2D.Impulse ? dw : dw * Time.fixedDeltaTime;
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
