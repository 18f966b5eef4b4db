// Stand-in for UnityEngine.EventSystems (EventSystem, UIBehaviour, event data, pointer handler interfaces, ExecuteEvents): no pointer input is simulated; ExecuteEvents delivers events sent by code.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3, None = 4 }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual bool used { get { return m_Used; } }
        public virtual void Use() { m_Used = true; }
        public virtual void Reset() { m_Used = false; }
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public BaseInputModule currentInputModule { get { return m_EventSystem != null ? m_EventSystem.currentInputModule : null; } }
        public GameObject selectedObject
        {
            get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
            set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
        }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 moveVector { get; set; }
        public MoveDirection moveDir { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;
        public bool isValid { get { return gameObject != null; } }
        public void Clear() { this = new RaycastResult(); }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public enum FramePressState { Pressed = 0, Released = 1, PressedAndReleased = 2, NotChanged = 3 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public GameObject pointerEnter { get; set; }
        public GameObject lastPress { get; private set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerPress { get { return m_PointerPress; } set { if (m_PointerPress != value) { lastPress = m_PointerPress; m_PointerPress = value; } } }
        GameObject m_PointerPress;
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public Camera enterEventCamera { get { return null; } }
        public Camera pressEventCamera { get { return null; } }
        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
        public bool IsScrolling() { return scrollDelta.sqrMagnitude > 0f; }
        public override string ToString() { return "<b>Position</b>: " + position + "\n<b>delta</b>: " + delta + "\n<b>scrollDelta</b>: " + scrollDelta; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
        public bool IsDestroyed() { return this == null; }
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnBeforeTransformParentChanged() { }
        protected virtual void OnTransformParentChanged() { }
        protected virtual void OnDidApplyAnimationProperties() { }
        protected virtual void OnCanvasGroupChanged() { }
        protected virtual void OnCanvasHierarchyChanged() { }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public virtual int sortOrderPriority { get { return int.MinValue; } }
        public virtual int renderOrderPriority { get { return int.MinValue; } }
    }

    public class PhysicsRaycaster : BaseRaycaster
    {
        public override Camera eventCamera { get { return GetComponent<Camera>(); } }
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
        public LayerMask eventMask { get; set; } = -1;
    }

    public class Physics2DRaycaster : PhysicsRaycaster { }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }
        public abstract void Process();
        public virtual bool IsModuleSupported() { return true; }
        public virtual bool ShouldActivateModule() { return enabled && gameObject.activeInHierarchy; }
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        public virtual void UpdateModule() { }
        public virtual bool IsPointerOverGameObject(int pointerId) { return false; }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;
        public const int kMouseRightId = -2;
        public const int kMouseMiddleId = -3;
        public const int kFakeTouchesId = -4;
    }

    public class StandaloneInputModule : PointerInputModule
    {
        public string horizontalAxis { get; set; } = "Horizontal";
        public string verticalAxis { get; set; } = "Vertical";
        public string submitButton { get; set; } = "Submit";
        public string cancelButton { get; set; } = "Cancel";
        public float inputActionsPerSecond { get; set; } = 10f;
        public float repeatDelay { get; set; } = 0.5f;
        public bool forceModuleActive { get; set; }
        public override void Process() { }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        static EventSystem s_Current;
        GameObject m_Selected;
        bool m_Selecting;

        public static EventSystem current
        {
            get { return s_Current != null ? s_Current : (s_Systems.Count > 0 ? s_Systems[0] : null); }
            set { s_Current = value; }
        }
        internal static void ResetAll() { s_Systems.Clear(); s_Current = null; }

        public bool sendNavigationEvents { get; set; } = true;
        public int pixelDragThreshold { get; set; } = 5;
        public GameObject firstSelectedGameObject { get; set; }
        public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }
        public GameObject currentSelectedGameObject { get { return m_Selected; } }
        public bool alreadySelecting { get { return m_Selecting; } }
        public bool isFocused { get { return true; } }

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

        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
        public void UpdateModules() { }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            T t = data as T;
            if (t == null) throw new ArgumentException("Invalid type: " + data.GetType() + " passed to event expecting " + typeof(T));
            return t;
        }

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, e) => h.OnPointerEnter(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, e) => h.OnPointerExit(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, e) => h.OnPointerDown(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, e) => h.OnPointerUp(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, e) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, e) => h.OnBeginDrag(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, e) => h.OnDrag(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, e) => h.OnEndDrag(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, e) => h.OnDrop(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IScrollHandler> scrollHandler { get; } = (h, e) => h.OnScroll(ValidateEventData<PointerEventData>(e));
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get; } = (h, e) => h.OnUpdateSelected(e);
        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, e) => h.OnSelect(e);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, e) => h.OnDeselect(e);
        public static EventFunction<IMoveHandler> moveHandler { get; } = (h, e) => h.OnMove(ValidateEventData<AxisEventData>(e));
        public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, e) => h.OnSubmit(e);
        public static EventFunction<ICancelHandler> cancelHandler { get; } = (h, e) => h.OnCancel(e);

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

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            if (go == null) return false;
            foreach (Component c in go.GetComponents<Component>()) if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)) return true;
            return false;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }
}
