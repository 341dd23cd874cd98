using UnityEngine;

/// <summary>
/// MonoBehaviour that finds the MessageManager in Awake; subclasses use OnAwake and OnStart.
/// </summary>
public class MessageBehaviour : MonoBehaviour
{
    protected MessageManager Messenger;

    void Awake()
    {
        Messenger = FindObjectOfType<MessageManager>();
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnStart()
    {
    }
}
