// Stand-in for UnityEngine.BoxCollider2D (Unity engine, 2D physics): a box collider of a given local size.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		[SerializeField] private Vector2 m_Size = Vector2.one;

		public Vector2 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override Vector2 LocalSize
		{
			get { return m_Size; }
		}
	}
}
