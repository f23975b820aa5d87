using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary.EnumList;

/// <summary>
/// The board: creates creatures and decorations on request, keeps the lists of those on the board,
/// merges creatures, switches edit mode and sends the river's fish eggs. At start it re-creates the
/// saved decorations and creatures.
/// </summary>
public class O_GameFlow : MonoBehaviour {
	public static O_GameFlow Instance;

	public GameState nowGameState = GameState.GENERAL;
	public bool isNowObjectActiveModeOn;

	// The board's corners and the point where the river's fish eggs appear.
	public Transform cameraTopLeft, cameraBottomRight;
	public Transform fishEggCreatePos;

	// Prefabs by liveIndex and by objectIndex; a nest object's prefab carries O_Nest.
	public GameObject[] animalPrefab, fishPrefab, specialPrefab, eggPrefab;
	public GameObject[] objectPrefab;
	public GameObject followIconPrefab;

	// The designer's tables: description keys of objects no creature likes, gem rise per special
	// upgrade level, gem rise per copy of a gem-bought object.
	public Dictionary<int, string> exeptObjectDescription = new Dictionary<int, string>();
	public Dictionary<int, int> upgradeSpecialemRequireRiseDic = new Dictionary<int, int>();
	public Dictionary<int, int> buyObjectGemRequireRiseDic = new Dictionary<int, int>();

	public Dictionary<LiveType, List<P_Live>> activeLiveList = new Dictionary<LiveType, List<P_Live>>();
	public List<P_Object> activeObjectList = new List<P_Object>();

	Dictionary<LiveType, GameObject[]> livePrefab = new Dictionary<LiveType, GameObject[]>();
	List<O_FollowIcon> followIconList = new List<O_FollowIcon>();
	P_Object nowSelectObject;
	Coroutine eggCreateCor;

	void Awake() {
		Instance = this;
		M_DataManager tmpData = M_DataManager.Instance;
		isNowObjectActiveModeOn = tmpData.dbUser.isNowObjectActiveModeOn;

		livePrefab.Add(LiveType.ANIMAL, animalPrefab);
		livePrefab.Add(LiveType.FISH, fishPrefab);
		livePrefab.Add(LiveType.SPECIAL, specialPrefab);
		livePrefab.Add(LiveType.EGG, eggPrefab);
		foreach (LiveType tmpType in livePrefab.Keys) {
			activeLiveList.Add(tmpType, new List<P_Live>());
		}

		for (int i = 0; i < tmpData.specialInfo.Length; i++) {
			upgradeSpecialemRequireRiseDic.Add(i, 5);
		}
		for (int i = 0; i < tmpData.objectInfo.Length; i++) {
			if (!tmpData.objectInfo[i].isBuyUsingHeart) {
				buyObjectGemRequireRiseDic.Add(i, 5);
			}
			if (objectPrefab[i].GetComponent<O_Nest>() != null) {
				exeptObjectDescription.Add(i, "둥지설명");
			}
		}

		M_EventManager.Instance.AddListener(EVENT_TYPE.CREATE_ANIMAL, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.CREATE_OBJECT, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.CREATE_FOLLOW_ICON, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.ADD_MERGE_MANAGER, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.REMOVE_MERGE_MANAGER, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.ADD_SET_OBJECT_MANAGER, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.REMOVE_SET_OBJECT_MANAGER, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.SET_NOW_SELECT_OBJECT, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.START_EGG_CREATE_COR, OnEvent);
	}

	/// <summary>
	/// Waits a frame so the UI has started listening, then re-creates the saved decorations first
	/// (creatures read them) and the creatures, and starts the river.
	/// </summary>
	IEnumerator Start() {
		yield return null;

		M_DataManager tmpData = M_DataManager.Instance;
		for (int i = 0; i < tmpData.dbUser.nowActiveObject.Count; i++) {
			J_ActiveObjectInfo tmpInfo = tmpData.dbUser.nowActiveObject[i];
			OnCreateObject(new CreateObject(i, tmpInfo.objectIndex, new Vector3(tmpInfo.posX, tmpInfo.posY, 0f), tmpInfo.direction, true));
		}
		foreach (LiveType tmpType in livePrefab.Keys) {
			List<J_ActiveLiveInfo> tmpList = tmpData.dbUser.nowActiveLive[tmpType];
			for (int i = 0; i < tmpList.Count; i++) {
				P_Live tmpLive = OnCreateAnimal(new CreateLive(tmpType, i, tmpList[i].liveIndex, new Vector3(tmpList[i].posX, tmpList[i].posY, 0f), false));
				// A saved fish egg has already hatched.
				if (tmpLive is O_FishEgg) {
					((O_FishEgg)tmpLive).DoFisnish();
				}
			}
		}
		OnStartEggCreateCor();
	}

