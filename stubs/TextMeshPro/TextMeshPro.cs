// Stand-in for TMPro.TextMeshPro (TextMesh Pro): a text drawn in the world by a mesh renderer.
namespace TMPro
{
	public class TextMeshPro : TMP_Text
	{
	}
}
