/*
 * Bobs the object 10 units above its starting local Y in an endless 0.5 s yoyo while enabled.
 */
using UnityEngine;
using DG.Tweening;

public class SButton : MonoBehaviour {
	float firstLocalY;
	Transform trans;

	void Awake() {
		trans = transform;

		firstLocalY = transform.localPosition.y;
	}

	void OnEnable() {
		trans.DOLocalMoveY(firstLocalY, 0f);
		trans.DOLocalMoveY(firstLocalY + 10f, 0.5f).SetLoops(-1, LoopType.Yoyo);
	}

	void OnDisable() {
		trans.DOKill();
	}
}
