/*
 * Caches the sibling Text component, subscribes to the event manager's CHANGE_FONT event in Start,
 * and sends that event, plus each enable, to OnChangeFont.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using NorvelixLibrary;

public class ChangedFontText : MonoBehaviour {

    Text text;
    public ChangedFontText()
    { }
    void Awake()
    {
        // Cached in Awake because OnEnable, which calls OnChangeFont, runs before Start.
        text = this.GetComponent<Text>();
    }
    // Use this for initialization
    void Start()
    {
        InitEventListener();
    }

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CHANGE_FONT, OnEvent);
    }

    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EnumList.EVENT_TYPE.CHANGE_FONT:
                OnChangeFont();
                break;
            default:
                break;
        }
    }

    void OnEnable() {
        // Runs on each enable, including the first, which comes before Start registers the
        // listener.
        OnChangeFont();
    }

    void OnChangeFont(){

    }


}
