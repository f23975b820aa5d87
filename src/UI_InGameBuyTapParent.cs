/*
 * Builds one shop list for a single ObjectType. It instantiates the element prefab once for each
 * object of that type, keys each element by its object index, and initialises it with its
 * thumbnail. In the LIVE list, elements are shown only for animals already reached, and a later
 * first-discovery event reveals the matching element.
 */
using UnityEngine;
using System.Collections.Generic;
using NorvelixLibrary;
public class UI_InGameBuyTapParent : MonoBehaviour
{
	public ObjectType objectType;
	public GameObject elementPrefab;
	M_DataManager dataManager;
	Sprite[] objectThumbnail;
	
	/// <summary>
	/// Maps object index to spawned element; it holds only indices whose object type matches
	/// objectType.
	/// </summary>
	Dictionary<int, GameObject> objectElementList = new Dictionary<int, GameObject>();

	void InitEventListener()
	{
		M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, OnEvent);
	}

	public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
	{
		switch (eventType)
		{
			case EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL:
				OnFirstDiscoveryAnimal((KeyValuePair<LiveType, int>)param);
				break;
		}
	}
	void OnFirstDiscoveryAnimal(KeyValuePair<LiveType, int> param)
	{
		if(param.Key == LiveType.ANIMAL)
		{
			// Uses the discovered animal's index directly as the object index key.
			objectElementList[param.Value].gameObject.SetActive(true);
		}
	}
	void Start()
	{
		if(objectType == ObjectType.LIVE)
		{
			InitEventListener();
		}
		// Thumbnails are indexed by object index, the same way as objectInfo.
		objectThumbnail = UI_InGameUIManager.ObjectThumbnail;
		dataManager = M_DataManager.Instance;
		Init();
	}

	void Init()
	{
		for(int i = 0; i < dataManager.objectInfo.Length; i++)
		{
			if(dataManager.objectInfo[i].objectType == objectType)
			{
				GameObject tmp = Instantiate(elementPrefab, Vector3.zero, Quaternion.identity, this.transform);
				objectElementList.Add(i, tmp);
				UpdateInfoElement(i);
			}
		}
		if(objectType == ObjectType.LIVE)
		{
			// Hides each element whose animal level is 0. Element i is looked up by animal index,
			// so LIVE objects are expected at object indices 0 up to the animal count.
			int[] tmpOpen = dataManager.dbUser.nowLiveLevel[LiveType.ANIMAL];
			for(int i = 0; i < tmpOpen.Length; i++)
			{
				objectElementList[i].gameObject.SetActive(tmpOpen[i] > 0);
			}
		}
		
	}

	void UpdateInfoElement(int param)
	{
		UI_InGameBuyTapElement tmpElement = objectElementList[param].GetComponent<UI_InGameBuyTapElement>();
		// objectIndex is assigned before Init because Init and UpdateInfo read it.
		tmpElement.objectIndex = param;
		tmpElement.Init(objectThumbnail[param]);
	}

}
