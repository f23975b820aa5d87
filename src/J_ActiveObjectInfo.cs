/*
 * A saved placed decoration; Start re-creates it from objectIndex, position and direction.
 */
using System;

[Serializable]
public class J_ActiveObjectInfo
{
    public int index;
    public int objectIndex;
    public float posX;
    public float posY;
    public int direction;
    public int activeEggIndex;
    public string hatchEggTime;
}
