// Stand-in for MiniJSON: Deserialize gives Dictionary<string, object>, List<object>, string,
// long, double, bool or null, and null for text that is not JSON. Newtonsoft.Json parses.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                return Convert(JToken.Parse(json));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JTokenType.Array: return t.Select(Convert).ToList();
                case JTokenType.Integer: return (long)t;
                case JTokenType.Float: return (double)t;
                case JTokenType.Boolean: return (bool)t;
                case JTokenType.Null: return null;
                default: return (string)t;
            }
        }
    }
}
