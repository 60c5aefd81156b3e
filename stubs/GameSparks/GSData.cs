// Stand-in for the GameSparks SDK's data objects (GameSparks.Core.GSData, GSRequestData):
// a key/value map read with typed getters that give null for a missing key.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public class GSData
    {
        internal readonly JObject data;

        public GSData()
        {
            data = new JObject();
        }

        internal GSData(JObject data)
        {
            this.data = data ?? new JObject();
        }

        public string JSON
        {
            get { return data.ToString(Formatting.None); }
        }

        public override string ToString()
        {
            return JSON;
        }

        public bool ContainsKey(string key)
        {
            return data[key] != null;
        }

        JToken Value(string key)
        {
            JToken token = data[key];
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }
            return token;
        }

        static double? Number(JToken token)
        {
            if (token == null)
            {
                return null;
            }
            if (token.Type == JTokenType.Integer || token.Type == JTokenType.Float)
            {
                return (double)token;
            }
            if (token.Type == JTokenType.String && double.TryParse((string)token, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double parsed))
            {
                return parsed;
            }
            return null;
        }

        public int? GetInt(string key)
        {
            JToken token = Value(key);
            if (token != null && token.Type == JTokenType.Integer)
            {
                return (int)(long)token;
            }
            double? number = Number(token);
            return number.HasValue ? (int?)(int)number.Value : null;
        }

        public long? GetLong(string key)
        {
            JToken token = Value(key);
            if (token != null && token.Type == JTokenType.Integer)
            {
                return (long)token;
            }
            double? number = Number(token);
            return number.HasValue ? (long?)(long)number.Value : null;
        }

        public float? GetFloat(string key)
        {
            double? number = Number(Value(key));
            return number.HasValue ? (float?)(float)number.Value : null;
        }

        public string GetString(string key)
        {
            JToken token = Value(key);
            if (token == null)
            {
                return null;
            }
            if (token.Type == JTokenType.String)
            {
                return (string)token;
            }
            return token.ToString(Formatting.None);
        }

        public GSData GetGSData(string key)
        {
            JObject obj = Value(key) as JObject;
            return obj == null ? null : new GSData(obj);
        }

        // The SDK gives an object here; the callers read it as a GSData.
        public GSData GetObject(string key)
        {
            return GetGSData(key);
        }

        public List<GSData> GetGSDataList(string key)
        {
            JArray array = Value(key) as JArray;
            if (array == null)
            {
                return null;
            }
            List<GSData> list = new List<GSData>();
            foreach (JToken item in array)
            {
                list.Add(new GSData(item as JObject));
            }
            return list;
        }

        public List<string> GetStringList(string key)
        {
            JArray array = Value(key) as JArray;
            if (array == null)
            {
                return null;
            }
            List<string> list = new List<string>();
            foreach (JToken item in array)
            {
                list.Add(item.Type == JTokenType.String ? (string)item : item.ToString(Formatting.None));
            }
            return list;
        }

        public List<int> GetIntList(string key)
        {
            JArray array = Value(key) as JArray;
            if (array == null)
            {
                return null;
            }
            List<int> list = new List<int>();
            foreach (JToken item in array)
            {
                list.Add((int)(double)item);
            }
            return list;
        }
    }

    public class GSRequestData : GSData
    {
        public GSRequestData AddNumber(string key, long value)
        {
            data[key] = value;
            return this;
        }
    }
}
