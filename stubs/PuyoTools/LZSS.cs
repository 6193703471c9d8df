// Replacement of PuyoTools' LZSS: undoes LZ77 type 0x10 data (through NSMBe4.ROM).
using System.IO;

namespace PuyoTools
{
    public class LZSS
    {
        /// <summary>
        /// Replaces data with a stream of its decompressed bytes, at position 0. Data that does not
        /// start with the type byte is not compressed and is given back as it is.
        /// </summary>
        public void Decompress(ref Stream data)
        {
            MemoryStream packed = new MemoryStream();
            data.CopyTo(packed);
            data.Close();
            byte[] bytes = packed.ToArray();
            data = new MemoryStream(bytes[0] == 0x10 ? NSMBe4.ROM.LZ77_Decompress(bytes) : bytes);
        }
    }
}
