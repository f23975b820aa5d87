/*
 * A decoration row; placed ones' happyEffect sums into GetBonusCoinPercent.
 */
using System;

[Serializable]
public class J_ObjectInfo
{
    public int objectIndex;
    public ObjectType objectType;
    public bool isBuyUsingHeart;
    public int buyPrice;
    public float happyEffect;
    public bool isPossibleRotate;
}
