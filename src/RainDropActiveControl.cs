/*
 * Deactivates this object's parent GameObject whenever AnimationFinish is called.
 */
using UnityEngine;

public class RainDropActiveControl : MonoBehaviour {

	public void AnimationFinish() {
		transform.parent.gameObject.SetActive(false);
	}

}
