/*
 * Shows one purchasable object in the in-game shop list and buys it on click. A parent list sets
 * objectIndex and then calls Init, which sizes the thumbnail, reads whether the object is priced
 * in heart coins or gems, and fills the texts. UpdateInfo rebuilds the count, name, description
 * and price texts. ButtonCoinActiveControl enables the buy button only when the current balance in
 * that currency covers the price. Coin and gem gain events and re-enabling keep the button current
 * after Init, and ClickBuy posts the spending and bookkeeping events before refreshing both.
 */
using UnityEngine;
using UnityEngine.UI;
using NorvelixLibrary;
using Keiwando.BigInteger;
public class UI_InGameBuyTapElement : MonoBehaviour
{
	M_DataManager dataManager;
	public Text elementListObjectCountText;
	public Image elementListButtonBack;
	public Image elementListImage;
	public Text elementListLevelText;
	public Text elementListDescriptionText;
	public Button elementListButton;

	public Text elementListButtonEffectText;
	public Text elementListButtonCoinText;
	/// <summary>
	/// Stays -1 until the parent assigns the real object index; every lookup here indexes by it, so
	/// it must be set before Init runs.
	/// </summary>
	public int objectIndex = -1;

	public GameObject heartImage;
	public GameObject gemImage;
	/// <summary>
	/// Set per object in Init: true prices the object in coins and shows the heart icon, false
	/// prices it in gems and shows the gem icon.
	/// </summary>
	bool isBuyUsingHeart = true;
	
