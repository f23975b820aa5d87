/*
 * Turns screen presses into selections of game items. OnPointerDown raycasts the touch point into
 * a layer mask chosen by the game state, remembers a hit creature or nest in general mode or an
 * edit object in edit mode, and stops the Lean camera from dragging while something is held.
 * OnDrag moves whatever is held, and the mouse-up check in Update calls OnPointerUp to release it
 * and open the egg panels. Double taps reach the camera only while isPosslbleCameraZoom is set,
 * and CameraZoomStart drops any selection for the length of a zoom.
 */
using Lean.Touch;
using UnityEngine;
using UnityEngine.EventSystems;
using NorvelixLibrary;
using System.Collections;

    public class UI_InGameTouchPanel : MonoBehaviour, IPointerDownHandler, IDragHandler {
    // IPointerDownHandler는 버튼 클릭같은 동작을 편하게 만들기 위한 인터페이스
    // IDragHandler는 화면을 드래그할 때 사용되는 인터페이스

    //UI Event에서 필요한 매니져들
    public UI_InGameUIManager uiManager;

    //터치 패이로드
    //터치 관련 변수들
    private Vector3 firstTouchPos;
    /// <summary>
    /// Holds the object's position at touch-down; OnDrag adds the finger's world-space movement to
    /// it, so a grabbed creature keeps its offset from the finger.
    /// </summary>
    private Vector3 firstTouchObjectPos;

    private M_DataManager dataManager;

    //선택한 오브젝트들
    public Camera mainCamera;
    private Transform mainCameraTrans;
    private O_MainCamera mainCameraScript;
    private O_FishEgg nowSelectFishEgg;
    private P_Live nowSelectLive;
    private P_Object nowSelectObject;
    private O_Nest nowSelectNest;

    //행동 설정
    public LeanCameraMove leanCameraMove;

    //카메라 줌 특성
    private bool isNowZoom;
    /// <summary>
    /// Gates DoubleTap. It is set by the zoom-permission coroutine and by the
    /// SET_IS_POSSIBLE_CAMERA_ZOOM event, and cleared whenever a creature or object is grabbed.
    /// </summary>
    public bool isPosslbleCameraZoom;
    private Coroutine isPossibleCameraZoomCor;

    //제외시키기 위해 첫 터치의 위치를 저장한다
    private Vector2 firstEggTouchDownPos;

    //레이어마스크
    int objectLayerMask;
    /// <summary>
    /// GetMask returns one bit per named layer, so the general-mode raycast sees only the Live and
    /// Nest layers.
    /// </summary>
    int liveAndMixEggNestLayerMask;

    private void InitEventListener () {
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.SET_IS_POSSIBLE_CAMERA_ZOOM, OnEvent);
    }

    public void OnEvent (EnumList.EVENT_TYPE eventType, Component sender, object param = null) {
        switch (eventType) {
            case EnumList.EVENT_TYPE.SET_IS_POSSIBLE_CAMERA_ZOOM:
                // The event parameter must be a boxed bool, or this cast throws.
                OnSetIsPossibleCameraZoom((bool)param);
                break;
        }
    }

    private void OnSetIsPossibleCameraZoom (bool param) {
        isPosslbleCameraZoom = param;
    }

    void Start()
    {
        InitEventListener();
    }

    //줌을 한 다음에 다시는 짧은 시간동안 줌을 할 수 없는 파트
    public IEnumerator IsPossibleCameraZoomCor () {
        // Zoom stays off for four frames, is allowed for 0.2 seconds, and is then off again, so a
        // double tap zooms only inside that short window after a press; at 60 fps the window opens
        // about 67 ms after the press.
        isPosslbleCameraZoom = false;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        isPosslbleCameraZoom = true;
        yield return new WaitForSeconds (0.2f);
        isPosslbleCameraZoom = false;
        isPossibleCameraZoomCor = null;
    }

    //줌을 하는 주체
    public void DoubleTap (Lean.Touch.LeanFinger param) {
        if(isPosslbleCameraZoom){
            mainCameraScript.DoubleTap(param);
        }
    }

    private void Awake () {
        objectLayerMask = LayerMask.GetMask("Object");
        liveAndMixEggNestLayerMask = LayerMask.GetMask("Live", "Nest");
        dataManager = M_DataManager.Instance;

        mainCameraTrans = mainCamera.transform;
        mainCameraScript = mainCamera.GetComponent<O_MainCamera>();
    }

    private void Update () {
        //이벤트 마무리 부분
        if(Input.GetMouseButtonUp(0)){
            leanCameraMove.isPossibleExecute = false;
            isNowZoom = false;
            if(nowSelectLive!=null||nowSelectObject!=null||nowSelectFishEgg!=null||nowSelectNest!=null){
                OnPointerUp ();
            }
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        //줌 가능 여부
        if(!isPosslbleCameraZoom){
            // A pending window coroutine is stopped and restarted, so the zoom window is measured
            // from the latest press.
            if(isPossibleCameraZoomCor != null){
                isPosslbleCameraZoom = false;
                StopCoroutine(isPossibleCameraZoomCor);
            }
            isPossibleCameraZoomCor = StartCoroutine(IsPossibleCameraZoomCor());
        }

        //카메라보드 실행가능여부
        leanCameraMove.isPossibleExecute = true;

        //레이캐스트용 백터
        Vector2 tmpMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        //게임의 모드 가져오기
        GameState tmpGameState = O_GameFlow.Instance.nowGameState;

        //하단의 모든 버튼 접기
        M_EventManager.Instance.PostNotification (EnumList.EVENT_TYPE.CONTROL_ACTIVE_BOTTOM_TAP, this, false);

        //게임 모드 마다 우로 지수, 체크 항목이 다르기 때문에 2개의 분기로 나누었다
        if(tmpGameState.Equals(GameState.GENERAL)){
            if (!isNowZoom)
            {
                //오버레이 레이케스트
                RaycastHit2D tmpHit = Physics2D.Raycast(tmpMousePos, Vector2.zero, 0, liveAndMixEggNestLayerMask);
                // The raycast above uses zero direction and zero distance, so it is a point test
                // at the touched position, and a miss leaves the collider null.
                if (tmpHit.collider != null)
                {
                    // Only colliders on the Live or Nest layers can be hit, so a GoldFruit tag
                    // takes effect only on an object in one of those layers.
                    if (tmpHit.collider.tag.Equals("GoldFruit"))
                    {
                        uiManager.ClickAcitveGoldApplePanel();
                    }
                    if (tmpHit.collider.tag.Equals("Live"))
                    {
                        nowSelectLive = tmpHit.collider.gameObject.GetComponent<P_Live>();

                        //클릭 하는 즉시 줌인되는 경우를 방지하기 위해 잠시 카메라 줌을 금지시켰다
                        isPosslbleCameraZoom = false;
                        
                        //터치 다운 이벤트
                        nowSelectLive.TouchDown();
                        //카메라는 이제 이동할 수 없다 -> 여기서 풀어줌
                        leanCameraMove.isPossibleExecute = false;

                        // This point and the drag point both come from ScreenToWorldPoint, so
                        // their difference in OnDrag has no depth component and the creature keeps
                        // its z.
                        firstTouchPos = Camera.main.ScreenToWorldPoint(data.position);
                        firstTouchObjectPos = nowSelectLive.trans.position;
                                
                        if(nowSelectLive.liveType == LiveType.EGG){
                            // The position is stored as a Vector2, dropping z, for the
                            // tap-versus-drag comparison in OnPointerUp.
                            firstEggTouchDownPos = nowSelectLive.trans.position;
                        }
                    }
                    else if (tmpHit.collider.tag.Equals("Nest"))
                    {
                        // The nest's collider sits on a child, so O_Nest is fetched from its
                        // parent.
                        nowSelectNest = tmpHit.collider.gameObject.transform.parent.GetComponent<O_Nest>();
                    }
                }
            }
        }
        else if(tmpGameState.Equals(GameState.EDIT)){
            if (!isNowZoom)
            {
                RaycastHit2D tmpHit = Physics2D.Raycast(tmpMousePos, Vector2.zero, 0, objectLayerMask);
                if (tmpHit.collider != null)
                {
                    if (tmpHit.collider.tag.Equals("Object"))
                    {
                        nowSelectObject = tmpHit.collider.gameObject.GetComponent<P_Object>();

                        //클릭 하는 즉시 줌인되는 경우를 방지하기 위해 잠시 카메라 줌을 금지시켰다
                        isPosslbleCameraZoom = false;

                        //터치 다운 이벤트
                        nowSelectObject.TouchDown();

                        //카메라는 이제 이동할 수 없다
                        leanCameraMove.isPossibleExecute = false;

                        firstTouchPos = Camera.main.ScreenToWorldPoint(data.position);
                        firstTouchObjectPos = nowSelectObject.trans.position;
                    } else {
                        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE, this);
                    }
                } else {
                    M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE, this);
                }
            }
        }

        //드래그 기능이 사용되고있는 경우 무조건 카메라의 줌을 멈춘다
        if(leanCameraMove.isPossibleExecute){
            // Camera dragging is still allowed only when nothing was grabbed, and in that case any
            // running double-tap zoom is stopped.
            mainCameraScript.DoubleTapStop();
        }
    }

    public void OnPointerUp()
    {
        if(nowSelectLive != null)
        {
            nowSelectLive.TouchUp();

            //첫 터치 때와 알에서 포인터를 땐 위치가 같다면 클릭으로 본다.
            if(nowSelectLive.liveType == LiveType.EGG){
                // Unity's Vector2 equality allows only a tiny tolerance, so any real drag of the
                // egg counts as a move and does not open the egg panel.
                if(firstEggTouchDownPos == (Vector2)nowSelectLive.trans.position){
                    uiManager.ClickAcitveEggClickPanel(nowSelectLive.gameObject.GetComponent<O_Egg>());
                }
            }

            nowSelectLive = null;
        }
        if(nowSelectObject != null)
        {
            nowSelectObject.TouchUp();
            nowSelectObject = null;
        }
        if(nowSelectFishEgg != null)
        {
            nowSelectFishEgg.TouchUp();
            nowSelectFishEgg = null;
        }
        if(nowSelectNest != null)
        {
            // An activeEggIndex of -1 means the nest holds no egg, so no panel opens.
            if(nowSelectNest.activeEggIndex != -1){
                uiManager.ClickAcitveEggPanel(nowSelectNest);
            }
            nowSelectNest = null;
        }
        isNowZoom = false;
    }

    public void OnDrag(PointerEventData data)
    {
        if(nowSelectLive != null)
        {
            Vector3 tmpMovePos = Camera.main.ScreenToWorldPoint(data.position) - firstTouchPos; //현재 터치 포지션의 차이
            nowSelectLive.trans.position = firstTouchObjectPos + tmpMovePos;
        }
        if(nowSelectObject != null)
        {
            Vector3 tmpMovePos = Camera.main.ScreenToWorldPoint(data.position);
            // Edit objects snap to the finger, raised one world unit and placed at z 0, instead of
            // keeping the touch-down offset used for creatures.
            nowSelectObject.trans.position = new Vector3(tmpMovePos.x, tmpMovePos.y + 1, 0);
        }
        if(nowSelectFishEgg != null)
        {
            Vector3 tmpMovePos = Camera.main.ScreenToWorldPoint(data.position) - firstTouchPos; //현재 터치 포지션의 차이
            nowSelectFishEgg.trans.position = firstTouchObjectPos + tmpMovePos;
        }
    }

    //시작 신호를 받으면 모든 액션을 중지시킨다
    public void CameraZoomStart () {
        // A zoom start cancels any held selection through OnPointerUp, and isNowZoom makes later
        // presses skip their raycasts until the mouse button is released.
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE, this);
        OnPointerUp();
        isNowZoom = true;
    }
}
