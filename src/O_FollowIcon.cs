/*
 * Keeps an icon hidden while capture mode is on, following CHANGE_CAPTURE_MODE events, and swings
 * it endlessly between -25 and 25 degrees while a game flow exists.
 */
using UnityEngine;
using DG.Tweening;
using NorvelixLibrary;

public class O_FollowIcon : MonoBehaviour
{
    SpriteRenderer sprite;

    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EnumList.EVENT_TYPE.CHANGE_CAPTURE_MODE :
                OnChangeCaptureMode((bool)param);
                break;
        }
    }

    void OnChangeCaptureMode(bool param)
    {
        sprite.enabled = !param;
    }

    void OnEnable()
    {
        sprite.enabled = !M_GameManager.Instance.isNowCaptureMode;

        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.CHANGE_CAPTURE_MODE, OnEvent);

        // Without an O_GameFlow instance the icon is shown but neither faded nor swung.
        if (O_GameFlow.Instance != null)
        {
            if (O_GameFlow.Instance.nowGameState == GameState.EDIT)
            {
                GetComponent<SpriteRenderer>().DOFade(0f, 0f);
            }
            
            transform.DOKill();
            // Snapping to -25 first makes the yoyo sweep the full 50 degrees from one end.
            transform.DORotate(new Vector3(0f, 0f, -25f), 0f);
            transform.DORotate(new Vector3(0f, 0f, 25f), Random.Range(1f, 2f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);
        }
    }

    void OnDisable()
    {
        sprite.enabled = false;

        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.CHANGE_CAPTURE_MODE, OnEvent);

        transform.DOKill();
        // The color returns to opaque white so an edit-mode fade does not carry over to the next
        // enable.
        GetComponent<SpriteRenderer>().color = Color.white;
    }
}
