using Keiwando.BigInteger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the real coin total (nowCoin) and the shown value (showCoin), stepping the text toward the
/// real total.
/// </summary>
public class UI_InGameUICoin : MonoBehaviour {
    //표시될 텍스트
    public Text coinText;

    //표시될 텍스트의 BigInteger 실제값과 차
    private BigInteger nowCoin;
    private BigInteger showCoin;

    //실제 코인값에 들어갈 실수값
    private float tmpCoin;

    //실제 코인과 표시될 코인의 차이를 점점 없애는 코루틴을 저장해둔다
    private Coroutine setCoinCor;

    //이벤트 초기화
    private void InitEventListener () {
        M_EventManager.Instance.AddListener (NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_COIN_UI, OnEvent);
    }

    public void OnEvent (NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null) {
        switch (eventType) {
            case NorvelixLibrary.EnumList.EVENT_TYPE.GAIN_COIN_UI:
                OnGainCoinUi((float)param);
                break;
        }
    }

    //코인을 얻었을 때
    private void OnGainCoinUi (float param) {
        // Fractional income builds up in tmpCoin, and only whole coins move into the BigInteger.
        tmpCoin += param;
        
        if (Mathf.Abs (tmpCoin) >= 1f) {
            // Floor also rounds negatives down: -2.5 adds -3 and leaves 0.5 in tmpCoin.
            float tmpTmpCoin = Mathf.Floor (tmpCoin);
            nowCoin += (int)tmpTmpCoin;
            tmpCoin -=  tmpTmpCoin;
        }
        
        if(nowCoin < 0){
            nowCoin = 0;
        }
        
        M_DataManager.Instance.OnUpdateNowCoin(nowCoin);
        
        M_EventManager.Instance.PostNotification (NorvelixLibrary.EnumList.EVENT_TYPE.AFTER_GAIN_COIN, this);
        
        // Any running count animation is stopped and restarted toward the new total.
        base.StopAllCoroutines();
        if (setCoinCor != null) {
            StopCoroutine (setCoinCor);
        }
        setCoinCor = StartCoroutine (SetCoin ());
    }

    // Start 함수
    void Start () {
        InitEventListener ();

        nowCoin = M_DataManager.Instance.dbUser.nowCoin;
        showCoin = M_DataManager.Instance.dbUser.nowCoin;
        tmpCoin = 0;

        coinText.text = (showCoin).ToString();
    }

    //자연스럽게 코인의 수를 바꿔주는 코루틴 함수
    // 필요할 때 마다 원하는 coin 값을 실행
    public IEnumerator SetCoin () {

        BigInteger tmpBigInteger = nowCoin - showCoin;
        // A fixed step of one thirtieth of the starting gap, so the count arrives in about 30
        // frames; a gap of 3000 moves 100 per frame.
        BigInteger tmpCoinValue = tmpBigInteger/30;

        if(tmpBigInteger < 0){
            tmpBigInteger = -tmpBigInteger;
        }

        while (true) {
            //코인 수가 30 이상 차이나는 경우
            if (tmpBigInteger > 30) {
                showCoin += tmpCoinValue;
                coinText.text = showCoin.ToString();

                tmpBigInteger = nowCoin - showCoin;

                if(tmpBigInteger < 0){
                    tmpBigInteger = -tmpBigInteger;
                }
            //30 이하 차이나는 경우 (0-30)
            } else {
                //반올림 오차 방지
                showCoin = nowCoin;
                coinText.text = showCoin.ToString();
                setCoinCor = null;
                yield break;
            }
            yield return null;
        }
    }
}
