using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary.EnumList;
using NorvelixLibrary.EventManager;

/// <summary>
/// Every message between scripts goes through here: listeners per EVENT_TYPE, called in the order
/// they were added.
/// </summary>
public class M_EventManager : MonoBehaviour
{
    private static M_EventManager instance = null;

    public static M_EventManager Instance
    {
        get
        {
            return instance;
        }
    }

    private Dictionary<EVENT_TYPE, List<OnEvent>> listeners = new Dictionary<EVENT_TYPE, List<OnEvent>>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    public void AddListener(EVENT_TYPE eventType, OnEvent listener)
    {
        List<OnEvent> tmpList;
        if (!listeners.TryGetValue(eventType, out tmpList))
        {
            tmpList = new List<OnEvent>();
            listeners.Add(eventType, tmpList);
        }
        tmpList.Add(listener);
    }

    public void RemoveListener(EVENT_TYPE eventType, OnEvent listener)
    {
        List<OnEvent> tmpList;
        if (listeners.TryGetValue(eventType, out tmpList))
        {
            tmpList.Remove(listener);
        }
    }

    /// <summary>
    /// Walks a copy, since listeners add and remove themselves while a post runs. A listener whose
    /// owner has been destroyed is skipped.
    /// </summary>
    public void PostNotification(EVENT_TYPE eventType, Component sender, object param = null)
    {
        List<OnEvent> tmpList;
        if (!listeners.TryGetValue(eventType, out tmpList))
        {
            return;
        }
        OnEvent[] tmpListeners = tmpList.ToArray();
        for (int i = 0; i < tmpListeners.Length; i++)
        {
            if (tmpListeners[i].Target is Object tmpOwner && tmpOwner == null)
            {
                continue;
            }
            tmpListeners[i](eventType, sender, param);
        }
    }
}
