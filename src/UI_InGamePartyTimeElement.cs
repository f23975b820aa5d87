/*
 * Drives a gem-priced party-time button that shows a cooldown overlay. Cor counts down from the
 * stored finish time and fills the overlay image in proportion to the time left. While the
 * countdown runs, ButtonCoinActiveControl keeps the button disabled, and gem events re-check the
 * gem balance. The countdown restarts on every enable, after a purchase in ClickStart, and three
 * frames after a return from pause through Bridge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NorvelixLibrary;

public class UI_InGamePartyTimeElement : MonoBehaviour {
    public Image elementListImage;

    public Button elementListButton;

    public Text gemText;

    private Coroutine cor;

    private void InitEventListener () {
        M_EventManager.Instance.AddListener (EnumList.EVENT_TYPE.RETURN_FROM_PAUSE, OnEvent);
        M_EventManager.Instance.AddListener (EnumList.EVENT_TYPE.AFTER_GAIN_GEM, OnEvent);
    }

    public void OnEvent (EnumList.EVENT_TYPE eventType, Component sender, object param = null) {
        switch (eventType) {
            case EnumList.EVENT_TYPE.RETURN_FROM_PAUSE:
                OnReturnFromPause ();
                break;
            case EnumList.EVENT_TYPE.AFTER_GAIN_GEM:
                OnAfterGainGem ();
                break;
        }
    }

    void Start () {
        InitEventListener ();
        gemText.text = VarList.partyTimeRequireGem.ToString ();
    }

    private void OnReturnFromPause () {
        // Unity will not start a coroutine on an inactive object, so the restart is skipped while
        // the element is hidden; OnEnable restarts the countdown anyway.
        if(this.gameObject.activeInHierarchy){
            StartCoroutine(Bridge());
        }
    }

    //오프라인 보상 트리거들이 끝난 후에 코루틴을 실행시키기 위한 브릿지 코루틴
    public IEnumerator Bridge () {
        yield return null;
        yield return null;
        yield return null;
        
        if(cor != null){
            StopCoroutine(cor);
        }
        cor = StartCoroutine(Cor());
    }

    public IEnumerator Cor () {
        // This is the reciprocal of the cooldown, so multiplying the remaining time by it gives
        // the fill fraction: with a 600 second cooldown and 150 seconds left, the fill is 0.25.
        float tmp = 1f / VarList.partyTimeCooltime;
        // This value is negative once the finish time has passed, which sends the first loop pass
        // straight to the else branch.
        float tmpTime = (float)(M_DataManager.Instance.dbUser.partyTimeFinshTime - UnbiasedTime.Instance.Now ()).TotalSeconds;

        elementListImage.enabled = true;
        elementListButton.interactable = false;

        while (true) {
            if(tmpTime > 0){
                elementListImage.fillAmount = tmpTime * tmp;
                // After the start, the time left is counted down by frame time rather than read
                // again from the clock.
                tmpTime -= Time.deltaTime;
                yield return null;
            } else {
                ButtonCoinActiveControl();
                elementListImage.enabled = false;
                break;
            }
        }

        cor = null;
        M_EventManager.Instance.PostNotification (EnumList.EVENT_TYPE.GAIN_GEM_UI, this, 0);
    }

    private void OnDisable () {
        if(cor != null){
            StopCoroutine(cor);
        }
        // Clearing the handle matters because ButtonCoinActiveControl treats any non-null cor as a
        // running countdown.
        cor = null;
    }

    public void OnEnable () {
        ButtonCoinActiveControl();
        if(cor != null){
            StopCoroutine(cor);
        }
        cor = StartCoroutine(Cor());
    }

    private void OnAfterGainGem () {
        if(this.gameObject.activeInHierarchy){
            ButtonCoinActiveControl();
        }
    }

    private void ButtonCoinActiveControl () {
        int tmpGem = M_DataManager.Instance.dbUser.nowGem;
        // Example: with 50 gems required and 40 held, the button is disabled; with 60 held, it is
        // enabled only when no countdown is active.
        if(tmpGem < VarList.partyTimeRequireGem || cor != null)
        {
            elementListButton.interactable = false;
        } else {
            elementListButton.interactable = true;
        }
    }

    public void ClickStart () {
        M_EventManager.Instance.PostNotification (EnumList.EVENT_TYPE.CHECK_CREATE_LIVE_BUTTON, this);

        //잼 감소
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, -VarList.partyTimeRequireGem);

        //버튼의 인터렉터블 상태 변경
        ButtonCoinActiveControl();

        //각각에 맞는 시간값 저장
        M_DataManager.Instance.OnUpdatePartyTimeEffectTime(UnbiasedTime.Instance.Now().AddSeconds(VarList.partyTimeEffectTime));
        // Cor reads dbUser.partyTimeFinshTime, so the countdown is restarted only after the new
        // finish time has been passed to the data manager.
        M_DataManager.Instance.OnUpdatePartyTimeFinishTime(UnbiasedTime.Instance.Now().AddSeconds(VarList.partyTimeCooltime));

        //이펙트 재생 및 코인 부스트 퍼센트 변경
        M_EventManager.Instance.PostNotification (EnumList.EVENT_TYPE.START_PARTY_TIME, this);

        if(cor != null){
            StopCoroutine(cor);
        }
        cor = StartCoroutine(Cor());
    }
}
