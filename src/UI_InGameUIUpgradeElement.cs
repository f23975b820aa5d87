/*
 * Drives one row of the upgrade list for a single live entry, identified by the inherited liveType
 * and liveIndex. UpdateInfo writes the row's level, name, production per cycle with bonus, and
 * upgrade price. ButtonCoinActiveControl enables the upgrade button only when the player can pay.
 * SPECIAL entries are priced in gems and all others in coins, and both methods read the price from
 * VarList at the current level. ClickUpgrade charges through the event manager, raises the saved
 * level by one and announces it, then reruns both methods so the row shows the new level and its
 * next price.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using NorvelixLibrary.EnumList;

public class UI_InGameUIUpgradeElement : P_InGameUpgradeTapElement
{
    public GameObject heartImage, gemImage;

    /// <summary>
    /// Compares the balance with the price at the current level. For example, 40 gems against a
    /// price of 50 disables the button, and 50 or more enables it. Coins are compared as a
    /// BigInteger rather than an int.
    /// </summary>
    public override void ButtonCoinActiveControl()
    {
        if (liveType == LiveType.SPECIAL)
        {
            int tmpGem = dataManager.dbUser.nowGem;
            int tmpLiveLv = dataManager.dbUser.nowLiveLevel[liveType][liveIndex];

            if (tmpGem < VarList.GetUpgradeRequireGem(liveType, liveIndex, tmpLiveLv))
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
            Keiwando.BigInteger.BigInteger tmpCoin = dataManager.dbUser.nowCoin;
            int tmpLiveLv = dataManager.dbUser.nowLiveLevel[liveType][liveIndex];

            if (tmpCoin < VarList.GetUpgradeRequireCoin(liveType, liveIndex, tmpLiveLv))
            {
                elementListButton.interactable = false;
            }
            else
            {
                elementListButton.interactable = true;
            }
        }
    }
    public override void ClickUpgrade()
    {
        M_SoundManager.Instance.click.Play();

        // The price is read at the current level before the level is raised below, so the charge
        // matches what the button showed; moving the increment above this point would charge the
        // next level's price. The amount is posted as a negative gain.
        if (liveType == LiveType.SPECIAL)
        {
            M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_GEM_UI, this, -VarList.GetUpgradeRequireGem(liveType, liveIndex, dataManager.dbUser.nowLiveLevel[liveType][liveIndex]));
        }
        else
        {
            M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_COIN_UI, this, -(float)VarList.GetUpgradeRequireCoin(liveType, liveIndex, dataManager.dbUser.nowLiveLevel[liveType][liveIndex]));
        }

        int tmpNowLiveLevel = dataManager.dbUser.nowLiveLevel[liveType][liveIndex] + 1;
        M_DataManager.Instance.OnUpdateNowLiveLevel(liveType, liveIndex, tmpNowLiveLevel);

        // Listeners receive the (type, index) pair of the entry that was just upgraded.
        M_EventManager.Instance.PostNotification(EVENT_TYPE.LEVEL_UP_LIVE, this, new KeyValuePair<LiveType, int>(liveType, liveIndex));

        UpdateInfo();
        ButtonCoinActiveControl();
    }
    public override void UpdateInfo()
    {
        string tmpLiveNameText = string.Empty;
        // Picks the localization key prefix for the type; liveIndex is appended later to form the
        // name key. Any other type leaves the prefix empty.
        switch (liveType)
        {
            case LiveType.ANIMAL:
                tmpLiveNameText = "동물이름";
                break;
            case LiveType.FISH:
                tmpLiveNameText = "물고기이름";
                break;
            case LiveType.SPECIAL:
                tmpLiveNameText = "부화이름";
                break;
        }

        J_LiveInfo tmpInfo = dataManager.liveInfo[liveType][liveIndex];
        int tmpLiveLv = dataManager.dbUser.nowLiveLevel[liveType][liveIndex];
        float tmpBonusPercent = O_GameFlow.Instance.GetBonusCoinPercent(dataManager.liveInfo[liveType][liveIndex].happyObjectIndex);

        elementListLevelText.text =  LocalizationManager.instance.GetLocalizedValue("레벨") + " " + tmpLiveLv + " " + LocalizationManager.instance.GetLocalizedValue(tmpLiveNameText + liveIndex);
        // The production shown is the base coin amount raised by the bonus percent and floored to
        // two decimals. For example, 2.5 with a 20% bonus gives 2.5 × 1.2 = 3, shown as 3.
        elementListHeartText.text = (Mathf.Floor(VarList.GetCreateCoin(liveType, liveIndex, tmpLiveLv) * (1 + (tmpBonusPercent * 0.01f)) * 100) / 100).ToString();
        elementListTimeText.text = "/" +tmpInfo.createCoinDelayTime.ToString();
        // The per-level rise is floored to two decimals, so 0.256 shows as +0.25.
        elementListButtonEffectText.text = LocalizationManager.instance.GetLocalizedValue("생산량") + " +" + Mathf.Floor(tmpInfo.createCoinRiseAmount * 100) * 0.01f;
        elementListBonusText.text = "+"+tmpBonusPercent+"%";

        // Gem icon and gem price for SPECIAL, heart icon and coin price otherwise, matching the
        // currency checked in ButtonCoinActiveControl.
        if(liveType == LiveType.SPECIAL)
        {
            elementListButtonCoinText.text =VarList.GetUpgradeRequireGem(liveType, liveIndex, tmpLiveLv).ToString();
            gemImage.SetActive(true);
            heartImage.SetActive(false);
        }
        else
        {
            elementListButtonCoinText.text = VarList.GetUpgradeRequireCoin(liveType, liveIndex, tmpLiveLv).ToString();
            gemImage.SetActive(false);
            heartImage.SetActive(true);
        }
    }
    public void ClickInfo()
    {
        M_SoundManager.Instance.click.Play();
        // Sends this entry's info record with CLICK_SHOW_BOOK to whichever listener handles the
        // book view.
        M_EventManager.Instance.PostNotification(EVENT_TYPE.CLICK_SHOW_BOOK, this, dataManager.liveInfo[liveType][liveIndex]);
    }

}
