using System;

[Serializable]
public class J_AchievementInfo
{
    // The progress goal of each level, read at the saved nowLevel.
    public int[] goalValue;
}
