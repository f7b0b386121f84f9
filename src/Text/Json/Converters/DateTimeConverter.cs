/*
 * Reads and writes DateTime values as JSON strings in one custom format with the invariant
 * culture, using "yyyy-MM-dd HH:mm:ss" unless another format is passed.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace System.Text.Json.Converters
{

    /// <summary>
    /// 自定义DateTime Json处理
    /// </summary>
    public class DateTimeConverter : JsonConverter<DateTime>
    {
        public DateTimeConverter(string format = "yyyy-MM-dd HH:mm:ss")
        {
            Format = format;
        }

        /// <summary>
        /// Read and Write both use the current value, so changing Format after construction changes
        /// both directions.
        /// </summary>
        public string Format { get; set; }

        public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {

            // A string that does not match Format exactly, or a JSON null, makes TryParseExact
            // return false, and the method returns default(DateTime) instead of throwing.
            if (DateTime.TryParseExact(reader.GetString(), Format, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var dateTime))
            {
                return dateTime;
            }
            return default;
        }

        public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString(Format, CultureInfo.InvariantCulture));
        }
    }
}
