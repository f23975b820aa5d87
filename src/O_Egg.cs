using UnityEngine;

/// <summary>
/// An egg creature: it pays no hearts, and dropped on an empty nest it starts that nest's hatch.
/// </summary>
public class O_Egg : P_Live {
	const float nestDist = 1.5f;

	protected override void StartCreateCoin() {
	}

	public override void TouchUpFinish(bool tmpIsContactObject) {
		foreach (P_Object tmpObject in O_GameFlow.Instance.activeObjectList) {
			O_Nest tmpNest = tmpObject as O_Nest;
			if (tmpNest != null && tmpNest.activeEggIndex == -1 && Vector2.Distance(tmpNest.trans.position, trans.position) <= nestDist) {
				tmpNest.StartHatch(liveIndex);
				O_GameFlow.Instance.RemoveLive(this);
				return;
			}
		}
		base.TouchUpFinish(tmpIsContactObject);
	}
}
