/*
 * Runs the coin-priced upgrade row for the home tree's gauge-speed level. ButtonCoinActiveControl
 * compares the BigInteger coin balance with VarList's cost. It enables the button only while the
 * level is under both the final entry of gaugeSpeedRequireHomeTreeLevel and the entry for the
 * current home tree level. ClickUpgrade posts the negated cost as a float in GAIN_COIN_UI, raises
 * the stored level, refreshes the texts and the button, and then posts SET_GAUGE_SPEED.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class UI_InGameUIHomeTreeGaugeSpeedCount : P_InGameUpgradeTapElement 
{
    // Use this for initialization
    override public void Start ()
    {
        Init (null, LiveType.NONE);

        InitEventListener ();

        // OnAfterGainCoin runs once here, after the listeners are registered.
        OnAfterGainCoin ();
    }

    override public void ButtonCoinActiveControl()
    {
        BigInteger nowCoin = M_DataManager.Instance.dbUser.nowCoin;
        int gaugeSpeedLevel = M_DataManager.Instance.dbUser.nowHomeTreeGaugeSpeedLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        // Home tree level N reads entry N-1, so N must lie between 1 and the array length.
        int gaugeSpeedRequireHomeTreeLevel = homeTreeInfo.gaugeSpeedRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        // Example with entries [2,2,7] at home tree level 2: the per-tree cap is 2. Level 1 is
        // purchasable if coins suffice, and level 2 is blocked until the home tree reaches level
        // 3, whose entry is 7.
        if(gaugeSpeedLevel < homeTreeInfo.gaugeSpeedRequireHomeTreeLevel[homeTreeInfo.gaugeSpeedRequireHomeTreeLevel.Length-1])
        {
            if (nowCoin < VarList.GetGaugeSpeedUpgradeRequireCoin() || gaugeSpeedLevel >= gaugeSpeedRequireHomeTreeLevel)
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
    /// Affordability and caps are assumed to have been checked already through the button state.
    /// </summary>
    public override void ClickUpgrade ()
    {
        M_SoundManager.Instance.click.Play ();

        // The charge is sent before the level is incremented, so the cost read here belongs to the
        // level the player saw.
        M_EventManager.Instance.PostNotification (EVENT_TYPE.GAIN_COIN_UI, this, (float)-VarList.GetGaugeSpeedUpgradeRequireCoin ());

        M_DataManager.Instance.OnUpdateNowHomeTreeGaugeSpeedLevel (M_DataManager.Instance.dbUser.nowHomeTreeGaugeSpeedLevel + 1);
        UpdateInfo ();
        ButtonCoinActiveControl ();

        // This is posted last, after the stored level has been raised.
        M_EventManager.Instance.PostNotification (EVENT_TYPE.SET_GAUGE_SPEED, this);
    }

    public override void UpdateInfo ()
    {
        int gaugeSpeedLevel = M_DataManager.Instance.dbUser.nowHomeTreeGaugeSpeedLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        int gaugeSpeedRequireHomeTreeLevel = homeTreeInfo.gaugeSpeedRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        if(gaugeSpeedLevel < homeTreeInfo.gaugeSpeedRequireHomeTreeLevel[homeTreeInfo.gaugeSpeedRequireHomeTreeLevel.Length-1])
        {
            // Under the per-tree cap, the change text reads "-" plus gaugeSpeedEffectRise and the
            // unit key. Otherwise it asks for home tree level plus one; for example, at home tree
            // level 2 it asks for 3.
            if (gaugeSpeedLevel < gaugeSpeedRequireHomeTreeLevel)
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + gaugeSpeedLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetGaugeSpeed ().ToString () + " " + LocalizationManager.instance.GetLocalizedValue("초"),
                    "-" + homeTreeInfo.gaugeSpeedEffectRise + " " + LocalizationManager.instance.GetLocalizedValue("초"),
                    VarList.GetGaugeSpeedUpgradeRequireCoin ().ToString ());
            else
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + gaugeSpeedLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetGaugeSpeed ().ToString () + " " + LocalizationManager.instance.GetLocalizedValue("초"),
                    LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트앞") + (M_DataManager.Instance.dbUser.nowHomeTreeLevel + 1)
                    + LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트뒤"),
                    VarList.GetGaugeSpeedUpgradeRequireCoin().ToString());
        }
        else
        {
            // Past the last entry, only the level and the current value differ from the shared
            // localized key used in the last two texts.
            UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + gaugeSpeedLevel,
                LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetGaugeSpeed ().ToString ()+ " " + LocalizationManager.instance.GetLocalizedValue("초"),
                LocalizationManager.instance.GetLocalizedValue("최대"),
                LocalizationManager.instance.GetLocalizedValue("최대"));
        }
       
    }
}