	public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null) {
		switch (eventType) {
		case EVENT_TYPE.CREATE_ANIMAL: OnCreateAnimal((CreateLive)param); break;
		case EVENT_TYPE.CREATE_OBJECT: OnCreateObject((CreateObject)param); break;
		case EVENT_TYPE.CREATE_FOLLOW_ICON: OnCreateFollowIcon((P_Live)sender, (Transform)param); break;
		case EVENT_TYPE.ADD_MERGE_MANAGER: activeLiveList[((P_Live)param).liveType].Add((P_Live)param); break;
		case EVENT_TYPE.REMOVE_MERGE_MANAGER: activeLiveList[((P_Live)param).liveType].Remove((P_Live)param); break;
		case EVENT_TYPE.ADD_SET_OBJECT_MANAGER: activeObjectList.Add((P_Object)param); break;
		case EVENT_TYPE.REMOVE_SET_OBJECT_MANAGER: activeObjectList.Remove((P_Object)param); break;
		case EVENT_TYPE.SET_NOW_SELECT_OBJECT: OnSetNowSelectObject((P_Object)param); break;
		case EVENT_TYPE.START_EGG_CREATE_COR: OnStartEggCreateCor(); break;
		}
	}

	/// <summary>
	/// isSetPos false puts the creature on a random spot inside the corners. A creature's first
	/// appearance (eggs aside) sets its level 1 and its "new" flag and announces the discovery.
	/// </summary>
	P_Live OnCreateAnimal(CreateLive param) {
		M_DataManager tmpData = M_DataManager.Instance;
		Vector3 tmpPos = param.createPos;
		if (!param.isSetPos) {
			tmpPos = GetRandomBoardPos();
		}
		tmpPos.z = 0f;

		P_Live tmpLive = Instantiate(livePrefab[param.liveType][param.liveIndex], tmpPos, Quaternion.identity).GetComponent<P_Live>();
		if (param.isNew) {
			tmpData.OnUpdateNowActiveLive(param.liveType, param.liveIndex, tmpPos);
		}
		if (param.liveType != LiveType.EGG && tmpData.dbUser.nowLiveLevel[param.liveType][param.liveIndex] == 0) {
			tmpData.OnUpdateNowLiveLevel(param.liveType, param.liveIndex, 1);
			tmpData.OnUpdateIsShouldShowNewLive(param.liveType, param.liveIndex, true);
			M_EventManager.Instance.PostNotification(EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, this, new KeyValuePair<LiveType, int>(param.liveType, param.liveIndex));
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CHECK_NEW_BOOK, this, null);
		}
		tmpLive.InitInfo(param);
		return tmpLive;
	}

	void OnCreateObject(CreateObject param) {
		P_Object tmpObject = Instantiate(objectPrefab[param.objectIndex], param.createPos, Quaternion.identity).GetComponent<P_Object>();
		tmpObject.InitInfo(M_DataManager.Instance.objectInfo[param.objectIndex], param.index, param.isFirstLoad, param.direction);
		M_EventManager.Instance.PostNotification(EVENT_TYPE.ACTIVE_OBJECT, this, param.objectIndex);
	}

	/// <summary>
	/// Hands the creature a follow icon at its emotion pivot, reusing a hidden one when there is one.
	/// </summary>
	void OnCreateFollowIcon(P_Live tmpLive, Transform tmpPivot) {
		O_FollowIcon tmpIcon = followIconList.Find(x => x != null && !x.gameObject.activeSelf);
		if (tmpIcon == null) {
			tmpIcon = Instantiate(followIconPrefab).GetComponent<O_FollowIcon>();
			followIconList.Add(tmpIcon);
		}
		tmpIcon.transform.SetParent(tmpPivot, false);
		tmpIcon.transform.localPosition = Vector3.zero;
		tmpIcon.gameObject.SetActive(true);
		tmpLive.followIcon = tmpIcon;
	}

	void OnSetNowSelectObject(P_Object param) {
		if (nowSelectObject != null && nowSelectObject != param) {
			nowSelectObject.ControlNowSelect(false);
		}
		nowSelectObject = param;
	}

	public bool IsInBoard(Vector3 tmpPos) {
		return tmpPos.x >= cameraTopLeft.position.x && tmpPos.x <= cameraBottomRight.position.x && tmpPos.y <= cameraTopLeft.position.y && tmpPos.y >= cameraBottomRight.position.y;
	}

	/// <summary>
	/// A random point on the board, inside the camera corners.
	/// </summary>
	public Vector3 GetRandomBoardPos() {
		return new Vector3(Random.Range(cameraTopLeft.position.x, cameraBottomRight.position.x), Random.Range(cameraBottomRight.position.y, cameraTopLeft.position.y), 0f);
	}

	/// <summary>
	/// Sum of happyEffect of the placed objects whose index is one of tmpHappyObjectIndex.
	/// </summary>
	public float GetBonusCoinPercent(int[] tmpHappyObjectIndex) {
		M_DataManager tmpData = M_DataManager.Instance;
		float tmpResult = 0f;
		foreach (J_ActiveObjectInfo tmpInfo in tmpData.dbUser.nowActiveObject) {
			if (System.Array.IndexOf(tmpHappyObjectIndex, tmpInfo.objectIndex) >= 0) {
				tmpResult += tmpData.objectInfo[tmpInfo.objectIndex].happyEffect;
			}
		}
		return tmpResult;
	}

	public void ClickEditMode() {
		nowGameState = GameState.EDIT;
		M_EventManager.Instance.PostNotification(EVENT_TYPE.EDIT_MODE_CHANGE, this, true);
	}

	public void ClickEditComplete() {
		nowGameState = GameState.GENERAL;
		M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE, this, null);
		M_EventManager.Instance.PostNotification(EVENT_TYPE.EDIT_MODE_CHANGE, this, false);
		M_DataManager.Instance.EditComplete();
	}

	public void ClickObjectActiveMode() {
		isNowObjectActiveModeOn = !isNowObjectActiveModeOn;
		M_DataManager.Instance.OnUpdateIsNowObjectActiveModeOn(isNowObjectActiveModeOn);
		M_EventManager.Instance.PostNotification(EVENT_TYPE.OBJECT_ACTIVE_MODE, this, isNowObjectActiveModeOn);
	}

	/// <summary>
	/// Takes a decoration off the board; the later ones move down one index to match the saved list.
	/// </summary>
	public void RemoveObject(P_Object tmpObject) {
		M_DataManager.Instance.OnUpdateNowInactiveObject(tmpObject.index, tmpObject.objectIndex);
		foreach (P_Object tmpOther in activeObjectList) {
			if (tmpOther.index > tmpObject.index) {
				tmpOther.index--;
			}
		}
		tmpObject.gameObject.SetActive(false);
		Destroy(tmpObject.gameObject);
		M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_OBJECT, this, tmpObject.objectIndex);
		M_EventManager.Instance.PostNotification(EVENT_TYPE.INACTIVE_OBJECT, this, tmpObject.objectIndex);
	}

	/// <summary>
	/// Takes a creature off the board; the later ones of its type move down one index.
	/// </summary>
	public void RemoveLive(P_Live tmpLive) {
		M_DataManager.Instance.OnUpdateNowInactiveLive(tmpLive.liveType, tmpLive.index, tmpLive.liveIndex);
		tmpLive.gameObject.SetActive(false);
		foreach (P_Live tmpOther in activeLiveList[tmpLive.liveType]) {
			if (tmpOther.index > tmpLive.index) {
				tmpOther.index--;
			}
		}
		Destroy(tmpLive.gameObject);
	}

	public bool IsPossibleMerge(P_Live tmpFirst, P_Live tmpSecond) {
		return tmpFirst.liveType == tmpSecond.liveType && tmpFirst.liveIndex == tmpSecond.liveIndex
			&& tmpFirst.liveIndex + 1 < M_DataManager.Instance.liveInfo[tmpFirst.liveType].Length;
	}

	/// <summary>
	/// Two like creatures become one of the next liveIndex at the first one's place.
	/// </summary>
	public void MergeLive(P_Live tmpFirst, P_Live tmpSecond) {
		LiveType tmpType = tmpFirst.liveType;
		int tmpLiveIndex = tmpFirst.liveIndex + 1;
		Vector3 tmpPos = tmpFirst.trans.position;
		RemoveLive(tmpFirst);
		RemoveLive(tmpSecond);
		OnCreateAnimal(new CreateLive(tmpType, M_DataManager.Instance.dbUser.nowActiveLive[tmpType].Count, tmpLiveIndex, tmpPos, true));
	}

	/// <summary>
	/// Merges the first pair of like animals that are not held.
	/// </summary>
	public void AutoMerge() {
		List<P_Live> tmpList = activeLiveList[LiveType.ANIMAL];
		for (int i = 0; i < tmpList.Count; i++) {
			for (int j = i + 1; j < tmpList.Count; j++) {
				if (tmpList[i].isMovePossible && tmpList[j].isMovePossible && IsPossibleMerge(tmpList[i], tmpList[j])) {
					MergeLive(tmpList[i], tmpList[j]);
					return;
				}
			}
		}
	}

	void OnStartEggCreateCor() {
		if (eggCreateCor != null) {
			StopCoroutine(eggCreateCor);
		}
		eggCreateCor = StartCoroutine(EggCreateCor());
	}

	/// <summary>
	/// While the river is unlocked and the fish are under their maximum, a fish egg sets off down
	/// the river every VarList.GetFishCreateSpeed() seconds; it pays only once hatched.
	/// </summary>
	public IEnumerator EggCreateCor() {
		while (true) {
			yield return new WaitForSeconds(VarList.GetFishCreateSpeed());
			if (M_DataManager.Instance.dbUser.nowHomeTreeLevel >= VarList.riverUnlockLevel && activeLiveList[LiveType.FISH].Count < VarList.GetMaxFishCount()) {
				O_FishEgg tmpEgg = (O_FishEgg)OnCreateAnimal(new CreateLive(LiveType.FISH, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.FISH].Count, (int)LIVE.FISH_GOLD, fishEggCreatePos.position, true));
				tmpEgg.StopCoroutine(tmpEgg.coinCor);
				tmpEgg.DoStart();
			}
		}
	}
}
