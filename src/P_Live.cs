/*
 * Places and runs one creature on the board. InitInfo reads its identity and coin delay, then
 * starts the coin loop. The coin loop posts GAIN_COIN_UI every createCoinTime seconds and reports
 * its per-second rate through CHANGE_COIN_PER_SECOND as deltas: plus on start, new minus old on
 * updates, minus on disable, so the listeners' running total stays balanced. Update alternates a
 * move phase and a rest phase, then picks a new direction and rechecks its happy object. A drag
 * runs TouchDown, then the rigid helper's TouchUp, which may end in TouchUpFinish, which saves the
 * position and resumes wandering.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using NorvelixLibrary.EnumList;

/// <summary>
/// A creature on the board (itself the animal and the special): wanders inside the camera corners,
/// pays hearts every createCoinTime seconds, is happy near its happy objects, and is dragged
/// through its rigid helper, which merges it or hands the drop to TouchUpFinish.
/// </summary>
public class P_Live : P_Thing {
	public LiveType liveType;
	public int index;
	public int liveIndex;
	public Transform trans;
	public Transform emotionPivot;
	public SpriteRenderer spriteRenderer;
	public Rigidbody2D rigid;
	public Collider2D rigidColl;
	public Collider2D touchColl;
	public O_LiveRigid liveRigidScript;
	public O_FollowIcon followIcon;
	public O_EmotionBubble emotionBubble;

	public float moveSpeed = 1f;
	public float moveTime = 2f;
	public float breakTime = 2f;
	public bool isMovePossible;
	public bool isNowHappyTime;
	public float gainCoinAmount;
	public float createCoinTime;
	public Coroutine coinCor;

	protected float moveTimer;
	protected float breakTimer;
	protected Vector3 dir;
	/// <summary>
	/// Set only once StartCreateCoin has posted the rate, so UpdateGainCoin and OnDisable post
	/// deltas only for a rate that was added.
	/// </summary>
	protected bool isInitComplete;
	protected O_ControlPosZ controlPosZ;

	void Awake() {
		trans = transform;
		controlPosZ = GetComponent<O_ControlPosZ>();
		// A fresh ThingKind has liveOrObject -1, meaning the creature touches nothing yet.
		nowContactThingKind = new ThingKind();
	}

	public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null) {
		switch (eventType) {
		case EVENT_TYPE.ACTIVE_OBJECT:
		case EVENT_TYPE.INACTIVE_OBJECT:
			UpdateGainCoin();
			SetNowContactObject();
			break;
		case EVENT_TYPE.LEVEL_UP_LIVE:
			// The parameter is the levelled creature's type and table index; only matching
			// creatures re-reckon their output.
			KeyValuePair<LiveType, int> tmpLive = (KeyValuePair<LiveType, int>)param;
			if (tmpLive.Key == liveType && tmpLive.Value == liveIndex) {
				UpdateGainCoin();
			}
			break;
		case EVENT_TYPE.EDIT_MODE_CHANGE:
			OnEditModeChange((bool)param);
			break;
		}
	}

	public virtual void OnEnable() {
		// Gives the body back to dynamic, non-trigger physics; if the helper still counts a touch
		// as held, the drop and merge check run here too.
		liveRigidScript.TouchUp();

		M_EventManager.Instance.AddListener(EVENT_TYPE.ACTIVE_OBJECT, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.INACTIVE_OBJECT, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
		M_EventManager.Instance.AddListener(EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);

		// The creature is both sender and parameter; the count UI reads the parameter's liveType.
		M_EventManager.Instance.PostNotification(EVENT_TYPE.ADD_MERGE_MANAGER, this, this);
	}

	public virtual void OnDisable() {
		M_EventManager.Instance.RemoveListener(EVENT_TYPE.ACTIVE_OBJECT, OnEvent);
		M_EventManager.Instance.RemoveListener(EVENT_TYPE.INACTIVE_OBJECT, OnEvent);
		M_EventManager.Instance.RemoveListener(EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
		M_EventManager.Instance.RemoveListener(EVENT_TYPE.LEVEL_UP_LIVE, OnEvent);

		if (isInitComplete) {
			StopAllCoroutines();
			// Subtracts the rate StartCreateCoin added, with the same (int) cast: 10 coins every
			// 2.5 s counts as 10 / 2 = 5 per second.
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_COIN_PER_SECOND, this, -(gainCoinAmount / (int)createCoinTime));
		}
		M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_MERGE_MANAGER, this, this);
		// Cleared so a re-enabled creature posts no deltas until InitInfo starts its coins again.
		isInitComplete = false;

		HideFollowIcon();
	}

	void HideFollowIcon() {
		if (followIcon != null) {
			followIcon.gameObject.SetActive(false);
			// Nulled so Update asks for a new icon at the next happy time.
			followIcon = null;
		}
	}

	/// <summary>
	/// tmpCreateLive.index is the creature's place in its saved list.
	/// </summary>
	public virtual void InitInfo(CreateLive tmpCreateLive) {
		liveType = tmpCreateLive.liveType;
		index = tmpCreateLive.index;
		liveIndex = tmpCreateLive.liveIndex;
		createCoinTime = M_DataManager.Instance.liveInfo[liveType][liveIndex].createCoinDelayTime;

		SetDir();
		SetImageDirection();
		ControlNowSelect(false);
		isMovePossible = true;

		// createCoinTime is set above, before StartCreateCoin divides by it.
		StartCreateCoin();
		SetNowContactObject();
		SetFadeInEditWhenInit();
	}

	protected virtual void StartCreateCoin() {
		gainCoinAmount = GetGainCoinAmount();
		M_EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_COIN_PER_SECOND, this, gainCoinAmount / (int)createCoinTime);
		isInitComplete = true;
		coinCor = StartCoroutine(CreateCoinCor());
	}

	/// <summary>
	/// The level's output raised by the happy-object bonus percent.
	/// </summary>
	float GetGainCoinAmount() {
		M_DataManager tmpData = M_DataManager.Instance;
		float tmpBonusPercent = O_GameFlow.Instance.GetBonusCoinPercent(tmpData.liveInfo[liveType][liveIndex].happyObjectIndex);
		// A base of 100 with a 20 percent bonus gives 100 * 1.2 = 120.
		return VarList.GetCreateCoin(liveType, liveIndex, tmpData.dbUser.nowLiveLevel[liveType][liveIndex]) * (1 + tmpBonusPercent * 0.01f);
	}

	/// <summary>
	/// Re-reckons the output and posts only the change of the per-second rate.
	/// </summary>
	protected void UpdateGainCoin() {
		if (!isInitComplete) {
			return;
		}
		// This is read before gainCoinAmount changes, so going from 4 to 6 per second posts +2.
		float tmpBefore = gainCoinAmount / (int)createCoinTime;
		gainCoinAmount = GetGainCoinAmount();
		M_EventManager.Instance.PostNotification(EVENT_TYPE.CHANGE_COIN_PER_SECOND, this, gainCoinAmount / (int)createCoinTime - tmpBefore);
	}

	public IEnumerator CreateCoinCor() {
		while (true) {
			yield return new WaitForSeconds(createCoinTime);
			M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_COIN_UI, this, gainCoinAmount);
		}
	}

	protected virtual void Update() {
		if (isMovePossible == false) {
			return;
		}

		if (isNowHappyTime && followIcon == null) {
			// Requested on each frame while happy and holding no icon.
			M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_FOLLOW_ICON, this, emotionPivot);
		} else if (isNowHappyTime == false) {
			HideFollowIcon();
		}

		// Moves for moveTime seconds and rests for breakTime seconds; with the defaults of 2 and
		// 2, each direction lasts a 4-second cycle.
		if (moveTimer < moveTime) {
			moveTimer += Time.deltaTime;
			trans.position += dir * Time.deltaTime * moveSpeed;
			SetMoveRange();
			ControlNowSelect(false);
		} else if (breakTimer < breakTime) {
			breakTimer += Time.deltaTime;
		} else {
			moveTimer = 0f;
			breakTimer = 0f;
			SetDir();
			SetImageDirection();
			SetNowContactObject();
		}
	}

	protected virtual void SetDir() {
		// Normalized so the speed is moveSpeed in any direction; a zero vector leaves the creature
		// still for that cycle.
		dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f).normalized;
	}

	public virtual void SetDirUsingDestination(Vector3 tmpDestination) {
		dir = (tmpDestination - trans.position).normalized;
		SetImageDirection();
	}

	public virtual void SetImageDirection() {
		// The sprite is flipped whenever the creature heads right.
		spriteRenderer.flipX = dir.x > 0;
	}

	/// <summary>
	/// Keeps the creature inside the camera corners, turning it back from the edge it reached.
	/// </summary>
	protected void SetMoveRange() {
		Vector3 tmpTopLeft = O_GameFlow.Instance.cameraTopLeft.position;
		Vector3 tmpBottomRight = O_GameFlow.Instance.cameraBottomRight.position;
		Vector3 tmpPos = trans.position;
		if (tmpPos.x < tmpTopLeft.x || tmpPos.x > tmpBottomRight.x) {
			// Past the left edge the x direction turns positive, and past the right edge it turns
			// negative.
			dir.x = tmpPos.x < tmpTopLeft.x ? Mathf.Abs(dir.x) : -Mathf.Abs(dir.x);
			SetImageDirection();
		}
		// The top-left corner gives the upper y bound and the bottom-right corner the lower one.
		if (tmpPos.y > tmpTopLeft.y || tmpPos.y < tmpBottomRight.y) {
			dir.y = tmpPos.y < tmpBottomRight.y ? Mathf.Abs(dir.y) : -Mathf.Abs(dir.y);
		}
		// Clamping follows the direction change, so the next step heads back inside.
		trans.position = new Vector3(Mathf.Clamp(tmpPos.x, tmpTopLeft.x, tmpBottomRight.x), Mathf.Clamp(tmpPos.y, tmpBottomRight.y, tmpTopLeft.y), tmpPos.z);
	}

	/// <summary>
	/// The contact object is the nearest placed happy object within VarList.happyRangeDist; having
	/// one is the happy time. A creature outside the corners heads back to the board's middle.
	/// </summary>
	protected virtual void SetNowContactObject() {
		P_Object tmpContact = null;
		// The range starts as the limit and shrinks to each match's distance, so the nearest
		// object wins; a later object at an equal distance replaces it.
		float tmpDist = VarList.happyRangeDist;
		int[] tmpHappyIndex = M_DataManager.Instance.liveInfo[liveType][liveIndex].happyObjectIndex;
		foreach (P_Object tmpObject in O_GameFlow.Instance.activeObjectList) {
			float tmpNowDist = Vector2.Distance(tmpObject.trans.position, trans.position);
			if (System.Array.IndexOf(tmpHappyIndex, tmpObject.objectIndex) >= 0 && tmpNowDist <= tmpDist) {
				tmpContact = tmpObject;
				tmpDist = tmpNowDist;
			}
		}
		isNowHappyTime = tmpContact != null;
		nowContactThingKind = tmpContact != null ? tmpContact.thingKind : new ThingKind();

		if (!O_GameFlow.Instance.IsInBoard(trans.position)) {
			// Aims at the midpoint of the two corners.
			SetDirUsingDestination((O_GameFlow.Instance.cameraTopLeft.position + O_GameFlow.Instance.cameraBottomRight.position) * 0.5f);
		}
	}

	public void ControlNowSelect(bool tmpIsSelect) {
		controlPosZ.ControlNowSelect(tmpIsSelect);
	}

	protected virtual void OnEditModeChange(bool param) {
		// Entering edit mode fades the creature out over 0.5 s, and leaving it fades back to full.
		float tmpAlpha = param ? 0f : 1f;
		if (!param) {
			// Leaving edit mode ends any drag still held.
			liveRigidScript.TouchUp();
		}
		if (followIcon != null) {
			SpriteRenderer tmpIconRenderer = followIcon.GetComponent<SpriteRenderer>();
			// DOKill stops a running fade first, so two fades never fight.
			tmpIconRenderer.DOKill();
			tmpIconRenderer.DOFade(tmpAlpha, 0.5f);
		}
		spriteRenderer.DOKill();
		spriteRenderer.DOFade(tmpAlpha, 0.5f);
	}

	public virtual void SetFadeInEditWhenInit() {
		if (O_GameFlow.Instance.nowGameState == GameState.EDIT) {
			spriteRenderer.DOKill();
			// A duration of 0 hides a creature made during edit mode at once.
			spriteRenderer.DOFade(0f, 0f);
		}
	}

	public virtual void TouchDown() {
		HideFollowIcon();
		isNowHappyTime = false;

		// Trigger and kinematic so the held body passes through others and physics doesn't push
		// it; the helper's TouchUp undoes both.
		rigidColl.isTrigger = true;
		rigid.bodyType = RigidbodyType2D.Kinematic;
		isMovePossible = false;
		ControlNowSelect(true);

		liveRigidScript.TouchDown();
	}

	public void TouchUp() {
		liveRigidScript.TouchUp();
	}

	/// <summary>
	/// tmpIsContactObject: dropped inside the camera corners. Outside it is first brought back in.
	/// </summary>
	public virtual void TouchUpFinish(bool tmpIsContactObject) {
		if (!tmpIsContactObject) {
			SetMoveRange();
		}
		M_DataManager.Instance.OnUpdateNowActiveLivePos(liveType, index, trans.position);

		ControlNowSelect(false);
		isMovePossible = true;
		// The timers restart a move phase in the previous direction.
		breakTimer = 0f;
		moveTimer = 0f;
		// The happy object is rechecked at the drop spot.
		SetNowContactObject();
	}
}
