/*
 * Holds the game's tuning constants and the formulas that turn saved levels and counts into
 * effects and prices. Most getters read M_DataManager.Instance, so its info tables and saved user
 * data must be loaded first. GetUpgradeRequireGem and GetBuyRequireGem also need
 * O_GameFlow.Instance. Level-based effects change linearly from level 1. Coin prices compound by a
 * rate per step with truncation to int, while gem prices add a fixed step per level.
 */
using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary.EnumList;

public static class VarList
{

    public static int unconnectedReward = 5;

    /// <summary>
    /// The bounds are named in seconds: 60 to 3600, one minute to one hour.
    /// </summary>
    public static int unconnectedRewardMinSeconds = 60;
    public static int unconnectedRewardMaxSeconds = 3600;

    /// <summary>
    /// Level 1 gives 11 and each level adds 3, so level 5 gives 23 and level 14 gives 50. Level 15
    /// and above jump to cameraSizeLevel15.
    /// </summary>
    public static int GetCameraSize(int tmpLevel)//현재 레벨에 맞는 카메라 줌 사이즈 가져오기
    {
        if (tmpLevel >= 15)
        {
            return cameraSizeLevel15;
        }
        else
        {
            return cameraSizeLevel1 + (tmpLevel - 1) * 3;
        }
    }

    public static int GetSkill2LiveIndex()
    {
        // Counts unlocked animals from index 0 and stops at the first entry with level 0 or less,
        // so an unlocked entry after a locked one is not counted.
        int tmpLiveCount = 0;
        for (int i = 0; i < M_DataManager.Instance.liveInfo[LiveType.ANIMAL].Length; i++)
        {
            if (M_DataManager.Instance.dbUser.nowLiveLevel[LiveType.ANIMAL][i] <= 0)
            {
                break;
            }
            else
            {
                tmpLiveCount++;
            }
        }

        if (tmpLiveCount == 0)
            return 0;

        float tmpValue = 10000;

        float tmpTotalValue = 0;

        List<float> tmpTotalProbability = new List<float>();

        for (int i = 0; i < tmpLiveCount; i++)
        {
            // The weight for index 0 is 1 and for index 1 is 50. Index i from 2 upward gets
            // 10000/(i+1) - 0.6i, so index 2 gets 3332.13 and index 3 gets 2498.2. The first two
            // indexes are therefore rare picks.
            float tmpProbability = tmpValue / (i + 1) - 0.6f * i;

            if (i == 0)
            {
                tmpTotalProbability.Add(1);
                tmpTotalValue += 1;
            }
            else if (i == 1)
            {
                tmpTotalProbability.Add(50);
                tmpTotalValue += 50;

            }
            else
            {
                tmpTotalProbability.Add(tmpProbability);
                tmpTotalValue += tmpProbability;

            }
        }
        // Walks the cumulative weights and returns the first index whose running sum exceeds the
        // draw. With three unlocked animals, draws below 1 give 0, draws below 51 give 1, and the
        // rest give 2. The final return of 0 covers a draw that no sum exceeds.
        float tmpProbabilityRandom = Random.Range(0, tmpTotalValue);

        float tmpResult = 0;
        for (int i = 0; i < tmpTotalProbability.Count; i++)
        {
            tmpResult += tmpTotalProbability[i];

            if (tmpProbabilityRandom < tmpResult)
            {
                return i;
            }
        }

        return 0;
    }

