/*
 * Wraps System.Text.Json in extension methods for strings, streams, byte arrays and array
 * segments, with one shared default options object. Every byte and stream path converts text with
 * an encoding that defaults to UTF-8 and then calls ToJson or FromJson. Only those two methods
 * apply the fallback to DefaultOptions, so every overload resolves a null options argument the
 * same way.
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace System.Text.Json
{
    public static class JsonExtensions
    {
        /// <summary>
        /// Reads match property names regardless of case. Relaxed escaping writes non-ASCII text,
        /// such as Chinese, and HTML-sensitive characters unescaped.
        /// </summary>
        static JsonExtensions()
        {
            DefaultOptions = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
                Encoder = Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
        }

        /// <summary>
        /// The setter is public, so replacing this object changes every later call that passes no
        /// options. A JsonSerializerOptions instance cannot be modified after it has been used for
        /// serialization.
        /// </summary>
        public static JsonSerializerOptions DefaultOptions { get; set; }

        public static string ToJson<TValue>(this TValue value, JsonSerializerOptions options = null)
        {
            // Serializes by the compile-time TValue, so a value held as a base type writes only
            // the base type's members.
            return JsonSerializer.Serialize<TValue>(value, options ?? DefaultOptions);
        }

        public static TValue FromJson<TValue>(this string json, JsonSerializerOptions options = null)
        {
            return JsonSerializer.Deserialize<TValue>(json, options ?? DefaultOptions);
        }

        public static async Task WriteAsJsonAsync<TValue>(this Stream stream, TValue value, Encoding encoding = null, JsonSerializerOptions options = null, CancellationToken cancellationToken = default)
        {
            // The whole document is built in memory as a string and then encoded; it is not
            // streamed.
            var json = value.ToJson(options);
            var buffer = (encoding ?? Encoding.UTF8).GetBytes(json);
            // The stream is neither flushed nor closed here.
            await stream.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
        }

        public static async Task<TValue> ReadAsJsonAsync<TValue>(this Stream stream, Encoding encoding = null, JsonSerializerOptions options = null, CancellationToken cancellationToken = default)
        {
            // The reader is not disposed, so the caller's stream stays open; reading starts at the
            // stream's current position and runs to its end.
            StreamReader reader = new StreamReader(stream, encoding ?? Encoding.UTF8);
            string json = await reader.ReadToEndAsync();
            return json.FromJson<TValue>(options);
        }

        public static TValue ReadAsJson<TValue>(this ArraySegment<byte> buffer, Encoding encoding = null, JsonSerializerOptions options = null)
        {
            // Only Count bytes starting at Offset in the segment's backing array are decoded.
            return buffer.Array.ReadAsJson<TValue>(buffer.Offset, buffer.Count, encoding, options);
        }

        public static TValue ReadAsJson<TValue>(this byte[] buffer, int offset, int count, Encoding encoding = null, JsonSerializerOptions options = null)
        {
            var json = (encoding ?? Encoding.UTF8).GetString(buffer, offset, count);
            return json.FromJson<TValue>(options);
        }

        public static TValue ReadAsJson<TValue>(this byte[] buffer, Encoding encoding = null, JsonSerializerOptions options = null)
        {
            var json = (encoding ?? Encoding.UTF8).GetString(buffer, 0, buffer.Length);
            return json.FromJson<TValue>(options);
        }

        public static byte[] WriteAsJson<TValue>(this TValue input, Encoding encoding = null, JsonSerializerOptions options = null)
        {
            var json = input.ToJson(options);
            // Encoding.GetBytes adds no byte-order mark, so the result holds only the encoded JSON
            // text.
            return (encoding ?? Encoding.UTF8).GetBytes(json);
        }
    }
}
