// Stand-in for the VRTK toolkit (namespace VRTK): controller button events raised from the host's
// controller buttons (StandIn.ViveClick), and the simple laser pointer RemotePointer
// builds on (beam and tip objects, visibility, origin, length).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VRTK
{
    public struct ControllerInteractionEventArgs
    {
        /// <summary>
        /// Only the pressure field exists here; VRTK's own event arguments also carry the touchpad
        /// axis and angle.
        /// </summary>
        public float buttonPressure;
    }

    public delegate void ControllerInteractionEventHandler(object sender, ControllerInteractionEventArgs e);

    public class VRTK_ControllerEvents : MonoBehaviour
    {
        public event ControllerInteractionEventHandler TriggerPressed;
        public event ControllerInteractionEventHandler TriggerReleased;
        public event ControllerInteractionEventHandler AliasMenuOn;
        public event ControllerInteractionEventHandler AliasMenuOff;

        [NonSerialized] public bool triggerPressed;
        [NonSerialized] public bool menuPressed;

        // Host button changes, each delivered at the frame it was scheduled for.
        struct Pending { public VRTK_ControllerEvents target; public bool trigger; public bool down; public int frame; }
        static readonly List<Pending> pending = new List<Pending>();

        internal static void Deliver()
        {
            List<Pending> now = pending.FindAll(p => p.frame <= Time.frameCount);
            pending.RemoveAll(p => p.frame <= Time.frameCount);
            foreach (Pending p in now)
            {
                if (p.target == null || !p.target.enabled || !p.target.gameObject.activeInHierarchy) continue;
                try { p.target.Raise(p.trigger, p.down); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void ClearPending() { pending.Clear(); }

        /// <summary>The trigger (or the menu button) goes down the next frame and up the frame after.</summary>
        internal static void Click(VRTK_ControllerEvents target, bool trigger)
        {
            pending.Add(new Pending { target = target, trigger = trigger, down = true, frame = Time.frameCount + 1 });
            pending.Add(new Pending { target = target, trigger = trigger, down = false, frame = Time.frameCount + 2 });
        }

        void Raise(bool trigger, bool down)
        {
            ControllerInteractionEventArgs e = new ControllerInteractionEventArgs();
            // Pressure is only ever 1 on press and 0 on release, unlike VRTK, which passes the
            // analogue trigger value.
            e.buttonPressure = down ? 1f : 0f;
            if (trigger)
            {
                if (triggerPressed == down) return;
                triggerPressed = down;
                ControllerInteractionEventHandler h = down ? TriggerPressed : TriggerReleased;
                if (h != null) h(this, e);
            }
            else
            {
                if (menuPressed == down) return;
                menuPressed = down;
                ControllerInteractionEventHandler h = down ? AliasMenuOn : AliasMenuOff;
                if (h != null) h(this, e);
            }
        }
    }

    public class VRTK_WorldPointer : MonoBehaviour
    {
        public enum pointerVisibilityStates { On_When_Active, Always_On, Always_Off }

        public pointerVisibilityStates pointerVisibility = pointerVisibilityStates.On_When_Active;
        public LayerMask layersToIgnore;
        public float pointerLength = 100f;

        /// <summary>Where the beam starts.</summary>
        protected virtual Vector3 GetOriginPosition()
        {
            return transform.position;
        }

        protected virtual Vector3 GetOriginForward()
        {
            return transform.forward;
        }

        protected virtual void Awake() { }

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }
    }

    /// <summary>
    /// A beam (child object "Pointer") with a tip (child "PointerTip") from the controller
    /// forward; shown while enabled when pointerVisibility is Always_On.
    /// </summary>
    public class VRTK_SimplePointer : VRTK_WorldPointer
    {
        public float pointerThickness = 0.002f;
        public bool pointerCursorMatchTargetNormal = false;
        public bool pointerCursorRescaledAlongDistance = false;

        [NonSerialized] protected GameObject pointer;
        [NonSerialized] protected GameObject pointerTip;
        [NonSerialized] protected Vector3 pointerCursorOriginalScale = Vector3.one;
        [NonSerialized] GameObject pointerHolder;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (pointerHolder == null) InitPointer();
            pointerHolder.SetActive(true);
            // On_When_Active never shows the beam here, since nothing activates it; in VRTK that
            // state shows the pointer while its activation button is held.
            pointer.SetActive(pointerVisibility == pointerVisibilityStates.Always_On);
            pointerTip.SetActive(pointerVisibility == pointerVisibilityStates.Always_On);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (pointerHolder != null) pointerHolder.SetActive(false);
        }

        void InitPointer()
        {
            // The holder, beam and tip are bare objects with no mesh, renderer or collider, unlike
            // VRTK's simple pointer, which builds primitive shapes for beam and tip; no raycast
            // runs here to shorten the beam.
            pointerHolder = new GameObject("PlayerObject_" + name + "_SimplePointer_Holder");
            pointerHolder.transform.SetParent(transform, false);
            pointer = new GameObject("PlayerObject_" + name + "_SimplePointer_Pointer");
            pointer.transform.SetParent(pointerHolder.transform, false);
            pointerTip = new GameObject("PlayerObject_" + name + "_SimplePointer_PointerTip");
            pointerTip.transform.SetParent(pointerHolder.transform, false);
            pointerTip.transform.localScale = Vector3.one * 0.05f;
            pointerCursorOriginalScale = pointerTip.transform.localScale;
            SetPointerTransform(pointerLength, pointerThickness);
        }

        /// <summary>Stretches the beam to the given length and puts the tip at its end.</summary>
        protected virtual void SetPointerTransform(float setLength, float setThicknes)
        {
            if (pointer == null) return;
            float beamPosition = setLength / 2f;
            pointer.transform.localScale = new Vector3(setThicknes, setThicknes, setLength);
            pointer.transform.localPosition = new Vector3(0f, 0f, beamPosition);
            pointerTip.transform.localPosition = new Vector3(0f, 0f, setLength);
        }

        /// <summary>The hit distance, or the full length when nothing is hit.</summary>
        protected virtual float GetPointerBeamLength(bool hasRayHit, RaycastHit collidedWith)
        {
            return hasRayHit && collidedWith.distance < pointerLength ? collidedWith.distance : pointerLength;
        }
    }
}
