/*
 * Lets Json.NET read and write double and double? values. Reading switches on the token type.
 * Numeric tokens are converted directly. String tokens are parsed with invariant culture. A null
 * token is accepted only for double?, and any other token throws a JsonSerializationException.
 * Writing emits a JSON number, or null for a null value.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace RallaRex.Infrastructure
{
    /// <summary>
    /// Reads doubles from JSON numbers or numeric strings (invariant culture) and writes them as
    /// numbers; null is read for double? only.
    /// </summary>
    public class DoubleConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(double) || objectType == typeof(double?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                // For a plain double, a null token skips this case and reaches the default branch,
                // which throws.
                case JsonToken.Null when objectType == typeof(double?):
                    return null;
                case JsonToken.Integer:
                case JsonToken.Float:
                    return Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
                case JsonToken.String:
                    // Float allows sign, surrounding white space, a decimal point and an exponent,
                    // so "1e3" reads as 1000. With AllowThousands and invariant culture, "1,234.5"
                    // reads as 1234.5, because the comma is only ever a group separator.
                    return double.Parse((string)reader.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
                default:
                    throw new JsonSerializationException($"Unexpected token {reader.TokenType} when reading {objectType.Name}.");
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteValue((double)value);
        }
    }
}
