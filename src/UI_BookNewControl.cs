/*
 * Turns on one new badge per LiveType in newImageTypeOrder, matched to bookTypeNewImage by index,
 * and turns on the main badge if any of them is on. It refreshes on CHECK_NEW_BOOK and whenever
 * the object is disabled.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;

public class UI_BookNewControl : MonoBehaviour {
	public GameObject mainBookNewImage;
	public GameObject[] bookTypeNewImage;
	public LiveType[] newImageTypeOrder;

	void Start() {
		InitEventListener();
	}

	void InitEventListener() {
		M_EventManager.Instance.AddListener(EVENT_TYPE.CHECK_NEW_BOOK, OnEvent);
	}

	void OnDisable() {
		OnCheckNewBook();
	}

	public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null) {
		switch (eventType) {
		case EVENT_TYPE.CHECK_NEW_BOOK:
			OnCheckNewBook();
			break;
		default:
			break;
		}
	}

	void OnCheckNewBook() {
		bool isExist = false;
		// bookTypeNewImage needs at least as many entries as newImageTypeOrder, because both are
		// indexed by i.
		for (int i = 0; i < newImageTypeOrder.Length; i++) {
			bool tmpIsExistShouldShow = M_DataManager.Instance.GetExistShouldShowNewType(newImageTypeOrder[i]);
			bookTypeNewImage[i].SetActive(tmpIsExistShouldShow);
			if (tmpIsExistShouldShow == true) {
				isExist = true;
			}
		}

		mainBookNewImage.SetActive(isExist);
	}

}
