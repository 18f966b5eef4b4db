// Stand-in for UnityEngine.UI controls (Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar, ScrollRect, InputField): values and events, driven by code (no pointer simulation).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
                    selectedColor = new Color(0.96f, 0.96f, 0.96f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f,
                };
            }
        }
    }

    [Serializable]
    public struct Navigation
    {
        [Flags] public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
        public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
    }

    [Serializable]
    public class SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite selectedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, IMoveHandler
    {
        public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }

        static readonly List<Selectable> s_List = new List<Selectable>();
        public static List<Selectable> allSelectables { get { return s_List; } }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public SpriteState spriteState { get; set; } = new SpriteState();
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public Animator animator { get { return GetComponent<Animator>(); } }

        protected override void Awake()
        {
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }
        protected override void OnEnable() { if (!s_List.Contains(this)) s_List.Add(this); }
        protected override void OnDisable() { s_List.Remove(this); }

        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null) { if (!g.interactable) return false; if (g.ignoreParentGroups) break; }
            }
            return true;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null && !EventSystem.current.alreadySelecting) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public Selectable FindSelectableOnLeft() { return navigation.selectOnLeft; }
        public Selectable FindSelectableOnRight() { return navigation.selectOnRight; }
        public Selectable FindSelectableOnUp() { return navigation.selectOnUp; }
        public Selectable FindSelectableOnDown() { return navigation.selectOnDown; }

        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
        public virtual void OnMove(AxisEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            Press();
        }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        internal void Register(Toggle t) { if (!m_Toggles.Contains(t)) m_Toggles.Add(t); }
        internal void Unregister(Toggle t) { m_Toggles.Remove(t); }
        public void NotifyToggleOn(Toggle toggle) { NotifyToggleOn(toggle, true); }
        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (Toggle t in m_Toggles.ToArray())
                if (t != toggle) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
        public bool AnyTogglesOn() { foreach (Toggle t in m_Toggles) if (t.isOn) return true; return false; }
        public IEnumerable<Toggle> ActiveToggles() { foreach (Toggle t in m_Toggles) if (t.isOn) yield return t; }
        public void SetAllTogglesOff() { SetAllTogglesOff(true); }
        public void SetAllTogglesOff(bool sendCallback) { foreach (Toggle t in m_Toggles.ToArray()) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); } }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ToggleTransition { None = 0, Fade = 1 }
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleTransition toggleTransition { get; set; } = ToggleTransition.Fade;
        public Graphic graphic { get; set; }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get { return m_Group; }
            set { if (m_Group != null) m_Group.Unregister(this); m_Group = value; if (m_Group != null) m_Group.Register(this); }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_IsOn) m_Group.NotifyToggleOn(this, notify);
            if (notify) onValueChanged.Invoke(m_IsOn);
        }

        protected override void OnEnable() { base.OnEnable(); if (m_Group != null) m_Group.Register(this); }
        protected override void OnDisable() { base.OnDisable(); if (m_Group != null) m_Group.Unregister(this); }

        void InternalToggle()
        {
            if (!IsActive() || !IsInteractable()) return;
            if (m_Group != null && m_IsOn && !m_Group.allowSwitchOff) return;
            isOn = !isOn;
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) InternalToggle(); }
        public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
    }

    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;

        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, false); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, false); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, false); } }
        public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }
        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }
        public void SetValueWithoutNotify(float input) { Set(input, false); }

        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }

        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }
    }

    public class Scrollbar : Selectable, IDragHandler
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        float m_Value;
        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }
        public float size { get; set; } = 0.2f;
        public int numberOfSteps { get; set; }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float value
        {
            get { return m_Value; }
            set { float v = Mathf.Clamp01(value); if (m_Value == v) return; m_Value = v; onValueChanged.Invoke(v); }
        }
        public void SetValueWithoutNotify(float input) { m_Value = Mathf.Clamp01(input); }
        public virtual void OnDrag(PointerEventData eventData) { }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
        public enum ScrollbarVisibility { Permanent = 0, AutoHide = 1, AutoHideAndExpandViewport = 2 }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        Vector2 m_Normalized = new Vector2(0f, 1f);

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get { return m_Normalized; }
            set
            {
                Vector2 v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (v == m_Normalized) return;
                m_Normalized = v;
                onValueChanged.Invoke(v);
            }
        }
        public float horizontalNormalizedPosition { get { return m_Normalized.x; } set { normalizedPosition = new Vector2(value, m_Normalized.y); } }
        public float verticalNormalizedPosition { get { return m_Normalized.y; } set { normalizedPosition = new Vector2(m_Normalized.x, value); } }

        public void StopMovement() { velocity = Vector2.zero; }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive()) return;
            Vector2 d = data.scrollDelta * scrollSensitivity * 0.01f;
            normalizedPosition = new Vector2(horizontal ? m_Normalized.x + d.x : m_Normalized.x, vertical ? m_Normalized.y + d.y : m_Normalized.y);
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string m_Text = "";
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        public bool isFocused { get; private set; }
        public bool readOnly { get; set; }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_Text) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; onEndEdit.Invoke(m_Text); }
    }
}
