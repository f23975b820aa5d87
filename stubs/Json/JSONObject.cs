// Stands in for Boomlagoon.JSON's JSONObject: parsing and string reads handed on to System.Text.Json.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        JsonElement root;

        public static JSONObject Parse(string text)
        {
            return new JSONObject { root = JsonDocument.Parse(text).RootElement };
        }

        public string GetString(string key)
        {
            return root.TryGetProperty(key, out JsonElement tmpValue) ? tmpValue.GetString() : null;
        }
    }
}
