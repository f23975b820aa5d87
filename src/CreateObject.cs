using UnityEngine;

/// <summary>
/// CREATE_OBJECT's parameter. index is the place in nowActiveObject, objectIndex the table entry.
/// </summary>
public class CreateObject
{
    public int index;
    public int objectIndex;
    public Vector3 createPos;
    public int direction;
    public bool isFirstLoad;

    public CreateObject(int tmpIndex, int tmpObjectIndex, Vector3 tmpCreatePos, int tmpDirection, bool tmpIsFirstLoad)
    {
        index = tmpIndex;
        objectIndex = tmpObjectIndex;
        createPos = tmpCreatePos;
        direction = tmpDirection;
        isFirstLoad = tmpIsFirstLoad;
    }
}
