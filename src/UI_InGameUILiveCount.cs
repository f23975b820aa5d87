using UnityEngine;
using UnityEngine.UI;
using NorvelixLibrary.EnumList;

/// <summary>
/// Counts the creatures of one type on the board against its maximum and shows "n/max".
/// </summary>
public class UI_InGameUILiveCount : MonoBehaviour
{
    public LiveType liveType;
    public Text liveCountText;

    public int liveCount;
    public int liveMaxCount;

    // Listens from Awake so the creatures re-created at the scene's start are all counted.
    private void Awake()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.ADD_MERGE_MANAGER, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.REMOVE_MERGE_MANAGER, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.SET_FISH_COUNT, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.SET_MAX_ANIMAL_COUNT, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.SET_MAX_FISH_COUNT, OnEvent);
    }

    void Start()
    {
        liveMaxCount = liveType == LiveType.FISH ? VarList.GetMaxFishCount() : VarList.GetMaxAnimalCount();
        UpdateText();
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            // Fish and fish eggs report through SET_FISH_COUNT; the other types by their own type.
            case EVENT_TYPE.ADD_MERGE_MANAGER: if (liveType != LiveType.FISH && ((P_Live)param).liveType == liveType) liveCount++; break;
            case EVENT_TYPE.REMOVE_MERGE_MANAGER: if (liveType != LiveType.FISH && ((P_Live)param).liveType == liveType) liveCount--; break;
            case EVENT_TYPE.SET_FISH_COUNT: if (liveType == LiveType.FISH) liveCount += (int)param; break;
            case EVENT_TYPE.SET_MAX_ANIMAL_COUNT: if (liveType == LiveType.ANIMAL) liveMaxCount = (int)param; break;
            case EVENT_TYPE.SET_MAX_FISH_COUNT: if (liveType == LiveType.FISH) liveMaxCount = (int)param; break;
        }
        UpdateText();
    }

    private void UpdateText()
    {
        liveCountText.text = liveCount + "/" + liveMaxCount;
    }
}
