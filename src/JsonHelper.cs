using System;
using UnityEngine;

/// <summary>
/// Reads and writes arrays through JsonUtility, which needs an object at the top: {"Items":[...]}.
/// </summary>
public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> tmpWrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return tmpWrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> tmpWrapper = new Wrapper<T>();
        tmpWrapper.Items = array;
        return JsonUtility.ToJson(tmpWrapper);
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
