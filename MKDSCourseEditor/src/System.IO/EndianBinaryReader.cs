/*
 * Reads binary data whose multi-byte integers are stored in a chosen byte order. The 16- and
 * 32-bit reads fetch their raw bytes, reverse them when the stored order differs from the
 * machine's, and only then hand them to BitConverter. Strings are decoded from raw bytes with no
 * reordering.
 */
using System.Text;

namespace System.IO
{
    public enum Endianness
    {
        LittleEndian,
        BigEndian
    }

    /// <summary>
    /// A BinaryReader that reads multi-byte values in the byte order it was made with.
    /// </summary>
    public class EndianBinaryReader : BinaryReader
    {
        readonly Endianness Endianness;

        public EndianBinaryReader(Stream baseStream, Endianness endianness)
            : base(baseStream)
        {
            Endianness = endianness;
        }

        byte[] ReadOrdered(int count)
        {
            byte[] b = base.ReadBytes(count);
            // A short read is refused here, so BitConverter never gets too few bytes.
            if (b.Length != count) throw new EndOfStreamException();
            // The bytes are reversed only when the stored order and the host order differ. For
            // example, big-endian bytes 12 34 read on a little-endian host become 34 12, so
            // ReadUInt16 returns 0x1234.
            if ((Endianness == Endianness.BigEndian) == BitConverter.IsLittleEndian) Array.Reverse(b);
            return b;
        }

        public override short ReadInt16() { return BitConverter.ToInt16(ReadOrdered(2), 0); }
        public override ushort ReadUInt16() { return BitConverter.ToUInt16(ReadOrdered(2), 0); }
        public override int ReadInt32() { return BitConverter.ToInt32(ReadOrdered(4), 0); }
        public override uint ReadUInt32() { return BitConverter.ToUInt32(ReadOrdered(4), 0); }

        /// <summary>Reads count bytes and decodes them as a string.</summary>
        public string ReadString(Encoding encoding, int count)
        {
            return encoding.GetString(base.ReadBytes(count));
        }
    }
}
