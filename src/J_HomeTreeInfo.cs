using System;

[Serializable]
public class J_HomeTreeInfo
{
    // Per upgrade: start effect, effect step per level, start price, price rise, and the highest
    // upgrade level allowed at each home-tree level (index = tree level - 1; the last is the cap).
    public int maxAnimalCountStartEffect, maxAnimalCountEffectRise, maxAnimalCountStartPrice;
    public float maxAnimalCountPriceRiseRate;
    public int[] maxAnimalCountRequireHomeTreeLevel;
    public int maxCreateCountStartEffect, maxCreateCountEffectRise, maxCreateCountStartPrice;
    public float maxCreateCountPriceRiseRate;
    public int[] maxCreateCountRequireHomeTreeLevel;
    public int maxFishCountStartEffect, maxFishCountEffectRise, maxFishCountStartPrice;
    public float maxFishCountPriceRiseRate;
    public int[] maxFishCountRequireHomeTreeLevel;
    public float gaugeSpeedStartEffect, gaugeSpeedEffectRise, gaugeSpeedPriceRiseRate;
    public int gaugeSpeedStartPrice;
    public int[] gaugeSpeedRequireHomeTreeLevel;
    public float fishCreateSpeedStartEffect, fishCreateSpeedEffectRise, fishCreateSpeedPriceRiseRate;
    public int fishCreateSpeedStartPrice;
    public int[] fishCreateSpeedRequireHomeTreeLevel;
    public int autoCreateStartEffect, autoCreateEffectRise, autoCreateStartPrice;
    public float autoCreatePriceRiseRate;
    public int[] autoCreateRequireHomeTreeLevel;
    public int autoMergeStartEffect, autoMergeEffectRise, autoMergeStartPrice;
    public float autoMergePriceRiseRate;
    public int[] autoMergeRequireHomeTreeLevel;
}
