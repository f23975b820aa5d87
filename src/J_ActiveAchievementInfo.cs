/*
 * Saved achievement state: the level reached and progress toward its goal.
 */
using System;

[Serializable]
public class J_ActiveAchievementInfo
{
    public int nowLevel;
    public int nowProgressValue;
}
