using System;
using UnityEngine;

/// <summary>
/// A placed nest. activeEggIndex is the hatching egg (-1 = none); hatchEggTime is when it may hatch,
/// both restored from the saved placement.
/// </summary>
public class O_Nest : P_Object {
	public int activeEggIndex = -1;
	public DateTime hatchEggTime;

	public override void InitInfo(J_ObjectInfo tmpObjectInfo, int tmpIndex, bool tmpIsFirstLoad, int tmpDirection) {
		base.InitInfo(tmpObjectInfo, tmpIndex, tmpIsFirstLoad, tmpDirection);

		J_ActiveObjectInfo tmpSave = M_DataManager.Instance.dbUser.nowActiveObject[tmpIndex];
		activeEggIndex = tmpSave.activeEggIndex;
		if (activeEggIndex != -1) {
			hatchEggTime = DateTime.FromBinary(Convert.ToInt64(tmpSave.hatchEggTime));
		}
	}

	public void StartHatch(int tmpEggIndex) {
		activeEggIndex = tmpEggIndex;
		hatchEggTime = UnbiasedTime.Instance.Now().AddSeconds(M_DataManager.Instance.mixRecipeInfo[tmpEggIndex].hatchSpendSeconds);
		M_DataManager.Instance.OnUpdateStartHatch(index, activeEggIndex, hatchEggTime.ToBinary().ToString());
	}

	public void FinishHatch() {
		activeEggIndex = -1;
		M_DataManager.Instance.OnUpdateStartHatch(index, activeEggIndex, string.Empty);
	}
}
