// Stand-in for Unity's Time, Debug, Screen, Application, Resources, TextAsset, JsonUtility, Input,
// WWW/WWWForm (no network: done at once, empty text) and the inspector attributes.
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => EngineHost.deltaTime;
        public static float time => (float)EngineHost.time;
    }

    public static class Debug
    {
        /// <summary>
        /// Always false here; Unity reports true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.Out.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1242 by 2208 screen; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1242;
        public static int height => 2208;
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage { English = 10, Korean = 23 }

    public static class Application
    {
        /// <summary>
        /// Always Android, whatever the host runs on; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string identifier => "com.example.game";
        public static string persistentDataPath => Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string p && p != ""
            ? p : Path.Combine(Directory.GetCurrentDirectory(), "save");
        // Korean when the current UI culture is, else English (the game tells only these apart).
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English;
        /// <summary>
        /// Only prints the link; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL " + url);
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        // Resources/<path>.json beside the binaries, as a TextAsset; null when there is none.
        public static Object Load(string path)
        {
            string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(f) ? new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) } : null;
        }
    }

    // Public fields only, as Unity's serializer; a null string, array or list is written empty, as Unity does.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true, TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityRules } }
        };
        static void UnityRules(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object) return;
            for (int i = ti.Properties.Count - 1; i >= 0; i--)
            {
                var p = ti.Properties[i];
                if (p.AttributeProvider is not FieldInfo) { ti.Properties.RemoveAt(i); continue; }
                var get = p.Get; Type t = p.PropertyType;
                if (t == typeof(string)) p.Get = o => get(o) ?? "";
                else if (t.IsArray) p.Get = o => get(o) ?? Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) p.Get = o => get(o) ?? Activator.CreateInstance(t);
            }
        }
        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Input
    {
        public static Vector3 mousePosition => EngineHost.mousePosition;
        public static bool GetMouseButton(int button) => button == 0 && EngineHost.mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !EngineHost.mouseHeld && EngineHost.mouseWasHeld;
    }

    public sealed class WWWForm
    {
        /// <summary>
        /// The field is dropped, so data stays empty; Unity's WWWForm encodes each added field into
        /// the request body.
        /// </summary>
        public void AddField(string fieldName, string value) { }
        public byte[] data => Array.Empty<byte>();
    }

    public class WWW : IDisposable
    {
        public WWW(string url, WWWForm form) { }
        public bool isDone => true;
        public string text => "";
        public void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
