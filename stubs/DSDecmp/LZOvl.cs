// Replacement of DSDecmp's overlay compressor: the backward LZ that NSMBe4.ROM.DecompressOverlay undoes.
using System;
using System.Collections.Generic;
using System.IO;

namespace DSDecmp.Formats
{
    public class LZOvl
    {
        /// <summary>
        /// Compresses inLength bytes of input from their end backwards. The front part that would
        /// not save space, or that in-place decompression would overwrite before reading, stays
        /// as is. When nothing is saved the data is written as is with a growth of 0.
        /// </summary>
        public void Compress(Stream input, long inLength, Stream output)
        {
            byte[] data = new byte[inLength];
            int got = 0;
            while (got < inLength) got += input.Read(data, got, (int)inLength - got);
            byte[] reversed = (byte[])data.Clone();
            Array.Reverse(reversed);
            List<int[]> marks = new List<int[]>();
            byte[] enc = NSMBe4.ROM.Encode(reversed, 3, marks);

            // Cut after the token that saves the most: no earlier point saves more, so the
            // output written from the end never overtakes the compressed bytes still to read.
            int done = 0, size = 0;
            foreach (int[] m in marks)
                if (m[0] - m[1] > done - size) { done = m[0]; size = m[1]; }
            int pad = (4 - (int)((inLength - done + size) % 4)) % 4;
            int grow = done - size - pad - 8;
            BinaryWriter w = new BinaryWriter(output);
            if (grow <= 0)
            {
                w.Write(data);
                w.Write(0);
                w.Flush();
                return;
            }
            w.Write(data, 0, (int)inLength - done);
            for (int i = size - 1; i >= 0; i--) w.Write(enc[i]);
            for (int i = 0; i < pad; i++) w.Write((byte)0xFF);
            w.Write((uint)(size + pad + 8) | (uint)(pad + 8) << 24);
            w.Write(grow);
            w.Flush();
        }
    }
}
