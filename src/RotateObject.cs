/*
 * Value record carrying two integer indexes, a creation position and an integer direction, all set
 * together by its single constructor.
 */
using UnityEngine;

public struct RotateObject
{
    public int index;
    public int objectIndex;
    public Vector3 createPos;
    public int direction;
    public RotateObject(int tmpIndex, int tmpObjectIndex, Vector3 tmpCreatePos, int tmpDirection)
    {
        index = tmpIndex;
        objectIndex = tmpObjectIndex;
        createPos = tmpCreatePos;
        direction = tmpDirection;
    }
}
