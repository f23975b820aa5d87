using UnityEngine;

/// <summary>
/// CREATE_ANIMAL's parameter. index is the creature's place in its saved list; isNew records it
/// with OnUpdateNowActiveLive; isSetPos false puts it on a free random spot instead of createPos.
/// </summary>
public class CreateLive
{
    public LiveType liveType;
    public int index;
    public int liveIndex;
    public Vector3 createPos;
    public bool isNew;
    public bool isSetPos;

    public CreateLive(LiveType tmpLiveType, int tmpIndex, int tmpLiveIndex, Vector3 tmpCreatePos, bool tmpIsNew, bool tmpIsSetPos = true)
    {
        liveType = tmpLiveType;
        index = tmpIndex;
        liveIndex = tmpLiveIndex;
        createPos = tmpCreatePos;
        isNew = tmpIsNew;
        isSetPos = tmpIsSetPos;
    }
}
