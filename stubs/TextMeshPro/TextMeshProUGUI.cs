// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro): a text drawn on a UI canvas.
namespace TMPro
{
	public class TextMeshProUGUI : TMP_Text
	{
	}
}
