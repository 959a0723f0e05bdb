using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Global events keyed by name. A broadcast reaches the listeners of that name whose payload type
/// matches; listeners added or removed during a broadcast take effect from the next one.
/// </summary>
public static class Messenger
{
    private static Dictionary<string, List<Delegate>> m_eventTable = new Dictionary<string, List<Delegate>>();

    #region Listeners

    public static void AddListener(string eventType, Callback handler)
    {
        Add(eventType, handler);
    }

    public static void AddListener<T>(string eventType, Callback<T> handler)
    {
        Add(eventType, handler);
    }

    public static void RemoveListener(string eventType, Callback handler)
    {
        Remove(eventType, handler);
    }

    public static void RemoveListener<T>(string eventType, Callback<T> handler)
    {
        Remove(eventType, handler);
    }

    #endregion

    #region Broadcast

    public static void Broadcast(string eventType)
    {
        foreach (Callback callback in Listeners<Callback>(eventType))
        {
            callback();
        }
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        foreach (Callback<T> callback in Listeners<Callback<T>>(eventType))
        {
            callback(arg1);
        }
    }

    #endregion

    #region Table

    private static void Add(string eventType, Delegate handler)
    {
        List<Delegate> listeners;
        if (!m_eventTable.TryGetValue(eventType, out listeners))
        {
            listeners = new List<Delegate>();
            m_eventTable.Add(eventType, listeners);
        }
        listeners.Add(handler);
    }

    private static void Remove(string eventType, Delegate handler)
    {
        List<Delegate> listeners;
        if (m_eventTable.TryGetValue(eventType, out listeners))
        {
            listeners.Remove(handler);
        }
    }

    // A copy, so listeners can remove themselves while it runs; other payload types are skipped.
    private static List<D> Listeners<D>(string eventType) where D : class
    {
        List<Delegate> listeners;
        if (!m_eventTable.TryGetValue(eventType, out listeners))
        {
            return new List<D>();
        }
        return listeners.OfType<D>().ToList();
    }

    #endregion
}
