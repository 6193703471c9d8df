// Replacement of the SDAT library's sample coding: NDS PCM8, PCM16 and IMA-ADPCM.
using System;
using System.Collections.Generic;

namespace SDAT
{
    internal static class Codec
    {
        public const int PCM8 = 0, PCM16 = 1, ADPCM = 2;

        static readonly int[] IndexTable = { -1, -1, -1, -1, 2, 4, 6, 8 };
        static readonly int[] StepTable = {
            7, 8, 9, 10, 11, 12, 13, 14, 16, 17, 19, 21, 23, 25, 28, 31, 34, 37, 41, 45, 50, 55, 60, 66, 73, 80,
            88, 97, 107, 118, 130, 143, 157, 173, 190, 209, 230, 253, 279, 307, 337, 371, 408, 449, 494, 544,
            598, 658, 724, 796, 876, 963, 1060, 1166, 1282, 1411, 1552, 1707, 1878, 2066, 2272, 2499, 2749,
            3024, 3327, 3660, 4026, 4428, 4871, 5358, 5894, 6484, 7132, 7845, 8630, 9493, 10442, 11487, 12635,
            13899, 15289, 16818, 18500, 20350, 22385, 24623, 27086, 29794, 32767 };

        /// <summary>Decodes one block; an ADPCM block starts with its 4 byte header.</summary>
        public static short[] Decode(byte[] data, int offset, int length, int type)
        {
            if (type == PCM8)
            {
                short[] s = new short[length];
                for (int i = 0; i < length; i++) s[i] = (short)((sbyte)data[offset + i] << 8);
                return s;
            }
            if (type == PCM16)
            {
                short[] s = new short[length / 2];
                for (int i = 0; i < s.Length; i++) s[i] = BitConverter.ToInt16(data, offset + i * 2);
                return s;
            }
            int pcm = BitConverter.ToInt16(data, offset);
            int index = Math.Min((int)data[offset + 2], 88);
            short[] o = new short[(length - 4) * 2];
            for (int i = 0; i < o.Length; i++)
            {
                int nibble = (data[offset + 4 + i / 2] >> ((i & 1) * 4)) & 0xF;
                Step(nibble, ref pcm, ref index);
                o[i] = (short)pcm;
            }
            return o;
        }

        static void Step(int nibble, ref int pcm, ref int index)
        {
            int step = StepTable[index];
            int diff = step / 8;
            if ((nibble & 1) != 0) diff += step / 4;
            if ((nibble & 2) != 0) diff += step / 2;
            if ((nibble & 4) != 0) diff += step;
            pcm = (nibble & 8) == 0 ? Math.Min(pcm + diff, 0x7FFF) : Math.Max(pcm - diff, -0x7FFF);
            index = Math.Min(Math.Max(index + IndexTable[nibble & 7], 0), 88);
        }

        /// <summary>Encodes one block, padded to 4 bytes; ADPCM gets its 4 byte header.</summary>
        public static byte[] Encode(short[] s, int start, int count, int type)
        {
            List<byte> o = new List<byte>();
            if (type == PCM8)
                for (int i = 0; i < count; i++) o.Add((byte)(s[start + i] >> 8));
            else if (type == PCM16)
                for (int i = 0; i < count; i++) o.AddRange(BitConverter.GetBytes(s[start + i]));
            else
            {
                // The first step fits the block's opening slope.
                int pcm = count > 0 ? s[start] : 0, index = 0, slope = 0;
                for (int i = 1; i < Math.Min(count, 8); i++) slope = Math.Max(slope, Math.Abs(s[start + i] - s[start + i - 1]));
                while (index < 88 && StepTable[index] * 2 < slope) index++;
                o.AddRange(BitConverter.GetBytes((short)pcm));
                o.Add((byte)index); o.Add(0);
                byte b = 0;
                for (int i = 0; i < count; i++)
                {
                    int diff = s[start + i] - pcm, step = StepTable[index], nibble = 0;
                    if (diff < 0) { nibble = 8; diff = -diff; }
                    if (diff >= step) { nibble |= 4; diff -= step; }
                    if (diff >= step / 2) { nibble |= 2; diff -= step / 2; }
                    if (diff >= step / 4) nibble |= 1;
                    Step(nibble, ref pcm, ref index);
                    if ((i & 1) == 0) b = (byte)nibble; else o.Add((byte)(b | nibble << 4));
                }
                if ((count & 1) != 0) o.Add(b);
            }
            while (o.Count % 4 != 0) o.Add(0);
            return o.ToArray();
        }

        public static ushort Time(uint sampleRate)
        {
            return (ushort)(16756991 / sampleRate);
        }
    }
}
