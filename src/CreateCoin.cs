/*
 * Value record holding a spawn position, a destination position and a coin amount, all set by its
 * constructor.
 */
using UnityEngine;

public struct CreateCoin
{
    public Vector3 createPos;
    public Vector3 afterPos;
    public float coinAmount;
    public CreateCoin(Vector3 tmpCreatePos, Vector3 tmpAfterPos, float tmpCoinAmount)
    {
        createPos = tmpCreatePos;
        afterPos = tmpAfterPos;
        coinAmount = tmpCoinAmount;
    }
}
