/*
 * A creature table row; O_GameFlow merges two creatures up only while liveIndex + 1 has a row.
 */
using System;

[Serializable]
public class J_LiveInfo
{
    public int liveType;
    public int liveIndex;
    public int[] happyObjectIndex;
    public float createCoinStartAmount;
    public float createCoinRiseAmount;
    public float createCoinDelayTime;
    public int upgradeStartPrice;
}
