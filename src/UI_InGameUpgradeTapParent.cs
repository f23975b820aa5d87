/*
 * Builds the upgrade list for one LiveType by instantiating one element per info entry under this
 * transform, in index order, so list position equals liveIndex. At start, only entries whose saved
 * level is nonzero are shown. The rest stay hidden until a FIRST_DISCOVERY_ANIMAL event with this
 * panel's type re-initialises and shows the matching element. Thumbnails come from a static table
 * shared by every instance.
 */
using System.Collections.Generic;
using UnityEngine;

using NorvelixLibrary.EnumList;

public class UI_InGameUpgradeTapParent : MonoBehaviour
{
    public LiveType liveType;
    public Sprite elementTreeSprite;
    public GameObject elementPrefab;

    M_DataManager dataManager;

    private List<GameObject> liveElementList = new List<GameObject>();
    public static Dictionary<LiveType, Sprite[]> liveThumbnail;

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, OnEvent);
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        if (eventType != EVENT_TYPE.FIRST_DISCOVERY_ANIMAL) return;

        OnFirstDiscoveryAnimal((KeyValuePair<LiveType, int>)param);
    }
    private void OnFirstDiscoveryAnimal(KeyValuePair<LiveType, int> param)
    {
        // Panels of other types ignore the event; param.Value is used directly as the list index.
        if (param.Key == liveType)
        {
            UpdateInfoElement(param.Value);
            liveElementList[param.Value].SetActive(true);
        }
    }
    void Start()
    {
        // The thumbnails and dataManager must be set before Init, because UpdateInfoElement and
        // UpdateSetActiveElement read them.
        liveThumbnail = UI_InGameUIManager.LiveThumbnail;

        InitEventListener();

        dataManager = M_DataManager.Instance;
        Init();
    }
    private void Init()
    {
        for (int i = 0; i < dataManager.liveInfo[liveType].Length; i++)
        {
            GameObject tmpElement = Instantiate(elementPrefab, Vector3.zero, Quaternion.identity, transform);

            liveElementList.Add(tmpElement);

            UpdateInfoElement(i);
        }
        UpdateSetActiveElement();
    }
    private void UpdateInfoElement(int param)
    {
        P_InGameUpgradeTapElement tmpElement = liveElementList[param].GetComponent<P_InGameUpgradeTapElement>();
        tmpElement.Init(liveThumbnail[liveType][param], liveType, param);
    }
    private void UpdateSetActiveElement()
    {
        // Assumes the saved level array is at least as long as the element list.
        int[] tmpNowLiveLevel = dataManager.dbUser.nowLiveLevel[liveType];

        for (int i = 0; i < liveElementList.Count; i++)
        {
            if (tmpNowLiveLevel[i] != 0)
            {
                liveElementList[i].SetActive(true);
            }
            else
            {
                liveElementList[i].SetActive(false);
            }
        }
    }
}
