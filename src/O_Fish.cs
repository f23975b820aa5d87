/*
 * Drives a fish that swims in the river: each frame it alternates between a swim phase and a
 * pause. During the swim phase it steers by its own rotation and moves along its facing, and after
 * the pause it looks for a contact object again. TouchDown freezes it and makes its body
 * kinematic, and TouchUpFinish resumes it with a water effect, a saved position and any pending
 * contact event. OnEnable and OnDisable register and remove the same five listeners and post
 * paired merge-manager and fish-count changes. Edit-mode switches fade the fish, its follow icon
 * and its emotion bubble out or back in.
 */
using UnityEngine;
using DG.Tweening;
using NorvelixLibrary;

public class O_Fish : P_Live
{
    /// <summary>
    /// Turning speed in degrees per second used during the swim phase; SetDir rolls it, and its
    /// sign picks the turn direction.
    /// </summary>
    float rotateAmount;
    /// <summary>
    /// False until the first TouchUpFinish after each enable, so that first landing shows the water
    /// effect without the splash sound.
    /// </summary>
    bool isWaterPlay = false;
    Vector3 destination = Vector3.zero;

    protected override void Update()
    {
        // TouchDown clears this flag and TouchUpFinish sets it, so a held fish freezes here,
        // timers and follow icon included.
        if (isMovePossible == false)
        {
            return;
        }

        // A follow icon is requested by event only while happy and none is attached; once
        // happiness ends, the icon is hidden and the reference dropped so a new one is requested
        // next time.
        if (isNowHappyTime && followIcon == null)
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_FOLLOW_ICON, this, emotionPivot);
        }
        else if (isNowHappyTime == false && followIcon != null)
        {
            followIcon.gameObject.SetActive(false);
            followIcon = null;
        }

        // The swim phase lasts moveTime seconds, then comes a pause of breakTime seconds; e.g.
        // moveTime 3 and breakTime 2 give three seconds of swimming and two still, after which
        // both timers reset and SetNowContactObject runs before the next swim.
        if (moveTimer < moveTime)
        {
            moveTimer += Time.deltaTime;

            // Below the camera's bottom-right corner the fish stops turning and eases back toward
            // upright, so it heads up into view; a Lerp factor of Time.deltaTime closes a small
            // share of the gap each frame.
            if (trans.position.y < O_GameFlow.Instance.cameraBottomRight.position.y)
            {
                trans.rotation = Quaternion.Lerp(trans.rotation, Quaternion.Euler(0f, 0f, 0f), Time.deltaTime);
            }
            else
            {
                trans.Rotate(0f, 0f, Time.deltaTime * rotateAmount);
            }

            // Movement follows the current facing (trans.up), not dir, so all steering comes from
            // the rotation above.
            trans.position += trans.up * Time.deltaTime * moveSpeed;

            ControlNowSelect(false);
        }
        else
        {
            if (breakTimer < breakTime)
            {
                breakTimer += Time.deltaTime;
            }
            else
            {
                moveTimer = 0f;
                breakTimer = 0f;
                SetNowContactObject();
            }
        }
    }

    public override void OnEnable()
    {
        // Releases held state on the rigid helper before listeners are registered and the fish is
        // counted.
        liveRigidScript.TouchUp();

        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.USE_SKILL_1, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.ACTIVE_OBJECT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.INACTIVE_OBJECT, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
        M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.ADD_MERGE_MANAGER, this, this);
        // This +1 is matched by the -1 posted in OnDisable.
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SET_FISH_COUNT, this, 1);
        
        SetNowContactObject();
    }

    public override void OnDisable()
    {
        // Reset so the first landing after the next enable is silent again.
        isWaterPlay = false;

        spriteRenderer.DOKill();
        // A zero-length fade hides the sprite at once after any running tweens are killed.
        spriteRenderer.DOFade(0f, 0f);

        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.USE_SKILL_1, OnEvent);
        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.ACTIVE_OBJECT, OnEvent);
        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.INACTIVE_OBJECT, OnEvent);
        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
        M_EventManager.Instance.RemoveListener(EnumList.EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);

        // The coin-per-second withdrawal is posted only while isInitComplete is set, and the flag
        // is cleared below, so a second disable withdraws nothing; e.g. gainCoinAmount 10 and
        // createCoinTime 5 post -2.
        if (isInitComplete)
        {
            StopAllCoroutines();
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

    /// <summary>
    /// A true param enters edit mode and fades each visible part to alpha 0 over half a second;
    /// false releases touch state and brings them back. Each target is killed first so a switch
    /// reversed mid-fade does not fight the earlier tween.
    /// </summary>
    protected override void OnEditModeChange(bool param)
    {
        if (param)
        {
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

            spriteRenderer.DOKill();
            spriteRenderer.DOFade(0f, 0.5f);
        }
        else
        {
            liveRigidScript.TouchUp();
            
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

            spriteRenderer.DOKill();
            // The body comes back through a color tween to inRiverColor rather than a plain fade,
            // restoring its river tint and alpha together.
            spriteRenderer.DOColor(VarList.inRiverColor, 0.5f);
        }
    }

    /// <summary>
    /// Gives the same visibility as OnEditModeChange, but applied instantly from the current game
    /// state; states other than EDIT and RIVER leave everything as is.
    /// </summary>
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
            spriteRenderer.DOColor(VarList.inRiverColor, 0f);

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

    protected override void SetDir()
    {
        // E.g. moveSpeed 2 and a roll of -4 give -8, turning clockwise at 8 degrees per second;
        // faster fish also turn harder.
        rotateAmount = moveSpeed * Random.Range(-10f, 10f);
        dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f).normalized;
    }

    public override void SetDirUsingDestination(Vector3 tmpDestination)
    {
        // Vector2.Angle is unsigned (0 to 180), so the sign comes from dir.x: a target to the
        // right needs a negative, clockwise rotation. E.g. a target straight right gives angle 90
        // and rotation -90, which turns trans.up to point along +x.
        dir = (tmpDestination - trans.position).normalized;

        if (dir.x > 0)
        {
            rigid.rotation = -Vector2.Angle(Vector2.up, dir);
        }
        else
        {
            rigid.rotation = Vector2.Angle(Vector2.up, dir);
        }
    }

    public override void SetImageDirection()
    {
    }

    public override void TouchUpFinish(bool tmpIsContactObject)
    {
        // The first landing after enabling only arms the flag; later landings play the water
        // sound.
        if (isWaterPlay)
        {
            M_SoundManager.Instance.water.Play();
        }
        else
        {
            isWaterPlay = true;
        }

        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_WATER_EFFECT, this, trans.position);

        if (tmpIsContactObject)
        {
            M_DataManager.Instance.OnUpdateNowActiveLivePos(liveType, index, trans.position);

            // The integer Random.Range overload excludes its maximum, so dir tilts -45 to 44
            // degrees off straight down.
            dir = Quaternion.Euler(0f, 0f, Random.Range(-45, 45)) * Vector2.down.normalized;
        }
        else
        {
            SetNowContactObject();
        }

        spriteRenderer.color = VarList.inRiverColor;

        ControlNowSelect(false);

        isMovePossible = true;

        // Both timers reset so a full swim phase starts right after release.
        breakTimer = 0f;
        moveTimer = 0f;

        // A liveOrObject of -1 means no contact; any other value fires ContactEvent with the
        // current contact.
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

        // A trigger collider on a kinematic body is not pushed by physics while dragged, and
        // clearing isMovePossible stops Update's own motion.
        rigidColl.isTrigger = true;
        rigid.bodyType = RigidbodyType2D.Kinematic;

        isMovePossible = false;

        ControlNowSelect(true);

        liveRigidScript.TouchDown();
    }
}
