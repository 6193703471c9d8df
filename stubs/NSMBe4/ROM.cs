// Replacement of NSMBe4's ROM class: DS LZ77 (type 0x10) and the ARM9/overlay backward LZ.
using System;
using System.Collections.Generic;
using System.IO;

namespace NSMBe4
{
    public static class ROM
    {
        /// <summary>Undoes DS LZ77: 0x10, 24-bit size, then flag bytes (high bit first, 1 = copy).</summary>
        public static byte[] LZ77_Decompress(byte[] source)
        {
            int size = source[1] | source[2] << 8 | source[3] << 16;
            byte[] dest = new byte[size];
            int s = 4, d = 0;
            while (d < size)
            {
                int flags = source[s++];
                for (int i = 0; i < 8 && d < size; i++, flags <<= 1)
                {
                    if ((flags & 0x80) == 0)
                        dest[d++] = source[s++];
                    else
                    {
                        int len = (source[s] >> 4) + 3;
                        int disp = ((source[s] & 0xF) << 8 | source[s + 1]) + 1;
                        s += 2;
                        for (; len > 0 && d < size; len--, d++)
                            dest[d] = dest[d - disp];
                    }
                }
            }
            return dest;
        }

        /// <summary>The same LZ77 as LZ77_FastCompress; callers always pass false.</summary>
        public static byte[] LZ77_Compress(byte[] data, bool header)
        {
            return LZ77_FastCompress(data);
        }

        public static byte[] LZ77_FastCompress(byte[] data)
        {
            MemoryStream o = new MemoryStream();
            o.WriteByte(0x10);
            o.WriteByte((byte)data.Length);
            o.WriteByte((byte)(data.Length >> 8));
            o.WriteByte((byte)(data.Length >> 16));
            byte[] body = Encode(data, 1, null);
            o.Write(body, 0, body.Length);
            while (o.Length % 4 != 0) o.WriteByte(0);
            return o.ToArray();
        }

        /// <summary>
        /// Undoes the backward LZ of the ARM9 binary and overlays, in place as the DS does. The last
        /// 8 bytes hold the compressed length (low 24 bits) with the footer length (high 8 bits),
        /// then the number of bytes the data grows by. A growth of 0 marks data stored as is.
        /// </summary>
        public static byte[] DecompressOverlay(byte[] source)
        {
            int n = source.Length;
            int grow = BitConverter.ToInt32(source, n - 4);
            if (grow == 0)
            {
                byte[] plain = new byte[n - 4];
                Array.Copy(source, plain, plain.Length);
                return plain;
            }
            uint footer = BitConverter.ToUInt32(source, n - 8);
            byte[] dest = new byte[n + grow];
            Array.Copy(source, dest, n);
            int start = n - (int)(footer & 0xFFFFFF);
            int s = n - (int)(footer >> 24), d = dest.Length;
            while (s > start)
            {
                int flags = dest[--s];
                for (int i = 0; i < 8 && s > start; i++, flags <<= 1)
                {
                    if ((flags & 0x80) == 0)
                        dest[--d] = dest[--s];
                    else
                    {
                        int b1 = dest[--s], b2 = dest[--s];
                        int len = (b1 >> 4) + 3, disp = ((b1 & 0xF) << 8 | b2) + 3;
                        for (; len > 0; len--)
                        {
                            d--;
                            dest[d] = dest[d + disp];
                        }
                    }
                }
            }
            return dest;
        }

        /// <summary>
        /// Forward LZ shared by both formats: each token is a literal byte or a copy of 3-18 bytes
        /// from 'bias' to 0xFFF+bias bytes back, stored high byte first as (length-3)&lt;&lt;12 |
        /// (distance-bias); eight tokens follow each flag byte. When marks is given it gets, after
        /// each token, the input and output lengths done so far.
        /// </summary>
        internal static byte[] Encode(byte[] src, int bias, List<int[]> marks)
        {
            MemoryStream o = new MemoryStream();
            int[] head = new int[1 << 16];
            int[] prev = new int[src.Length];
            for (int i = 0; i < head.Length; i++) head[i] = -1;
            int minDisp = Math.Max(2, bias), maxDisp = 0xFFF + bias;
            long flagPos = 0;
            int bit = 8, p = 0, added = 0;
            while (p < src.Length)
            {
                if (bit == 8)
                {
                    flagPos = o.Length;
                    o.WriteByte(0);
                    bit = 0;
                }
                int bestLen = 0, bestDisp = 0;
                if (p + 3 <= src.Length)
                {
                    int tries = 0;
                    for (int c = head[Hash(src, p)]; c >= 0 && p - c <= maxDisp && tries < 128; c = prev[c], tries++)
                    {
                        if (p - c < minDisp) continue;
                        int len = 0;
                        while (len < 18 && p + len < src.Length && src[c + len] == src[p + len]) len++;
                        if (len > bestLen)
                        {
                            bestLen = len;
                            bestDisp = p - c;
                            if (len == 18) break;
                        }
                    }
                }
                if (bestLen >= 3)
                {
                    int v = (bestLen - 3) << 12 | (bestDisp - bias);
                    o.WriteByte((byte)(v >> 8));
                    o.WriteByte((byte)v);
                    o.GetBuffer()[flagPos] |= (byte)(0x80 >> bit);
                    p += bestLen;
                }
                else
                    o.WriteByte(src[p++]);
                bit++;
                for (; added < p && added + 3 <= src.Length; added++)
                {
                    int h = Hash(src, added);
                    prev[added] = head[h];
                    head[h] = added;
                }
                if (marks != null) marks.Add(new int[] { p, (int)o.Length });
            }
            return o.ToArray();
        }

        static int Hash(byte[] b, int i)
        {
            return (b[i] << 8 ^ b[i + 1] << 4 ^ b[i + 2]) & 0xFFFF;
        }
    }
}
