/*
 * Checks the LZ77-family codecs from several libraries against a hand-made vector and against each
 * other, and also checks the LZ77 file test and a big-endian reader. The 12-byte vector must
 * decode and re-encode byte for byte. Larger samples of random bytes and text must round-trip and
 * shrink. Data packed by one library is unpacked by another, which ties their formats together.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    public class CompressionTests
    {
        // "ABCABCABCABC": three literals, then a copy of 9 bytes from 3 back.
        static readonly byte[] Plain = Encoding.ASCII.GetBytes("ABCABCABCABC");
        /// <summary>
        /// Type 0x10 and a 24-bit little-endian size of 12; flag byte 0x10 marks the fourth token
        /// as a copy; 0x60 0x02 gives length 6 + 3 = 9 and distance 2 + 1 = 3; the two trailing
        /// zeros pad to 12 bytes.
        /// </summary>
        static readonly byte[] Packed = { 0x10, 12, 0, 0, 0x10, 0x41, 0x42, 0x43, 0x60, 0x02, 0, 0 };

        /// <summary>
        /// 700 random bytes, 400 repeating text items, then 300 random bytes; the seed fixes the
        /// bytes so a failure repeats, and the repeating middle is what lets the packed size fall
        /// below the input.
        /// </summary>
        static byte[] Sample(int seed)
        {
            Random r = new Random(seed);
            byte[] noise = new byte[700], tail = new byte[300];
            r.NextBytes(noise);
            r.NextBytes(tail);
            byte[] text = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 400).Select(i => "item" + (i % 37) + ";")));
            return noise.Concat(text).Concat(tail).ToArray();
        }

        [Fact]
        public void Lz77KnownVector()
        {
            Assert.Equal(Plain, NSMBe4.ROM.LZ77_Decompress(Packed));
            // The fast compressor must choose exactly this encoding, padding included, for this to
            // hold.
            Assert.Equal(Packed, NSMBe4.ROM.LZ77_FastCompress(Plain));
        }

        [Fact]
        public void Lz77RoundTrip()
        {
            byte[] data = Sample(1);
            var lz = new libWiiSharp.Lz77();
            byte[] packed = lz.Compress(data);
            Assert.True(packed.Length < data.Length);
            Assert.Equal(data, lz.Decompress(packed));
        }

        [Fact]
        public void LzssDecompressesStreamInPlace()
        {
            Stream s = new MemoryStream(Packed);
            // The stream is passed by ref, so the decoded bytes are read from s afterward, which
            // must be rewound to 0.
            new PuyoTools.LZSS().Decompress(ref s);
            Assert.Equal(0, s.Position);
            Assert.Equal(Plain, ((MemoryStream)s).ToArray());
        }

        [Fact]
        public void OverlayRoundTrip()
        {
            byte[] data = Sample(2);
            var packed = new MemoryStream();
            new DSDecmp.Formats.LZOvl().Compress(new MemoryStream(data), data.Length, packed);
            Assert.True(packed.Length < data.Length);
            // Packed by one library and unpacked by another, so both must agree on the overlay
            // layout.
            Assert.Equal(data, NSMBe4.ROM.DecompressOverlay(packed.ToArray()));

            // Data that does not shrink is stored as is, marked by a growth of 0.
            byte[] noise = new byte[64];
            new Random(3).NextBytes(noise);
            packed = new MemoryStream();
            new DSDecmp.Formats.LZOvl().Compress(new MemoryStream(noise), noise.Length, packed);
            Assert.Equal(noise, NSMBe4.ROM.DecompressOverlay(packed.ToArray()));
        }

        [Fact]
        public void IsLz77CompressedOnEmptyAndShortFiles()
        {
            // GetTempFileName creates an empty file, the first case; two bytes are then too short
            // for a header, and the known vector is accepted.
            string f = Path.GetTempFileName();
            try
            {
                Assert.False(libWiiSharp.Lz77.IsLz77Compressed(f));
                File.WriteAllBytes(f, new byte[] { 0x10, 0 });
                Assert.False(libWiiSharp.Lz77.IsLz77Compressed(f));
                File.WriteAllBytes(f, Packed);
                Assert.True(libWiiSharp.Lz77.IsLz77Compressed(f));
            }
            finally { File.Delete(f); }
        }

        [Fact]
        public void EndianReaderReadsBigEndian()
        {
            var br = new EndianBinaryReader(new MemoryStream(new byte[] { 0x12, 0x34, 0x56, 0x78, 0xFF, 0xFE, 0x41, 0x41 }), Endianness.BigEndian);
            Assert.Equal(0x12345678, br.ReadInt32());
            // 0xFFFE read big-endian as a signed 16-bit value is -2.
            Assert.Equal(-2, br.ReadInt16());
            Assert.Equal("AA", br.ReadString(Encoding.ASCII, 2));
        }
    }
}
