/*
 * Runs the coin-priced upgrade row for the home tree's max-animal-count level. It follows the same
 * gating as the other home tree rows: the level must be below the last entry of
 * maxAnimalCountRequireHomeTreeLevel, below the entry for the current home tree level, and
 * affordable in BigInteger coins. A purchase charges coins through GAIN_COIN_UI, raises the level,
 * and refreshes the row. It then posts SET_MAX_ANIMAL_COUNT with the new count, followed by
 * CHECK_CREATE_LIVE_BUTTON.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class UI_InGameUIHomeTreeMaxAnimalCount : P_InGameUpgradeTapElement 
{
    // Use this for initialization
    override public void Start ()
    {
        Init (null, LiveType.NONE);

        InitEventListener ();

        // This calls the base coin refresh once directly after the listeners are registered.
        OnAfterGainCoin ();
    }

    override public void ButtonCoinActiveControl()
    {
        BigInteger nowCoin = M_DataManager.Instance.dbUser.nowCoin;
        int maxAnimalCountLevel = M_DataManager.Instance.dbUser.nowHomeTreeMaxAnimalCountLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        // This read requires a home tree level from 1 to the array length, because entry 0 maps to
        // home tree level 1.
        int maxAnimalCountRequireHomeTreeLevel = homeTreeInfo.maxAnimalCountRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        // Example with entries [4,6,9] at home tree level 3: the per-tree cap is 9, which is also
        // the last entry. Level 8 is buyable if coins suffice, and level 9 fails this outer check.
        if(maxAnimalCountLevel < homeTreeInfo.maxAnimalCountRequireHomeTreeLevel[homeTreeInfo.maxAnimalCountRequireHomeTreeLevel.Length-1])
        {
            if (nowCoin < VarList.GetMaxAnimalCountUpgradeRequireCoin() || maxAnimalCountLevel >= maxAnimalCountRequireHomeTreeLevel)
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
    /// This runs without rechecking cost or caps; the button's interactable state is the only
    /// guard.
    /// </summary>
    public override void ClickUpgrade ()
    {
        M_SoundManager.Instance.click.Play ();

        // The negated cost is sent as a float and charged before the level rises.
        M_EventManager.Instance.PostNotification (EVENT_TYPE.GAIN_COIN_UI, this, (float)-VarList.GetMaxAnimalCountUpgradeRequireCoin ());

        M_DataManager.Instance.OnUpdateNowHomeTreeMaxAnimalCountLevel (M_DataManager.Instance.dbUser.nowHomeTreeMaxAnimalCountLevel + 1);
        UpdateInfo ();
        ButtonCoinActiveControl ();

        // GetMaxAnimalCount is read after the level has been raised, so listeners receive the new
        // count rather than the old one.
        M_EventManager.Instance.PostNotification (EVENT_TYPE.SET_MAX_ANIMAL_COUNT, this, VarList.GetMaxAnimalCount());
        // This is posted after the new count has been announced.
        M_EventManager.Instance.PostNotification (EVENT_TYPE.CHECK_CREATE_LIVE_BUTTON, this);
    }

    public override void UpdateInfo ()
    {
        int maxAnimalCountLevel = M_DataManager.Instance.dbUser.nowHomeTreeMaxAnimalCountLevel;
        J_HomeTreeInfo homeTreeInfo = M_DataManager.Instance.homeTreeInfo;
        int maxAnimalCountRequireHomeTreeLevel = homeTreeInfo.maxAnimalCountRequireHomeTreeLevel [M_DataManager.Instance.dbUser.nowHomeTreeLevel - 1];
        if(maxAnimalCountLevel < homeTreeInfo.maxAnimalCountRequireHomeTreeLevel[homeTreeInfo.maxAnimalCountRequireHomeTreeLevel.Length-1])
        {
            // The current count and the "+" rise are each wrapped between two localized keys. For
            // example, a rise of 2 gives the front key, "+2", and then the back key.
            if (maxAnimalCountLevel < maxAnimalCountRequireHomeTreeLevel)
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + maxAnimalCountLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " + LocalizationManager.instance.GetLocalizedValue("마리텍스트앞") + VarList.GetMaxAnimalCount ().ToString () 
                    + LocalizationManager.instance.GetLocalizedValue("마리텍스트뒤"),
                    LocalizationManager.instance.GetLocalizedValue("마리텍스트앞") +  "+" + homeTreeInfo.maxAnimalCountEffectRise +  LocalizationManager.instance.GetLocalizedValue("마리텍스트뒤"),
                    VarList.GetMaxAnimalCountUpgradeRequireCoin ().ToString ());
            else
                UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + maxAnimalCountLevel,
                    LocalizationManager.instance.GetLocalizedValue("현재") + " " + LocalizationManager.instance.GetLocalizedValue("마리텍스트앞") + VarList.GetMaxAnimalCount ().ToString () 
                    + LocalizationManager.instance.GetLocalizedValue("마리텍스트뒤"),
                    LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트앞") + (M_DataManager.Instance.dbUser.nowHomeTreeLevel + 1)
                    + LocalizationManager.instance.GetLocalizedValue("홈트리레벨필요텍스트뒤"),
                    VarList.GetMaxAnimalCountUpgradeRequireCoin().ToString());
        }
        else
        {
            // In the max layout, the count is shown bare, without the two wrapper keys used in the
            // other branches.
            UpdateInfoText (LocalizationManager.instance.GetLocalizedValue("레벨") + " " + maxAnimalCountLevel,
                LocalizationManager.instance.GetLocalizedValue("현재") + " " + VarList.GetMaxAnimalCount ().ToString (),
                LocalizationManager.instance.GetLocalizedValue("최대"),
                LocalizationManager.instance.GetLocalizedValue("최대"));
        }
       
    }
}
