using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slides bottom tab panels between local y 0 (shown) and the first panel's starting y (hidden),
/// with at most one open.
/// </summary>
public class UI_InGameUIBottomTapParent : P_TapParent {
    //탭이 선택되면 나오는 배경에 깔리는 오브젝트
    public Image navShadow;

    private Vector3 tapPanelStartPos;

    //각각의 Panel에는 UI요소가 누를 버튼이 생겼을 때 체크해야 할 작업이 있기 때문에 OnEnable에서 UI요소가 기존에 가지고 있던 값을 적용시켜준다

    void Awake()
    {
        //이 값은 각각의 탭패널마다 조정되었을 수도 있으니 시작할 때 값을 참조해준다
        tapPanelStartPos = tapPanels[0].transform.localPosition;
    }

    IEnumerator Start () {
        InitEventListener();
        // Panels stay active for one frame so their own start-up can run before they are hidden.
        yield return null;
        foreach(GameObject obj in tapPanels){
            obj.SetActive(false);
        }
    }

    private void InitEventListener () {
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.CONTROL_ACTIVE_BOTTOM_TAP, OnEvent);
    }

    public void OnEvent (NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null) {
        switch (eventType) {
            case NorvelixLibrary.EnumList.EVENT_TYPE.CONTROL_ACTIVE_BOTTOM_TAP:
                OnControlActiveBottomTap((bool)param);
                break;
        }
    }

    private void OnControlActiveBottomTap (bool param) {
        // Closing by event reuses the same-tab toggle path; nowActiveIndex is already -1 after
        // that call, so setting it again changes nothing.
        if(!param && nowActiveIndex != -1){
            OnTapClick(nowActiveIndex);
            nowActiveIndex = -1;
        }
    }

    public override void OnTapClick (int param) {
        M_SoundManager.Instance.click.Play();
        //태브가 처음 켜진 경우 -> 배경 보이기 -> 입력된 태브창 보이기
        if(nowActiveIndex.Equals(-1)){
            navShadow.gameObject.SetActive(true);

            //+ 이벤트
            DOTween.Kill(navShadow);
            navShadow.DOFade(0.7f, 0.3f);

            tapPanels[param].gameObject.SetActive(true);

            DOTween.Kill(tapPanels[param].transform);
            tapPanels[param].transform.DOLocalMoveY(0, 0.4f).SetEase(Ease.OutExpo);
            nowActiveIndex = param;
        }
        //태브를 켜고 있는 중에 해당 태브 버튼을 다시 눌렀을 떄 -> 켜져있는 태브창과 배경 닫기
        else if(nowActiveIndex.Equals(param)){
            navShadow.gameObject.SetActive(false);

            //+ 이벤트
            DOTween.Kill(navShadow);
            navShadow.DOFade(0, 0);

            DOTween.Kill(tapPanels[param].transform);
            tapPanels[param].transform.DOLocalMoveY(tapPanelStartPos.y, 0.4f).SetEase(Ease.OutCubic).OnComplete(()=>{
                tapPanels[param].SetActive(false);
            });
            nowActiveIndex = -1;
        }
        //태브를 켜고 있는 중에 다른 태브 버튼을 눌렀을 때
        else {
            // Copied because nowActiveIndex changes before the close tween's OnComplete runs.
            int tmp = nowActiveIndex;
            DOTween.Kill(tapPanels[nowActiveIndex].transform);
            tapPanels[nowActiveIndex].transform.DOLocalMoveY(tapPanelStartPos.y, 0.4f).SetEase(Ease.OutCubic).OnComplete(()=>{
                tapPanels[tmp].SetActive(false);
            });

            tapPanels[param].gameObject.SetActive(true);

            DOTween.Kill(tapPanels[param].transform);
            tapPanels[param].transform.DOLocalMoveY(0, 0.4f).SetEase(Ease.OutExpo);
            nowActiveIndex = param;
        }

        foreach(P_TapButton obj in tapButtons){
            obj.OnTapClick(param);
        }
    }
}
