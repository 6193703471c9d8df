// Replacement of libWiiSharp's Lz77: detects, undoes and makes LZ77 type 0x10 data (through NSMBe4.ROM).
using System.IO;

namespace libWiiSharp
{
    public class Lz77
    {
        /// <summary>True when the file starts with the 0x10 type byte of a 4-byte LZ77 header.</summary>
        public static bool IsLz77Compressed(string file)
        {
            byte[] header = new byte[4];
            using (FileStream fs = File.OpenRead(file))
                return fs.Read(header, 0, 4) == 4 && header[0] == 0x10;
        }

        public byte[] Decompress(byte[] file)
        {
            return NSMBe4.ROM.LZ77_Decompress(file);
        }

        public byte[] Compress(byte[] file)
        {
            return NSMBe4.ROM.LZ77_FastCompress(file);
        }
    }
}
