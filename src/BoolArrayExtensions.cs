/*
 * Packs a bool sequence into 16-bit words, one bit per element, lowest bit first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System
{
    public static class BoolArrayExtensions
    {
        public static short[] ToShorts(this IEnumerable<bool> array)
        {
            Check.NotNull(array, nameof(array));

            var srcBools = array.ToArray();
            var bits = new BitArray(srcBools);
            // Rounds up so a partial byte still fits: 10 bools need 2 bytes, which give one short.
            var bytes = new byte[(Int32)Math.Ceiling(srcBools.Length / 8f)];

            bits.CopyTo(bytes, 0);
            return bytes.ToShorts();
        }

    }
}
