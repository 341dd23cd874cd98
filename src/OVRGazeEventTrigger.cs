/*
 * A UI Graphic that turns the event system's pointer enter and exit callbacks into the
 * inspector-assigned onEnter and onExit UnityEvents. Its Raycast override returns true for every
 * screen point and camera, so it never rejects a hit that the raycaster offers it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class OVRGazeEventTrigger : Graphic, IPointerExitHandler, IPointerEnterHandler
{
    [Serializable]
    public class PointerEnterEvent : UnityEvent
    {

    }

    public PointerEnterEvent onEnter = new PointerEnterEvent();
    public PointerEnterEvent onExit = new PointerEnterEvent();

    public void OnPointerEnter(PointerEventData eventData)
    {
        onEnter.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        onExit.Invoke();
    }

    override public bool Raycast(Vector2 sp, Camera eventCamera)
    {
        return true;
    }

    [Obsolete]
    override protected void OnFillVBO(List<UIVertex> vbo) { }
}
