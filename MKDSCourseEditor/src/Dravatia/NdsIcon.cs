/*
 * Reads icon, title and header fields from a ROM image at the path in NdsFile, opening a new
 * read-only stream for each call. GetBounds has to run first. It stores four bytes from offset 104
 * in BoundArray, and GetPalette, GetTile, GetTitle, GetVersion and GetCRC read those bytes as a
 * little-endian Int32 base offset. ReadRawIcon calls GetBounds itself. GetPalette and GetTile fill
 * the buffers that GetIcon decodes into a 32x32 bitmap. Decode errors in GetIcon and U16ToString
 * are caught there: a message box is shown and Homebrew is set to true.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Dravatia
{
    class NdsIcon
    {
        /// <summary>
        /// Four raw bytes from offset 104, filled by GetBounds; every offset-based read turns them
        /// into an Int32 with BitConverter.ToInt32(BoundArray, 0), so with the initial zeros those
        /// reads start at the top of the file.
        /// </summary>
        public byte[] BoundArray = new byte[4];
        bool open = false;
        /// <summary>
        /// Sixteen little-endian 16-bit colour entries, filled by GetPalette and decoded by
        /// GetIcon.
        /// </summary>
        byte[] bNDSPalette = new byte[32];
        /// <summary>
        /// Packed 4-bit pixel indices, two per byte; GetTile replaces this with the 513 bytes it
        /// reads.
        /// </summary>
        byte[] bNDSTile = new byte[512];
        byte[] bNDSTitle = new byte[256];
        byte[] bNDSCrc = new byte[2];
        byte[] bNDSVersion = new byte[2];
        byte[] bNDSROMTitle = new byte[12];
        byte[] bNDSCountry = new byte[4];
        public bool Homebrew;
        /// <summary>
        /// Colour of pixel (4, 0), recorded as GetIcon draws it.
        /// </summary>
        private Color transparent;

        /// <summary>
        /// Last base offset computed from BoundArray; each offset-based read overwrites it.
        /// </summary>
        public int SeekByte;

        public string NdsFile;

        public bool CheckHeaderCRC()
        {
            // Bytes 0 to 349 are checksummed, and the result is compared with the two bytes stored
            // at 350.
            byte[] headerbytes = new byte[350];
            byte[] headercrc = new byte[2];

            FileStream icon = new FileStream(NdsFile, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(icon);
            br.BaseStream.Position = 0;
            headerbytes = br.ReadBytes(350);
            br.BaseStream.Position = 350;
            headercrc = br.ReadBytes(2);
            icon.Close();


            CRCTool CRCheck = new CRCTool();
            CRCheck.Init(CRCTool.CRCCode.CRC16);
            // Taking the first two bytes of the result keeps its low 16 bits on a little-endian
            // machine, so it can be compared with the 16-bit stored value.
            UInt64 calculated = BitConverter.ToUInt16(BitConverter.GetBytes(CRCheck.crcbitbybit(headerbytes)), 0);
            // The stored value is read little-endian, the same way the calculated value was
            // narrowed.
            UInt64 stored = BitConverter.ToUInt16(headercrc, 0);
            return calculated == stored;
        }


        /// <summary>
        /// Reads four binary digits with the most significant first: the character at 3 - z has
        /// weight 2^z, so "1010" gives 8 + 2 = 10. A non-digit character makes Int32.Parse throw.
        /// </summary>
        public int ConvertToUInt4(string input)
        {
            int i = 0;
            for (int z = 0; z < 4; z++)
            {
                int value = Int32.Parse(input.Substring(3 - z, 1));
                i = i + (value * Convert.ToInt16(Math.Pow(2, z)));
            }
            return i;
        }
        /// <summary>
        /// Same as ConvertToUInt4 but for eight digits, with the leftmost weighted 128; "00000101"
        /// gives 5.
        /// </summary>
        public int ConvertToUInt8(string input)
        {
            int i = 0;
            for (int z = 0; z < 8; z++)
            {
                int value = Int32.Parse(input.Substring(z, 1));
                i = i + (value * (1 << (7 - z)));
            }
            return i;
        }



        public void GetBounds()
        {
            FileStream icon = new FileStream(NdsFile, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(icon);
            br.BaseStream.Position = 104;
            BoundArray = br.ReadBytes(4);
            icon.Close();
            // Trace output only; it does not affect the result.
            Console.WriteLine("BREAK: GETBOUNDS");
        }

        public string GetCountryCode()
        {
            FileStream icon = new FileStream(NdsFile, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(icon);
            br.BaseStream.Position = 12;
            bNDSCountry = br.ReadBytes(4);
            // The four bytes are decoded as UTF-8 text without trimming, so any padding bytes stay
            // in the string.
            string region = Encoding.UTF8.GetString(bNDSCountry);
            icon.Close();
            Console.WriteLine("BREAK: GETTILE");
            return region;
        }

        public UInt32 GetCRC()
        {
            // The stored value is read only when the header checksum matches, so 0 is returned
            // both for a bad header and for a stored value of 0.
            if (CheckHeaderCRC())
            {
                FileStream icon = new FileStream(NdsFile, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(icon);
                SeekByte = BitConverter.ToInt32(BoundArray, 0);
                // Reads the two bytes two past the base offset; GetBounds must have filled
                // BoundArray first.
                br.BaseStream.Position = SeekByte + 2;
                bNDSCrc = br.ReadBytes(2);
                icon.Close();
                return BitConverter.ToUInt16(bNDSCrc, 0);
            }
            else
                return 0;
        }

        /// <summary>
        /// GetPalette and GetTile must have filled bNDSPalette and bNDSTile first, or the defaults
        /// give an all-black icon.
        /// </summary>
        public Bitmap GetIcon(out Color[] palette)
        {
            Color[] Palette = new Color[16];
            Bitmap Tile = new Bitmap(32, 32);
            int tilepos = 0;
            try
            {
                Homebrew = false;
                for (int j = 0; j < 32; j++)
                {
                    string pallete = Convert.ToString(BitConverter.ToUInt16(bNDSPalette, j), 2).PadLeft(16, '0');
                    j++;
                    // Red is bits 0-4 of the padded binary string, green bits 5-9 and blue bits
                    // 10-14; the top bit is ignored.
                    decimal Red = Convert.ToUInt32(pallete.Substring(11, 5), 2);
                    decimal Green = Convert.ToUInt32(pallete.Substring(6, 5), 2);
                    decimal Blue = Convert.ToUInt32(pallete.Substring(1, 5), 2);
                    // Scales 5-bit channels to 8 bits. For example, 31 becomes 255, and 16 gives
                    // 16 / 31 * 255 ≈ 131.6, which Convert.ToInt16 rounds to 132.
                    int R = Convert.ToInt16(Red / 31 * 255);
                    int G = Convert.ToInt16(Green / 31 * 255);
                    int B = Convert.ToInt16(Blue / 31 * 255);
                    Palette[tilepos] = Color.FromArgb(255, R, G, B);
                    tilepos++;
                }
                tilepos = 0;
                // The 32x32 image is built from 16 tiles of 8x8 pixels laid out four across: tile
                // j starts at column (j % 4) * 8 and row (j / 4) * 8, so tile 5 covers columns
                // 8-15 and rows 8-15.
                for (int j = 0; j < 16; j++)
                {
                    for (int i = j / 4 * 8; i < (j / 4 * 8 + 8); i++)
                    {
                        for (int k = j % 4 * 8; k < ((j % 4 * 8) + 8); k++)
                        {
                            int value = 0;
                            // Each byte holds two pixels. The even column takes the low nibble,
                            // and the odd column takes the high nibble and then advances tilepos.
                            // For byte 0x3A, the even pixel gets index 10 and the odd pixel gets
                            // index 3.
                            if (k % 2 == 1)
                            {
                                // The high nibble is read only when the byte is greater than 1;
                                // otherwise the pixel keeps index 0.
                                if (bNDSTile[tilepos] > 1 && tilepos < 512)
                                {
                                    // ToUInt16 reads bytes tilepos and tilepos + 1, and characters
                                    // 8-11 of its binary string are the high nibble of byte
                                    // tilepos.
                                    string tmp = Convert.ToString(BitConverter.ToUInt16(bNDSTile, tilepos), 2).PadLeft(16, '0').Substring(8, 4);
                                    value = ConvertToUInt4(tmp);
                                }
                                tilepos++;
                            }
                            else
                                if (tilepos < 512)
                                {
                                    // Characters 12-15 are the low nibble of byte tilepos; tilepos
                                    // is not advanced here, so the next odd column reuses the same
                                    // byte.
                                    string tmp = Convert.ToString(BitConverter.ToUInt16(bNDSTile, tilepos), 2).PadLeft(16, '0').Substring(12, 4);
                                    value = ConvertToUInt4(tmp);
                                }
                            Tile.SetPixel(k, i, Palette[value]);
                            if (k == 4 & i == 0)
                                transparent = Palette[value];
                        }
                    }
                }
            }
            catch
            {
                MessageBox.Show("ERROR: Pallete Invalid..Probably Homebrew", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Homebrew = true;
            }
            palette = Palette;
            return Tile;
        }

        /// <summary>
        /// Decodes the icon in the same way as the overload above but does not hand back the
        /// palette.
        /// </summary>
        public Bitmap GetIcon()
        {
            Color[] Palette = new Color[16];
            Bitmap Tile = new Bitmap(32, 32);
            int tilepos = 0;
            try
            {
                Homebrew = false;
                for (int j = 0; j < 32; j++)
                {
                    string pallete = Convert.ToString(BitConverter.ToUInt16(bNDSPalette, j), 2).PadLeft(16, '0');
                    j++;
                    decimal Red = Convert.ToUInt32(pallete.Substring(11, 5), 2);
                    decimal Green = Convert.ToUInt32(pallete.Substring(6, 5), 2);
                    decimal Blue = Convert.ToUInt32(pallete.Substring(1, 5), 2);
                    int R = Convert.ToInt16(Red / 31 * 255);
                    int G = Convert.ToInt16(Green / 31 * 255);
                    int B = Convert.ToInt16(Blue / 31 * 255);
                    Palette[tilepos] = Color.FromArgb(255, R, G, B);
                    tilepos++;
                }
                tilepos = 0;
                for (int j = 0; j < 16; j++)
                {
                    for (int i = j / 4 * 8; i < (j / 4 * 8 + 8); i++)
                    {
                        for (int k = j % 4 * 8; k < ((j % 4 * 8) + 8); k++)
                        {
                            int value = 0;
                            if (k % 2 == 1)
                            {
                                if (bNDSTile[tilepos] > 1 && tilepos < 512)
                                {
                                    string tmp = Convert.ToString(BitConverter.ToUInt16(bNDSTile, tilepos), 2).PadLeft(16, '0').Substring(8, 4);
                                    value = ConvertToUInt4(tmp);
                                }
                                tilepos++;
                            }
                            else
                                if (tilepos < 512)
                                {
                                    string tmp = Convert.ToString(BitConverter.ToUInt16(bNDSTile, tilepos), 2).PadLeft(16, '0').Substring(12, 4);
                                    value = ConvertToUInt4(tmp);
                                }
                            Tile.SetPixel(k, i, Palette[value]);
                            if (k == 4 & i == 0)
                                transparent = Palette[value];
                        }
                    }
                }
            }
            catch
            {
                MessageBox.Show("ERROR: Pallete Invalid..Probably Homebrew", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Homebrew = true;
            }
            return Tile;
        }

        /// <summary>
        /// Maps a three-letter language tag to the index that GetTitle expects; an unknown tag
        /// falls back to 2, the same as "Eng".
        /// </summary>
        public int GetIndex(string LanguageSelect)
        {
            switch (LanguageSelect)
            {
                case ("Jap"):
                    return 1;
                case ("Eng"):
                    return 2;
                case ("Fre"):
                    return 3;
                case ("Ger"):
                    return 4;
                case ("Ita"):
                    return 5;
                case ("Spa"):
                    return 6;
                default:
                    return 2;
            }
        }

        public void GetPalette()
        {
            FileStream icon = new FileStream(NdsFile, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(icon);
            SeekByte = BitConverter.ToInt32(BoundArray, 0);
            // The palette is the 32 bytes at 544 past the base offset from BoundArray.
            br.BaseStream.Position = SeekByte + 544;
            bNDSPalette = br.ReadBytes(32);
            icon.Close();
            Console.WriteLine("BREAK: GETPALETTE");
        }

        public string GetROMTitle()
        {
            FileStream icon = new FileStream(NdsFile, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(icon);
            br.BaseStream.Position = 0;
            // The 12 bytes at the start of the file are decoded as UTF-8 without trimming padding.
            bNDSROMTitle = br.ReadBytes(12);
            string title = Encoding.UTF8.GetString(bNDSROMTitle);
            icon.Close();
            Console.WriteLine("BREAK: GETTILE");
            return title;
        }

        public void GetTile()
        {
            FileStream icon = new FileStream(NdsFile, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(icon);
            SeekByte = BitConverter.ToInt32(BoundArray, 0);
            br.BaseStream.Position = SeekByte + 32;
            // Reads 513 bytes, so the ToUInt16 call in GetIcon at tilepos 511 still has a
            // following byte to read.
            bNDSTile = br.ReadBytes(513);
            icon.Close();
            Console.WriteLine("BREAK: GETTILE");
        }

        public string GetTitle(int language)
        {
            // Each language's title takes a 256-byte slot starting at 576 past the base offset.
            // Language 1 starts at 576 and language 2 at 832, so GetIndex("Eng") selects 832.
            int titleOffset = 576 + ((language - 1) * 256);
            FileStream icon = new FileStream(NdsFile, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(icon);
            SeekByte = BitConverter.ToInt32(BoundArray, 0);
            br.BaseStream.Position = SeekByte + titleOffset;
            bNDSTitle = br.ReadBytes(256);
            // The 256 bytes decode to at most 128 UTF-16 characters, and any trailing zero bytes
            // become '\0' characters in the returned string.
            string title = U16ToString(bNDSTitle);
            icon.Close();
            Console.WriteLine("BREAK: GETTITLE");
            return title;
        }

        public string GetVersion()
        {
            FileStream icon = new FileStream(NdsFile, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(icon);
            SeekByte = BitConverter.ToInt32(BoundArray, 0);
            br.BaseStream.Position = SeekByte;
            // Three bytes are read at the base offset, but only the first two are used, as a
            // signed little-endian value formatted in decimal.
            bNDSVersion = br.ReadBytes(3);
            string version = Convert.ToString(BitConverter.ToInt16(bNDSVersion, 0));
            icon.Close();
            Console.WriteLine("BREAK: GETVER");
            return version;
        }

        public byte[] ReadRawIcon()
        {
            // The 2112-byte block starts at the base offset. ReadBytes returns a shorter array if
            // the file ends first, replacing this one.
            byte[] icon = new byte[2112];

            // Refreshes BoundArray itself, so this method does not depend on an earlier GetBounds
            // call.
            GetBounds();
            FileStream ROM = new FileStream(NdsFile, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(ROM);
            br.BaseStream.Position = BitConverter.ToInt32(BoundArray, 0);
            icon = br.ReadBytes(2112);
            ROM.Close();

            return icon;
        }

        public string U16ToString(byte[] Input)
        {
            try
            {
                // Uses a little-endian UTF-16 decoder that throws on invalid byte sequences, so a
                // malformed title goes to the catch block instead of producing replacement
                // characters.
                Decoder unicode_decoder = new UnicodeEncoding(false, true, true).GetDecoder();
                char[] converted = new char[unicode_decoder.GetCharCount(Input, 0, Input.Length, true)];
                unicode_decoder.GetChars(Input, 0, Input.Length, converted, 0, true);
                return new String(converted);
            }
            catch
            {
                // On decode failure the caller gets an empty string and Homebrew is set to true.
                MessageBox.Show("ERROR: Header Invalid..Probably Homebrew", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Homebrew = true;
                return "";
            }
        }
    }
}
