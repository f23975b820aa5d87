using UnityEngine;
using UnityEngine.UI;
using NorvelixLibrary.EnumList;

/// <summary>
/// One upgrade row: the thumbnail, the info texts and the upgrade button, which is enabled by
/// ButtonCoinActiveControl whenever coins or gems change; the texts follow placed decorations.
/// </summary>
public class P_InGameUpgradeTapElement : MonoBehaviour
{
    public Image elementListImage;
    public Text elementListLevelText, elementListHeartText, elementListTimeText, elementListBonusText;
    public Text elementListButtonEffectText, elementListButtonCoinText;
    public Button elementListButton;

    protected M_DataManager dataManager;
    protected LiveType liveType;
    protected int liveIndex;

    public virtual void Start()
    {
        InitEventListener();
        // Init wrote the texts when the row was made; a decoration may have changed since.
        UpdateInfo();
        OnAfterGainCoin();
    }

    /// <summary>
    /// A null sprite keeps the row's own picture (the home-tree rows pass none).
    /// </summary>
    public void Init(Sprite tmpSprite, LiveType tmpLiveType, int tmpLiveIndex = 0)
    {
        dataManager = M_DataManager.Instance;
        liveType = tmpLiveType;
        liveIndex = tmpLiveIndex;
        if (tmpSprite != null) elementListImage.sprite = tmpSprite;
        UpdateInfo();
    }

    protected void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.AFTER_GAIN_COIN, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.AFTER_GAIN_GEM, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.ACTIVE_OBJECT, OnEvent);
        M_EventManager.Instance.AddListener(EVENT_TYPE.INACTIVE_OBJECT, OnEvent);
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.AFTER_GAIN_COIN: OnAfterGainCoin(); break;
            case EVENT_TYPE.AFTER_GAIN_GEM: OnAfterGainGem(); break;
            // A decoration placed or removed changes the happy-object bonus the row shows.
            case EVENT_TYPE.ACTIVE_OBJECT:
            case EVENT_TYPE.INACTIVE_OBJECT: UpdateInfo(); break;
        }
    }

    protected void OnAfterGainCoin()
    {
        ButtonCoinActiveControl();
    }
    protected void OnAfterGainGem()
    {
        ButtonCoinActiveControl();
    }

    /// <summary>
    /// Level, current effect, the next level's step and the price.
    /// </summary>
    protected void UpdateInfoText(string tmpLevel, string tmpEffect, string tmpStep, string tmpPrice)
    {
        elementListLevelText.text = tmpLevel;
        elementListHeartText.text = tmpEffect;
        elementListButtonEffectText.text = tmpStep;
        elementListButtonCoinText.text = tmpPrice;
    }

    public virtual void ButtonCoinActiveControl() { }
    public virtual void ClickUpgrade() { }
    public virtual void UpdateInfo() { }
}
