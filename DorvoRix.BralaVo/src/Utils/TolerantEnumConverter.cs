/*
 * Reads enum values from JSON leniently and writes them as their names. A string matches a member
 * name ignoring case, so "ACTIVE" reads as Active, and an integer must equal a defined value.
 * Anything else, including empty strings, JSON null and unmatched input, falls back. For a
 * nullable enum the fallback is null. Otherwise it is the member named Unknown in any casing, or
 * failing that the first name Enum.GetNames lists.
 */
using System.Linq;
using Newtonsoft.Json;
using System;

namespace DorvoRix.BralaVo.Utils
{
    class TolerantEnumConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            var type = IsNullableType(objectType) ? Nullable.GetUnderlyingType(objectType) : objectType;
            return typeof(Enum).IsAssignableFrom(type);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var isNullable = IsNullableType(objectType);
            var t = isNullable ? Nullable.GetUnderlyingType(objectType) : objectType;
            var enumValues = Enum.GetNames(t);

            if (reader.TokenType == JsonToken.String)
            {
                var enumText = reader.Value.ToString();
                if (!string.IsNullOrEmpty(enumText))
                {
                    var match = enumValues.Where(n => string.Equals(n, enumText, StringComparison.OrdinalIgnoreCase))
                                          .FirstOrDefault();
                    if (match != null)
                    {
                        return Enum.Parse(t, match);
                    }
                }
            }
            else if (reader.TokenType == JsonToken.Integer)
            {
                var enumVal = Convert.ToInt32(reader.Value);
                // The defined values are compared as integers, so 7 is accepted only if some
                // member has the value 7.
                if (Enum.GetValues(t).Cast<int>().Contains(enumVal)) // LINQ
                {
                    return Enum.Parse(t, enumVal.ToString());
                }
            }

            if (!isNullable)
            {
                var val = enumValues.Where(n => string.Equals(n, "Unknown", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (val == null)
                {
                    val = enumValues.First();
                }
                return Enum.Parse(t, val);
            }

            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Writing the name means output goes through the string branch when read back.
            writer.WriteValue(value.ToString());
        }

        private bool IsNullableType(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>);
        }
    }
}
