/*
 * Runs the gem-priced upgrade row for the home tree's auto-create level. ButtonCoinActiveControl
 * enables the button only when three things hold: the level is below the last entry of
 * autoCreateRequireHomeTreeLevel, the level is below the entry for the current home tree level,
 * and the gem balance covers VarList's cost. UpdateInfo applies the same two level checks to fill
 * the row's four texts. ClickUpgrade charges gems through a GAIN_GEM_UI event, raises the saved
 * level, refreshes the texts and the button, then posts SET_AUTO_CREATE_SPEED.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class UI_InGameUIHomeTreeAutoCreateCount : P_InGameUpgradeTapElement 
{
    // Use this for initialization
    override public void Start ()
    {
        Init (null, LiveType.NONE);

        // Listeners are registered after base setup. OnAfterGainGem is then called once directly
        // rather than waiting for a gem event.
        InitEventListener ();

        OnAfterGainGem ();
    }

    override public void ButtonCoinActiveControl()
    {
        int nowGem = M_DataManager.Instance.dbUser.nowGem;
        int autoCreateLevel = M_DataManager.Instance.dbUser.nowHomeTreeAutoCreateLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        // The array is indexed by home tree level minus one, so home tree level 1 reads entry 0.
        // The home tree level must lie between 1 and the array length, or this line throws.
        int autoCreateRequireHomeTreeLevel = homeTreeInfo.autoCreateRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        // The last entry acts as the overall cap. Example: entries [3,5,8] with home tree level 2
        // give a per-tree cap of 5. Level 4 can buy if gems suffice, level 5 is blocked, and level
        // 8 fails this check.
        if(autoCreateLevel < homeTreeInfo.autoCreateRequireHomeTreeLevel[homeTreeInfo.autoCreateRequireHomeTreeLevel.Length-1])
        {
            if (nowGem < VarList.GetAutoCreateUpgradeRequireGem() || autoCreateLevel >= autoCreateRequireHomeTreeLevel)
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
    /// Balance and caps are not checked again here; the button's interactable state is the only
    /// gate.
    /// </summary>
    public override void ClickUpgrade ()
    {
        M_SoundManager.Instance.click.Play ();

        // The cost is read and charged before the level is raised. The gem display in this
        // document adds the negated amount to its balance.
        M_EventManager.Instance.PostNotification (EVENT_TYPE.GAIN_GEM_UI, this, -VarList.GetAutoCreateUpgradeRequireGem ());

        M_DataManager.Instance.OnUpdateNowHomeTreeAutoCreateLevel (M_DataManager.Instance.dbUser.nowHomeTreeAutoCreateLevel + 1);
        UpdateInfo ();
        ButtonCoinActiveControl ();

        M_EventManager.Instance.PostNotification (EVENT_TYPE.SET_AUTO_CREATE_SPEED, this);
    }

    public override void UpdateInfo ()
    {
        int autoCreateLevel = M_DataManager.Instance.dbUser.nowHomeTreeAutoCreateLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        int autoCreateRequireHomeTreeLevel = homeTreeInfo.autoCreateRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        
        if(autoCreateLevel < homeTreeInfo.autoCreateRequireHomeTreeLevel[homeTreeInfo.autoCreateRequireHomeTreeLevel.Length-1])
        {
            // Below the per-tree cap, the third text shows the per-level reduction with a leading
            // minus, e.g. a rise of 0.5 reads "-0.5" followed by the unit key. At the cap, it
            // instead asks for home tree level plus one.
            if (autoCreateLevel < autoCreateRequireHomeTreeLevel)
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + autoCreateLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetAutoCreate ().ToString () + " " + LocalizationManager.instance.GetLocalizedValue("초"),
                    "-" + homeTreeInfo.autoCreateEffectRise + " " + LocalizationManager.instance.GetLocalizedValue("초"),
                    VarList.GetAutoCreateUpgradeRequireGem ().ToString ());
            else
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + autoCreateLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetAutoCreate ().ToString () + " " + LocalizationManager.instance.GetLocalizedValue("초"),
                    LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트앞") + (M_DataManager.Instance.dbUser.nowHomeTreeLevel + 1)
                    + LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트뒤") + "",
                    VarList.GetAutoCreateUpgradeRequireGem().ToString());
        }
        else
        {
            // Once the overall cap is reached, the change text and the price text both show the
            // same localized key.
            UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + autoCreateLevel,
                LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetAutoCreate ().ToString ()+ " " + LocalizationManager.instance.GetLocalizedValue("초"),
                LocalizationManager.instance.GetLocalizedValue("최대"),
                LocalizationManager.instance.GetLocalizedValue("최대"));
        }
       
    }
}
