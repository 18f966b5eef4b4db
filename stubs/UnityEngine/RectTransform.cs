// Stand-in for UnityEngine.RectTransform (Unity engine): anchors, pivot, size, anchored position over Transform.localPosition.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        Vector2 ParentSize
        {
            get { return m_Parent is RectTransform p ? p.rect.size : Vector2.zero; }
        }

        Vector2 AnchorReference
        {
            get
            {
                if (!(m_Parent is RectTransform p)) return Vector2.zero;
                Rect pr = p.rect;
                Vector2 amin = pr.min + Vector2.Scale(m_AnchorMin, pr.size);
                Vector2 amax = pr.min + Vector2.Scale(m_AnchorMax, pr.size);
                return new Vector2(Mathf.LerpUnclamped(amin.x, amax.x, m_Pivot.x), Mathf.LerpUnclamped(amin.y, amax.y, m_Pivot.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get { Vector3 lp = localPosition; return new Vector2(lp.x, lp.y) - AnchorReference; }
            set { Vector2 r = AnchorReference; localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        public Rect rect
        {
            get
            {
                Vector2 size = Vector2.Scale(ParentSize, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }
    }
}
