using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the rain drops' pool: every rainCreateDelayTime seconds an idle drop (a clone of the first
/// when all are busy) falls from above the camera's view to a random point on the board.
/// </summary>
public class O_RainManager : MonoBehaviour {
	public List<O_Rain> rainPool;
	public float rainCreateDelayTime = 1f;

	IEnumerator Start() {
		while (true) {
			yield return new WaitForSeconds(rainCreateDelayTime);
			CreateRain();
		}
	}

	void CreateRain() {
		O_Rain tmpRain = rainPool.Find(x => !x.gameObject.activeSelf);
		if (tmpRain == null) {
			tmpRain = Instantiate(rainPool[0]);
			rainPool.Add(tmpRain);
		}
		tmpRain.gameObject.SetActive(true);
		Vector3 tmpFinish = O_GameFlow.Instance.GetRandomBoardPos();
		Vector3 tmpCreate = new Vector3(tmpFinish.x, Camera.main.ViewportToWorldPoint(new Vector3(0f, 1.1f, 0f)).y, 0f);
		tmpRain.Init(tmpCreate, tmpFinish);
	}
}
