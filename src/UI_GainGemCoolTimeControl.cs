/*
 * Shows a gem-gain cooldown as a fill image over a button, which stays non-interactable while the
 * stored finish time is in the future. START_GAIN_GEM_COOLTIME stores a new finish time and
 * restarts the countdown. Enabling the object and returning from pause also restart it, so the
 * remaining time is recomputed from the clock.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using NorvelixLibrary.EnumList;

public class UI_GainGemCoolTimeControl : MonoBehaviour {
	public Image image;
	public Button button;

	Coroutine cor;

	void InitEventListener() {
		M_EventManager.Instance.AddListener(EVENT_TYPE.RETURN_FROM_PAUSE, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.START_GAIN_GEM_COOLTIME, OnEvent);
	}

	public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null) {
		switch (eventType) {
		case EVENT_TYPE.RETURN_FROM_PAUSE:
			OnReturnFromPause();
			break;

		case EVENT_TYPE.START_GAIN_GEM_COOLTIME:
			OnStartGainGemCooltime();
			break;

		default:
			break;
		}
	}

	void Start() {
		InitEventListener();
	}

	void OnReturnFromPause() {
		if (gameObject.activeInHierarchy) {
			StartCoroutine(Bridge());
		}
	}

	/// <summary>
	/// Waits three frames after a pause return, then stops any running Cor before starting a new
	/// one, so only one countdown runs.
	/// </summary>
	public IEnumerator Bridge() {
		yield return null;
		yield return null;
		yield return null;

		if (cor != null) {
			StopCoroutine(cor);
		}
		cor = StartCoroutine(Cor());
	}

	void OnStartGainGemCooltime() {
		M_DataManager.Instance.OnUpdateGainGemFinishTime(UnbiasedTime.Instance.Now().AddSeconds(VarList.gainGemCooltime));

		if (cor != null) {
			StopCoroutine(cor);
		}
		cor = StartCoroutine(Cor());
	}

	void Awake() {
		image.enabled = false;
	}

	void OnEnable() {

		if (cor != null) {
			StopCoroutine(cor);
		}
		cor = StartCoroutine(Cor());
	}

	void OnDisable() {
		if (cor != null) {
			StopCoroutine(cor);
		}
		cor = null;
	}

	public IEnumerator Cor() {
		// Example: with a cooltime of 60 and 30 s left, fillAmount is 0.5. After that the time is
		// counted down with deltaTime instead of reading the clock again. A finish time already in
		// the past ends the loop on the first pass and re-enables the button.
		float tmp = 1f / VarList.gainGemCooltime;

		float tmpTime = (float)(M_DataManager.Instance.dbUser.gainGemFinshTime - UnbiasedTime.Instance.Now()).TotalSeconds;

		image.enabled = true;
		button.interactable = false;
		while (true) {
			if (tmpTime > 0) {
				image.fillAmount = tmpTime * tmp;

				tmpTime -= UnityEngine.Time.deltaTime;
				yield return null;
			} else {
				button.interactable = true;
				image.enabled = false;
				break;
			}
		}

		cor = null;
	}
}
