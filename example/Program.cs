/*
 * Writes an integer, a float, a four-word string and one word of flags into a ShortMemoryStream,
 * and prints the resulting 16-bit words. It then seeks back to the start and reads the values in
 * the same order and at the same widths, since reads must mirror the writes.
 */
using System;
using System.IO;

namespace ProofsAndAlgorithms.Example
{
    public static class Program
    {
        public static void Main()
        {
            var stream = new ShortMemoryStream();
            stream.WriteInt32(123456);
            stream.WriteSingle(3.5f);
            stream.WriteString("PLC-01", 4);
            stream.Write(bits => bits.WriteBools(true, false, true));

            Console.WriteLine("words: " + string.Join(" ", stream.ToArray()));

            stream.Seek(0, SeekOrigin.Begin);
            Console.WriteLine("Int32: " + stream.ReadInt32());
            Console.WriteLine("Single: " + stream.ReadSingle());
            Console.WriteLine("String: " + stream.ReadString(4));
            // TryRead hands back a bit cursor over the flags word that the Write callback filled,
            // and ReadBools recovers the three flags from its low bits.
            stream.TryRead(out ShortBitMemoryStream flags);
            var bools = new bool[3];
            flags.ReadBools(bools, bools.Length);
            Console.WriteLine("Flags: " + string.Join(" ", bools));
        }
    }
}
