using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Global message hub: listeners register for an event name, and each message sent is passed by
/// SendMessage to the method of every live listener waiting for that name. Kept across loads.
/// </summary>
public class MessageManager : MonoBehaviour
{
    private List<Listener> listeners = new List<Listener>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void RegisterListener(Listener listener)
    {
        listeners.Add(listener);
    }

    public void SendToListeners(StandardMessage message)
    {
        // Listeners whose object was destroyed (e.g. by a scene load) are dropped first.
        listeners.RemoveAll(l => l.Target == null);

        // A copy, so a handler may register new listeners while the message goes out.
        foreach (Listener l in listeners.ToArray())
        {
            if (l.EventName == message.MessageName && l.Target != null)
            {
                l.Target.SendMessage(l.Method, message);
            }
        }
    }
}

/// <summary>
/// An event name with the object and method that receive it.
/// </summary>
public class Listener
{
    public string EventName;
    public GameObject Target;
    public string Method;

    public Listener(string eventName, GameObject target, string method)
    {
        EventName = eventName;
        Target = target;
        Method = method;
    }
}
