using System;
using System.Text;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


namespace Dravatia
{
    /// <summary>
    /// Builds a banner block in RAWIcon from a 16-colour bitmap and the New* strings, and patches
    /// the title, code and header fields directly in the ROM file named by NdsFile.
    /// </summary>
    class NdsIconBuilder
    {

        /// <summary>
        /// Path of the ROM; the title and country-code writers and FixHeaderAndLogoCRC open it with
        /// FileMode.Open, so it must name an existing file before either Build method or the header
        /// fix runs.
        /// </summary>
        public string NdsFile = "";

        public string NewRomTitle = "";
        public string NewEmbedTitle = "";
        public string NewCountryCode = "";
        public string NewVersion = "";


        /// <summary>
        /// Banner layout as this class fills it: bytes 0..1 version, 2..3 CRC, 32..543 tiled 4-bit
        /// pixels, 544..575 palette, then six 256-byte titles from 576 up to 2112.
        /// </summary>
        public byte[] RAWIcon = new byte[2112];
        public Bitmap BuildBitmap = new Bitmap(32, 32);
        byte[] bNDSPalette = new byte[32];
        public System.Drawing.Color[] BuildPalette = new System.Drawing.Color[16];
        

		/// <summary>
		/// Order matters: palette and pixels go into RAWIcon, then the titles are written, and only
		/// then is the CRC taken, because the CRC covers bytes 32..2111 and any later change would
		/// leave it stale.
		/// </summary>
		public bool BuildNdsIcon(Bitmap InputImage) //Only takes 32xX Bitmaps
        {
            Color Col;
            Col = new Color();
           

   

            int[,] intPalArray = new int[16, 3];
            int[,] IntImgArray = new int[32, 32];
            string[] StrPalBit = new string[16];

            // The palette size is checked, and the image must be at least 32×32 for GetPixel
            // below; a larger one gives its top-left 32×32.
            if (Convert.ToInt32(InputImage.Palette.Entries.GetLength(0)) == 16 && InputImage.Width >= 32 && InputImage.Height >= 32)
                {
                    //Copy to an array that the computer can understand                  
                    for (int i = 0; i < 16; i++)
                    {
                        // The palette is stored reversed, so intPalArray index i holds bitmap
                        // entry 15 - i; SelectPalette returns indices into this reversed order,
                        // and those are the values packed into the pixel data.
                        intPalArray[i, 0] = InputImage.Palette.Entries[15 - i].R;
                        intPalArray[i, 1] = InputImage.Palette.Entries[15 - i].G;
                        intPalArray[i, 2] = InputImage.Palette.Entries[15 - i].B;

                    }




                    // GetPixel takes the horizontal coordinate first, so IntImgArray's first index
                    // is the column and its second the row, which is how the tile loop below reads
                    // it.
                    for (int y = 0; y < 32; y++)
                    {
                        for (int x = 0; x < 32; x++)
                        {
                            Col = InputImage.GetPixel(y, x); ;
                            IntImgArray[y, x] = SelectPalette(Col, intPalArray);
                        }

                    }
                    for (int i = 0; i < 16; i++)
                    {
                        // Each colour becomes 16 characters: R, G and B as 5 bits each, least
                        // significant bit first, then a trailing "0".
                        StrPalBit[i] = RGBtoBitString(intPalArray[i, 0], intPalArray[i, 1], intPalArray[i, 2]);
                    }
                   
                    // Holds 32 eight-character halves, two per colour, in palette order.
                    string[] RevString= new string[32];
                    for (int rs = 0,x=0; rs < 16; rs++,x+=2)
                    {
                            RevString[x] = StrPalBit[rs].Substring(0, 8); ;
                            RevString[x + 1] = StrPalBit[rs].Substring(8, 8);
                    }

                    for (int i = 0; i < 32; i++)
                    {
                        // Reversing each half turns the string into a little-endian 15-bit colour
                        // R | G<<5 | B<<10. For example, R=31, G=0, B=0 gives the halves
                        // "11111000" and "00000000", which become the bytes 0x1F and 0x00.
                        RAWIcon[544+i] = Convert.ToByte(InvertString(RevString[i]), 2);
                    }

                    // Walks 16 tiles of 8×8 in a 4×4 grid, row by row; tile x covers rows (x/4)*8
                    // to +7 and columns (x%4)*8 to +7, so tile 5 spans rows 8..15 and columns
                    // 8..15.
                    for (int x = 0, ctr = 0; x < 16; x++)
                    {
                        for (int y = (x / 4) * 8; y < ((x / 4) * 8) + 8; y++)
                        {
                            for (int x2 = (x % 4) * 8; x2 < ((x % 4) * 8) + 8; x2++)
                            {
                                string colstring = "";
                                // Odd columns are skipped because each even column x2 also
                                // consumes column x2+1 as the high nibble of the same byte.
                                if (x2 % 2 == 1)
                                {
                                    ;
                                }
                                else
                                {
                                    // Right pixel in the high nibble, left pixel in the low
                                    // nibble: indices 3 (left) and 10 (right) give "1010" +
                                    // "0011", which is 0xA3.
                                    colstring = colstring + ValueTo4BitString(IntImgArray[x2 + 1, y]) +
                                    ValueTo4BitString(IntImgArray[x2, y]);
                                    InvertString(colstring);
                                    // ctr runs from 0 to 511 (16 tiles × 32 bytes), so the pixel
                                    // data fills bytes 32..543 and ends just before the palette at
                                    // 544.
                                    RAWIcon[ctr + 32] = Convert.ToByte(colstring, 2);
                                    ctr++;
                                }
                            }

                        }
                    }
                    //we've built the palette but now we need to write the strings...
                    WriteEmbedTitle();//embed title

                    // Unlike the embed title, these two write straight into the ROM file, not into
                    // RAWIcon.
                    WriteRomTitle(); //first part
                    WriteCountryCode();

                    byte[] bytCRC = new byte[2];
                    byte[] bytVer = new byte[2];
                    // BitConverter.GetBytes(1) returns four bytes; on a little-endian host the
                    // first two are 01 00, which is version 1.
                    bytVer = BitConverter.GetBytes(1);
                    RAWIcon[0] = bytVer[0];
                    RAWIcon[1] = bytVer[1];
                    // The CRC value is a ulong; only its low two bytes are kept.
                    bytCRC = BitConverter.GetBytes(GetBannerCRC());
                    RAWIcon[2] = bytCRC[0];
                    RAWIcon[3] = bytCRC[1];

                    

                    
                    return true;

                }
                else
                {
                    // The bitmap is rejected here, and NdsFile is cleared on this path.
                    MessageBox.Show("Error: Bitmap must be 32 x 32 and have a pallete of 16 colours.", "ERROR",
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    NdsFile = "";
                    return false;
                }
        }

        public bool BuildNdsIconNoImage()
        {

            // Starts from the icon bytes that NdsIcon.ReadRawIcon returns for the same file and
            // keeps its pixels and palette. The result must be at least 2112 bytes long, because
            // the title writes and the CRC below index up to that end.
            NdsIcon ni = new NdsIcon();
            ni.NdsFile = this.NdsFile;
            RAWIcon = ni.ReadRawIcon();

            //we've built the palette but now we need to write the strings...
            WriteEmbedTitle();//embed title

            WriteRomTitle(); //first part
            WriteCountryCode();

            byte[] bytCRC = new byte[2];
            byte[] bytVer = new byte[2];
            bytVer = BitConverter.GetBytes(1);
            RAWIcon[0] = bytVer[0];
            RAWIcon[1] = bytVer[1];
            bytCRC = BitConverter.GetBytes(GetBannerCRC());
            RAWIcon[2] = bytCRC[0];
            RAWIcon[3] = bytCRC[1];
            return true;
        }

        public void FixHeaderAndLogoCRC()
        {
            // 350 bytes is everything before the header CRC at 0x15E; the 352-byte copy also
            // includes the two CRC bytes, so they can be written back together.
            byte[] ndsFile = new byte[350];
            byte[] ndsslice = new byte[156];
            byte[] ndsheader = new byte[352];
            CRCTool crchelper = new CRCTool();
            crchelper.Init(CRCTool.CRCCode.CRC16);

            //read the original header
            FileStream readStream = new FileStream(NdsFile, System.IO.FileMode.Open);
            BinaryReader br = new BinaryReader(readStream);
            br.BaseStream.Position = 0;
            ndsFile = br.ReadBytes(350);//first 350 bytes of the original nds file
            br.BaseStream.Position = 0;
            ndsheader = br.ReadBytes(352);
            // 0xC0 + 156 = 0x15C, so the logo slice ends exactly where the logo CRC begins.
            br.BaseStream.Position = 0xC0;
            ndsslice = br.ReadBytes(156);


            //force the logo - logo bytes are the 156 bytes starting at 0xC0
            if(Properties.Settings.Default.forcelogo)
            {
                ndsslice = NintendoLogo();
            }


            // Whether forced or not, the slice is copied back into the header copy at its own
            // offset.
            ndsslice.CopyTo(ndsFile, 0xC0);
            byte[] bytOut = new byte[4];
            
            //match used ROM size to the file length
            if (Properties.Settings.Default.headersize)
            {
                // readStream.Length is a long; only its low 4 bytes are kept at 0x80..0x83.
                bytOut = BitConverter.GetBytes(readStream.Length);
                // A file of 0x123456 bytes gives 56 34 12 00 at 0x80..0x83.
                ndsFile[0x80] = bytOut[0];
                ndsFile[0x81] = bytOut[1];
                ndsFile[0x82] = bytOut[2];
                ndsFile[0x83] = bytOut[3];
            }

            // The read stream must be closed before the second FileStream opens the same file for
            // writing; its Length has already been read above.
            readStream.Close();

            //fix logo CRC
            if (Properties.Settings.Default.checksum)
            {
                // The logo CRC lands at 0x15C..0x15D, inside the first 350 bytes, so it becomes
                // part of the header CRC computed later.
                bytOut = BitConverter.GetBytes(crchelper.crcbitbybit(ndsslice));
                ndsFile[0x15C] = bytOut[0];
                ndsFile[0x15D] = bytOut[1];
            }

            //Change maker code
            System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
            // These two bytes at 0x10..0x11 are written every time, whatever the settings.
            utf8.GetBytes("KX",0, 2, bytOut, 0);
            ndsFile[0x10] = bytOut[0];
            ndsFile[0x11] = bytOut[1];

            //change unit code
            if (Properties.Settings.Default.unitcode)
            {
                bytOut = BitConverter.GetBytes(0);
                ndsFile[0x12] = bytOut[0];
            }

            //change header size
            if (Properties.Settings.Default.headersize)
            {
                // 0x4000 is stored little-endian as 00 40 00 00 at 0x84..0x87.
                bytOut = BitConverter.GetBytes(0x4000);
                ndsFile[0x84] = bytOut[0];
                ndsFile[0x85] = bytOut[1];
                ndsFile[0x86] = bytOut[2];
                ndsFile[0x87] = bytOut[3];
            }

            //Write the header back and recalculate header CRC
            ndsFile.CopyTo(ndsheader, 0);
            if (Properties.Settings.Default.checksum)
            {
                // The header CRC covers bytes 0..0x15D after every edit above, including the new
                // logo CRC.
                ulong head = crchelper.crcbitbybit(ndsFile);
                bytOut = BitConverter.GetBytes(head);
                ndsheader[0x15E] = bytOut[0];
                ndsheader[0x15F] = bytOut[1];
            }
            FileStream writeStream = new FileStream(NdsFile, System.IO.FileMode.Open);
            BinaryWriter bw = new BinaryWriter(writeStream);
            bw.BaseStream.Position = 0;
            // Only the first 352 bytes of the ROM are rewritten; the rest of the file is
            // untouched.
            bw.Write(ndsheader);
            writeStream.Close();
        }

        public ulong GetBannerCRC()
        {
            // 2080 = 2112 − 32: the CRC covers everything after the 32-byte banner header.
            byte[] NdsHeader = new byte[2080];
            for (int i = 0; i < 2080; i++)
            {
                NdsHeader[i] = RAWIcon[i + 32];
                
            }
            CRCTool crchelper = new CRCTool();
            crchelper.Init(CRCTool.CRCCode.CRC16);
            return crchelper.crcbitbybit(NdsHeader);
            
        }

        /// <summary>
        /// Reverses the characters; the colour code relies on this to switch between most- and
        /// least-significant-bit-first order.
        /// </summary>
        public string InvertString(string input)
        {
            string output = "";
            for (int i = 0; i < input.Length; i++)
            {
                string temp = "";
                temp=input.Substring(input.Length - (i+1), 1);
                output = output + temp;
            }
            return output;
        }


        /// <summary>
        /// Returns the fixed 156-byte table that the forcelogo option copies over 0xC0..0x15B.
        /// </summary>
        private static byte[] NintendoLogo()
        {
            return new byte[]{ 
                0x24, 0xFF, 0xAE, 0x51, 0x69, 0x9A, 0xA2, 0x21,
                0x3D, 0x84, 0x82, 0x0A, 0x84, 0xE4, 0x09, 0xAD,
                0x11, 0x24, 0x8B, 0x98, 0xC0, 0x81, 0x7F, 0x21,
                0xA3, 0x52, 0xBE, 0x19, 0x93, 0x09, 0xCE, 0x20,
                0x10, 0x46, 0x4A, 0x4A, 0xF8, 0x27, 0x31, 0xEC,
                0x58, 0xC7, 0xE8, 0x33, 0x82, 0xE3, 0xCE, 0xBF,
                0x85, 0xF4, 0xDF, 0x94, 0xCE, 0x4B, 0x09, 0xC1,
                0x94, 0x56, 0x8A, 0xC0, 0x13, 0x72, 0xA7, 0xFC,
                0x9F, 0x84, 0x4D, 0x73, 0xA3, 0xCA, 0x9A, 0x61,
                0x58, 0x97, 0xA3, 0x27, 0xFC, 0x03, 0x98, 0x76,
                0x23, 0x1D, 0xC7, 0x61, 0x03, 0x04, 0xAE, 0x56,
                0xBF, 0x38, 0x84, 0x00, 0x40, 0xA7, 0x0E, 0xFD,
                0xFF, 0x52, 0xFE, 0x03, 0x6F, 0x95, 0x30, 0xF1,
                0x97, 0xFB, 0xC0, 0x85, 0x60, 0xD6, 0x80, 0x25,
                0xA9, 0x63, 0xBE, 0x03, 0x01, 0x4E, 0x38, 0xE2,
                0xF9, 0xA2, 0x34, 0xFF, 0xBB, 0x3E, 0x03, 0x44,
                0x78, 0x00, 0x90, 0xCB, 0x88, 0x11, 0x3A, 0x94,
                0x65, 0xC0, 0x7C, 0x63, 0x87, 0xF0, 0x3C, 0xAF,
                0xD6, 0x25, 0xE4, 0x8B, 0x38, 0x0A, 0xAC, 0x72,
                0x21, 0xD4, 0xF8, 0x07 
            };
        }

        /// <summary>
        /// For a pure red input (255, 0, 0) this gives "11111" + "00000" + "00000" + "0".
        /// </summary>
        public string RGBtoBitString(int red, int green, int blue)
        {
            string tempString = "";
            tempString = tempString + ValueTo5BitString(red);
            tempString = tempString + ValueTo5BitString(green);
            tempString = tempString + ValueTo5BitString(blue);
            tempString = tempString + "0"; //alpha
            return tempString;
        }

        /// <summary>
        /// Matches by joining the decimal R, G and B into one comma-separated string, so only the
        /// same colour compares equal; a colour with no match maps to index 0.
        /// </summary>
        private int SelectPalette(Color color, int[,] PaletteArray)
        {
            for (int i = 0; i < 16; i++)
            {
                string paletcolor = Convert.ToString(PaletteArray[i, 0]) + "," + Convert.ToString(PaletteArray[i, 1]) + "," + Convert.ToString(PaletteArray[i, 2]);
                string tempString = Convert.ToString(color.R) + "," + Convert.ToString(color.G) + "," + Convert.ToString(color.B);
                if (paletcolor == tempString)
                {
                    return i;
                }
            }
            return 0;

        }

        public void SetOptions(bool checksumO, bool lenpointerO, bool unitcodeO, bool headersizeO, bool forcecrcO)
        {
            // Stored under the names FixHeaderAndLogoCRC reads; its headersize also sets the
            // used ROM size (the length pointer at 0x80).
            Properties.Settings.Default.checksum = checksumO;
            Properties.Settings.Default.headersize = headersizeO || lenpointerO;
            Properties.Settings.Default.unitcode = unitcodeO;
            Properties.Settings.Default.forcelogo = forcecrcO;
            Properties.Settings.Default.Save();
        }

        public byte[] StringtoU16(string Input)
        {
            // The arguments select little-endian UTF-16 and throw on invalid input. GetBytes never
            // emits the byte-order mark, so each character takes 2 bytes, or 4 for a surrogate
            // pair.
            UnicodeEncoding utf16 = new UnicodeEncoding(false,true,true);
            byte[] bytOut = new byte[256];
            bytOut = utf16.GetBytes(Input);
            return bytOut;
        }

        /// <summary>
        /// Builds the bits most significant first, so 10 gives "1010"; only values 0..15 fit, and
        /// the palette indices from SelectPalette stay in that range.
        /// </summary>
        public string ValueTo4BitString(int input)
        {
            string tempString = "";
            for (int i = 0; i < 4; i++)
            {
                if ((input - Convert.ToInt16(Math.Pow(2, 3 - i))) >= 0)
                {
                    tempString = tempString + "1";
                    input = input - Convert.ToInt16(Math.Pow(2, 3 - i));
                }
                else
                {
                    tempString = tempString + "0";
                }
            }
            return tempString;
        }

        public string ValueTo5BitString(int input)
        {
            string tempString = "";
            float tempFlo = input;
            // Scales 0..255 to 0..31. Convert.ToInt16 rounds to the nearest value, with ties to
            // even, so 128 becomes 15.56 and then 16.
            tempFlo = tempFlo / 255 * 31;
            input = Convert.ToInt16(tempFlo);
            for (int i = 0; i < 5; i++)
            {
                if ((input - Convert.ToInt16(Math.Pow(2, 4 - i))) >= 0)
                {
                    tempString = tempString + "1";
                    input = input - Convert.ToInt16(Math.Pow(2, 4 - i));
                }
                else
                {
                    tempString = tempString + "0";
                }
            }
            // Returned least significant bit first, so 16 ("10000") comes back as "00001".
            return InvertString(tempString);
        }

        private void WriteCountryCode()
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            byte[] bytCode = new byte[4];
            // Pads with 'X' to four characters and writes as many of them as fit whole in the four
            // bytes at file offset 12; anything after the fourth character is dropped.
            string NCC = NewCountryCode.PadRight(4, 'X');
            utf8.GetEncoder().Convert(NCC.ToCharArray(), 0, 4, bytCode, 0, 4, true, out int charsUsed, out int bytesUsed, out bool completed);
            FileStream oFile = new FileStream(NdsFile, System.IO.FileMode.Open);
            // Offset 12 is patched directly in the ROM file; RAWIcon is not involved.
            oFile.Position = 12;
            oFile.Write(bytCode, 0, 4);
            oFile.Close();
        }

