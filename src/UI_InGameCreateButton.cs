/*
 * Runs the in-game production button and its two automatic gauges, for auto-create and auto-merge.
 * A per-frame gauge coroutine earns production charges up to a maximum. Clicks, the auto-create
 * gauge and party time spend those charges by posting CREATE_ANIMAL events. Start waits one frame,
 * loads saved toggles and charges, subscribes to the speed, maximum, pause and party events, and
 * starts all gauges. Charge count, gauge speed and party state are shared by FillGauge,
 * ClickCreateAnimal and the event handlers, and each change to the count is written back through
 * M_DataManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NorvelixLibrary.EnumList;

public class UI_InGameCreateButton : MonoBehaviour
{
    /* 원하는 종류의 동물 생산 */
    public Image partyBackImage;

    /// <summary>
    /// One party overlay per production type, indexed by ChangeCreateAnimal's 0..2 and parallel to
    /// createGaugeFrontCase and createGaugeBack.
    /// </summary>
    public Image[] partyBackImageCase;

    /* 라이브 카운트 */
    public UI_InGameUILiveCount animalCountUi;

    /* 자동생성 / 자동합성 */
    public Image autoCreateGaugeFront;                    // 자동생성 게이지
    public Text autoCreateGaugeText;                      // [자동생성] 필드 문구
    /// <summary>
    /// Reciprocal of the auto-create period in seconds, so the timer times this value gives the
    /// fill. A period of 5 gives 0.2, and the gauge is full after 5 seconds.
    /// </summary>
    private float autoCreateGaugeFillSecondsDivide;
    private bool isNowAutoCreate = true;                  // 지금 자동생성 상태인가?
    private float autoCreateTimer;

    public Image autoMergeGaugeFront;                    // 자동합성 게이지
    public Text autoMergeGaugeText;                      // [자동합성] 필드 문구
    private float autoMergeGaugeFillSecondsDivide;
    private bool isNowAutoMerge = true;                  // 지금 자동합성 상태인가?
    private float autoMergeTimer;

    /* 파티타임 */
    private bool isPartyTime;                      // 지금 파티타임인가?
    private Color firstTextColor;                  // 시작할 때 텍스트색
    public int liveIndex;                          // 생산버튼을 누르면 생성되는 라이브번호
    private Coroutine gaugeCor;                    // 생산게이지(다 차면 생성됨)
    private Coroutine partyCor;                    // 파티타임게이지

    /* 게이지/생산버튼 부분 */
    public Button createButton;                    // 생산(버튼)
    public Text createButtonText;                  // 생산, (버튼) 텍스트
    public Image createGaugeFront;                 // 생산 게이지
    public Image[] createGaugeFrontCase;           // 생산 게이지 케이스(애니멀, 플랜트, 인섹트)
    public Image[] createGaugeBack;                // 생산 게이지 배경(애니멀, 플랜트, 인섹트)

    /// <summary>
    /// Upper bound on stored charges. When nowCreateAnimalOnce reaches it, UpdateCreateButtonText
    /// stops refilling the gauge.
    /// </summary>
    private int maxCreateAnimalOnce;               // 현재 1회 최대 동물생산 횟수
    private int nowCreateAnimalOnce;               // 현재 1회 남은 동물생산 횟수
    private Coroutine impossibleCreateCor;         // 생산이 불가할때 코루틴

    public Image buttonBackImage;                  // 버튼 전체 밑에 깔리는 이미지
    public Sprite pressSprite;                     // 누를수 있음
    public Sprite inpressSprite;                   // 못누름
    private float createAnimalGaugeFillSecondsDivide;       // 동물 생성 게이지 채우는 속도
    /// <summary>
    /// Seconds subtracted from the normal gauge duration in OnSetGaugeSpeed, outside party time
    /// only.
    /// </summary>
    public float specialEffectReduceGaugeSpeed;             // 10초만큼 어쩌고 효과에 쓰이게 될 변수

    /// <summary>
    /// Set for one second by ImpossibleBoolControl, so repeated clicks with no charges give error
    /// feedback at most once per second.
    /// </summary>
    private bool isImpossibleMin;  // 최소값임, 해당 함수가 실행중일 때 true
    /// <summary>
    /// Same one-second lock as isImpossibleMin, but for clicks made while the board is full.
    /// </summary>
    private bool isImpossibleMax;  // 최대값임, 해당 함수가 실행중일 때 true

    /* 자동 생성 */
    private void CheckAutoCreate()
    {
        // Auto-create spends a charge only when its gauge is full, the toggle is on, the board has
        // room and at least one charge remains.
        if (autoCreateGaugeFront.fillAmount >= 1 && isNowAutoCreate && animalCountUi.liveCount < animalCountUi.liveMaxCount && nowCreateAnimalOnce > 0)
        {
            // 게이지 차서 자동생성 했을 경우

            if (gaugeCor == null)
                gaugeCor = StartCoroutine(FillGauge());
            M_SoundManager.Instance.objectSet.Play();

            // 동물생산 멘트 
            M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.ANIMAL, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.ANIMAL].Count, liveIndex, Vector3.zero, true, false));
            // The charge is spent after the event is posted, and the new count is saved once the
            // auto gauge has been restarted.
            nowCreateAnimalOnce--;
            UpdateCreateButtonText();

            /* 생산가능횟수 저장 */
            autoCreateTimer = 0;
            // Both branches restart the gauge from zero, so the auto-create cycle keeps repeating
            // whether or not a charge was spent.
            StartCoroutine(FillAutoCreateGauge());
            M_DataManager.Instance.OnUpdateNowCreateAnimalOnce(nowCreateAnimalOnce);
        }
        else
        {
            /* 조건 안맞아서 생산 중지했을 경우 처리 */
            autoCreateTimer = 0;
            StartCoroutine(FillAutoCreateGauge());
        }
    }
    public void ClickAutoCreateButton()
    {
        // Flips the toggle, shows the matching label and saves the new state. The gauge coroutine
        // keeps running while the toggle is off, and CheckAutoCreate just skips production.
        if (isNowAutoCreate)
        {
            // 현재 자동생성일 경우
            autoCreateGaugeText.text = LocalizationManager.instance.GetLocalizedValue("꺼짐");
            isNowAutoCreate = !isNowAutoCreate;
        }
        else
        {
            // 현재 자동생성이 아닐 경우
            autoCreateGaugeText.text = LocalizationManager.instance.GetLocalizedValue("자동생성");
            isNowAutoCreate = !isNowAutoCreate;
        }

        M_DataManager.Instance.OnUpdateIsAutoCreate(isNowAutoCreate);
    }
    /// <summary>
    /// Adds frame time to the timer only outside the tutorial, so the gauge freezes during it. When
    /// full, it hands off to CheckAutoCreate, which starts a new instance, and then this instance
    /// ends.
    /// </summary>
    public IEnumerator FillAutoCreateGauge()
    {
        while (true)
        {
            if (!UI_InGameUIManager.isTutorial)
            {
                autoCreateTimer += Time.deltaTime;
                // Unity clamps Image.fillAmount to 0..1, so the >= 1 test below holds once the
                // timer reaches the period.
                autoCreateGaugeFront.fillAmount = autoCreateTimer * autoCreateGaugeFillSecondsDivide;

                if (autoCreateGaugeFront.fillAmount >= 1)
                {
                    CheckAutoCreate();
                    yield break;
                }
            }
            yield return null;
        }
    }

    /* 자동 합성 */
    private void CheckAutoMerge()
    {
        // Unlike auto-create, merging checks only the toggle and the full gauge, and the gauge
        // always restarts afterwards.
        if (autoMergeGaugeFront.fillAmount >= 1 && isNowAutoMerge)
        {
            /* 게이지가 다 차서 자동합성을 실행할 경우 */
            O_GameFlow.Instance.AutoMerge();
            autoMergeTimer = 0;
            StartCoroutine(FillAutoMergeGauge());
        }
        else
        {
            /* 조건 맞지 않아 자동합성 시도하지 않았을 경우 */
            autoMergeTimer = 0;
            StartCoroutine(FillAutoMergeGauge());
        }
    }
    public void ClickAutoMergeButton()
    {
        if (isNowAutoMerge)
        {
            autoMergeGaugeText.text = LocalizationManager.instance.GetLocalizedValue("꺼짐");
            isNowAutoMerge = !isNowAutoMerge;
        }
        else
        {
            autoMergeGaugeText.text = LocalizationManager.instance.GetLocalizedValue("자동합성");
            isNowAutoMerge = !isNowAutoMerge;
        }

        M_DataManager.Instance.OnUpdateIsAutoMerge(isNowAutoMerge);
    }
    /// <summary>
    /// Same frame loop as FillAutoCreateGauge, using the merge timer and speed. It pauses in the
    /// tutorial and hands off to CheckAutoMerge when full.
    /// </summary>
    public IEnumerator FillAutoMergeGauge()
    {
        while (true)
        {
            if (!UI_InGameUIManager.isTutorial)
            {
                autoMergeTimer += Time.deltaTime;
                autoMergeGaugeFront.fillAmount = autoMergeTimer * autoMergeGaugeFillSecondsDivide;

                if (autoMergeGaugeFront.fillAmount >= 1)
                {
                    CheckAutoMerge();
                    yield break;
                }
            }
            yield return null;
        }
    }

    /* 생성 버튼 변경 */
    public void ChangeCreateAnimal(int tmpIndex)
    {
        // 액티브 상태에서 초기화
        partyBackImage = partyBackImageCase[tmpIndex];
        // Switches which gauge image FillGauge and UpdateCreateButtonText write to. A gauge
        // already running continues on the new image.
        createGaugeFront = createGaugeFrontCase[tmpIndex];
        // Hides every case before showing the chosen one. The loop count comes from
        // createGaugeBack, so all three arrays must have at least that many entries.
        for (int i = 0; i < createGaugeBack.Length; i++)
        {
            createGaugeFrontCase[i].gameObject.SetActive(false);
            createGaugeBack[i].gameObject.SetActive(false);
            partyBackImageCase[i].gameObject.SetActive(false);
        }
        createGaugeFrontCase[tmpIndex].gameObject.SetActive(true);
        createGaugeBack[tmpIndex].gameObject.SetActive(true);
        // The party overlay for the new type is shown only while party time is active.
        if (isPartyTime) partyBackImageCase[tmpIndex].gameObject.SetActive(true);

        // Maps button slot to live number: slot 0 gives 0, 1 gives 2 and 2 gives 4. Any other slot
        // leaves liveIndex unchanged but still saves it.
        switch (tmpIndex)
        {
            case 0: liveIndex = 0;  break;
            case 1: liveIndex = 2; break;
            case 2: liveIndex = 4; break;
        }
        M_DataManager.Instance.OnUpdateNowCreateAnimal(liveIndex);
    }

    /* 버튼 누른상태 바뀔때 */
    public void PressSpriteControl(bool tmpIsPress)
    {
        if (tmpIsPress) { buttonBackImage.sprite = pressSprite; }
        else { buttonBackImage.sprite = inpressSprite; }
    }


    /*  ========================= [EventListenr] ========================= */
    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.SET_MAX_CREATE_COUNT, OnEvent);     // 보상가챠 받을 경우 이벤트 처리
        M_EventManager.Instance.AddListener(EVENT_TYPE.SET_GAUGE_SPEED, OnEvent);          // 보상가챠 받을 경우 이벤트 처리
        M_EventManager.Instance.AddListener(EVENT_TYPE.SET_AUTO_CREATE_SPEED, OnEvent);    // 보상가챠 받을 경우 이벤트 처리
        M_EventManager.Instance.AddListener(EVENT_TYPE.SET_AUTO_MERGE_SPEED, OnEvent);     // 보상가챠 받을 경우 이벤트 처리
        M_EventManager.Instance.AddListener(EVENT_TYPE.RETURN_FROM_PAUSE, OnEvent);        // 일시정지메뉴에 보상가챠 받을 경우 이벤트 처리
        M_EventManager.Instance.AddListener(EVENT_TYPE.START_PARTY_TIME, OnEvent);         // 파티타임 시작할 때 이벤트 처리
        M_EventManager.Instance.AddListener(EVENT_TYPE.CHECK_CREATE_LIVE_BUTTON, OnEvent);         // 생산버튼 확인할 때 이벤트 처리
    }
    /// <summary>
    /// Subscribed for every event listed above. The param is cast to int only for
    /// SET_MAX_CREATE_COUNT.
    /// </summary>
    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.SET_MAX_CREATE_COUNT: OnSetMaxCreateCount((int)param); break;
            case EVENT_TYPE.SET_GAUGE_SPEED: OnSetGaugeSpeed(); break;
            case EVENT_TYPE.SET_AUTO_CREATE_SPEED: OnSetAutoCreateSpeed(); break;
            case EVENT_TYPE.SET_AUTO_MERGE_SPEED: OnSetAutoMergeSpeed(); break;
            case EVENT_TYPE.RETURN_FROM_PAUSE: OnReturnFromPause(); break;
            case EVENT_TYPE.START_PARTY_TIME: OnStartPartyTime(); break;
            
            case EVENT_TYPE.CHECK_CREATE_LIVE_BUTTON: OnCheckCreateLiveButton(); break;
        }
    }
    private void OnSetAutoMergeSpeed()
    {
        autoMergeGaugeFillSecondsDivide = 1f / VarList.GetAutoMerge();
    }
    private void OnSetAutoCreateSpeed()
    {
        autoCreateGaugeFillSecondsDivide = 1f / VarList.GetAutoCreate();
    }
    private void OnCheckCreateLiveButton()
    {
        StartCoroutine(CheckCreateLiveButton());
    }
    /// <summary>
    /// Waits two frames, then during party time spends one stored charge right away.
    /// </summary>
    public IEnumerator CheckCreateLiveButton()
    {
        yield return null;
        yield return null;
        if (nowCreateAnimalOnce > 0 && isPartyTime) ClickCreateAnimal();
    }

    private void OnStartPartyTime()
    {
        CheckPartyTime();
    }
    private void OnReturnFromPause()
    {
        if (gameObject.activeSelf == true)
            StartCoroutine(Bridge());
    }
    /// <summary>
    /// After a pause, waits three frames, then restarts the party gauge if time remains and
    /// recomputes charges from saved data.
    /// </summary>
    public IEnumerator Bridge()
    {
        yield return null;
        yield return null;
        yield return null;
        CheckPartyTime();
        SetCreateAnimalOnce();
    }
    private void OnSetGaugeSpeed()
    {
        if (isPartyTime)
        {
            // During party time the gauge period is a fixed party value and ignores the reduction
            // below.
            createAnimalGaugeFillSecondsDivide = 1 / VarList.partyTimeEffectSec;
        }
        else
        {/* 시간에따른 어쩌고 기능이 원래보다 빨라지게 되는데 이때 게이지가 빨리차는 현상이 나타남, 해당 부분 조절 */
            // Clamped at 0.3 seconds. With a speed of 2 and a reduction of 1.8, the 0.2 result
            // becomes 0.3, giving about 3.33 fills per second.
            float tmpFillSecond = VarList.GetGaugeSpeed() - specialEffectReduceGaugeSpeed;
            if (tmpFillSecond <= 0.3f) tmpFillSecond = 0.3f;
            createAnimalGaugeFillSecondsDivide = 1 / tmpFillSecond;
        }
    }
    private void OnSetMaxCreateCount(int param)
    {
        // Only the label and gauge state are refreshed. The stored count is not clipped to a lower
        // maximum here.
        maxCreateAnimalOnce = param;
        UpdateCreateButtonText();
    }
    /*  ========================= [\EventListenr] ========================= */

    /* 동물 생성이 가능하면 버튼 누를시 동물 생성하고 게이지 채우기 시작 */
    private void SetCreateAnimalOnce()
    {
        /* 누적 */
        if (gaugeCor != null)
        {
            // The gauge is stopped and cleared so that UpdateCreateButtonText at the end can
            // restart it with a fresh timer.
            StopCoroutine(gaugeCor);
            gaugeCor = null;
        }

        nowCreateAnimalOnce = M_DataManager.Instance.dbUser.nowCreateAnimalOnce;
        maxCreateAnimalOnce = VarList.GetMaxCreateCount();
        if (nowCreateAnimalOnce < maxCreateAnimalOnce)
        {
            // 최대 생성횟수 보다 작을 경우, 누적 계산을 돌림
            float tmpSecDiff = (float)(UnbiasedTime.Instance.Now() - M_DataManager.Instance.dbUser.lastQuitTime).TotalSeconds;
            // Adds one charge per full 7 seconds since the saved quit time, capped at the maximum.
            // With 3 charges, a maximum of 10 and 30 seconds away, the sum is 3 + 4 = 7. The cast
            // to int happens before the division.
            int sum = nowCreateAnimalOnce + (int)tmpSecDiff / 7;

            if (sum > maxCreateAnimalOnce)
            {
                sum = maxCreateAnimalOnce;
            }
            nowCreateAnimalOnce = sum;
            M_DataManager.Instance.OnUpdateNowCreateAnimalOnce(nowCreateAnimalOnce);
        }

        UpdateCreateButtonText();
    }

    /// <summary>
    /// The auto-create label follows the current field, while the auto-merge flag is reloaded from
    /// saved data first.
    /// </summary>
    public void UpdateAutoText()
    {
        if (!isNowAutoCreate)
        {
            // 현재 자동생성이 아닐 경우
            autoCreateGaugeText.text = LocalizationManager.instance.GetLocalizedValue("꺼짐");
        }
        else
        {
            autoCreateGaugeText.text = LocalizationManager.instance.GetLocalizedValue("자동생성");
        }

        isNowAutoMerge = M_DataManager.Instance.dbUser.isAutoMerge;
        if (!isNowAutoMerge)
        {
            autoMergeGaugeText.text = LocalizationManager.instance.GetLocalizedValue("꺼짐");
        }
        else
        {
            autoMergeGaugeText.text = LocalizationManager.instance.GetLocalizedValue("자동합성");
        }
    }

    /* 함수들 */
    private void Awake()
    {
        // Converts the saved live number back to its button slot. A value other than 0, 2 or 4
        // selects no slot.
        liveIndex = M_DataManager.Instance.dbUser.nowCreateAnimal;

        if (liveIndex == 0) { ChangeCreateAnimal(0); }          // 동물
        else if (liveIndex == 2) { ChangeCreateAnimal(1); }     // 식물
        else if (liveIndex == 4) { ChangeCreateAnimal(2); }     // 곤충
    }

    IEnumerator Start()
    {
        // Waits one frame before reading saved state and subscribing.
        yield return null;

        isNowAutoCreate = M_DataManager.Instance.dbUser.isAutoCreate;
        if (!isNowAutoCreate)
        {
            // 현재 자동생성이 아닐 경우
            autoCreateGaugeText.text = LocalizationManager.instance.GetLocalizedValue("꺼짐");
        }
        else
        {
            autoCreateGaugeText.text = LocalizationManager.instance.GetLocalizedValue("자동생성");
        }

        isNowAutoMerge = M_DataManager.Instance.dbUser.isAutoMerge;
        if (!isNowAutoMerge)
        {
            autoMergeGaugeText.text = LocalizationManager.instance.GetLocalizedValue("꺼짐");
        }
        else
        {
            autoMergeGaugeText.text = LocalizationManager.instance.GetLocalizedValue("자동합성");
        }

        InitEventListener();
        SetCreateAnimalOnce();

        // Captured before any flash from ImpossibleCreateCor can recolor the text, since the flash
        // restores this color.
        firstTextColor = createButtonText.color;
        autoCreateGaugeFillSecondsDivide = 1f / VarList.GetAutoCreate();
        autoMergeGaugeFillSecondsDivide = 1f / VarList.GetAutoMerge();
        OnSetGaugeSpeed();

        UpdateCreateButtonText();
        
        autoCreateGaugeFront.fillAmount = 0;                               // 자동생성 게이지 초기화
        StartCoroutine(FillAutoCreateGauge());
        
        autoMergeGaugeFront.fillAmount = 0;                                // 자동합성 게이지 초기화
        StartCoroutine(FillAutoMergeGauge());
        
        // Waits three more frames before restoring party time.
        yield return null;
        yield return null;
        yield return null;
        CheckPartyTime();
    }
    
    /* 생산버튼 변경되도록 */
    private void UpdateCreateButtonText()
    {
        // Shows charges as "now/max", for example "3/10".
        createButtonText.text = nowCreateAnimalOnce + "/" + maxCreateAnimalOnce;

        if (nowCreateAnimalOnce < maxCreateAnimalOnce)
        {
            // 생성가능횟수 < 최대생성횟수
            // 최대생성횟수를 만들 수 있는 경우, 들어올 수 있는 부분


            if (gaugeCor == null) { gaugeCor = StartCoroutine(FillGauge()); }       // 게이지 채우기 중지되면 게이지 채우기 다시 켬
        }
        else
        {
            // 생성가능횟수 = 최대생성횟수
            createGaugeFront.fillAmount = 1;            // 최고로 채워진 채로 표시
            // At the maximum the gauge is shown full and no new fill is started.
            gaugeCor = null;
        }
    }

    /* 생산버튼 게이지를 채우고 다 차면 생산 */
    public IEnumerator FillGauge()
    {
        // The timer is local, so each new FillGauge starts from an empty gauge.
        float timer = 0;
        while (true)
        {
            timer += Time.deltaTime;
            createGaugeFront.fillAmount = timer * createAnimalGaugeFillSecondsDivide;

            /* 채워지면 동물 생성 */
            if (createGaugeFront.fillAmount >= 1)
            {
                // Cleared before UpdateCreateButtonText so that it can start the next fill when
                // still below the maximum.
                gaugeCor = null;
                nowCreateAnimalOnce++;
                M_DataManager.Instance.OnUpdateNowCreateAnimalOnce(nowCreateAnimalOnce);
                UpdateCreateButtonText();

                // During party time each filled gauge is spent at once, so production runs
                // automatically at the party gauge speed.
                if (isPartyTime)
                {
                    ClickCreateAnimal();
                }
                /* 일정 시간마다 저절로 생길이유: 파티타임일때만 적용 */

                yield break;
            }

            yield return null;
        }
    }

    public IEnumerator ImpossibleBoolControl(bool isMin)
    {
        if (isMin) isImpossibleMin = true;
        else isImpossibleMax = true;
        yield return new WaitForSeconds(1);
        if (isMin) isImpossibleMin = false;
        else isImpossibleMax = false;
    }
    /* 생산 버튼 클릭, 동물 생산 */
    public void ClickCreateAnimal()
    {
        // Negative counts are clamped to zero, and zero counts as having no charges.
        if (nowCreateAnimalOnce < 0) nowCreateAnimalOnce = 0;
        if (nowCreateAnimalOnce == 0)
        {
            if (!isImpossibleMin)
            {
                StartCoroutine(ImpossibleBoolControl(true));
                OnImpossibleCreateAnimal();
            }
        }
        else if (animalCountUi.liveCount < animalCountUi.liveMaxCount)
        {// 생산가능횟수가 0이 아니고 맵에 보드가 남아있는 경우
            // Spending a charge leaves the count below the maximum, so the gauge is started if it
            // was idle.
            if (gaugeCor == null) { gaugeCor = StartCoroutine(FillGauge()); }
            M_SoundManager.Instance.objectSet.Play();

            /* 업적 관련 처리 */
            M_EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_DAY_ACHIEVEMENT, this, new KeyValuePair<int, int>(0, 1));

            /* 플레이어가 직접 동물생산 */
            M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.ANIMAL, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.ANIMAL].Count, liveIndex, Vector3.zero, true, false));
            nowCreateAnimalOnce--;
            UpdateCreateButtonText();
            M_DataManager.Instance.OnUpdateNowCreateAnimalOnce(nowCreateAnimalOnce);        // 생산가능횟수를 바꾼다 데이터베이스에!
        }
        else
        {// 맵에 보드가 남아있지 않는 경우
            // The board is full, so the player gets an error sound and an IMPOSSIBLE_CREATE_LIVE
            // event, limited to one per second.
            if (!isImpossibleMax)
            {
                StartCoroutine(ImpossibleBoolControl(false));
                M_EventManager.Instance.PostNotification(EVENT_TYPE.IMPOSSIBLE_CREATE_LIVE, this, LiveType.ANIMAL);
                M_SoundManager.Instance.error.Play();
            }
        }
    }

    /* 생산가능횟수가 없어 생산하지 못했을 시 */
    private void OnImpossibleCreateAnimal()
    {
        // A flash already running is stopped first so two flashes cannot interleave their color
        // changes.
        if (impossibleCreateCor != null) { StopCoroutine(impossibleCreateCor); }
        impossibleCreateCor = StartCoroutine(ImpossibleCreateCor());
    }
    /// <summary>
    /// Plays the error sound, posts the interaction text, then flashes the label red twice over 0.3
    /// seconds and ends on the original color.
    /// </summary>
    public IEnumerator ImpossibleCreateCor()
    {
        M_SoundManager.Instance.error.Play();
        M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_INTERACTION_TEXT, this, new CreateInteractionText(LocalizationManager.instance.GetLocalizedValue("애벌레생산부족"), VarList.interactionTextBasicColor, VarList.interactionTextBasicTime));
        createButtonText.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        createButtonText.color = firstTextColor;
        yield return new WaitForSeconds(0.1f);
        createButtonText.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        createButtonText.color = firstTextColor;
    }

    public void CheckPartyTime()
    {
        // Seconds left until the saved party end time. Zero or less leaves party state untouched.
        float remainTime = (float)(M_DataManager.Instance.dbUser.partyTimeEffectTime - UnbiasedTime.Instance.Now()).TotalSeconds;
        if (remainTime > 0)
        {
            /* 파티타임 이펙트가 적용되고 있는 상태이고 그래서 파티타입 이펙트효과 다시 줌 */
            if (partyCor != null) StopCoroutine(partyCor);
            // Any running party gauge is replaced, so only one instance counts down at a time.
            partyCor = StartCoroutine(FillGaugePartyTime(remainTime));
        }
    }

    /// <summary>
    /// Turns on party speed and the overlay, then drains the overlay each frame. When it empties,
    /// it restores normal speed, clears partyCor and hides the overlay.
    /// </summary>
    public IEnumerator FillGaugePartyTime(float remainTime)
    {
        isPartyTime = true;
        OnSetGaugeSpeed();
        partyBackImage.gameObject.SetActive(true);
        /* 시작하자마자 바로 적용됨 */
        float partyTimeGaugeFillSeconds = 1 / VarList.partyTimeEffectTime;

        while (true)
        {
            remainTime -= Time.deltaTime;
            // Fill is remaining time divided by the full party duration. With 30 of 60 seconds
            // left it shows 0.5, and a remainder above the duration shows as full.
            partyBackImage.fillAmount = (remainTime * partyTimeGaugeFillSeconds);
            if (partyBackImage.fillAmount <= 0)
            {
                isPartyTime = false;
                OnSetGaugeSpeed();
                partyCor = null;
                partyBackImage.gameObject.SetActive(false);
                yield break;
            }
            yield return null;
        }
    }
}
