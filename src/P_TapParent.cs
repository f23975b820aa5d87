/*
 * Switches tapPanels by index, with nowActiveIndex -1 meaning no panel is open, and after each
 * click tells every P_TapButton which index was clicked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class P_TapParent : MonoBehaviour {
	public P_TapButton[] tapButtons;
	public GameObject[] tapPanels;
	public bool isOnlyType;

	protected int nowActiveIndex = -1;

	#region Unity Method

	public virtual void Awake(){
		nowActiveIndex = 0;
	}

	#endregion

	#region Event Method

	void OnEnable() {
		StartCoroutine(OnEnableCor());
	}

	/// <summary>
	/// Waits a frame. Then, in isOnlyType mode, it hides all panels and reopens nowActiveIndex,
	/// which Awake sets to 0.
	/// </summary>
	public virtual IEnumerator OnEnableCor() {
		yield return null;
		
		if (isOnlyType == true) {
			foreach (GameObject obj in tapPanels) {
				obj.SetActive(false);
			}
			OnTapClick(nowActiveIndex);
		}
	}

	/// <summary>
	/// With isOnlyType false, clicking the open tab closes it. Example: with 2 open, clicking 2
	/// sets the index to -1, and clicking 1 closes 2 and opens 1. With isOnlyType true, a click
	/// always switches and never closes.
	/// </summary>
	public virtual void OnTapClick(int param) {
		if (isOnlyType == false) {
			if (nowActiveIndex.Equals(-1)) {
				tapPanels[param].SetActive(true);
				nowActiveIndex = param;
			} else if (nowActiveIndex.Equals(param)) {
				tapPanels[param].SetActive(false);
				nowActiveIndex = -1;
			} else {
				tapPanels[nowActiveIndex].gameObject.SetActive(false);
				tapPanels[param].gameObject.SetActive(true);
				nowActiveIndex = param;
			}
		} else {
			tapPanels[nowActiveIndex].SetActive(false);
			tapPanels[param].SetActive(true);
			nowActiveIndex = param;
		}

		foreach (P_TapButton x in tapButtons) {
			x.OnTapClick(param);
		}
	}
		
	#endregion
}