        public void WriteEmbedTitle()
        {

            int i, start;
            // 576 = 32-byte header + 512 pixel bytes + 32 palette bytes.
            start = 288 + 288;
            byte[] b = new byte[256];
            b = StringtoU16(NewEmbedTitle);
            // Titles longer than 128 UTF-16 units are cut at 256 bytes; shorter ones are padded
            // with zeros.
            Array.Resize<byte>(ref b, 256);
            for (i = NewEmbedTitle.Length * 2; i < 256; i++)
            {
                b[i] = 0x00;
            }

            for (i=0;i<6;i++){
                // Six copies go into the slots at 576, 832, …, 1856; the last one ends exactly at
                // byte 2112.
                b.CopyTo(RAWIcon,start+256*i);
            }
        }

        /// <summary>
        /// Copies as many of the first 11 characters, space-padded, as fit whole in 11 bytes into
        /// file offset 0; byte 11 stays zero because it is never written.
        /// </summary>
        private void WriteRomTitle()
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            byte[] bytTitle = new byte[12];
            string NRT = NewRomTitle.PadRight(12, ' ');
            utf8.GetEncoder().Convert(NRT.ToCharArray(), 0, 11, bytTitle, 0, 11, true, out int charsUsed, out int bytesUsed, out bool completed);
            FileStream oFile = new FileStream(NdsFile, System.IO.FileMode.Open);
            oFile.Position = 0;
            oFile.Write(bytTitle, 0, 12);
            oFile.Close();
        }
    }

}
