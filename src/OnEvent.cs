using UnityEngine;
using NorvelixLibrary.EnumList;

namespace NorvelixLibrary.EventManager
{
    /// <summary>
    /// A listener registered with M_EventManager for one EVENT_TYPE.
    /// </summary>
    public delegate void OnEvent(EVENT_TYPE eventType, Component sender, object param = null);
}
