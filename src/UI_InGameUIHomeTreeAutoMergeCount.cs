/*
 * Runs the gem-priced upgrade row for the home tree's auto-merge level. The button is enabled only
 * when the level is under the last entry of autoMergeRequireHomeTreeLevel, under the entry for the
 * current home tree level, and affordable in gems. UpdateInfo uses those same checks to choose
 * between three text layouts. A purchase sends the negated gem cost as GAIN_GEM_UI, raises the
 * saved level, refreshes the row, and posts SET_AUTO_MERGE_SPEED.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class UI_InGameUIHomeTreeAutoMergeCount : P_InGameUpgradeTapElement 
{
    // Use this for initialization
    override public void Start ()
    {
        Init (null, LiveType.NONE);

        InitEventListener ();

        OnAfterGainGem ();
    }

    override public void ButtonCoinActiveControl()
    {
        int nowGem = M_DataManager.Instance.dbUser.nowGem;
        int autoMergeLevel = M_DataManager.Instance.dbUser.nowHomeTreeAutoMergeLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        // This needs a home tree level of at least 1 and no higher than the array length, because
        // entry 0 belongs to home tree level 1.
        int autoMergeRequireHomeTreeLevel = homeTreeInfo.autoMergeRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        // Example with entries [2,4,6] at home tree level 1: the per-tree cap is 2. Level 1 with
        // enough gems enables the button, level 2 disables it, and level 6 falls through to the
        // else branch.
        if(autoMergeLevel < homeTreeInfo.autoMergeRequireHomeTreeLevel[homeTreeInfo.autoMergeRequireHomeTreeLevel.Length-1])
        {
            if (nowGem < VarList.GetAutoMergeUpgradeRequireGem() || autoMergeLevel >= autoMergeRequireHomeTreeLevel)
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
    /// There is no affordability or cap check here; it depends on ButtonCoinActiveControl having
    /// disabled the button.
    /// </summary>
    public override void ClickUpgrade ()
    {
        M_SoundManager.Instance.click.Play ();

        M_EventManager.Instance.PostNotification (EVENT_TYPE.GAIN_GEM_UI, this, -VarList.GetAutoMergeUpgradeRequireGem ());

        // The level is raised only after the charge is posted, so the charge uses the cost from
        // the level that was on display.
        M_DataManager.Instance.OnUpdateNowHomeTreeAutoMergeLevel (M_DataManager.Instance.dbUser.nowHomeTreeAutoMergeLevel + 1);
        UpdateInfo ();
        ButtonCoinActiveControl ();

        M_EventManager.Instance.PostNotification (EVENT_TYPE.SET_AUTO_MERGE_SPEED, this);
    }

    public override void UpdateInfo ()
    {
        int autoMergeLevel = M_DataManager.Instance.dbUser.nowHomeTreeAutoMergeLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        int autoMergeRequireHomeTreeLevel = homeTreeInfo.autoMergeRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        // The three layouts are: under the per-tree cap, the text shows "-" plus
        // autoMergeEffectRise and the unit key; at that cap, it requests the next home tree level;
        // past the last entry, the last two texts show the same localized key.
        if(autoMergeLevel < homeTreeInfo.autoMergeRequireHomeTreeLevel[homeTreeInfo.autoMergeRequireHomeTreeLevel.Length-1])
        {
            if (autoMergeLevel < autoMergeRequireHomeTreeLevel)
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + autoMergeLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetAutoMerge ().ToString () + " " + LocalizationManager.instance.GetLocalizedValue("초"),
                    "-" + homeTreeInfo.autoMergeEffectRise + " " + LocalizationManager.instance.GetLocalizedValue("초"),
                    VarList.GetAutoMergeUpgradeRequireGem ().ToString ());
            else
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + autoMergeLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetAutoMerge ().ToString () + " " + LocalizationManager.instance.GetLocalizedValue("초"),
                    LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트앞") + (M_DataManager.Instance.dbUser.nowHomeTreeLevel + 1)
                    + LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트뒤") + "",
                    VarList.GetAutoMergeUpgradeRequireGem().ToString());
        }
        else
        {
            UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + autoMergeLevel,
                LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetAutoMerge ().ToString ()+ " " + LocalizationManager.instance.GetLocalizedValue("초"),
                LocalizationManager.instance.GetLocalizedValue("최대"),
                LocalizationManager.instance.GetLocalizedValue("최대"));
        }
       
    }
}
