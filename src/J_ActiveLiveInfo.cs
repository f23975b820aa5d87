/*
 * A saved board creature; O_GameFlow.Start re-creates its liveIndex prefab at (posX, posY).
 */
using System;

[Serializable]
public class J_ActiveLiveInfo
{
    public int index;
    public int liveIndex;
    public float posX;
    public float posY;
}
