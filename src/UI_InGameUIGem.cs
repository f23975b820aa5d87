/*
 * Shows the player's gem balance and animates it toward each change. Start loads the saved balance
 * into both the target nowGem and the displayed showGem and subscribes to GAIN_GEM_UI. Each event
 * adds its signed int amount to nowGem, floors the result at zero, saves it, posts AFTER_GAIN_GEM,
 * and restarts SetCoin, which eases showGem toward nowGem once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary.EnumList;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class UI_InGameUIGem : MonoBehaviour
{
    public Text gemText;

    int nowGem;
    int showGem;

    void InitEventListener()
    {
        M_EventManager.Instance.AddListener (EVENT_TYPE.GAIN_GEM_UI, OnEvent);
    }
    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.GAIN_GEM_UI:
                OnGainGemUi((int)param);
                break;
        }
    }
    void OnGainGemUi(int param)
    {
        nowGem += param;
        if (nowGem < 0)
            nowGem = 0;

        M_DataManager.Instance.OnUpdateNowGem(nowGem);
        M_EventManager.Instance.PostNotification (EVENT_TYPE.AFTER_GAIN_GEM, this);

        // Only one easing loop should run at a time, so a new gain restarts it from the current
        // showGem.
        StopAllCoroutines ();
        StartCoroutine (SetCoin ());
    }

    void Start ()
    {
        InitEventListener ();

        nowGem = M_DataManager.Instance.dbUser.nowGem;
        showGem = M_DataManager.Instance.dbUser.nowGem;
        gemText.text = showGem.ToString();
    }

    //==========================================================

    public IEnumerator SetCoin()
    {
        while (true)
        {
            if (showGem != nowGem)
            {
                showGem = (int)Mathf.Lerp(showGem, nowGem, Time.deltaTime * 10);
                // The int cast truncates, so a small gap can stop moving. At deltaTime 0.016, t is
                // 0.16, and a gap of 5 gives a step of 0.8, which truncates to 0. Snapping once
                // the gap is within 50 guarantees the loop ends.
                if (Mathf.Abs(nowGem - showGem) < 50)
                    showGem = nowGem;

                gemText.text = showGem.ToString();
            }
            else
                break;

            yield return null;
        }
    }
}
