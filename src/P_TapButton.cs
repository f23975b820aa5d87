/*
 * A tab button: a click plays the click sound and passes tapButtonIndex to P_TapParent. The parent
 * then calls OnTapClick on every button, so SelectControl overrides can update their look.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using NorvelixLibrary.EnumList;

public class P_TapButton : MonoBehaviour, IPointerClickHandler {
	public P_TapParent tapParent;
	public int tapButtonIndex;

	protected bool isSelect;

	public void OnTapClick(int param) {
		if (isSelect == false && param == tapButtonIndex) {
			SelectControl(true);
		} else {
			SelectControl(false);
		}
	}

	public virtual void SelectControl(bool tmpIsSelect) {

	}

	public void OnPointerClick(PointerEventData data) {
		M_SoundManager.Instance.click.Play();
		tapParent.OnTapClick(tapButtonIndex);
	}

}
