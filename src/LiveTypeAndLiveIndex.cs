/// <summary>
/// Pairs a creature kind with a liveIndex into that kind's table.
/// </summary>
public class LiveTypeAndLiveIndex
{
    public LiveType liveType;
    public int liveIndex;

    public LiveTypeAndLiveIndex(LiveType tmpLiveType, int tmpLiveIndex)
    {
        liveType = tmpLiveType;
        liveIndex = tmpLiveIndex;
    }
}
