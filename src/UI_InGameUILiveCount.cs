using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using NorvelixLibrary.EnumList;

/// <summary>
/// Counts the creatures of one type on the board against its maximum and shows "n/max"; flashes
/// red when the board is full for that type.
/// </summary>
public class UI_InGameUILiveCount : MonoBehaviour
{
    public LiveType liveType;
    public Text liveCountText;

    public int liveCount;
    public int liveMaxCount;
    private Color firstTextColor;

    // Listens from Awake so the creatures re-created at the scene's start are all counted.
    private void Awake()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.ADD_MERGE_MANAGER, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.REMOVE_MERGE_MANAGER, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.SET_FISH_COUNT, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.SET_MAX_ANIMAL_COUNT, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.SET_MAX_FISH_COUNT, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.IMPOSSIBLE_CREATE_LIVE, OnEvent);
    }

    void Start()
    {
        firstTextColor = liveCountText.color;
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
            case EVENT_TYPE.IMPOSSIBLE_CREATE_LIVE: if ((LiveType)param == liveType) StartCoroutine(ImpossibleCreateCor()); break;
        }
        UpdateText();
    }

    // The board is full: the count flashes red as the create button's text does when it is empty.
    private IEnumerator ImpossibleCreateCor()
    {
        liveCountText.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        liveCountText.color = firstTextColor;
        yield return new WaitForSeconds(0.1f);
        liveCountText.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        liveCountText.color = firstTextColor;
    }

    private void UpdateText()
    {
        liveCountText.text = liveCount + "/" + liveMaxCount;
    }
}
