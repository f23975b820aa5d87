/*
 * Keeps a running coin-per-second total from CHANGE_COIN_PER_SECOND deltas, stores its integer
 * part in the data manager, and lets Update ease the shown number toward it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameUICoinPerSecond : MonoBehaviour {
    public Text coinPerSecondText;

    private float nowCoinPerSecond;
    private float showCoinPerSecond;

    private void InitEventListener () {
        M_EventManager.Instance.AddListener(NorvelixLibrary.EnumList.EVENT_TYPE.CHANGE_COIN_PER_SECOND, OnEvent);
    }

    public void OnEvent (NorvelixLibrary.EnumList.EVENT_TYPE eventType, Component sender, object param = null) {
        switch (eventType) {
            case NorvelixLibrary.EnumList.EVENT_TYPE.CHANGE_COIN_PER_SECOND:
                OnChangeCoinPerSecond((float)param);
                break;
        }
    }

    private void OnChangeCoinPerSecond (float param) {
        nowCoinPerSecond += param;
        // The cast truncates, so 12.9 is stored as 12 while the fraction stays in the running
        // total.
        M_DataManager.Instance.OnUpdateNowCoinPerSecond((int)nowCoinPerSecond);
    }

    // Start 함수
	void Start () {
        nowCoinPerSecond = 0;
        coinPerSecondText.text = nowCoinPerSecond.ToString ();
        InitEventListener ();
    }

    //수치를 기존의 수치에서 점점 원하는 수치로 바꿔주는 코루틴
    //Lerp 함수를 통해 부드럽게 숫자를 변화시키기 위해 코루틴 대신 Update를 이용한다.
    void Update () {
        if(nowCoinPerSecond != showCoinPerSecond){
            showCoinPerSecond = Mathf.Lerp(showCoinPerSecond, nowCoinPerSecond, Time.deltaTime*10f);
            // At 60 fps the Lerp closes about a sixth of the gap each frame and only approaches
            // the target, so a gap below 9 snaps to it; going from 0 to 100, the first frame shows
            // about 16.
            if(Mathf.Abs(nowCoinPerSecond - showCoinPerSecond) < 9){
                showCoinPerSecond = nowCoinPerSecond;
            }
            coinPerSecondText.text = ((int)Mathf.Floor(showCoinPerSecond)).ToString();
        }
    }
}
