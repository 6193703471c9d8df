// Replacement of PuyoTools' LZSS: undoes LZ77 type 0x10 data (through NSMBe4.ROM).
using System.IO;

namespace PuyoTools
{
    public class LZSS
    {
        /// <summary>Replaces data with a stream of its decompressed bytes, at position 0.</summary>
        public void Decompress(ref Stream data)
        {
            MemoryStream packed = new MemoryStream();
            data.CopyTo(packed);
            data.Close();
            data = new MemoryStream(NSMBe4.ROM.LZ77_Decompress(packed.ToArray()));
        }
    }
}
