/*
 * Round-trips a record through the JSON extensions with two converters: byte arrays as JSON number
 * arrays, and dates in a fixed pattern. It covers strings, byte arrays read with an offset and
 * count or as a segment, streams, and the default options.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Converters;
using System.Threading.Tasks;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
    public class JsonTests
    {
        public class Record
        {
            public string Name { get; set; }

            public byte[] Data { get; set; }

            public DateTime Time { get; set; }
        }

        /// <summary>
        /// The date pattern keeps only minutes, so round-trip equality relies on the test dates
        /// having zero seconds.
        /// </summary>
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            Converters = { new ByteArrayConverter(), new DateTimeConverter("yyyy/MM/dd HH:mm") }
        };

        [Fact]
        public async Task RecordRoundTripsThroughTheConverters()
        {
            var record = new Record { Name = "名", Data = new byte[] { 1, 255 }, Time = new DateTime(2024, 5, 6, 7, 8, 0) };

            var json = record.ToJson(Options);
            var back = json.FromJson<Record>(Options);

            // Data appears as [1,255] rather than the base64 string System.Text.Json writes for
            // byte[] by default.
            Assert.Contains("\"Data\":[1,255]", json);
            Assert.Contains("\"Time\":\"2024/05/06 07:08\"", json);
            Assert.Equal(record.Data, back.Data);
            Assert.Equal(record.Time, back.Time);

            var bytes = record.WriteAsJson(Encoding.Unicode, Options);
            Assert.Equal(record.Data, bytes.ReadAsJson<Record>(Encoding.Unicode, Options).Data);
            // Two bytes of padding on each side check that the offset and count overloads read
            // only the JSON slice.
            var framed = new byte[bytes.Length + 4];
            Array.Copy(bytes, 0, framed, 2, bytes.Length);
            Assert.Equal(record.Time, framed.ReadAsJson<Record>(2, bytes.Length, Encoding.Unicode, Options).Time);
            Assert.Equal("名", new ArraySegment<byte>(framed, 2, bytes.Length).ReadAsJson<Record>(Encoding.Unicode, Options).Name);

            var stream = new MemoryStream();
            await stream.WriteAsJsonAsync(record, null, Options);
            // The write leaves the stream at its end, so it is rewound before reading.
            stream.Position = 0;
            Assert.Equal(record.Data, (await stream.ReadAsJsonAsync<Record>(null, Options)).Data);
        }

        [Fact]
        public void DatesUseTheFormatWhateverTheCultureAndUnparsableOnesReadAsDefault()
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // The date is still written in the fixed pattern under another current culture;
                // finally restores the original culture so other tests are unaffected.
                CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
                Assert.Contains("\"2024/05/06 07:08\"", new Record { Time = new DateTime(2024, 5, 6, 7, 8, 0) }.ToJson(Options));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            // A date that does not match the pattern reads as default(DateTime) instead of
            // throwing.
            Assert.Equal(default, "{\"Time\":\"06.05.2024\"}".FromJson<Record>(Options).Time);
        }

        [Fact]
        public void DefaultOptionsIgnoreCaseAndKeepNonAsciiText()
        {
            // Lower-case "name" binds to Name, and Chinese text is written as is rather than
            // escaped.
            Assert.Equal("中文", "{\"name\":\"中文\"}".FromJson<Record>().Name);
            Assert.Contains("\"中文\"", new Record { Name = "中文" }.ToJson());
            Assert.True(JsonExtensions.DefaultOptions.PropertyNameCaseInsensitive);
        }
    }
}
