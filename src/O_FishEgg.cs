/*
 * Runs a fish egg through two stages. DoStart plays its DOTweenPath with touch disabled while
 * child 3's sprite fades in semi-transparent. DoFisnish then turns it into a drifting river
 * creature with its collider, coin coroutine, touch and an endless bob on child 3. On the first
 * river opening recorded in user data it also posts first-discovery events: the start event a
 * second after DoStart, and the finish events from DoFisnish, linked through isNowFirstDiscovery.
 * Enable and disable pair listeners, merge-manager membership and fish-count changes as the fish
 * does, and edit-mode switches fade its visuals.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using NorvelixLibrary;
using System.Collections.Generic;

public class O_FishEgg : P_Live
{
    /// <summary>
    /// DoStart replays this path from its start, and on leaving edit mode OnEditModeChange checks
    /// whether its tween is still playing to pick the egg's look.
    /// </summary>
    public DOTweenPath path;
    /// <summary>
    /// Set when FirstDiscoveryFishEgg starts and cleared by DoFisnish, so the finish events are
    /// posted once and only after a first-discovery start.
    /// </summary>
    bool isNowFirstDiscovery;

    protected override void OnEditModeChange(bool param)
    {
        if (param)
        {
            spriteRenderer.DOKill();
            spriteRenderer.DOFade(0f, 0.5f);

            if (followIcon != null)
            {
                SpriteRenderer followIconRenderer = followIcon.GetComponent<SpriteRenderer>();
                followIconRenderer.DOKill();
                followIconRenderer.DOFade(0f, 0.5f);
            }
            
            if (emotionBubble != null)
            {
                O_EmotionBubble emotionBubbleScript = emotionBubble.GetComponent<O_EmotionBubble>();
                emotionBubbleScript.bubbleRenderer.DOKill();
                emotionBubbleScript.emotionRenderer.DOKill();
                emotionBubbleScript.bubbleRenderer.DOFade(0f, 0.5f);
                emotionBubbleScript.emotionRenderer.DOFade(0f, 0.5f);
            }
        }
        else
        {
            liveRigidScript.TouchUp();

            spriteRenderer.DOKill();
            
            // While the path still plays, the body returns only to 0.4 alpha; afterwards it takes
            // the full river color.
            if (path.tween.IsPlaying())
            {
                spriteRenderer.DOFade(0.4f, 0.5f);
            }
            else
            {
                spriteRenderer.DOColor(VarList.inRiverColor, 0.5f);
            }

            if (followIcon != null)
            {
                SpriteRenderer followIconRenderer = followIcon.GetComponent<SpriteRenderer>();
                followIconRenderer.DOKill();
                followIconRenderer.DOFade(1f, 0.5f);
            }
            
            if (emotionBubble != null)
            {
                O_EmotionBubble emotionBubbleScript = emotionBubble.GetComponent<O_EmotionBubble>();
                emotionBubbleScript.bubbleRenderer.DOKill();
                emotionBubbleScript.emotionRenderer.DOKill();
                emotionBubbleScript.bubbleRenderer.DOFade(1f, 0.5f);
                emotionBubbleScript.emotionRenderer.DOFade(1f, 0.5f);
            }
        }
    }

    public override void SetFadeInEditWhenInit()
    {
        if (O_GameFlow.Instance.nowGameState == GameState.EDIT)
        {
            spriteRenderer.DOKill();
            spriteRenderer.DOFade(0f, 0f);

            if (followIcon != null)
            {
                SpriteRenderer followIconRenderer = followIcon.GetComponent<SpriteRenderer>();
                followIconRenderer.DOKill();
                followIconRenderer.DOFade(0f, 0f);
            }

            if (emotionBubble != null)
            {
                O_EmotionBubble emotionBubbleScript = emotionBubble.GetComponent<O_EmotionBubble>();
                emotionBubbleScript.bubbleRenderer.DOKill();
                emotionBubbleScript.emotionRenderer.DOKill();
                emotionBubbleScript.bubbleRenderer.DOFade(0f, 0f);
                emotionBubbleScript.emotionRenderer.DOFade(0f, 0f);
            }
        }
        else if (O_GameFlow.Instance.nowGameState == GameState.RIVER)
        {
            spriteRenderer.DOKill();
            // Only the alpha of inRiverColor is applied here, leaving the sprite's current RGB.
            spriteRenderer.DOFade(VarList.inRiverColor.a, 0f);
            
            if (followIcon != null)
            {
                SpriteRenderer followIconRenderer = followIcon.GetComponent<SpriteRenderer>();
                followIconRenderer.DOKill();
                followIconRenderer.DOFade(1f, 0f);
            }

            if (emotionBubble != null)
            {
                O_EmotionBubble emotionBubbleScript = emotionBubble.GetComponent<O_EmotionBubble>();
                emotionBubbleScript.bubbleRenderer.DOKill();
                emotionBubbleScript.emotionRenderer.DOKill();
                emotionBubbleScript.bubbleRenderer.DOFade(1f, 0f);
                emotionBubbleScript.emotionRenderer.DOFade(1f, 0f);
            }
        }
    }

    public override void OnEnable()
    {
        liveRigidScript.TouchUp();

        controlPosZ.isRiverLive = false;     // 물고기알은 얘가 다룬다

        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.USE_SKILL_1, OnEvent);
        // Unlike the fish, the egg listens to three events, without ACTIVE_OBJECT and
        // INACTIVE_OBJECT.
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.ADD_MERGE_MANAGER, this, this);
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SET_FISH_COUNT, this, 1);
        
        SetNowContactObject();
    }

    public override void OnDisable()
    {
        // The physics collider's object stays switched off from here until DoFisnish turns it back
        // on.
        rigidColl.gameObject.SetActive(false);

        spriteRenderer.DOKill();
        spriteRenderer.DOFade(0f, 0f);

        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.USE_SKILL_1, OnEvent);
        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);

        if (isInitComplete)
        {
            StopAllCoroutines();
            // The same coin-rate withdrawal as the fish, gated by isInitComplete.
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CHANGE_COIN_PER_SECOND, this, -(gainCoinAmount / (int)createCoinTime));
        }

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.REMOVE_MERGE_MANAGER, this, this);
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SET_FISH_COUNT, this, -1);
        
        isInitComplete = false;

        if (followIcon != null)
        {
            followIcon.gameObject.SetActive(false);
            followIcon = null;
        }
        
        if (emotionBubble != null)
        {
            emotionBubble.gameObject.SetActive(false);
            emotionBubble = null;
        }
    }

    protected override void Update()
    {
        // DoStart and TouchDown clear this flag while DoFisnish and TouchUpFinish set it, so the
        // egg drifts only after its path stage or after release.
        if (isMovePossible)
        {
            trans.position += dir * Time.deltaTime * moveSpeed;

            SetMoveRange();

            ControlNowSelect(false);
        }
    }

    public void DoStart()
    {
        isMovePossible = false;
        // Child 3's sprite starts dark grey at alpha 0, and the fade below brings it to 0.4 over
        // half a second.
        transform.GetChild(3).GetComponent<SpriteRenderer>().color = new Color(0.12f, 0.12f, 0.12f, 0f);
        // Touch stays off for the whole path stage; DoFisnish turns it back on.
        touchColl.enabled = false;
        transform.GetChild(3).GetComponent<SpriteRenderer>().DOFade(0.4f, 0.5f);

        // DORestart plays the path from its beginning even if it has run before.
        path.DORestart();

        if (M_DataManager.Instance.dbUser.isFirstRiverOpen)
        {
            M_DataManager.Instance.OnUpdateIsFirstRiverOpen();
            StartCoroutine(FirstDiscoveryFishEgg());
        }
    }

    public IEnumerator FirstDiscoveryFishEgg()
    {
        isNowFirstDiscovery = true;
        // FIRST_DISCOVERY_FISH_EGG is therefore posted one second after DoStart, with the egg's
        // transform as its parameter.
        yield return new WaitForSeconds(1f);
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.FIRST_DISCOVERY_FISH_EGG, this, trans);
    }

    public IEnumerator SetDirFishEgg()
    {
        // dir is set only on the next frame, and until then movement uses the previous dir. x is
        // drawn from -1 to 1 and y from -2 to 0, so the normalized dir never points upward; e.g.
        // (0.5, -1.5) becomes about (0.32, -0.95).
        yield return null;
        dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-2f, 0f), 0f).normalized;
    }

    public void DoFisnish()
    {
        if (isNowFirstDiscovery)
        {
            isNowFirstDiscovery = false;

            // Posted before FIRST_DISCOVERY_ANIMAL, which carries LiveType.FISH and FISH_GOLD as a
            // key-value pair.
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.FIRST_DISCOVERY_FISH_EGG_FINISH, this, null);

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, this, new KeyValuePair<LiveType, int>(LiveType.FISH, (int)LIVE.FISH_GOLD));
        }
        
        rigidColl.gameObject.SetActive(true);
        
        // Any coin coroutine held in coinCor is stopped first, so a repeated call does not leave
        // two running.
        if (coinCor != null)
        {
            StopCoroutine(coinCor);
        }
        coinCor = StartCoroutine(CreateCoinCor());

        // Sets the flag back to true, reversing the false set in OnEnable.
        controlPosZ.isRiverLive = true;

        StartCoroutine(SetDirFishEgg());
        
        isMovePossible = true;
        touchColl.enabled = true;

        spriteRenderer.DOKill();
        spriteRenderer.DOColor(VarList.inRiverColor, 1f);

        // Child 3's earlier bob is killed and it is reset to the origin before the endless bob
        // starts, so bobs from repeated calls or a reused egg do not stack.
        transform.GetChild(3).DOKill();
        transform.GetChild(3).localPosition = Vector3.zero;
        transform.GetChild(3).DOLocalMoveY(0.3f, Random.Range(1f, 2f)).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Left empty, so the egg never looks for a contact object and the else branch of TouchUpFinish
    /// does nothing.
    /// </summary>
    protected override void SetNowContactObject()
    {
    }

    public override void SetImageDirection()
    {
    }

    /// <summary>
    /// Handles landing as the fish does, but without the water sound.
    /// </summary>
    public override void TouchUpFinish(bool tmpIsContactObject)
    {
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_WATER_EFFECT, this, trans.position);

        if (tmpIsContactObject)
        {
            M_DataManager.Instance.OnUpdateNowActiveLivePos(liveType, index, trans.position);

            // With the integer Random.Range, dir tilts -45 to 44 degrees from straight down, and
            // Update moves along it.
            dir = Quaternion.Euler(0f, 0f, Random.Range(-45, 45)) * Vector2.down.normalized;
        }
        else
        {
            SetNowContactObject();
        }

        spriteRenderer.color = VarList.inRiverColor;

        ControlNowSelect(false);

        isMovePossible = true;

        breakTimer = 0f;
        moveTimer = 0f;

        // A liveOrObject of -1 skips the contact event.
        if (nowContactThingKind.liveOrObject != -1)
        {
            ContactEvent(nowContactThingKind);
        }
    }

    public override void TouchDown()
    {
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_WATER_EFFECT, this, trans.position);

        if (followIcon != null)
        {
            followIcon.gameObject.SetActive(false);
            followIcon = null;
        }
        
        if (emotionBubble != null)
        {
            emotionBubble.gameObject.SetActive(false);
            emotionBubble = null;
        }

        spriteRenderer.color = Color.white;
        isNowHappyTime = false;

        // While held the egg has a trigger collider and a kinematic body, and Update does not move
        // it until TouchUpFinish.
        rigidColl.isTrigger = true;
        rigid.bodyType = RigidbodyType2D.Kinematic;

        isMovePossible = false;

        ControlNowSelect(true);

        liveRigidScript.TouchDown();
    }
}
