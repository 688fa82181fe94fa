/*
 * Converts DateTime to and from a JSON integer of milliseconds since the Unix epoch in UTC.
 * Reading 86400000 gives one day after the epoch in UTC, then shifted to the local zone. Writing
 * converts to UTC first, treating an Unspecified kind as local, and drops fractional milliseconds.
 */
using System;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Utils
{
    public class MyDateTimeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dt = dt.AddMilliseconds((long)reader.Value);
            return dt.ToLocalTime();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((long)(((DateTime)value).ToUniversalTime() -
                                     new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds);
        }
    }
}
