/*
 * Runs the coin-priced upgrade row for the home tree's max-create-count level. The button is
 * enabled only while the level is under the final entry of maxCreateCountRequireHomeTreeLevel,
 * under the entry for the current home tree level, and the BigInteger coin balance covers
 * VarList's cost. UpdateInfo picks one of three text layouts using the same level checks.
 * ClickUpgrade charges the cost, raises the saved level, refreshes the row, and then posts
 * SET_MAX_CREATE_COUNT carrying the new count.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class UI_InGameUIHomeTreeMaxCreateCount : P_InGameUpgradeTapElement 
{
    // Use this for initialization
    override public void Start ()
    {
        Init (null, LiveType.NONE);

        InitEventListener ();

        // OnAfterGainCoin is called once here, directly rather than in response to an event.
        OnAfterGainCoin ();
    }

    override public void ButtonCoinActiveControl()
    {
        BigInteger nowCoin = M_DataManager.Instance.dbUser.nowCoin;
        int maxCreateCountLevel = M_DataManager.Instance.dbUser.nowHomeTreeMaxCreateCountLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        // Entry index is the home tree level minus one, so the home tree level must be at least 1
        // and at most the array length.
        int maxCreateCountRequireHomeTreeLevel = homeTreeInfo.maxCreateCountRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        // Example with entries [1,2,3] and home tree level 1: the per-tree cap is 1. Level 0 can
        // buy if coins suffice, level 1 is blocked, and level 3 reaches the else branch.
        if(maxCreateCountLevel < homeTreeInfo.maxCreateCountRequireHomeTreeLevel[homeTreeInfo.maxCreateCountRequireHomeTreeLevel.Length-1])
        {
            if (nowCoin < VarList.GetMaxCreateCountUpgradeRequireCoin() || maxCreateCountLevel >= maxCreateCountRequireHomeTreeLevel)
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
    /// Cost and caps are not checked again; this depends on ButtonCoinActiveControl having disabled
    /// the button.
    /// </summary>
    public override void ClickUpgrade ()
    {
        M_SoundManager.Instance.click.Play ();

        // The charge goes out as a negated float before the level is raised.
        M_EventManager.Instance.PostNotification (EVENT_TYPE.GAIN_COIN_UI, this, (float)-VarList.GetMaxCreateCountUpgradeRequireCoin ());

        M_DataManager.Instance.OnUpdateNowHomeTreeMaxCreateCountLevel (M_DataManager.Instance.dbUser.nowHomeTreeMaxCreateCountLevel + 1);
        UpdateInfo ();
        ButtonCoinActiveControl ();

        // The count is read after the level increase, so the payload carries the upgraded value.
        M_EventManager.Instance.PostNotification (EVENT_TYPE.SET_MAX_CREATE_COUNT, this, VarList.GetMaxCreateCount());
    }

    public override void UpdateInfo ()
    {
        int maxCreateCountLevel = M_DataManager.Instance.dbUser.nowHomeTreeMaxCreateCountLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        int maxCreateCountRequireHomeTreeLevel = homeTreeInfo.maxCreateCountRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        if(maxCreateCountLevel < homeTreeInfo.maxCreateCountRequireHomeTreeLevel[homeTreeInfo.maxCreateCountRequireHomeTreeLevel.Length-1])
        {
            // Under the per-tree cap, the change text is "+" plus maxCreateCountEffectRise between
            // the two wrapper keys. At the cap, it shows the requirement for home tree level plus
            // one instead.
            if (maxCreateCountLevel < maxCreateCountRequireHomeTreeLevel)
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + maxCreateCountLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " +
                    LocalizationManager.instance.GetLocalizedValue("마리텍스트앞") + VarList.GetMaxCreateCount().ToString() + LocalizationManager.instance.GetLocalizedValue("마리텍스트뒤"),

                    LocalizationManager.instance.GetLocalizedValue("마리텍스트앞") + "+" + homeTreeInfo.maxCreateCountEffectRise + LocalizationManager.instance.GetLocalizedValue("마리텍스트뒤"),
                    VarList.GetMaxCreateCountUpgradeRequireCoin ().ToString ());
            else
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + maxCreateCountLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " + 
                    LocalizationManager.instance.GetLocalizedValue("마리텍스트앞") + VarList.GetMaxCreateCount().ToString() + LocalizationManager.instance.GetLocalizedValue("마리텍스트뒤"),
                    LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트앞") + (M_DataManager.Instance.dbUser.nowHomeTreeLevel + 1)
                    + LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트뒤"),
                    VarList.GetMaxCreateCountUpgradeRequireCoin().ToString());
        }
        else
        {
            // At the overall cap, the current count is shown without the wrapper keys, and the
            // change and price texts repeat one localized key.
            UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + maxCreateCountLevel,
                LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetMaxCreateCount ().ToString (),
                LocalizationManager.instance.GetLocalizedValue("최대"),
                LocalizationManager.instance.GetLocalizedValue("최대"));
        }
       
    }
}
