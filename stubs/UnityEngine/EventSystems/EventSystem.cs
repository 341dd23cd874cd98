// Stand-in for the Unity engine (UnityEngine.EventSystems.EventSystem): current selection and one input module processed each frame.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Enabled event systems in the order they were enabled; the first one is current.
        internal static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        [System.NonSerialized] GameObject m_CurrentSelected;
        [System.NonSerialized] BaseInputModule m_CurrentInputModule;
        [System.NonSerialized] bool m_SelectionGuard;

        public static EventSystem current { get { return s_Systems.Count > 0 ? s_Systems[0] : null; } }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        // Deselect goes to the old object's IDeselectHandlers, then select to the new one's ISelectHandlers.
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected == m_CurrentSelected)
            {
                m_SelectionGuard = false;
                return;
            }
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            m_SelectionGuard = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Systems.Remove(this);
            s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            if (m_CurrentInputModule != null)
            {
                m_CurrentInputModule.DeactivateModule();
                m_CurrentInputModule = null;
            }
            s_Systems.Remove(this);
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            s_Systems.Remove(this);
            base.OnDestroy();
        }

        // Picks the first enabled module on this object each frame (a disabled one is dropped) and processes it.
        void Update()
        {
            if (current != this) return;
            List<BaseInputModule> modules = new List<BaseInputModule>();
            foreach (BaseInputModule m in GetComponents<BaseInputModule>())
            {
                if (m.IsActive() && m.IsModuleSupported()) modules.Add(m);
            }
            foreach (BaseInputModule m in modules) m.UpdateModule();

            BaseInputModule next = null;
            foreach (BaseInputModule m in modules)
            {
                if (m.ShouldActivateModule()) { next = m; break; }
            }
            if (next == null)
            {
                if (m_CurrentInputModule != null && modules.Contains(m_CurrentInputModule)) next = m_CurrentInputModule;
                else if (modules.Count > 0) next = modules[0];
            }
            if (next != m_CurrentInputModule)
            {
                if (m_CurrentInputModule != null) m_CurrentInputModule.DeactivateModule();
                m_CurrentInputModule = next;
                if (next != null) next.ActivateModule();
            }
            if (m_CurrentInputModule != null) m_CurrentInputModule.Process();
        }

        /// <summary>
        /// Only the selected object's name is shown here; Unity's EventSystem also adds bold markup
        /// and the current input module's own description, or a line saying there is no module.
        /// </summary>
        public override string ToString()
        {
            return "Selected: " + (m_CurrentSelected == null ? "" : m_CurrentSelected.name);
        }
    }
}
