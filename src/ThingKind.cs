using System;

/// <summary>
/// What a thing is, or what a creature is touching. A liveOrObject of -1 means nothing.
/// </summary>
[Serializable]
public class ThingKind
{
    public ThingKindType kind;
    public int liveOrObject = -1;
    public int index;

    public ThingKind()
    {
    }

    public ThingKind(ThingKindType tmpKind, int tmpLiveOrObject, int tmpIndex)
    {
        kind = tmpKind;
        liveOrObject = tmpLiveOrObject;
        index = tmpIndex;
    }
}
