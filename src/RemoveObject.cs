using UnityEngine;

/// <summary>
/// REMOVE_OBJECT_BUTTON_ACTIVE's parameter: the selected object and where its remove button goes.
/// </summary>
public class RemoveObject
{
    public P_Object removeObject;
    public Vector3 position;

    public RemoveObject(P_Object tmpRemoveObject, Vector3 tmpPosition)
    {
        removeObject = tmpRemoveObject;
        position = tmpPosition;
    }
}
