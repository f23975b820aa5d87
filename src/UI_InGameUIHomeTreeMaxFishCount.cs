/*
 * Runs the coin-priced upgrade row for the home tree's max-fish-count level. The level is capped
 * by the last entry of maxFishCountRequireHomeTreeLevel and by the entry for the current home tree
 * level, and buying also needs enough BigInteger coins. A purchase charges the cost through
 * GAIN_COIN_UI, increments the saved level, and refreshes the texts and button. It then posts
 * SET_MAX_FISH_COUNT with the new count and START_EGG_CREATE_COR, in that order.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class UI_InGameUIHomeTreeMaxFishCount : P_InGameUpgradeTapElement 
{
    // Use this for initialization
    override public void Start ()
    {
        Init (null, LiveType.NONE);

        InitEventListener ();

        // After listener setup, OnAfterGainCoin is called once without waiting for a coin event.
        OnAfterGainCoin ();
    }

    override public void ButtonCoinActiveControl()
    {
        BigInteger nowCoin = M_DataManager.Instance.dbUser.nowCoin;
        int maxFishCountLevel = M_DataManager.Instance.dbUser.nowHomeTreeMaxFishCountLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        // Home tree level 1 reads entry 0. A home tree level outside 1 to the array length would
        // index outside the array.
        int maxFishCountRequireHomeTreeLevel = homeTreeInfo.maxFishCountRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        // Example with entries [5,10,15] at home tree level 2: the per-tree cap is 10. Level 9
        // with enough coins enables the button, level 10 disables it, and level 15 hits the final
        // else branch.
        if(maxFishCountLevel < homeTreeInfo.maxFishCountRequireHomeTreeLevel[homeTreeInfo.maxFishCountRequireHomeTreeLevel.Length-1])
        {
            if (nowCoin < VarList.GetMaxFishCountUpgradeRequireCoin() || maxFishCountLevel >= maxFishCountRequireHomeTreeLevel)
                elementListButton.interactable = false;
            else
                elementListButton.interactable = true;
        }
        else
        {
            elementListButton.interactable = false;
        }
    }

    /// <summary>
    /// This trusts the button state; it does not check coins or caps again.
    /// </summary>
    public override void ClickUpgrade ()
    {
        M_SoundManager.Instance.click.Play ();

        // The negated cost is posted as a float, and the charge happens before the level
        // increment.
        M_EventManager.Instance.PostNotification (EVENT_TYPE.GAIN_COIN_UI, this, (float)-VarList.GetMaxFishCountUpgradeRequireCoin ());

        M_DataManager.Instance.OnUpdateNowHomeTreeMaxFishCountLevel (M_DataManager.Instance.dbUser.nowHomeTreeMaxFishCountLevel + 1);
        UpdateInfo ();
        ButtonCoinActiveControl ();

        // GetMaxFishCount is evaluated after the level increase, so the new maximum is sent.
        M_EventManager.Instance.PostNotification (EVENT_TYPE.SET_MAX_FISH_COUNT, this, VarList.GetMaxFishCount());
        // This is posted after the new maximum has been announced.
        M_EventManager.Instance.PostNotification (EVENT_TYPE.START_EGG_CREATE_COR, this);
    }

    public override void UpdateInfo ()
    {
        int maxFishCountLevel = M_DataManager.Instance.dbUser.nowHomeTreeMaxFishCountLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        int maxFishCountRequireHomeTreeLevel = homeTreeInfo.maxFishCountRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        if(maxFishCountLevel < homeTreeInfo.maxFishCountRequireHomeTreeLevel[homeTreeInfo.maxFishCountRequireHomeTreeLevel.Length-1])
        {
            // In the normal layout, the current count and the "+" rise are both wrapped by the two
            // localized keys. At the per-tree cap, the change text names home tree level plus one.
            if (maxFishCountLevel < maxFishCountRequireHomeTreeLevel)
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + maxFishCountLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " +
                    LocalizationManager.instance.GetLocalizedValue("마리텍스트앞") + VarList.GetMaxFishCount().ToString() + LocalizationManager.instance.GetLocalizedValue("마리텍스트뒤"),

                    LocalizationManager.instance.GetLocalizedValue("마리텍스트앞") + "+" + homeTreeInfo.maxFishCountEffectRise + LocalizationManager.instance.GetLocalizedValue("마리텍스트뒤") ,
                    VarList.GetMaxFishCountUpgradeRequireCoin ().ToString ());
            else
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + maxFishCountLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " + 
                    LocalizationManager.instance.GetLocalizedValue("마리텍스트앞") + VarList.GetMaxFishCount().ToString() + LocalizationManager.instance.GetLocalizedValue("마리텍스트뒤"),
                    LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트앞") + (M_DataManager.Instance.dbUser.nowHomeTreeLevel + 1)
                    + LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트뒤"),
                    VarList.GetMaxFishCountUpgradeRequireCoin().ToString());
        }
        else
        {
            // At the last entry, the count appears without the wrapper keys, and the last two
            // texts share one localized key.
            UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + maxFishCountLevel,
                LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetMaxFishCount ().ToString (),
                LocalizationManager.instance.GetLocalizedValue("최대"),
                LocalizationManager.instance.GetLocalizedValue("최대"));
        }
       
    }
}
