/*
 * Keeps one multicast delegate per event name and calls it when that name is notified. The
 * Instance getter creates a GameObject with this component when none exists; Unity runs Awake
 * during AddComponent, which sets s_Instance, so the getter returns the new object. Add chains
 * handlers, Remove unchains them and drops empty keys, and Notify invokes the chain with the name
 * and value.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept across scenes; created on first use. Passes GUI events (GUIEvent names) to the listeners
/// registered for that event type.
/// </summary>
public class GUIManager : MonoBehaviour
{
    public delegate void GUIEventHandler(string guiEventType, object value);

    private static GUIManager s_Instance;

    private Dictionary<string, GUIEventHandler> listenerDelegate = new Dictionary<string, GUIEventHandler>();

    public static GUIManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                new GameObject("GUIManager").AddComponent<GUIManager>();
            }
            return s_Instance;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        s_Instance = this;
    }

    public Dictionary<string, GUIEventHandler> GetListenerDelegate()
    {
        return listenerDelegate;
    }

    public void AddGUIEventListener(string guiEventType, GUIEventHandler handler)
    {
        GUIEventHandler current;
        listenerDelegate.TryGetValue(guiEventType, out current);
        // A missing key leaves current null, and null + handler is the handler alone; adding the
        // same handler twice makes it run twice per notification.
        listenerDelegate[guiEventType] = current + handler;
    }

    /// <summary>
    /// The type's key goes once its last listener is removed.
    /// </summary>
    public void RemoveGUIEventListener(string guiEventType, GUIEventHandler handler)
    {
        GUIEventHandler current;
        if (listenerDelegate.TryGetValue(guiEventType, out current))
        {
            current -= handler;
            if (current == null)
                listenerDelegate.Remove(guiEventType);
            else
                listenerDelegate[guiEventType] = current;
        }
    }

    public void NotifyGUIEvent(string guiEventType, object value)
    {
        GUIEventHandler handler;
        if (listenerDelegate.TryGetValue(guiEventType, out handler) && handler != null)
        {
            handler(guiEventType, value);
        }
    }
}
