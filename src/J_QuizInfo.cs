/*
 * The reward of one quiz: rewardAmount, in hearts when isHeartReward is set.
 */
using System;

[Serializable]
public class J_QuizInfo
{
    public int rewardAmount;
    public bool isHeartReward;
}
