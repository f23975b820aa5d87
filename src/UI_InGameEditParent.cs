/*
 * Builds the edit-panel buttons for one object type. Start creates one element for each objectInfo
 * entry of that type, keyed by its objectInfo index, and shows only those the player owns.
 * BUY_OBJECT and REMOVE_OBJECT events then refresh the matching element by that key. Events for
 * objects of other types find no key and are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary.EventManager;
using NorvelixLibrary.EnumList;


public class UI_InGameEditParent : MonoBehaviour
{
    public ObjectType objectType;
    public GameObject elementPrefab;
    private M_DataManager dataManager;

    /* 객체들 모아두는 곳 */
    private Sprite[] objectThumbnail;
    /// <summary>
    /// Keyed by objectInfo index. That same index selects the thumbnail, the saved counts and the
    /// event parameter.
    /// </summary>
    Dictionary<int, GameObject> objectElementList = new Dictionary<int, GameObject>();

    /* ========== [EventListenr]================================================================= */
    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.BUY_OBJECT, OnEvent);            // 오브젝트 완전구매(1회소모해야함) 시 이벤트 처리
        M_EventManager.Instance.AddListener(EVENT_TYPE.REMOVE_OBJECT, OnEvent);         // 오브젝트 삭제하여 설치가능유닛 증가 시 이벤트 처리
    }
    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.BUY_OBJECT: OnBuyObject((int)param); break;
            case EVENT_TYPE.REMOVE_OBJECT: OnRemoveObject((int)param); break;
        }
    }
    private void OnRemoveObject(int param)
    {
        if (objectElementList.ContainsKey(param) == true)
        {
            objectElementList[param].GetComponent<UI_InGameEditElement>().UpdateInfo();
        }
    }
    private void OnBuyObject(int param)
    {
        if (objectElementList.ContainsKey(param) == true)
        {
            // Buying shows the element, in case it was hidden while none were owned, and refreshes
            // its available count.
            objectElementList[param].SetActive(true);
            objectElementList[param].GetComponent<UI_InGameEditElement>().UpdateInfo();
        }
    }
    /* ========== [/EventListenr]================================================================= */

    void Start()
    {
        // Listeners are registered before Init fills the dictionary, so events in between find no
        // key and do nothing.
        InitEventListener();

        objectThumbnail = UI_InGameUIManager.ObjectThumbnail;
        dataManager = M_DataManager.Instance;
        Init();                                 // 객체(버튼) 초기화
    }

    private void Init()
    {
        // The loop index is unique, so Add never receives a duplicate key.
        for (int i = 0; i < dataManager.objectInfo.Length; i++)
        {
            if (dataManager.objectInfo[i].objectType == objectType)
            {// 타입이 같은 오브젝트 객체(버튼)만 선언
                GameObject element = Instantiate(elementPrefab, Vector3.zero, Quaternion.identity, this.transform);
                objectElementList.Add(i, element);                                  // 객체(버튼) 리스트
                UpdateInfoElement(i);                                               // 인포 갱신
            }
        }
        UpdateSetActiveElement();       // 객체(버튼) SetActive 상태 갱신
    }
    private void UpdateInfoElement(int param)
    {
        UI_InGameEditElement temp = objectElementList[param].GetComponent<UI_InGameEditElement>();
        temp.Init(objectThumbnail[param], param);
    }
    /// <summary>
    /// Owned count zero hides the element and any other value shows it. Removal events only refresh
    /// counts and never hide elements.
    /// </summary>
    private void UpdateSetActiveElement()
    {
        int[] nowObjectCount = dataManager.dbUser.nowObjectCount;

        foreach (KeyValuePair<int, GameObject> item in objectElementList)
        {
            if (nowObjectCount[item.Key] != 0)
            {
                objectElementList[item.Key].SetActive(true);
            }
            else
            {
                objectElementList[item.Key].SetActive(false);
            }
        }
    }
}
