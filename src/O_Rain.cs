/*
 * Animates one rain streak: Init shows the streak object, and Raining picks a random sprite and
 * alpha, then moves the streak at constant speed from create to finish, firing onMeetGroundEvent
 * on arrival.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class O_Rain : MonoBehaviour {
	
	public O_ControlPosZ posZ;
	public Sprite[] spriteVariation;
	[Range(0,1)] public float opacityVariationMin;
	[Range(0,1)] public float opacityVariationMax;

	public UnityEvent onMeetGroundEvent;

	public SpriteRenderer rainSprite;
	public GameObject rainSpriteObject;
	public GameObject rainDropObject;

	private Transform trans;

	private void Awake()
	{
		trans = transform;
	}
	public void Init(Vector3 create,Vector3 finish)
	{
		rainSpriteObject.SetActive(true);
		rainDropObject.SetActive(false);
		Raining(create, finish);
	}
	public void Raining(Vector3 create,Vector3 finish)
	{
		SetRandomSprite();
		SetRandomOpacity();
		trans.position = create;
		float len = (finish - create).magnitude;
		// Duration scales with distance at 0.06 seconds per unit, so a 10-unit fall takes 0.6
		// seconds.
		Tween ti = trans.DOMove(finish, len * 0.06f).SetEase(Ease.Linear);
		ti.onComplete += onMeetGround;
	}

	void SetRandomSprite()
	{
		// The integer Random.Range excludes its upper bound, so every index from 0 to Length-1 can
		// be picked.
		rainSprite.sprite = spriteVariation[UnityEngine.Random.Range(0,spriteVariation.Length)];
	}

	void SetRandomOpacity()
	{
		Color c = rainSprite.color;
		c.a = UnityEngine.Random.Range(opacityVariationMin,opacityVariationMax);
		rainSprite.color = c;
	}
	public void onMeetGround()
	{
		if(onMeetGroundEvent != null)
		{
			onMeetGroundEvent.Invoke();
		}
	}
	public void ReturnPool()
	{
		gameObject.SetActive(false);
	}
	public void DropSpriteActiveControl()
	{
		rainSpriteObject.SetActive(false);
		rainDropObject.SetActive(true);
		posZ.ControlNowSelect(false);
	}
}