    public static int GetMaxFishCount()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        // Level 1 yields the start effect, and each level above it adds the rise.
        return tmpDataManager.homeTreeInfo.maxFishCountStartEffect
            + tmpDataManager.homeTreeInfo.maxFishCountEffectRise * (tmpDataManager.dbUser.nowHomeTreeMaxFishCountLevel - 1);
    }
    public static int GetMaxFishCountUpgradeRequireCoin()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        // Compounds the price once per level above 1, truncating to int at each step. For example,
        // start 100 with rate 0.5 at level 3 gives 100, then 150, then 225.
        int tmpRequireCoin = tmpDataManager.homeTreeInfo.maxFishCountStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeMaxFishCountLevel - 1; i++)
        {
            tmpRequireCoin = (int)(tmpRequireCoin + tmpRequireCoin * tmpDataManager.homeTreeInfo.maxFishCountPriceRiseRate);
        }
        return tmpRequireCoin;
    }


    public static int GetMaxAnimalCount()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        // Same linear rule as GetMaxFishCount, using the animal-count fields.
        return tmpDataManager.homeTreeInfo.maxAnimalCountStartEffect
            + tmpDataManager.homeTreeInfo.maxAnimalCountEffectRise * (tmpDataManager.dbUser.nowHomeTreeMaxAnimalCountLevel - 1);
    }
    public static int GetMaxAnimalCountUpgradeRequireCoin()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        // Same compounding as the fish-count price, using the animal-count start price and rate.
        int tmpRequireCoin = tmpDataManager.homeTreeInfo.maxAnimalCountStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeMaxAnimalCountLevel - 1; i++)
        {
            tmpRequireCoin = (int)(tmpRequireCoin + tmpRequireCoin * tmpDataManager.homeTreeInfo.maxAnimalCountPriceRiseRate);
        }
        return tmpRequireCoin;
    }


    public static int GetMaxCreateCount()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        // Same linear rule, using the create-count fields.
        return tmpDataManager.homeTreeInfo.maxCreateCountStartEffect
            + tmpDataManager.homeTreeInfo.maxCreateCountEffectRise * (tmpDataManager.dbUser.nowHomeTreeMaxCreateCountLevel - 1);
    }

    public static int GetMaxCreateCountUpgradeRequireCoin()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        int tmpRequireCoin = tmpDataManager.homeTreeInfo.maxCreateCountStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeMaxCreateCountLevel - 1; i++)
        {
            tmpRequireCoin = (int)(tmpRequireCoin + tmpRequireCoin * tmpDataManager.homeTreeInfo.maxCreateCountPriceRiseRate);
        }
        return tmpRequireCoin;
    }

    public static float GetGaugeSpeed()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        // Decreases by the rise for each level above 1. For example, start 10 with rise 0.5 at
        // level 5 gives 8.
        return tmpDataManager.homeTreeInfo.gaugeSpeedStartEffect
            - tmpDataManager.homeTreeInfo.gaugeSpeedEffectRise * (tmpDataManager.dbUser.nowHomeTreeGaugeSpeedLevel - 1);
    }
    public static int GetGaugeSpeedUpgradeRequireCoin()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        int tmpRequireCoin = tmpDataManager.homeTreeInfo.gaugeSpeedStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeGaugeSpeedLevel - 1; i++)
        {
            // Same truncated compounding as the other coin prices.
            tmpRequireCoin = (int)(tmpRequireCoin + tmpRequireCoin * tmpDataManager.homeTreeInfo.gaugeSpeedPriceRiseRate);
        }
        return tmpRequireCoin;
    }

    public static float GetFishCreateSpeed()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        // Also decreases with level; start 3 with rise 0.2 at level 6 gives 2.
        return tmpDataManager.homeTreeInfo.fishCreateSpeedStartEffect
            - tmpDataManager.homeTreeInfo.fishCreateSpeedEffectRise * (tmpDataManager.dbUser.nowHomeTreeFishCreateSpeedLevel - 1);
    }
    public static int GetFishCreateSpeedUpgradeRequireCoin()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        int tmpRequireCoin = tmpDataManager.homeTreeInfo.fishCreateSpeedStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeFishCreateSpeedLevel - 1; i++)
        {
            tmpRequireCoin = (int)(tmpRequireCoin + tmpRequireCoin * tmpDataManager.homeTreeInfo.fishCreateSpeedPriceRiseRate);
        }
        return tmpRequireCoin;
    }

    public static int GetAutoCreate()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        // Also decreases with level, in integer steps.
        return tmpDataManager.homeTreeInfo.autoCreateStartEffect
            - tmpDataManager.homeTreeInfo.autoCreateEffectRise * (tmpDataManager.dbUser.nowHomeTreeAutoCreateLevel - 1);
    }
    public static int GetAutoCreateUpgradeRequireGem()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        // Gem prices grow linearly: the rate is truncated to int and added once per level above 1.
        // For example, start 10 with rate 5.7 at level 4 gives 10 + 3 × 5 = 25.
        int tmpRequireGem = tmpDataManager.homeTreeInfo.autoCreateStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeAutoCreateLevel - 1; i++)
        {
            tmpRequireGem = tmpRequireGem + (int)tmpDataManager.homeTreeInfo.autoCreatePriceRiseRate;
        }
        return tmpRequireGem;
    }


    public static int GetAutoMerge()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        return tmpDataManager.homeTreeInfo.autoMergeStartEffect
            - tmpDataManager.homeTreeInfo.autoMergeEffectRise * (tmpDataManager.dbUser.nowHomeTreeAutoMergeLevel - 1);
    }
    public static int GetAutoMergeUpgradeRequireGem()
    {
        M_DataManager tmpDataManager = M_DataManager.Instance;
        // Same linear gem pricing as GetAutoCreateUpgradeRequireGem, using the auto-merge start
        // price and rate.
        int tmpRequireGem = tmpDataManager.homeTreeInfo.autoMergeStartPrice;

        for (int i = 0; i < tmpDataManager.dbUser.nowHomeTreeAutoMergeLevel - 1; i++)
        {
            tmpRequireGem = tmpRequireGem + (int)tmpDataManager.homeTreeInfo.autoMergePriceRiseRate;
        }
        return tmpRequireGem;
    }

    public static int[] cameraMoveRangeLevel = { 0, 2, 3, 8 };

    public static int riverUnlockLevel = 15;
    public static int cliffUnlockLevel = 8;

    public static int[] cameraZoomLevel = { 11, 20, 26, 32, 38, 44, 50, 60, 70, 80 };

    public static int nowVer = 1;

    public static float screenHeightStandard = 2208;
    public static float screenWidthStandard = 1242;

    /// <summary>
    /// Static initializers run in declaration order, so screenHeightStandard is already set here.
    /// The value is computed once, from Screen.height when the class is first used, and does not
    /// follow later resolution changes. A 1104-pixel screen gives 2.
    /// </summary>
    public static float screenHeightAdjust = screenHeightStandard / Screen.height;

    public static float editHomeTreeAlpah = 0.1f;

    public static float editObjectAlpah = 0.6f;
    public static float editObjectShadowAlpah = 0.5f;

    public static float activeModeOffObjectAlpah = 0.1f;

    public static float activeModeOffObjectShadowAlpah = 0.2f;

    public static float editThumbnailSize = 312;
    public static float buyThumbnailSize = 165;
    public static float buyEggThumbnailSize = 140;
    public static float upgradeThumbnailSize = 191;
    public static float bookThumbnailSize = 184;
    public static float achievementThumbnailSize = 160;
    public static float quizThumbnailSize = 250;

    public static float riseRateUpgradeRequireCoin = 0.08f;

    public static float riseRateBuyRequireCoinType_0_3 = 0.2f;
    public static float riseRateBuyRequireCoinType_1_2 = 0.3f;

    public static int cameraSizeLevel1 = 11;
    public static int cameraSizeLevel14 = 50;
    public static int cameraSizeLevel15 = 80;

    public static Color interactionTextBasicColor = Color.white;
    public static float interactionTextBasicTime = 2;
    public static float skill1EffectCreateTime = 1;

    /// <summary>
    /// Works out to 600; gainGemCooltime and partyTimeCooltime below work out to 60 and 90.
    /// </summary>
    public static float skillRechargeCooltime = 10*60;


    public static int specialLiveGainGemRate = 1000;
    public static int specialLiveGainGem = 1;

    public static float happyRangeDist = 5;
    public static float happyRangeDistBig = 10;

    public static Color inRiverColor = new Color(0.5f, 0.5f, 1f, 0.5f);

    public static float skill0RiseCoinAmount = 5;

    public static float skill2ReduceFactor = 0.5f;

    public static int partyTimeRequireGem = 25;

    public static int[] createBuffRequireGem = { 50, 170 };

    public static float specialEffectObjectGaugeSpeedAmount = 0.2f;

    public static int skill2RequireGem = 3;

    public static float gainGemCooltime = 1 * 60;
    public static float partyTimeCooltime = 1.5f * 60;
    public static float partyTimeEffectTime = 60;
    public static float partyTimeEffectSec = 0.3f;

    public static float[] createBuffCooltime = { 43140, 43140 };
    public static float[] createBuffEffectTime = { 43140, 43140 };

    public static float goldenAppleReward = 400;

    public static int afterAdsRewardGem = 3;

    public static int ratePopUpVisitCount = 5;

    /// <summary>
    /// 20 * 60 * 60 gives 72000 seconds, which is twenty hours.
    /// </summary>
    public static float package0SaleSeconds = 20 * 60 * 60;
    public static float package1SaleSeconds = 20 * 60 * 60;

    /// <summary>
    /// The three package arrays are parallel and indexed by packageIndex, as UI_PackageElement
    /// does. The two gem arrays below are parallel, with five entries each.
    /// </summary>
    public static float[] inAppPackagePrice = { 2.99f, 4.99f, 9.99f, 15.99f };
    public static int[] inAppPackageGemAmount = { 80, 100, 30, 30 };
    public static int[] inAppPackageHeartAmount = { 70000, 400000, 100000, 100000 };

    public static float[] inAppGemAmountPrice = { 0.99f, 2.99f, 4.99f, 19.99f, 29.99f };
    public static int[] inAppGemAmount = { 25, 75, 150, 750, 1250 };

    public static float goldFruitCooltime = 120;
    public static float goldFruitActiveTime = 30;

    public static float eggAdsReduceSec = 30;
    public static float eggGemReduceSec = 30;
    public static int eggGemRequireCount = 100;


    public static int GetCreateCount(int tmpLiveLv)
    {
        // Level 0 gives 1 and level 4 gives 5.
        return 1 + tmpLiveLv;
    }
    public static float GetCreateCoin(LiveType tmpLiveType, int tmpLiveIndex, int tmpLiveLv)
    {
        J_LiveInfo tmpInfo = M_DataManager.Instance.liveInfo[tmpLiveType][tmpLiveIndex];
        // Linear in level and floored to two decimals. Start 1.2 with rise 0.35 at level 3 gives
        // 1.9; start 1.234 at level 1 gives 1.23.
        return Mathf.Floor((tmpInfo.createCoinStartAmount
            + tmpInfo.createCoinRiseAmount * (tmpLiveLv - 1)) * 100) * 0.01f;
    }
    public static int GetUpgradeRequireCoin(LiveType tmpLiveType, int tmpLiveIndex, int tmpLiveLv)
    {
        int tmpResult = M_DataManager.Instance.liveInfo[tmpLiveType][tmpLiveIndex].upgradeStartPrice;

        // When truncation leaves the price unchanged, it is forced up by 1 so low prices still
        // climb. Start 5 at level 3 goes 5.4 → 5, bumped to 6, then 6.48 → 6, bumped to 7.
        // tmpBeforeResult only moves on a bump.
        int tmpBeforeResult = tmpResult;
        for (int i = 0; i < tmpLiveLv - 1; i++)
        {
            tmpResult = (int)(tmpResult + tmpResult * riseRateUpgradeRequireCoin);

            if (tmpBeforeResult == tmpResult)
            {
                tmpResult += 1;
                tmpBeforeResult = tmpResult;
            }
        }
        return tmpResult;
    }
    public static int GetUpgradeRequireGem(LiveType tmpLiveType, int tmpLiveIndex, int tmpLiveLv)
    {
        // Only live indexes listed in the rise dictionary have a gem price; any other index costs
        // 0, and the lookup uses the index alone, not the type. The price is the start plus the
        // rise for each level above 1: start 20, rise 10, level 3 gives 40.
        if (O_GameFlow.Instance.upgradeSpecialemRequireRiseDic.ContainsKey(tmpLiveIndex))
        {
            int tmpResult = M_DataManager.Instance.liveInfo[tmpLiveType][tmpLiveIndex].upgradeStartPrice;

            for (int i = 0; i < tmpLiveLv - 1; i++)
            {
                tmpResult += O_GameFlow.Instance.upgradeSpecialemRequireRiseDic[tmpLiveIndex];
            }
            return tmpResult;
        }
        else
        {
            return 0;
        }
    }

    public static int GetBuyRequireCoin(int tmpObjectIndex)
    {
        int tmpResult = M_DataManager.Instance.objectInfo[tmpObjectIndex].buyPrice;

        int tmpObjCount = M_DataManager.Instance.dbUser.nowObjectCount[tmpObjectIndex];

        float tmpRate = 0;

        int tmpBeforeResult = tmpResult;

        // Objects 25 to 28 keep their base price whatever the owned count.
        if (tmpObjectIndex == 25 || tmpObjectIndex == 26 || tmpObjectIndex == 27 || tmpObjectIndex == 28)
        {
            return tmpResult;
        }

        for (int i = 0; i < tmpObjCount; i++)
        {
            // Object types LIVE and RIVER rise by 20% per owned copy, and STRUCTURE and PLANT by 30%.
            // Any other type stops the loop and keeps the current price.
            if (M_DataManager.Instance.objectInfo[tmpObjectIndex].objectType == ObjectType.LIVE ||
                M_DataManager.Instance.objectInfo[tmpObjectIndex].objectType == ObjectType.RIVER)
            {
                tmpRate = riseRateBuyRequireCoinType_0_3;
            }
            else if (M_DataManager.Instance.objectInfo[tmpObjectIndex].objectType == ObjectType.STRUCTURE ||
                M_DataManager.Instance.objectInfo[tmpObjectIndex].objectType == ObjectType.PLANT)
            {
                tmpRate = riseRateBuyRequireCoinType_1_2;
            }
            else
            {
                break;
            }

            // Compounds once per owned copy, with the same bump-by-1 rule as
            // GetUpgradeRequireCoin. A LIVE object priced 100 with 2 owned gives 120, then 144.
            tmpResult = (int)(tmpResult + tmpResult * tmpRate);

            if (tmpBeforeResult == tmpResult)
            {
                tmpResult += 1;
                tmpBeforeResult = tmpResult;
            }
        }
        return tmpResult;
    }
    public static int GetBuyRequireGem(int tmpObjectIndex)
    {
        // Objects missing from the rise dictionary cost 0 gems.
        if (O_GameFlow.Instance.buyObjectGemRequireRiseDic.ContainsKey(tmpObjectIndex))
        {
            int tmpResult = M_DataManager.Instance.objectInfo[tmpObjectIndex].buyPrice;

            int tmpObjCount = M_DataManager.Instance.dbUser.nowObjectCount[tmpObjectIndex];

            // Copies from golden package purchases are excluded from the rise. If they meet or
            // exceed the owned count, the loop does not run and the base price is returned. Base
            // 10, rise 5, 3 owned and 1 from packages gives 20.
            for (int i = 0; i < tmpObjCount - M_DataManager.Instance.dbUser.goldenPackageBuyCount; i++)
            {
                tmpResult += O_GameFlow.Instance.buyObjectGemRequireRiseDic[tmpObjectIndex];
            }
            return tmpResult;
        }
        else
        {
            return 0;
        }
    }


}
