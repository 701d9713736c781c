// Stand-in for UnityEngine.UI's Selectable, Button, Toggle and ToggleGroup (Unity UI package): interactable through
// the parent CanvasGroups, selection states from pointer events (DoStateTransition holds no visuals), clicks invoke
// onClick or flip the toggle, a ToggleGroup keeps at most one toggle on (exactly one unless allowSwitchOff).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        [SerializeField] private Color m_NormalColor;
        [SerializeField] private Color m_HighlightedColor;
        [SerializeField] private Color m_PressedColor;
        [SerializeField] private Color m_SelectedColor;
        [SerializeField] private Color m_DisabledColor;
        [SerializeField] private float m_ColorMultiplier;
        [SerializeField] private float m_FadeDuration;

        public Color normalColor { get => m_NormalColor; set => m_NormalColor = value; }
        public Color highlightedColor { get => m_HighlightedColor; set => m_HighlightedColor = value; }
        public Color pressedColor { get => m_PressedColor; set => m_PressedColor = value; }
        public Color selectedColor { get => m_SelectedColor; set => m_SelectedColor = value; }
        public Color disabledColor { get => m_DisabledColor; set => m_DisabledColor = value; }
        public float colorMultiplier { get => m_ColorMultiplier; set => m_ColorMultiplier = value; }
        public float fadeDuration { get => m_FadeDuration; set => m_FadeDuration = value; }

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            m_NormalColor = Color.white, m_HighlightedColor = new Color(0.96f, 0.96f, 0.96f), m_PressedColor = new Color(0.78f, 0.78f, 0.78f),
            m_SelectedColor = new Color(0.96f, 0.96f, 0.96f), m_DisabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
            m_ColorMultiplier = 1f, m_FadeDuration = 0.1f
        };
    }

    [Serializable]
    public struct Navigation
    {
        public enum Mode { None = 0, Automatic = 3 }

        [SerializeField] private Mode m_Mode;

        public Mode mode { get => m_Mode; set => m_Mode = value; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler,
        ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint }

        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        [SerializeField] private Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };
        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        private bool m_PointerInside;
        private bool m_PointerDown;
        private bool m_HasSelection;

        public Navigation navigation { get => m_Navigation; set => m_Navigation = value; }
        public Transition transition { get => m_Transition; set => m_Transition = value; }
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
        public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
        public Image image { get => m_TargetGraphic as Image; set => m_TargetGraphic = value; }

        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
                Evaluate(false);
            }
        }

        // Interactable when set so and no enabled CanvasGroup on the object or above it forbids it.
        public virtual bool IsInteractable() => m_Interactable && CanvasGroups.Allow(transform, g => g.interactable);

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (m_PointerDown && m_PointerInside) return SelectionState.Pressed;
                if (m_HasSelection) return SelectionState.Selected;
                return m_PointerInside ? SelectionState.Highlighted : SelectionState.Normal;
            }
        }

        protected override void OnEnable() => Evaluate(true);

        protected override void OnDisable()
        {
            m_PointerInside = m_PointerDown = m_HasSelection = false;
            DoStateTransition(SelectionState.Normal, true);
        }

        private void Evaluate(bool instant)
        {
            if (isActiveAndEnabled) DoStateTransition(currentSelectionState, instant);
        }

        protected virtual void DoStateTransition(SelectionState state, bool instant) { }

        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // The pointer button is not checked in this stub. Unity's Selectable ignores any press
            // but the left button, while here a right or middle press also selects and shows as
            // pressed.
            if (IsInteractable() && navigation.mode != Navigation.Mode.None) Select();
            m_PointerDown = true;
            Evaluate(false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            m_PointerDown = false;
            Evaluate(false);
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            m_PointerInside = true;
            Evaluate(false);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            m_PointerInside = false;
            Evaluate(false);
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            m_HasSelection = true;
            Evaluate(false);
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            m_HasSelection = false;
            Evaluate(false);
        }
    }

    internal static class CanvasGroups
    {
        // Whether every enabled CanvasGroup on the object and its parents allows the flag.
        internal static bool Allow(Transform t, Func<CanvasGroup, bool> flag)
        {
            // ignoreParentGroups is not read in this stub, so every enabled group up to the root
            // counts. In Unity, an enabled group that sets ignoreParentGroups stops the climb, so
            // flags set above it do not apply.
            for (; t != null; t = t.parent)
                foreach (var group in t.GetComponents<CanvasGroup>())
                    if (group.enabled && !flag(group)) return false;
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // As with pointer down, any button clicks in this stub. Button also has no submit
            // handler here, while Unity's Button clicks on a submit event too.
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null && IsActive()) Join();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Group != null) Join();
        }

        protected override void OnDisable()
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            base.OnDisable();
        }

        private void Join()
        {
            m_Group.RegisterToggle(this);
            if (m_IsOn) m_Group.NotifyToggleOn(this);
        }

        private void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            var grouped = m_Group != null && m_Group.isActiveAndEnabled && IsActive();
            // the last toggle on in a group without allowSwitchOff stays on
            if (!value && grouped && !m_Group.allowSwitchOff && !m_Group.ActiveToggles().Any(t => t != this)) return;
            m_IsOn = value;
            if (value && grouped) m_Group.NotifyToggleOn(this, notify);
            if (notify) onValueChanged.Invoke(value);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    [DisallowMultipleComponent]
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;

        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        protected override void Start() => EnsureValidState();

        protected override void OnEnable() => EnsureValidState();

        internal void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);

        // Turns the other toggles of the group off.
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            // Nothing here checks that the toggle belongs to the group. Unity throws an
            // ArgumentException when it is null or not registered.
            foreach (var other in m_Toggles.ToArray())
            {
                if (other == toggle) continue;
                if (sendCallback) other.isOn = false;
                else other.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() => m_Toggles.Any(t => t.isOn);

        public IEnumerable<Toggle> ActiveToggles() => m_Toggles.Where(t => t.isOn);

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            var allow = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (var toggle in m_Toggles.ToArray())
            {
                if (sendCallback) toggle.isOn = false;
                else toggle.SetIsOnWithoutNotify(false);
            }
            m_AllowSwitchOff = allow;
        }

        // Without allowSwitchOff one toggle is on; of several on, the first stays.
        private void EnsureValidState()
        {
            if (!m_AllowSwitchOff && !AnyTogglesOn() && m_Toggles.Count > 0) m_Toggles[0].isOn = true;
            var on = ActiveToggles().ToArray();
            if (on.Length > 1) NotifyToggleOn(on[0]);
        }
    }
}
