// Stand-in for UnityEngine.UI controls (Selectable): driven by code (no pointer simulation).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerEnterHandler, ISelectHandler, IDeselectHandler
    {
        static readonly List<Selectable> s_List = new List<Selectable>();
        public static List<Selectable> allSelectables { get { return s_List; } }

        [SerializeField] Graphic m_TargetGraphic;

        protected override void Awake()
        {
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }
        protected override void OnEnable() { if (!s_List.Contains(this)) s_List.Add(this); }
        protected override void OnDisable() { s_List.Remove(this); }

        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }
}
