/*
 * Runs the coin-priced upgrade row for the home tree's fish-create-speed level. The balance and
 * the cost are BigInteger values. The button is enabled only below both the last entry of
 * fishCreateSpeedRequireHomeTreeLevel and the entry for the current home tree level. UpdateInfo
 * fills the four texts using the same checks. A purchase posts the negated cost as a float in
 * GAIN_COIN_UI, raises the saved level, and refreshes the row. Unlike the gem rows, it posts no
 * follow-up event.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class UI_InGameUIHomeTreeFishCreateSpeed : P_InGameUpgradeTapElement 
{
    // Use this for initialization
    override public void Start ()
    {
        Init (null, LiveType.NONE);

        InitEventListener ();

        // OnAfterGainCoin is called once after the listeners are registered, instead of waiting
        // for a coin event.
        OnAfterGainCoin ();
    }

    override public void ButtonCoinActiveControl()
    {
        BigInteger nowCoin = M_DataManager.Instance.dbUser.nowCoin;
        int fishCreateSpeedLevel = M_DataManager.Instance.dbUser.nowHomeTreeFishCreateSpeedLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        // Entry 0 belongs to home tree level 1. A home tree level of 0, or one above the array
        // length, would index outside the array.
        int fishCreateSpeedRequireHomeTreeLevel = homeTreeInfo.fishCreateSpeedRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        // Example with entries [1,3,5] and home tree level 3: the per-tree cap is 5. Level 4 can
        // buy if coins suffice, and level 5 is out because it is no longer below the last entry.
        if(fishCreateSpeedLevel < homeTreeInfo.fishCreateSpeedRequireHomeTreeLevel[homeTreeInfo.fishCreateSpeedRequireHomeTreeLevel.Length-1])
        {
            // The coin cost is compared as a BigInteger against the unbounded coin balance.
            if (nowCoin < VarList.GetFishCreateSpeedUpgradeRequireCoin() || fishCreateSpeedLevel >= fishCreateSpeedRequireHomeTreeLevel)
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
    /// The purchase is not checked again; only the button's interactable state gates it.
    /// </summary>
    public override void ClickUpgrade ()
    {
        M_SoundManager.Instance.click.Play ();

        // The cost is negated, converted to float for the event payload, and charged before the
        // level changes.
        M_EventManager.Instance.PostNotification (EVENT_TYPE.GAIN_COIN_UI, this, (float)-VarList.GetFishCreateSpeedUpgradeRequireCoin ());

        M_DataManager.Instance.OnUpdateNowHomeTreeFishCreateSpeedLevel (M_DataManager.Instance.dbUser.nowHomeTreeFishCreateSpeedLevel + 1);
        UpdateInfo ();
        ButtonCoinActiveControl ();
    }

    public override void UpdateInfo ()
    {
        int fishCreateSpeedLevel = M_DataManager.Instance.dbUser.nowHomeTreeFishCreateSpeedLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        int fishCreateSpeedRequireHomeTreeLevel = homeTreeInfo.fishCreateSpeedRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        if(fishCreateSpeedLevel < homeTreeInfo.fishCreateSpeedRequireHomeTreeLevel[homeTreeInfo.fishCreateSpeedRequireHomeTreeLevel.Length-1])
        {
            // Below the per-tree cap, the change text is "-" plus fishCreateSpeedEffectRise with
            // the unit key, e.g. "-0.2". At the cap, it shows the requirement for home tree level
            // plus one, while the price stays visible.
            if (fishCreateSpeedLevel < fishCreateSpeedRequireHomeTreeLevel)
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + fishCreateSpeedLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetFishCreateSpeed ().ToString () + " " + LocalizationManager.instance.GetLocalizedValue("초"),
                    "-" + homeTreeInfo.fishCreateSpeedEffectRise + " " + LocalizationManager.instance.GetLocalizedValue("초"),
                    VarList.GetFishCreateSpeedUpgradeRequireCoin ().ToString ());
            else
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + fishCreateSpeedLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetFishCreateSpeed ().ToString () + " " + LocalizationManager.instance.GetLocalizedValue("초"),
                    LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트앞") + (M_DataManager.Instance.dbUser.nowHomeTreeLevel + 1)
                    + LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트뒤"),
                    VarList.GetFishCreateSpeedUpgradeRequireCoin().ToString());
        }
        else
        {
            // At the overall cap, the current value is still shown, but the change and price texts
            // share one localized key.
            UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + fishCreateSpeedLevel,
                LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetFishCreateSpeed ().ToString ()+ " " + LocalizationManager.instance.GetLocalizedValue("초"),
                LocalizationManager.instance.GetLocalizedValue("최대"),
                LocalizationManager.instance.GetLocalizedValue("최대"));
        }
       
    }
}
