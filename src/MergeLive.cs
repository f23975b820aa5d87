/*
 * Value record carrying a LiveType, two integer indexes and a world position, all filled in by its
 * single constructor.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;

public struct MergeLive
{
    public LiveType liveType;
    public int index;
    public int liveIndex;
    public Vector3 pos;
    public MergeLive(LiveType tmpLiveType, int tmpIndex, int tmpLiveIndex, Vector3 tmpPos)
    {
        liveType = tmpLiveType;
        index = tmpIndex;
        liveIndex = tmpLiveIndex;
        pos = tmpPos;
    }
}
