/*
 * Writes 16- and 32-bit integers in the byte order chosen at construction, which uses the reader's
 * Endianness enum. Each value's machine-order bytes come from BitConverter and are reversed when
 * the orders differ. Strings are written as raw encoded bytes, and short arrays go through the
 * ordered short write.
 */
using System.Text;

namespace System.IO
{
    /// <summary>
    /// A BinaryWriter that writes multi-byte values in the byte order it was made with.
    /// </summary>
    public class EndianBinaryWriter : BinaryWriter
    {
        readonly Endianness Endianness;

        public EndianBinaryWriter(Stream baseStream, Endianness endianness)
            : base(baseStream)
        {
            Endianness = endianness;
        }

        void WriteOrdered(byte[] b)
        {
            // For example, a big-endian writer on a little-endian host turns the bytes 34 12 of
            // 0x1234 into 12 34 before writing them.
            if ((Endianness == Endianness.BigEndian) == BitConverter.IsLittleEndian) Array.Reverse(b);
            base.Write(b);
        }

        public override void Write(short value) { WriteOrdered(BitConverter.GetBytes(value)); }
        public override void Write(ushort value) { WriteOrdered(BitConverter.GetBytes(value)); }
        public override void Write(int value) { WriteOrdered(BitConverter.GetBytes(value)); }
        public override void Write(uint value) { WriteOrdered(BitConverter.GetBytes(value)); }

        /// <summary>Writes the string's bytes, with a terminating zero when nullTerminated.</summary>
        public void Write(string value, Encoding encoding, bool nullTerminated)
        {
            base.Write(encoding.GetBytes(value));
            if (nullTerminated) base.Write((byte)0);
        }

        public void Write(short[] values, int offset, int count)
        {
            // Each element goes through the overridden Write(short), so it is byte-ordered too. It
            // writes values[offset] up to values[offset + count - 1].
            for (int i = offset; i < offset + count; i++) Write(values[i]);
        }
    }
}
