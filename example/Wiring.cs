using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's filler for what the editor's inspector would hold: every null serialized field of a
/// UI or engine type gets a new child object carrying that component, named after the field
/// (arrays get arrayCount children named field0, field1...). Sprites are blank placeholders.
/// Fields already set (cross references, sized arrays) are left alone.
/// </summary>
public static class Wiring
{
    public static Sprite Blank = new Sprite("blank");

    static readonly Type[] leafTypes = { typeof(Text), typeof(Image), typeof(Button), typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(SpriteRenderer), typeof(Canvas), typeof(AudioSource), typeof(Sprite) };

    public static T Fill<T>(T tmpComponent, int arrayCount = 1) where T : Component
    {
        for (Type t = tmpComponent.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                object tmpValue = f.GetValue(tmpComponent);
                if (tmpValue != null && !(tmpValue is UnityEngine.Object o && o == null)) continue;
                Type ft = f.FieldType;
                if (ft.IsArray && Array.IndexOf(leafTypes, ft.GetElementType()) >= 0)
                {
                    Array a = Array.CreateInstance(ft.GetElementType(), arrayCount);
                    for (int i = 0; i < arrayCount; i++) a.SetValue(Make(tmpComponent.transform, ft.GetElementType(), f.Name + i), i);
                    f.SetValue(tmpComponent, a);
                }
                else if (Array.IndexOf(leafTypes, ft) >= 0)
                {
                    f.SetValue(tmpComponent, Make(tmpComponent.transform, ft, f.Name));
                }
            }
        }
        return tmpComponent;
    }

    /// <summary>A component of type t on a new child named tmpName (a blank sprite for Sprite).</summary>
    public static object Make(Transform tmpParent, Type t, string tmpName)
    {
        if (t == typeof(Sprite)) return Blank;
        GameObject tmpGo = Child(tmpParent, tmpName);
        if (t == typeof(GameObject)) return tmpGo;
        if (t == typeof(Transform) || t == typeof(RectTransform)) return tmpGo.transform;
        if (t == typeof(Button)) tmpGo.AddComponent<Image>();
        return tmpGo.AddComponent(t);
    }

    /// <summary>A new child object; under a UI parent it gets a RectTransform as Unity's would.</summary>
    public static GameObject Child(Transform tmpParent, string tmpName)
    {
        GameObject tmpGo = tmpParent is RectTransform ? new GameObject(tmpName, typeof(RectTransform)) : new GameObject(tmpName);
        tmpGo.transform.SetParent(tmpParent, false);
        return tmpGo;
    }

    public static T[] Children<T>(Transform tmpParent, string tmpName, int tmpCount) where T : Component
    {
        T[] a = new T[tmpCount];
        for (int i = 0; i < tmpCount; i++) a[i] = (T)Make(tmpParent, typeof(T), tmpName + i);
        return a;
    }

    public static Sprite[] Sprites(int tmpCount)
    {
        Sprite[] a = new Sprite[tmpCount];
        for (int i = 0; i < tmpCount; i++) a[i] = Blank;
        return a;
    }
}
