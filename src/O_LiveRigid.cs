using UnityEngine;

/// <summary>
/// A creature's drag helper. TouchDown marks it held; TouchUp gives the body back to physics and, if
/// it was held, drops it: onto a like creature (same type and liveIndex, not the last of its table)
/// it merges, otherwise the creature's TouchUpFinish gets whether it lies inside the corners.
/// </summary>
public class O_LiveRigid : MonoBehaviour {
	public P_Live live;
	public bool isNowTouch;

	const float mergeDist = 1.5f;

	public void TouchDown() {
		isNowTouch = true;
	}

	public void TouchUp() {
		live.rigidColl.isTrigger = false;
		live.rigid.bodyType = RigidbodyType2D.Dynamic;
		if (!isNowTouch) {
			return;
		}
		isNowTouch = false;

		foreach (P_Live tmpOther in O_GameFlow.Instance.activeLiveList[live.liveType]) {
			if (tmpOther != live && tmpOther.isMovePossible && O_GameFlow.Instance.IsPossibleMerge(live, tmpOther)
				&& Vector2.Distance(tmpOther.trans.position, live.trans.position) <= mergeDist) {
				O_GameFlow.Instance.MergeLive(tmpOther, live);
				return;
			}
		}
		live.TouchUpFinish(O_GameFlow.Instance.IsInBoard(live.trans.position));
	}
}
