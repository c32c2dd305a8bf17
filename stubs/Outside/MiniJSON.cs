// Stand-in for MiniJSON: JSON text to Dictionary<string, object>, List<object>, string, long, double,
// bool or null, parsed by Newtonsoft.Json.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            var reader = new Newtonsoft.Json.JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = Newtonsoft.Json.DateParseHandling.None };
            try { return Convert(JToken.ReadFrom(reader)); }
            catch (Newtonsoft.Json.JsonException) { return null; }
        }

        static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object: return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JTokenType.Array: return token.Select(Convert).ToList();
                case JTokenType.Integer: return token.Value<long>();
                case JTokenType.Float: return token.Value<double>();
                case JTokenType.Boolean: return token.Value<bool>();
                case JTokenType.Null: return null;
                default: return token.Value<string>();
            }
        }
    }
}
