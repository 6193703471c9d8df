using System;

namespace Dravatia
{
    /// <summary>
    /// The CRC-16 of NDS headers and banners: reflected polynomial 0xA001, start value 0xFFFF,
    /// computed a bit at a time.
    /// </summary>
    class CRCTool
    {
        public enum CRCCode { CRC16 }

        ushort polynom;
        ushort crcinit;

        public void Init(CRCCode CodingType)
        {
            polynom = 0xA001;
            crcinit = 0xFFFF;
        }

        public ulong crcbitbybit(byte[] p)
        {
            ulong crc = crcinit;
            foreach (byte b in p)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ polynom : crc >> 1;
            }
            return crc;
        }
    }
}