	/// <summary>
	/// Stays false until Init has run, so OnEnable skips refreshing while objectIndex is still -1;
	/// Instantiate enables the object before the parent gets to call Init.
	/// </summary>
	bool isInitComplete = false;
	void InitEventListener()
	{
		M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.AFTER_GAIN_COIN, OnEvent);
		M_EventManager.Instance.AddListener(EnumList.EVENT_TYPE.AFTER_GAIN_GEM, OnEvent);
	}

	public void OnEvent(EnumList.EVENT_TYPE eventType, Component sender, object param = null)
	{
		switch (eventType)
		{
			case EnumList.EVENT_TYPE.AFTER_GAIN_COIN:
				OnAfterGainCoin();
				break;
			case EnumList.EVENT_TYPE.AFTER_GAIN_GEM:
				OnAfterGainGem();
				break;

		}
	}
	void Awake()
	{
		dataManager = M_DataManager.Instance;
	}
	void Start()
	{
		InitEventListener();
	}
	public void OnEnable()
	{
		if(isInitComplete)
		{
			UpdateInfo();
			ButtonCoinActiveControl();
		}
	}

	/// <summary>
	/// Inactive elements skip the refresh, because OnEnable redoes it when they are shown again.
	/// </summary>
	void OnAfterGainGem()
	{
		if(gameObject.activeInHierarchy)
		{
			ButtonCoinActiveControl();
		}
	}

	void OnAfterGainCoin()
	{
		if(gameObject.activeInHierarchy)
		{
			ButtonCoinActiveControl();
		}
	}

	/// <summary>
	/// Compares the balance with the price in the chosen currency, with equality counting as
	/// affordable: 90 coins against a price of 100 disables the button, and 100 coins enables it.
	/// </summary>
	void ButtonCoinActiveControl()
	{
		if(isBuyUsingHeart)
		{
			BigInteger tmp = dataManager.dbUser.nowCoin;
			if(tmp < VarList.GetBuyRequireCoin(objectIndex))
			{
				elementListButton.interactable = false;
			}
			else
			{
				elementListButton.interactable = true;
			}
		}
		else
		{
			int tmp = dataManager.dbUser.nowGem;
			if(tmp < VarList.GetBuyRequireGem(objectIndex))
			{
				elementListButton.interactable = false;
			}
			else
			{
				elementListButton.interactable = true;
			}
		}
	}

	/// <summary>
	/// Fits the sprite into a square of buyThumbnailSize and keeps its aspect ratio: with a size of
	/// 100 and a 50x200 sprite, the taller side gets 100 and the width becomes 100*50/200 = 25.
	/// </summary>
	public void Init(Sprite tmpImage)
	{
		if(tmpImage.textureRect.height > tmpImage.textureRect.width)
		{
			elementListImage.rectTransform.sizeDelta = new Vector2(VarList.buyThumbnailSize*tmpImage.textureRect.width/tmpImage.textureRect.height, VarList.buyThumbnailSize);
		}
		else
		{
			elementListImage.rectTransform.sizeDelta = new Vector2(VarList.buyThumbnailSize, VarList.buyThumbnailSize*tmpImage.textureRect.height/tmpImage.textureRect.width);
		}
		elementListImage.sprite = tmpImage;
		
		// Must be read before UpdateInfo and ButtonCoinActiveControl, which both branch on this
		// flag.
		isBuyUsingHeart = dataManager.objectInfo[objectIndex].isBuyUsingHeart;
		if(isBuyUsingHeart)
		{
			heartImage.SetActive(true);
			gemImage.SetActive(false);
		}
		else
		{
			heartImage.SetActive(false);
			gemImage.SetActive(true);
		}

		isInitComplete = true;
		UpdateInfo();
		ButtonCoinActiveControl();
	}
	public void UpdateInfo()
	{
		// Shows the active count over the owned count for this object; the name comes from a
		// localization key built from a prefix plus the index.
		elementListObjectCountText.text = M_DataManager.Instance.dbUser.nowActiveObjectCount[objectIndex] + "/" + M_DataManager.Instance.dbUser.nowObjectCount[objectIndex];
		elementListLevelText.text = LocalizationManager.instance.GetLocalizedValue("오브젝트이름" + objectIndex);

		// The description has three sources. An object linked to a creature gets the creature's
		// name plus happyEffect wording when bought with hearts, or gem-specific animal or fish
		// wording when bought with gems. Any other object uses a key from the game flow's
		// exception table. If none of these applies, the text is left unchanged.
		if(dataManager.effectLiveIndexFollowObjectIndex.ContainsKey(objectIndex) && isBuyUsingHeart)
		{
			LiveTypeAndLiveIndex tmp = dataManager.effectLiveIndexFollowObjectIndex[objectIndex];
			string tmpString = string.Empty;
			
			if(tmp.liveType == LiveType.ANIMAL)
			{
				tmpString = "동물이름" + tmp.liveIndex;
			}
			else if(tmp.liveType == LiveType.FISH)
			{
				tmpString = "물고기이름" + tmp.liveIndex;
			}
			elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue(tmpString) + LocalizationManager.instance.GetLocalizedValue("오브젝트설명앞") + dataManager.objectInfo[objectIndex].happyEffect + LocalizationManager.instance.GetLocalizedValue("오브젝트설명뒤");
		}
		else if(dataManager.effectLiveIndexFollowObjectIndex.ContainsKey(objectIndex) && !isBuyUsingHeart)
		{
			LiveTypeAndLiveIndex tmp = dataManager.effectLiveIndexFollowObjectIndex[objectIndex];
			if(tmp.liveType == LiveType.ANIMAL)
			{
				elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue("보석동물오브젝트설명앞") + dataManager.objectInfo[objectIndex].happyEffect + LocalizationManager.instance.GetLocalizedValue("보석동물오브젝트설명뒤");
			}
			else if(tmp.liveType == LiveType.FISH)
			{
				elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue("보석물고기오브젝트설명앞") + dataManager.objectInfo[objectIndex].happyEffect + LocalizationManager.instance.GetLocalizedValue("보석물고기오브젝트설명뒤");
			}
		}
		
		else if(O_GameFlow.Instance.exeptObjectDescription.ContainsKey(objectIndex))
		{
			elementListDescriptionText.text = LocalizationManager.instance.GetLocalizedValue(O_GameFlow.Instance.exeptObjectDescription[objectIndex]);
		}
		
		elementListButtonEffectText.text = LocalizationManager.instance.GetLocalizedValue("구입");
		if(isBuyUsingHeart)
		{
			elementListButtonCoinText.text = VarList.GetBuyRequireCoin(objectIndex).ToString();
		}
		else
		{
			elementListButtonCoinText.text = VarList.GetBuyRequireGem(objectIndex).ToString();
		}
	}

	/// <summary>
	/// Posts the new-object and achievement events, then a negative coin or gem amount as the cost,
	/// then raises the owned count. UpdateInfo runs after the count update so the text shows the
	/// new total, and the button is checked last against the lowered balance.
	/// </summary>
	public void ClickBuy()
	{
		M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.OBJECT_NEW_CONTROL, this, true);
		dataManager.OnUpdateIsShouldShowNewObject(objectIndex, true);
		M_SoundManager.Instance.click.Play();
		M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_ACHIEVEMENT, this, new System.Collections.Generic.KeyValuePair<int, int>(36, 1));
		M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_DAY_ACHIEVEMENT, this, new System.Collections.Generic.KeyValuePair<int, int>(2, 1));
		
		if(isBuyUsingHeart)
		{
			// The coin price is sent as a negated float, so a price of 250 posts -250.
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_COIN_UI, this,  -(float)VarList.GetBuyRequireCoin(objectIndex));
		}
		else
		{
			M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this,  -VarList.GetBuyRequireGem(objectIndex));
		}

		M_DataManager.Instance.OnUpdateNowObjectCount(objectIndex);
		UpdateInfo();
		M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, objectIndex);
		
		ButtonCoinActiveControl();
	}
}
