// Stand-in for the Unity engine (UnityEngine.UI Selectable, Navigation, Button, Slider, Toggle): selection, navigation and values as state.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation
    {
        [Flags]
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

        [SerializeField] Mode m_Mode;
        [SerializeField] Selectable m_SelectOnUp;
        [SerializeField] Selectable m_SelectOnDown;
        [SerializeField] Selectable m_SelectOnLeft;
        [SerializeField] Selectable m_SelectOnRight;

        public Mode mode { get { return m_Mode; } set { m_Mode = value; } }
        public Selectable selectOnUp { get { return m_SelectOnUp; } set { m_SelectOnUp = value; } }
        public Selectable selectOnDown { get { return m_SelectOnDown; } set { m_SelectOnDown = value; } }
        public Selectable selectOnLeft { get { return m_SelectOnLeft; } set { m_SelectOnLeft = value; } }
        public Selectable selectOnRight { get { return m_SelectOnRight; } set { m_SelectOnRight = value; } }

        public static Navigation defaultNavigation
        {
            get { Navigation n = new Navigation(); n.m_Mode = Mode.Automatic; return n; }
        }
    }

    public class Selectable : UIBehaviour,
        IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        // Enabled selectables, searched by automatic navigation.
        internal static readonly List<Selectable> s_List = new List<Selectable>();

        [SerializeField] Navigation m_Navigation = Navigation.defaultNavigation;
        [SerializeField] bool m_Interactable = true;

        public Navigation navigation { get { return m_Navigation; } set { m_Navigation = value; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_List.Contains(this)) s_List.Add(this);
        }

        protected override void OnDisable()
        {
            s_List.Remove(this);
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            s_List.Remove(this);
            base.OnDestroy();
        }

        // Interactable unless a CanvasGroup above says no (up to one that ignores its parents).
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            }
            return true;
        }

        // A left press on an interactable, navigable selectable selects it.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && m_Navigation.mode != Navigation.Mode.None && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }

        /// <summary>
        /// These handlers are empty in this stub. In Unity, the pointer and selection handlers also
        /// move the selection state and play colour or sprite transitions.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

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

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers = false;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public virtual float value
        {
            get { return m_WholeNumbers ? (float)Math.Round(m_Value) : m_Value; }
            set { Set(value, true); }
        }

        // Clamped to min..max (rounded for whole numbers); listeners hear only a change.
        protected virtual void Set(float input, bool sendCallback)
        {
            float lo = Math.Min(m_MinValue, m_MaxValue), hi = Math.Max(m_MinValue, m_MaxValue);
            float v = Math.Max(lo, Math.Min(hi, input));
            if (m_WholeNumbers) v = (float)Math.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // This stub has no toggle group. Unity's setter also notifies a ToggleGroup, which
                // may switch other toggles off, and plays the graphic's transition.
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        void InternalToggle()
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }
    }
}
