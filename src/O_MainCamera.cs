using System.Collections;
using UnityEngine;
using Lean.Touch;

/// <summary>
/// The main camera: its size comes from the home-tree level; a double tap zooms to the finger at
/// half the size and the next one zooms back; DoubleTapStop halts a running zoom.
/// </summary>
public class O_MainCamera : MonoBehaviour {
	Camera cam;
	Transform trans;
	bool isNowZoomIn;
	Vector3 beforeZoomPos;
	Coroutine zoomCor;

	void Awake() {
		cam = GetComponent<Camera>();
		trans = transform;
	}

	void Start() {
		cam.orthographicSize = VarList.GetCameraSize(M_DataManager.Instance.dbUser.nowHomeTreeLevel);
	}

	public void DoubleTap(LeanFinger param) {
		DoubleTapStop();
		if (!isNowZoomIn) {
			beforeZoomPos = trans.position;
			Vector3 tmpPos = cam.ScreenToWorldPoint(param.ScreenPosition);
			zoomCor = StartCoroutine(ZoomCor(new Vector3(tmpPos.x, tmpPos.y, beforeZoomPos.z), VarList.GetCameraSize(M_DataManager.Instance.dbUser.nowHomeTreeLevel) * 0.5f));
		} else {
			zoomCor = StartCoroutine(ZoomCor(beforeZoomPos, VarList.GetCameraSize(M_DataManager.Instance.dbUser.nowHomeTreeLevel)));
		}
		isNowZoomIn = !isNowZoomIn;
	}

	public void DoubleTapStop() {
		if (zoomCor != null) {
			StopCoroutine(zoomCor);
			zoomCor = null;
		}
	}

	public IEnumerator ZoomCor(Vector3 tmpPos, float tmpSize) {
		Vector3 tmpStartPos = trans.position;
		float tmpStartSize = cam.orthographicSize;
		for (float t = 0f; t < 1f; ) {
			t = Mathf.Min(1f, t + Time.deltaTime * 4f);
			trans.position = Vector3.Lerp(tmpStartPos, tmpPos, t);
			cam.orthographicSize = Mathf.Lerp(tmpStartSize, tmpSize, t);
			yield return null;
		}
		zoomCor = null;
	}
}
