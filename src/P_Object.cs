/*
 * Tracks a placeable object's selection and tint, reacting to edit-mode and active-mode events
 * from M_EventManager. OnEnable subscribes and posts ADD_SET_OBJECT_MANAGER, and OnDisable undoes
 * both. Awake caches the transform, the first child used as the remove-button anchor, and the
 * O_ControlPosZ component that the select calls forward to. InitInfo and the touch handlers select
 * the object and post select and remove-button events. SetColor tweens every sprite and shadow to
 * a colour chosen from game state, selection, overlap count and layer flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using NorvelixLibrary.EnumList;

public class P_Object : P_Thing {
	public Transform trans;
	public int index;
	public int objectIndex;
	public bool isOnProperLayer = true;   //안 겹쳤는지 체크
	public bool isNowSelect;
	/// <summary>
	/// SetColor treats any non-zero value as a conflict and tints the object red in edit mode.
	/// </summary>
	public int overlapObject;
	public bool isPossibleRotate;
	public int direction;
	public float happyEffect;

	public SpriteRenderer[] spriteRenderer;
	public SpriteRenderer[] shadowSprite;

	protected O_ControlPosZ controlPosZ;
	protected Transform removeButtonPos;
	protected bool isNowPressDown;
	protected ObjectType objectType;

	/// <summary>
	/// Both handled events cast param to bool, so the poster must pass a bool or the cast throws.
	/// </summary>
	public virtual void OnEvent(EVENT_TYPE eventType, Component sender, object param = null) {
		switch (eventType) {
		case EVENT_TYPE.EDIT_MODE_CHANGE:
			OnEditModeChange((bool)param);
			break;

		case EVENT_TYPE.OBJECT_ACTIVE_MODE:
			OnObjectActiveMode((bool)param);
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Waits one frame before reading game state, and applies the stored active mode only in GAME
	/// state.
	/// </summary>
	IEnumerator Start() {
		yield return null;

		if (O_GameFlow.Instance.nowGameState == GameState.GAME) {
			OnObjectActiveMode(M_DataManager.Instance.dbUser.isNowObjectActiveModeOn);	//청소모드에서 게임했을때 자동으로 실행되도록
		}
	}

	/// <summary>
	/// DOKill stops any running colour or fade tween on the renderer first, so the 0.2 s fade does
	/// not fight an earlier tween.
	/// </summary>
	public virtual void OnObjectActiveMode(bool param) {
		if (param == true) {	//켜졌음
			for (int i = 0; i < spriteRenderer.Length; i++) {
				spriteRenderer[i].DOKill();
				spriteRenderer[i].DOFade(1f, 0.2f);
			}
			for (int i = 0; i < shadowSprite.Length; i++) {
				shadowSprite[i].DOKill();
				shadowSprite[i].DOFade(1f, 0.2f);
			}
		} else {
			for (int i = 0; i < spriteRenderer.Length; i++) {
				spriteRenderer[i].DOKill();
				spriteRenderer[i].DOFade(VarList.activeModeOffObjectAlpah, 0.2f);
			}
			for (int i = 0; i < shadowSprite.Length; i++) {
				shadowSprite[i].DOKill();
				shadowSprite[i].DOFade(VarList.activeModeOffObjectShadowAlpah, 0.2f);
			}
		}
	}

	/// <summary>
	/// Both branches reset overlapObject so SetColor starts from the non-conflicting tint. Leaving
	/// edit mode also reports the current position to M_DataManager under index.
	/// </summary>
	public void OnEditModeChange(bool param) {
		if (param == true) {	//true = editMode
			isNowSelect = false;
			isNowPressDown = false;
			overlapObject = 0;
			SetColor();
		} else {
			isNowPressDown = true;
			overlapObject = 0;
			SetColor();

			M_DataManager.Instance.OnUpdateNowActiveObjectPos(index, trans.position);
		}
	}

	public virtual void OnEnable() {
		overlapObject = 0;
		isOnProperLayer = true;

		M_EventManager.Instance.AddListener(EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
		M_EventManager.Instance.PostNotification(EVENT_TYPE.ADD_SET_OBJECT_MANAGER, this, this);
		M_EventManager.Instance.AddListener(EVENT_TYPE.OBJECT_ACTIVE_MODE, OnEvent);

		// This only puts O_ControlPosZ in the unselected state and leaves isNowSelect alone; the
		// tint is applied a frame later by SetColorCor.
		ControlZ(false);
		StartCoroutine(SetColorCor());
	}

	public IEnumerator SetColorCor() {
		yield return null;
		SetColor();
	}

	public virtual void OnDisable() {
		M_EventManager.Instance.RemoveListener(EVENT_TYPE.EDIT_MODE_CHANGE, OnEvent);
		M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_SET_OBJECT_MANAGER, this, this);
		M_EventManager.Instance.RemoveListener(EVENT_TYPE.OBJECT_ACTIVE_MODE, OnEvent);
	}

	public virtual void ControlZ(bool tmpIsSelect) {
		controlPosZ.ControlNowSelect(tmpIsSelect);
	}

	public virtual void ControlNowSelect(bool isNowSelectEnter) {
		isNowSelect = isNowSelectEnter;
		controlPosZ.ControlNowSelect(isNowSelectEnter);
		SetColor();
	}

	/// <summary>
	/// Example: selected in EDIT with overlapObject 1 gives an opaque red body, and unselected in
	/// EDIT with no overlap gives white at editObjectAlpah. Shadows stay white and change only in
	/// alpha, and they stay opaque when the object is selected in EDIT.
	/// </summary>
	public void SetColor() {
		Color tmpColor = Color.white;
		Color tmpColorInactive = Color.white;

		if (isNowSelect && O_GameFlow.Instance.nowGameState == GameState.EDIT) {
			if (overlapObject == 0 && isOnProperLayer) {
				tmpColor = new Color(1f, 1f, 1f, 1f);
			} else {
				tmpColor = new Color(1f, 0f, 0f, 1f);
			}
		} else if (O_GameFlow.Instance.nowGameState == GameState.GAME) {
			if (O_GameFlow.Instance.isNowObjectActiveModeOn == true) {
				tmpColor = new Color(1f, 1f, 1f, 1f);
			} else {
				tmpColor = new Color(1f, 1f, 1f, VarList.activeModeOffObjectAlpah);
				tmpColorInactive = new Color(1f, 1f, 1f, VarList.activeModeOffObjectShadowAlpah);
			}
		} else {
			if (overlapObject == 0 && isOnProperLayer) {
				tmpColor = new Color(1f, 1f, 1f, VarList.editObjectAlpah);
				tmpColorInactive = new Color(1f, 1f, 1f, VarList.editObjectShadowAlpah);
			} else {
				tmpColor = new Color(1f, 0f, 0f, VarList.editObjectAlpah);
				tmpColorInactive = new Color(1f, 1f, 1f, VarList.editObjectShadowAlpah);
			}
		}

		for (int i = 0; i < spriteRenderer.Length; i++) {
			spriteRenderer[i].DOKill();
			spriteRenderer[i].DOColor(tmpColor, 0.2f);
		}
		for (int i = 0; i < shadowSprite.Length; i++) {
			shadowSprite[i].DOKill();
			shadowSprite[i].DOColor(tmpColorInactive, 0.2f);
		}
	}

	/// <summary>
	/// The object is selected first, so it starts in the selected tint and O_ControlPosZ state.
	/// tmpIsFirstLoad true skips both events. thingKind reads objectIndex, so it has to be built
	/// after that field is copied.
	/// </summary>
	public virtual void InitInfo(J_ObjectInfo tmpObjectInfo, int tmpIndex, bool tmpIsFirstLoad, int tmpDirection) {
		ControlNowSelect(true);

		isPossibleRotate = tmpObjectInfo.isPossibleRotate;
		direction = tmpDirection;
		objectType = tmpObjectInfo.objectType;
		index = tmpIndex;
		objectIndex = tmpObjectInfo.objectIndex;
		happyEffect = tmpObjectInfo.happyEffect;

		if (tmpIsFirstLoad == false) {
			M_EventManager.Instance.PostNotification(EVENT_TYPE.SET_NOW_SELECT_OBJECT, this, this);
			M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_OBJECT_BUTTON_ACTIVE, this, new RemoveObject(this, removeButtonPos.position));
		}

		thingKind = new ThingKind(ThingKindType.OBJECT, 0, objectIndex);
	}

	/// <summary>
	/// Runs before OnEnable, so controlPosZ is set by the time OnEnable calls ControlZ.
	/// </summary>
	void Awake() {
		trans = transform;
		removeButtonPos = trans.GetChild(0);   //처음 자식이 object 버튼 변치포인트
		controlPosZ = GetComponent<O_ControlPosZ>();
	}

	/// <summary>
	/// The remove button is hidden while the object is held, and TouchUp shows it again at
	/// removeButtonPos.
	/// </summary>
	public virtual void TouchDown() {
		isNowPressDown = true;
		M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE, this, null);
		ControlNowSelect(true);
	}

	public virtual void TouchUp() {
		isNowPressDown = false;
		M_EventManager.Instance.PostNotification(EVENT_TYPE.SET_NOW_SELECT_OBJECT, this, this);
		M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_OBJECT_BUTTON_ACTIVE, this, new RemoveObject(this, removeButtonPos.position));
	}

	public override void ContactEvent(ThingKind param)
	{
	}
}
