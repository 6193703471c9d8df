// Replacement of 3DS Explorer's CBMD module: reads a banner model container and unpacks its models.
using System.IO;

namespace _3DSExplorer.Modules
{
    public class CBMDContext
    {
        /// <summary>The common CGFX model, then one per region (null where the file has none).</summary>
        public byte[][] Models = new byte[14][];

        /// <summary>
        /// Reads the header ("CBMD", the common model's offset at 8, then the 13 regions') and
        /// decompresses each model (LZ11).
        /// </summary>
        public bool Open(Stream fs)
        {
            BinaryReader br = new BinaryReader(fs);
            if (new string(br.ReadChars(4)) != "CBMD") return false;
            fs.Position = 8;
            uint[] offsets = new uint[14];
            for (int i = 0; i < 14; i++) offsets[i] = br.ReadUInt32();
            for (int i = 0; i < 14; i++)
                if (offsets[i] != 0)
                {
                    fs.Position = offsets[i];
                    Models[i] = Lz11(br);
                }
            return true;
        }

        /// <summary>
        /// LZ11: a flag byte for each eight blocks, a set bit a copy of earlier bytes, its length and
        /// distance in 2, 3 or 4 bytes as the first nibble says (0: length from 17, 1: from 273).
        /// </summary>
        static byte[] Lz11(BinaryReader br)
        {
            int size = (int)(br.ReadUInt32() >> 8);
            if (size == 0) size = br.ReadInt32();
            byte[] o = new byte[size];
            for (int n = 0; n < size;)
            {
                int flags = br.ReadByte();
                for (int bit = 7; bit >= 0 && n < size; bit--)
                {
                    if ((flags >> bit & 1) == 0)
                    {
                        o[n++] = br.ReadByte();
                        continue;
                    }
                    int b0 = br.ReadByte(), b1 = br.ReadByte(), length, distance;
                    if (b0 >> 4 == 0)
                    {
                        int b2 = br.ReadByte();
                        length = ((b0 & 15) << 4 | b1 >> 4) + 0x11;
                        distance = ((b1 & 15) << 8 | b2) + 1;
                    }
                    else if (b0 >> 4 == 1)
                    {
                        int b2 = br.ReadByte(), b3 = br.ReadByte();
                        length = ((b0 & 15) << 12 | b1 << 4 | b2 >> 4) + 0x111;
                        distance = ((b2 & 15) << 8 | b3) + 1;
                    }
                    else
                    {
                        length = (b0 >> 4) + 1;
                        distance = ((b0 & 15) << 8 | b1) + 1;
                    }
                    for (int i = 0; i < length && n < size; i++, n++) o[n] = o[n - distance];
                }
            }
            return o;
        }
    }
}
