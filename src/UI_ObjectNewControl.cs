/*
 * Shows or hides newObject according to the bool carried by each OBJECT_NEW_CONTROL event,
 * listening from Start onward. The param must be a bool or the cast throws.
 */
using NorvelixLibrary.EnumList;
using UnityEngine;

public class UI_ObjectNewControl : MonoBehaviour
{
    public GameObject newObject;

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.OBJECT_NEW_CONTROL, OnEvent);
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        if (eventType != EVENT_TYPE.OBJECT_NEW_CONTROL) return;

        OnObjectNewControl((bool)param);
    }
    void Start()
    {
        InitEventListener();
    }
    private void OnObjectNewControl(bool param)
    {
        newObject.SetActive(param);
    }
}
