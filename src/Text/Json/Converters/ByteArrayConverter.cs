/*
 * Writes a byte[] as a JSON array of numbers, not the base64 string System.Text.Json uses by
 * default, and reads such an array back into a byte[].
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace System.Text.Json.Converters
{
    /// <summary>
    /// 自定义处理Byte[]
    /// </summary>
    public class ByteArrayConverter : JsonConverter<byte[]>
    {
        public override byte[] Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var result = new List<byte>();
            // Read is entered on the StartArray token; this call moves to the first element or
            // straight to EndArray, so [] yields an empty array.
            reader.Read();
            while (reader.TokenType != JsonTokenType.EndArray)
            {
                // Each element must be a JSON number, since GetInt32 throws on a string or nested
                // token; the loop ends on EndArray, as a converter must.
                result.Add((byte)reader.GetInt32());
                reader.Read();
            }
            return result.ToArray();
        }

        public override void Write(Utf8JsonWriter writer, byte[] value, JsonSerializerOptions options)
        {
            writer.WriteStartArray();
            value.ForEach(b => writer.WriteNumberValue(b));
            writer.WriteEndArray();
        }
    }
}
