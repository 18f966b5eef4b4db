// Stand-in for UnityEngine.ForceMode2D (Unity engine, 2D physics).
namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1
	}
}
