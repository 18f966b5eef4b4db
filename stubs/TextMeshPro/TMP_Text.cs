// Stand-in for TMPro.TMP_Text (TextMesh Pro): the shared base of the UI and world-space texts.
using UnityEngine;

namespace TMPro
{
	public abstract class TMP_Text : MonoBehaviour
	{
		[SerializeField] protected string m_text = string.Empty;
		[SerializeField] protected Color m_fontColor = Color.white;
		[SerializeField] protected float m_fontSize = 36f;

		// Read by the host's `screen` command like any other text component.
		public string text
		{
			get { return m_text; }
			set { m_text = value ?? string.Empty; }
		}

		public float alpha
		{
			get { return m_fontColor.a; }
			set { m_fontColor.a = value; }
		}

		public float fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}
	}
}
