// Stand-in for UnityEngine.UI graphics (Graphic, MaskableGraphic, Image, Text): properties only, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;

        static Material s_DefaultUI;
        public static Material defaultGraphicMaterial
        {
            get { if (s_DefaultUI == null) s_DefaultUI = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" }; return s_DefaultUI; }
        }

        public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; SetMaterialDirty(); } }

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; SetVerticesDirty(); }
        }
    }
}
