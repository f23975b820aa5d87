using UnityEngine;

/// <summary>
/// Sorts by depth: z follows y (lower on screen is nearer), river creatures lie behind the land, and
/// a selected thing comes in front of all.
/// </summary>
public class O_ControlPosZ : MonoBehaviour {
	public bool isRiverLive;

	public void ControlNowSelect(bool tmpIsSelect) {
		Vector3 tmpPos = transform.position;
		float tmpZ = tmpIsSelect ? -2f : tmpPos.y * 0.01f + (isRiverLive ? 1f : 0f);
		transform.position = new Vector3(tmpPos.x, tmpPos.y, tmpZ);
	}
}
