// Stand-in for UnityEngine.EventSystems (EventSystem, UIBehaviour, event data, pointer handler interfaces, ExecuteEvents): no pointer input is simulated; ExecuteEvents delivers events sent by code.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 scrollDelta { get; set; }
        public override string ToString() { return "<b>Position</b>: " + position + "\n<b>delta</b>: " + delta + "\n<b>scrollDelta</b>: " + scrollDelta; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        static EventSystem s_Current;
        GameObject m_Selected;
        bool m_Selecting;

        internal static void ResetAll() { s_Systems.Clear(); s_Current = null; }

        public GameObject firstSelectedGameObject { get; set; }

        protected override void OnEnable()
        {
            if (!s_Systems.Contains(this)) s_Systems.Add(this);
            if (s_Current == null) s_Current = this;
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            if (s_Current == this) s_Current = null;
        }

        protected override void Start()
        {
            if (firstSelectedGameObject != null && m_Selected == null) SetSelectedGameObject(firstSelectedGameObject);
        }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_Selecting || selected == m_Selected) return;
            m_Selecting = true;
            ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
            m_Selected = selected;
            ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.selectHandler);
            m_Selecting = false;
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, e) => h.OnSelect(e);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, e) => h.OnDeselect(e);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!(c is T handler)) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                any = true;
                try { functor(handler, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return any;
        }
    }
}
