/*
 * Plays a reward fly-in. On SHOW_GET_REWARD, either every heart or every gem child is placed at a
 * random point between two camera-corner transforms and tweened to the matching UI icon over time
 * seconds. Start caches the panels' children once, so children added later are not animated. After
 * time seconds both panels are hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary.EnumList;
using DG.Tweening;

public class UI_GetRewardPanel : MonoBehaviour {
	public Transform uiHeart, uiGem;
	public Transform cameraTopLeft, cameraBottomRight;
	public Transform heartPanel, gemPanel;

	Transform[] heart, gem;

	public float time;

	void InitEventListener() {
		M_EventManager.Instance.AddListener(EVENT_TYPE.SHOW_GET_REWARD, OnEvent);
	}

	public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null) {
		switch (eventType) {
		case EVENT_TYPE.SHOW_GET_REWARD:
			// param must be a bool, where true means hearts and false means gems.
			OnShowGetReward((bool)param);
			break;
		default:
			break;
		}
	}
		
	// Use this for initialization
	void Start () {
		InitEventListener();

		heart = new Transform[heartPanel.childCount];
		for (int i = 0; i < heartPanel.childCount; i++) {
			heart[i] = heartPanel.GetChild(i);
		}

		gem = new Transform[gemPanel.childCount];
		for (int i = 0; i < gemPanel.childCount; i++) {
			gem[i] = gemPanel.GetChild(i);
		}
	}
		
	public void OnShowGetReward(bool isHeart) {
		StartCoroutine(Cor(isHeart));
	}

	public IEnumerator Cor(bool isHeart) {
		if (isHeart) {
			for (int i = 0; i < heart.Length; i++) {
				// Each x is drawn between the two corners' x values and each y between their y
				// values, while z keeps the child's own depth.
				heart[i].transform.position = new Vector3(Random.Range(cameraTopLeft.position.x, cameraBottomRight.position.x), Random.Range(cameraBottomRight.position.y, cameraTopLeft.position.y), heart[i].transform.position.z);
				heart[i].DOMove(uiHeart.position, time).SetEase(Ease.InOutSine);
			}

			// Positions and tweens are set while the panel is still inactive, and the panel is
			// shown one frame later.
			yield return null;
			heartPanel.gameObject.SetActive(true);
		} else {
			for (int i = 0; i < gem.Length; i++) {
				gem[i].transform.position = new Vector3(Random.Range(cameraTopLeft.position.x, cameraBottomRight.position.x), Random.Range(cameraBottomRight.position.y, cameraTopLeft.position.y), gem[i].transform.position.z);
				gem[i].DOMove(uiGem.position, time).SetEase(Ease.InOutSine);
			}
			yield return null;
			gemPanel.gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(time);

		heartPanel.gameObject.SetActive(false);
		gemPanel.gameObject.SetActive(false);
	}
}
