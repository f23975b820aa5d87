/*
 * Drives one gem-paid creation buff button, numbered 1 or 2 by createIndex and tied to the animal
 * at level index 2 or 4. ClickStart spends the gems, stores the effect and finish times, and
 * starts Cor. Cor shows a radial cooldown fill and launches TimeTextCor, which counts down hours
 * and minutes from the stored finish time. ButtonCoinActiveControl enables the button only when
 * gems suffice, no cooldown runs, the create button has no animal selected and the tied animal is
 * unlocked. Enabling restarts Cor, disabling stops both coroutines, and resuming from pause
 * restarts Cor after three frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using NorvelixLibrary;
public class UI_InGameCreateBuffElement : MonoBehaviour
{
	public Text timeHourText;
	public Text timeMinuteText;
	public GameObject buttonGeneral;
	public GameObject buttonLock;
	public int createIndex;
	public Image elementListImage;
	public Button elementListButton;
	public Text gemText; 
	
	/// <summary>
	/// Handle of the running cooldown Cor; while it is non-null, ButtonCoinActiveControl keeps the
	/// button disabled.
	/// </summary>
	Coroutine cor;
	public UI_InGameCreateButton createButton;
	
	void InitEventListener()
	{
		M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.RETURN_FROM_PAUSE, OnEvent);
		M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.AFTER_GAIN_GEM, OnEvent);
		M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, OnEvent);
	}

	public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
	{
		switch (eventType)
		{
			case EnumList.EVENT_TYPE.RETURN_FROM_PAUSE:
				OnReturnFromPause();
				break;
			case EnumList.EVENT_TYPE.AFTER_GAIN_GEM:
				OnAfterGainGem();
				break;
			case EnumList.EVENT_TYPE.FIRST_DISCOVERY_ANIMAL:
				OnFirstDiscoveryAnimal((KeyValuePair<LiveType, int>)param);
				break;
		}
	}

	void Start()
	{
		InitEventListener();
		// The price arrays are zero-based, so createIndex 1 reads element 0.
		gemText.text = VarList.createBuffRequireGem[createIndex - 1].ToString();
		
	}

	void OnFirstDiscoveryAnimal(KeyValuePair<LiveType, int> param)
	{
		if(param.Key == LiveType.ANIMAL)
		{
			// Only discovering the animals this buff is tied to, indices 2 and 4, can change its
			// lock state.
			if(param.Value == 2 || param.Value == 4)
			{
				ButtonCoinActiveControl();
			}
		}
	}
	
	void OnReturnFromPause()
	{
		if(gameObject.activeInHierarchy)
		{
			StartCoroutine(Bridge());
		}
	}
	
	/// <summary>
	/// Waits three frames before restarting Cor, so the remaining time is recomputed from the
	/// stored finish time.
	/// </summary>
	public IEnumerator Bridge()
	{
		yield return null;
		yield return null;
		yield return null;
		if(cor != null)
		{
			StopCoroutine(cor);
		}
		cor = StartCoroutine(Cor());
	}
	
	Coroutine timeTextCor;
	public IEnumerator TimeTextCor()
	{
		System.TimeSpan span = new System.TimeSpan();
		if(createIndex == 1)
		{
			span = M_DataManager.Instance.dbUser.createBuffFinshTime1 - UnbiasedTime.Instance.Now();
		}
		else if(createIndex == 2)
		{
			span = M_DataManager.Instance.dbUser.createBuffFinshTime2 - UnbiasedTime.Instance.Now();
		}

		string hourString = string.Empty;
		string minuteString = string.Empty;
		// Rounds the remaining minutes up and carries into the hour: 1h 59m 30s gives minute 60
		// and shows 02:00, while 0h 4m 10s shows 00:05.
		int minute = span.Minutes + 1;
		int hour = span.Hours;
		bool isOverMinute = false;
		if(minute < 10)
		{
			minuteString = "0" + minute;
			isOverMinute = false;
		}
		else if(minute >= 60)
		{
			minuteString =  "00";
			isOverMinute = true;
		}
		else
		{
			minuteString = minute.ToString();
			isOverMinute = false;
		}
		
		if(isOverMinute)
		{
			hour ++;
		}
		
		if(hour < 10)
		{
			hourString = "0" + hour;
		}
		else
		{
			hourString = hour.ToString();
		}
		timeHourText.text = hourString;
		timeMinuteText.text = minuteString;
		// Sleeps until the next whole-minute boundary, so 30 s left in the minute waits 31 s.
		// After that it updates once a minute until the finish time has passed.
		yield return new WaitForSeconds(span.Seconds + 1);
		
		if(createIndex == 1)
		{
			span = M_DataManager.Instance.dbUser.createBuffFinshTime1 - UnbiasedTime.Instance.Now();
		}
		else if(createIndex == 2)
		{
			span = M_DataManager.Instance.dbUser.createBuffFinshTime2 - UnbiasedTime.Instance.Now();
		}
		while(span.TotalSeconds >= 0)
		{
			minute = span.Minutes + 1;
			hour = span.Hours;
			isOverMinute = false;
			if(minute < 10)
			{
				minuteString = "0" + minute;
				isOverMinute = false;
			}
			else if(minute >= 60)
			{
				minuteString =  "00";
				isOverMinute = true;
			}
			else
			{
				minuteString = minute.ToString();
				isOverMinute = false;
			}
			
			if(isOverMinute)
			{
				hour ++;
			}
			
			if(hour < 10)
			{
				hourString = "0" + hour;
			}
			else
			{
				hourString = hour.ToString();
			}
			timeHourText.text = hourString;
			timeMinuteText.text = minuteString;
			yield return new WaitForSeconds(60);

			if(createIndex == 1)
			{
				span = M_DataManager.Instance.dbUser.createBuffFinshTime1 - UnbiasedTime.Instance.Now();
			}
			else if(createIndex == 2)
			{
				span = M_DataManager.Instance.dbUser.createBuffFinshTime2 - UnbiasedTime.Instance.Now();
			}
		}
		timeTextCor = null;
	}

	public IEnumerator Cor()
	{
		// The fill is the remaining seconds divided by the cooldown. With a 600 s cooldown and 300
		// s left it starts at 0.5, then drains by each frame's deltaTime.
		float tmp = 1.0f / VarList.createBuffCooltime[createIndex - 1];
		float tmpTime = 0;
		
		if(createIndex == 1)
		{
			tmpTime = (float)(M_DataManager.Instance.dbUser.createBuffFinshTime1 - UnbiasedTime.Instance.Now()).TotalSeconds;
		}
		else if(createIndex == 2)
		{
			tmpTime = (float)(M_DataManager.Instance.dbUser.createBuffFinshTime2 - UnbiasedTime.Instance.Now()).TotalSeconds;
		}
		
		if(timeTextCor != null)
		{
			StopCoroutine(timeTextCor);
		}
		timeTextCor = StartCoroutine(TimeTextCor());

		elementListImage.gameObject.SetActive(true);
		elementListButton.interactable = false;
		
		// While the cooldown is still running, this buff's animal is also selected on the create
		// button.
		if(tmpTime > 0)
		{
			createButton.ChangeCreateAnimal(createIndex);
		}
		
		while(true)
		{
			if(tmpTime > 0)
			{
				elementListImage.fillAmount = tmpTime * tmp;
				tmpTime -= Time.deltaTime;
				yield return null;
			}
			else
			{
				ButtonCoinActiveControl();
				elementListImage.gameObject.SetActive(false);
				break;		
			}
		}
		cor = null;
		// When the cooldown ends, clears the create button's selection if it still points at this
		// buff's animal (index 2 or 4).
		int tmpIndex = 0;
		if(createIndex == 1)
		{
			tmpIndex = 2;
		}
		else if(createIndex == 2)
		{
			tmpIndex = 4;
		}
		
		if(createButton.liveIndex == tmpIndex)
		{
			createButton.ChangeCreateAnimal(0);
		}
		
		M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, 0);
	}

	void OnDisable()
	{
		// Unity stops coroutines when the object is disabled; the handles are nulled here so
		// OnEnable and ButtonCoinActiveControl see no running cooldown.
		if(cor != null)
		{
			StopCoroutine(cor);
		}
		cor = null;
		if(timeTextCor != null)
		{
			StopCoroutine(timeTextCor);
		}
		timeTextCor = null;
	}

	public void OnEnable()
	{
		ButtonCoinActiveControl();
		if(cor != null)
		{
			StopCoroutine(cor);
		}
		cor = StartCoroutine(Cor());
	}

	void OnAfterGainGem()
	{
		if(gameObject.activeInHierarchy)
		{
			ButtonCoinActiveControl();
		}
	}

	void ButtonCoinActiveControl()
	{
		int tmp = M_DataManager.Instance.dbUser.nowGem;
		int tmpIndex = 0;
		if(createIndex == 1)
		{
			tmpIndex = 2;
		}
		else if(createIndex == 2)
		{
			tmpIndex = 4;
		}
		

		// Any one of these conditions disables the button. The lock icon replaces the normal one
		// only when the tied animal's level is 0.
		if(tmp < VarList.createBuffRequireGem[createIndex - 1] || cor != null || createButton.liveIndex != 0 || M_DataManager.Instance.dbUser.nowLiveLevel[LiveType.ANIMAL][tmpIndex] == 0)
		{
			elementListButton.interactable = false;
			if(M_DataManager.Instance.dbUser.nowLiveLevel[LiveType.ANIMAL][tmpIndex] == 0)
			{
				buttonLock.SetActive(true);
				buttonGeneral.SetActive(false);
			}
			else
			{
				buttonLock.SetActive(false);
				buttonGeneral.SetActive(true);
			}
		}
		
		else
		{
			elementListButton.interactable = true;
			buttonLock.SetActive(false);
			buttonGeneral.SetActive(true);
		}
	}

	public void ClickStart()
	{
		// Selects this buff's animal first, so the following ButtonCoinActiveControl sees a
		// nonzero liveIndex and disables the button.
		createButton.ChangeCreateAnimal(createIndex);
		M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CHECK_CREATE_LIVE_BUTTON, this, null);
		M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this, -VarList.createBuffRequireGem[createIndex - 1]);
		
		ButtonCoinActiveControl();
		// Both times are stored before Cor starts, because Cor reads the finish time to compute
		// the remaining cooldown.
		M_DataManager.Instance.OnUpdateCreateBuffEffectTime(createIndex, UnbiasedTime.Instance.Now().AddSeconds(VarList.createBuffEffectTime[createIndex - 1]));
		M_DataManager.Instance.OnUpdateCreateBuffFinshTime(createIndex, UnbiasedTime.Instance.Now().AddSeconds(VarList.createBuffCooltime[createIndex - 1]));
		if(cor != null)
		{
			StopCoroutine(cor);
		}
		cor = StartCoroutine(Cor());
	}
	
}
