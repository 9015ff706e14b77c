using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Common
{
    /// <summary>
    /// Keeps a string property as the text the service sent: a value the reader took for a date
    /// comes back in round-trip ISO 8601 form instead of the current culture's date format.
    /// </summary>
    public class StringJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(string);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.Value)
            {
                case null:
                    return null;
                case DateTime dateTime:
                    return dateTime.ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFFK", CultureInfo.InvariantCulture);
                case DateTimeOffset dateTimeOffset:
                    return dateTimeOffset.ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFFK", CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(reader.Value, CultureInfo.InvariantCulture);
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((string)value);
        }
    }
}
