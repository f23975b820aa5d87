// Stands in for Lean Touch's LeanCameraMove (with the game's isPossibleExecute switch): while it is
// on and the mouse button is held, Camera.main moves against the drag, so the world follows the finger.
using UnityEngine;

namespace Lean.Touch
{
    public class LeanCameraMove : MonoBehaviour
    {
        public bool isPossibleExecute;
        bool isDragging;
        Vector3 lastMousePos;

        void Update()
        {
            Camera tmpCamera = Camera.main;
            if (!isPossibleExecute || !Input.GetMouseButton(0) || tmpCamera == null)
            {
                isDragging = false;
                return;
            }
            Vector3 tmpMousePos = Input.mousePosition;
            if (isDragging)
            {
                Vector3 tmpDelta = tmpCamera.ScreenToWorldPoint(tmpMousePos) - tmpCamera.ScreenToWorldPoint(lastMousePos);
                tmpDelta.z = 0f;
                tmpCamera.transform.position -= tmpDelta;
            }
            isDragging = true;
            lastMousePos = tmpMousePos;
        }
    }
}
