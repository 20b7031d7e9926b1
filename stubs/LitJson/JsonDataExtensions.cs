// Stands in for the two JsonData members that src calls (LTLocalizationData.FromJsonData) but that
// LitJson 0.19.0 lacks; written over LitJson's public API.
using System;
using System.Collections.Generic;

namespace LitJson
{
    public static class JsonDataExtensions
    {
        public static Dictionary<string, JsonData> ValueAsObject(this JsonData data)
        {
            if (data == null || !data.IsObject)
            {
                throw new InvalidCastException("JsonData is not an object");
            }
            var result = new Dictionary<string, JsonData>();
            foreach (var key in data.Keys)
            {
                result.Add(key, data[key]);
            }
            return result;
        }

        public static string ValueAsString(this JsonData data)
        {
            if (data == null)
            {
                return null;
            }
            return data.IsString ? (string)data : data.ToString();
        }
    }
}
