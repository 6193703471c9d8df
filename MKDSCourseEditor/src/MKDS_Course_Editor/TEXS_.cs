/*
 * Loads a file, finds the TEXS block inside it and parses its records into the struct held in sp:
 * TEXO records that name a texture and its palette, IMGO records that hold pixels, and PLTO
 * records that hold colours. Choosing a list entry decodes that image from one of seven pixel
 * formats into a preview bitmap. The import handlers turn a picture into one of those formats and
 * store it back into the same slots; the 4x4-texel and direct-colour imports run on a
 * BackgroundWorker. List position i selects TEXO[i], IMGO[i] and PLTO[i] together, and the order
 * list records the sequence of record kinds so saving writes them back in the order they were
 * read. Saving overwrites the loaded file, copies the bytes around the block back unchanged and
 * patches the block length last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using NAudio.Utils;
using NSMBe4;
using Tinke;
using System.Drawing.Imaging;

namespace MKDS_Course_Editor
{
    public partial class TEXS_ : Form
    {
        /// <summary>
        /// Path read when the form loads, and overwritten as a whole by the save button.
        /// </summary>
        private string file;
        /// <summary>
        /// Parsed contents of the TEXS block, shared by the preview, every import path and the
        /// save. Its arrays stay null when the file holds no TEXS tag.
        /// </summary>
        TEXS sp;
        /// <summary>
        /// Worker of the 4x4-texel or direct-colour import in progress, kept so the Stop button can
        /// ask it to cancel; null when none runs. Only one is tracked, so starting a second import
        /// replaces the reference.
        /// </summary>
        BackgroundWorker bwr = null;

        /// <summary>
        /// Fixed 256-colour table built by the constructor.
        /// </summary>
        Color[] palette = new Color[256];
        Color[] palette_org = new Color[256];

        /// <summary>
        /// Bits per pixel, indexed by texture format 0-7. Formats 1, 4 and 6 use one byte per
        /// pixel, 2 uses 2 bits, 3 uses 4 bits, 7 uses 16 bits; the 8 for format 5 is not used by
        /// the import paths.
        /// </summary>
        int[] bpp = new int[] { 0, 8, 2, 4, 8, 2, 8, 16 };

        /// <summary>
        /// Stores the path and builds the controls; the file itself is read later, by spa_Load,
        /// when the form loads.
        /// </summary>
        public TEXS_(string file)
        {
            this.file = file;
            InitializeComponent();
            int p = 0;
            // Fills the 256 entries as a grid of 8 red steps, 8 green steps and 4 blue steps (8 *
            // 8 * 4 = 256): red and green run 0, 32 ... 224, blue runs 0, 64, 128, 192, and blue
            // changes fastest. Entry 5 is therefore (0, 32, 64).
            for (int i = 0; i < 256; i += 32)
                for (int j = 0; j < 256; j += 32)
                    for (int k = 0; k < 256; k += 64)
                        palette[p++] = Color.FromArgb(i, j, k);

            // This assigns the array reference, so palette_org and palette name one array
            // afterwards, not two copies.
            palette_org = palette;
        }

        /// <summary>
        /// In-memory form of a TEXS block: the header, the records grouped by kind into three
        /// arrays, the order they appeared in, and the raw bytes before and after the block, so a
        /// save can rebuild the file around it.
        /// </summary>
        public struct TEXS
        {
            /// <summary>
            /// Last four bytes read by the tag search; "TEXS" once the block was found.
            /// </summary>
            public string Magic;
            /// <summary>
            /// Byte count of the block after its tag and this field. Parsing stops at the block
            /// start plus this value plus 8, and the save recomputes it.
            /// </summary>
            public int Length;
            /// <summary>
            /// Used as the size of both the TEXO and IMGO arrays, so it has to cover every TEXO and
            /// every IMGO record in the block.
            /// </summary>
            public Int16 Unknown1;
            /// <summary>
            /// Used as the size of the PLTO array. Palettes are stored at their image's index, so
            /// it has to be larger than the highest such index.
            /// </summary>
            public Int16 Unknown2;
            /// <summary>
            /// Written back unchanged; otherwise read only to number the list when the block has no
            /// TEXO records.
            /// </summary>
            public int NrTex;



            /// <summary>
            /// Texture records in list order; the preview and the imports reach TEXO, IMGO and PLTO
            /// with the same index.
            /// </summary>
            public TEXo[] TEXO;
            public IMGo[] IMGO;
            public PLTo[] PLTO;

            /// <summary>
            /// Kind of each record in file order: 0 TEXO, 1 IMGO, 2 PLTO. The save walks this list
            /// and takes the next record of each kind, so order 0,1,2,0,1 is written as TEXO[0],
            /// IMGO[0], PLTO[0], TEXO[1], IMGO[1] when IMGO[0] is not format 7.
            /// </summary>
            public List<Int32> order;

            /// <summary>
            /// Every byte of the file ahead of the TEXS tag, written back verbatim first; its
            /// length fixes where the block length is patched on save.
            /// </summary>
            public Byte[] before;
            /// <summary>
            /// Every byte after the block, written back verbatim after the records.
            /// </summary>
            public Byte[] beafter;

            /// <summary>
            /// One image record. Every import recomputes Lenght as 8 + Stringlength + 16 +
            /// spDataLength + imgLength.
            /// </summary>
            public struct IMGo
            {
                public string Magic;
                public int Lenght;
                public string NameMagic;
                public int Stringlength;
                public string Name;
                /// <summary>
                /// Pixel format 1 to 7, which selects the preview decoder: 1 A3I5, 2 four colours,
                /// 3 sixteen colours, 4 256 colours, 5 4x4-texel, 6 A5I3, 7 direct colour, as the
                /// import menu labels them.
                /// </summary>
                public int TexFormat;
                public Int16 Width;
                public Int16 Height;
                public Int16 Unknown1;
                public byte Color0;
                public byte Unknown2;
                /// <summary>
                /// Byte length of Image as stored, taken after LZ77 compression when Unknown4 is 1.
                /// </summary>
                public int imgLength;
                /// <summary>
                /// Byte length of spData. The 4x4-texel import fills it with the per-block palette
                /// words, and the other imports set it to 0.
                /// </summary>
                public int spDataLength;
                /// <summary>
                /// When 1, Image is LZ77-compressed: the format 3 preview decompresses it, and
                /// every import compresses the new pixels.
                /// </summary>
                public int Unknown4;
                public byte[] Image;
                public byte[] spData;
            }
            /// <summary>
            /// One palette record, stored at the index of the image it belongs to. The save sets
            /// Magic to null when that image no longer uses a palette.
            /// </summary>
            public struct PLTo
            {
                public string Magic;
                public int Lenght;
                public string NameMagic;
                public int Stringlength;
                public string Name;
                /// <summary>
                /// Palette size in bytes, two per colour as the imports set it; a 16-colour palette
                /// gives 32.
                /// </summary>
                public int Pallength;
                public int Unknown;
                /// <summary>
                /// Colours decoded from BGR555. The slot of a format 7 image is null after loading,
                /// because no PLTO record is read into it.
                /// </summary>
                public Color[] Pal;
            }
            /// <summary>
            /// One texture record naming its image and, optionally, its palette; its TexName
            /// becomes the list entry.
            /// </summary>
            public struct TEXo
            {
                public string Magic;
                public int Lenght;
                public int Unknown1;
                public int Unknown2;
                public string NameMagic1;
                public int Stringlength1;
                public string TexName;
                /// <summary>
                /// "NAME" when a palette-name entry follows the texture name. On save it decides
                /// whether PalName is written.
                /// </summary>
                public string NameMagic2;
                public int Stringlength2;
                public string PalName;
            }
        }

        /// <summary>
        /// Parses the file into sp and fills the list. The steps match the static Read with list
        /// filling added, so a change to the record layout has to be made in both.
        /// </summary>
        private void spa_Load(object sender, EventArgs e)
        {
            // The whole file is read into memory, so the positions used below are file offsets.
            EndianBinaryReader er = new EndianBinaryReader(new MemoryStream(File.ReadAllBytes(file)), Endianness.LittleEndian);
            sp = new TEXS();
            bool f = false;
            int addit = 0;

            // The TEXS tag is searched for at every 4-byte step, so it must start on a 4-byte
            // boundary; the search stops with 4 bytes or fewer left. If it is never found, addit
            // stays 0, nothing is copied into the prefix, and the form shows an empty list.
            while (er.BaseStream.Length - er.BaseStream.Position > 4)
            {
                sp.Magic = er.ReadString(Encoding.ASCII, 4);
                if (sp.Magic == "TEXS")
                {
                    // addit is the offset of the TEXS tag, which is also the length of the prefix.
                    // For a tag at offset 12 the position is 16 after the read, so addit is 12.
                    addit = (int)er.BaseStream.Position - 4;
                    f = true;
                    break;
                }
            }
            // Rewinds so the prefix can be copied; the four-byte read after it skips the tag,
            // leaving the reader at the header.
            er.BaseStream.Position = 0;
            sp.before = er.ReadBytes(addit);
            er.ReadBytes(4);
            if (sp.Magic == "TEXS" && f)
            {
                // Header after the tag: the length, two 16-bit counts and NrTex, 12 bytes in all,
                // so the first record starts 16 bytes after the tag.
                sp.Length = er.ReadInt32();
                sp.Unknown1 = er.ReadInt16();
                sp.Unknown2 = er.ReadInt16();
                sp.NrTex = er.ReadInt32();
                sp.TEXO = new TEXS.TEXo[sp.Unknown1];
                sp.IMGO = new TEXS.IMGo[sp.Unknown1];
                sp.PLTO = new TEXS.PLTo[sp.Unknown2];
                sp.order = new List<int>();
                // t, m and n are the next free slots of TEXO, IMGO and PLTO; n can jump ahead past
                // format 7 images.
                int t = 0, m = 0, n = 0;
                // Stops exactly at the block end: the tag offset plus Length plus the 8 bytes of
                // tag and length field. Four bytes that match none of the cases are passed over,
                // and the next four are tried.
                while (er.BaseStream.Position != addit + sp.Length + 8)
                {

                    switch (er.ReadString(Encoding.ASCII, 4))
                    {
                        case "TEXO":
                            sp.TEXO[t].Magic = "TEXO";
                            sp.TEXO[t].Lenght = er.ReadInt32();
                            // Skips eight bytes between the record length and the first name
                            // entry.
                            er.ReadBytes(8);
                            // A name entry is a four-byte tag, a 32-bit length and that many ASCII
                            // bytes; a 6-letter name takes 14 bytes.
                            sp.TEXO[t].NameMagic1 = er.ReadString(Encoding.ASCII, 4);
                            sp.TEXO[t].Stringlength1 = er.ReadInt32();
                            sp.TEXO[t].TexName = er.ReadString(Encoding.ASCII, sp.TEXO[t].Stringlength1);
                            sp.TEXO[t].NameMagic2 = er.ReadString(Encoding.ASCII, 4);
                            if (sp.TEXO[t].NameMagic2 == "NAME")
                            {
                                sp.TEXO[t].Stringlength2 = er.ReadInt32();
                                sp.TEXO[t].PalName = er.ReadString(Encoding.ASCII, sp.TEXO[t].Stringlength2);
                            }
                            else
                            {
                                // These four bytes are the tag of the next record, so the reader
                                // steps back and the switch reads them again.
                                er.BaseStream.Position -= 4;
                            }
                            // List positions follow TEXO order, and the preview uses the same
                            // position in IMGO and PLTO, which pairs the k-th texture with the
                            // k-th image and palette.
                            listBox1.Items.Add(sp.TEXO[t].TexName);
                            t++;
                            sp.order.Add(0);
                            break;
                        case "IMGO":
                            sp.IMGO[m].Magic = "IMGO";
                            sp.IMGO[m].Lenght = er.ReadInt32();
                            sp.IMGO[m].NameMagic = er.ReadString(Encoding.ASCII, 4);
                            sp.IMGO[m].Stringlength = er.ReadInt32();
                            sp.IMGO[m].Name = er.ReadString(Encoding.ASCII, sp.IMGO[m].Stringlength);
                            // Fixed image header after the name: format, width, height, a 16-bit
                            // field, two single bytes, the two data lengths and the compression
                            // flag, 24 bytes in all.
                            sp.IMGO[m].TexFormat = er.ReadInt32();
                            sp.IMGO[m].Width = er.ReadInt16();
                            sp.IMGO[m].Height = er.ReadInt16();
                            sp.IMGO[m].Unknown1 = er.ReadInt16();

                            sp.IMGO[m].Color0 = er.ReadByte();
                            sp.IMGO[m].Unknown2 = er.ReadByte();
                            sp.IMGO[m].imgLength = er.ReadInt32();
                            sp.IMGO[m].spDataLength = er.ReadInt32();
                            sp.IMGO[m].Unknown4 = er.ReadInt32();

                            // The pixel bytes are followed directly by spDataLength further bytes,
                            // which format 5 decodes as its per-block palette words.
                            sp.IMGO[m].Image = er.ReadBytes(sp.IMGO[m].imgLength);
                            sp.IMGO[m].spData = er.ReadBytes(sp.IMGO[m].spDataLength);
                            m++;
                            sp.order.Add(1);
                            break;
                        case "PLTO":
                            // A PLTO record goes with the image at the same index; a direct-colour
                            // (format 7) image has no palette, so the palette slot of each one is
                            // skipped and left empty, keeping PLTO[i] paired with IMGO[i].
                            while (sp.IMGO[n].TexFormat == 7)
                                n++;
                            // The skip reads TexFormat from images already parsed. A slot whose
                            // IMGO record has not been read yet still has format 0, so the skip
                            // only takes effect for images read before the palette.
                            sp.PLTO[n].Magic = "PLTO";
                            sp.PLTO[n].Lenght = er.ReadInt32();
                            sp.PLTO[n].NameMagic = er.ReadString(Encoding.ASCII, 4);
                            sp.PLTO[n].Stringlength = er.ReadInt32();
                            sp.PLTO[n].Name = er.ReadString(Encoding.ASCII, sp.PLTO[n].Stringlength);
                            sp.PLTO[n].Pallength = er.ReadInt32();
                            sp.PLTO[n].Unknown = er.ReadInt32();


                            // Pallength bytes become the palette's colours, two bytes each.
                            sp.PLTO[n].Pal = Convertir.BGR555(er.ReadBytes(sp.PLTO[n].Pallength));
                            n++;
                            sp.order.Add(2);
                            break;
                    }
                }
                // A block with no TEXO records still gets NrTex entries, numbered from 0, so
                // images can be selected by position.
                if (listBox1.Items.Count == 0)
                    for (int i = 0; i < sp.NrTex; i++)
                        listBox1.Items.Add(i);

                // Everything from the block end to the end of the file is kept for the save.
                sp.beafter = er.ReadBytes((int)(er.BaseStream.Length - er.BaseStream.Position));
                er.Close();
            }
            else
                er.Close();
        }

        /// <summary>
        /// Parses a file the same way as spa_Load, but returns the struct and uses no control, so
        /// it works without a form. Without a TEXS tag the result has null arrays, a null order and
        /// an empty prefix.
        /// </summary>
        public static TEXS Read(string file)
        {
            EndianBinaryReader er = new EndianBinaryReader(new MemoryStream(File.ReadAllBytes(file)), Endianness.LittleEndian);
            TEXS data = new TEXS();
            bool f = false;
            int addit = 0;

            while (er.BaseStream.Length - er.BaseStream.Position > 4)
            {
                data.Magic = er.ReadString(Encoding.ASCII, 4);
                if (data.Magic == "TEXS")
                {
                    addit = (int)er.BaseStream.Position - 4;
                    f = true;
                    break;
                }
            }
            er.BaseStream.Position = 0;
            data.before = er.ReadBytes(addit);
            er.ReadBytes(4);
            if (data.Magic == "TEXS" && f)
            {
                data.Length = er.ReadInt32();
                data.Unknown1 = er.ReadInt16();
                data.Unknown2 = er.ReadInt16();
                data.NrTex = er.ReadInt32();
                data.TEXO = new TEXS.TEXo[data.Unknown1];
                data.IMGO = new TEXS.IMGo[data.Unknown1];
                data.PLTO = new TEXS.PLTo[data.Unknown2];
                data.order = new List<int>();
                int t = 0, m = 0, n = 0;
                while (er.BaseStream.Position != addit + data.Length + 8)
                {
                    switch (er.ReadString(Encoding.ASCII, 4))
                    {
                        case "TEXO":
                            data.TEXO[t].Magic = "TEXO";
                            data.TEXO[t].Lenght = er.ReadInt32();
                            er.ReadBytes(8);
                            data.TEXO[t].NameMagic1 = er.ReadString(Encoding.ASCII, 4);
                            data.TEXO[t].Stringlength1 = er.ReadInt32();
                            data.TEXO[t].TexName = er.ReadString(Encoding.ASCII, data.TEXO[t].Stringlength1);
                            data.TEXO[t].NameMagic2 = er.ReadString(Encoding.ASCII, 4);
                            if (data.TEXO[t].NameMagic2 == "NAME")
                            {
                                data.TEXO[t].Stringlength2 = er.ReadInt32();
                                data.TEXO[t].PalName = er.ReadString(Encoding.ASCII, data.TEXO[t].Stringlength2);
                            }
                            else
                            {
                                er.BaseStream.Position -= 4;
                            }
                            // No list entry is made here; t still counts the TEXO slots.
                            t++;
                            data.order.Add(0);
                            break;
                        case "IMGO":
                            data.IMGO[m].Magic = "IMGO";
                            data.IMGO[m].Lenght = er.ReadInt32();
                            data.IMGO[m].NameMagic = er.ReadString(Encoding.ASCII, 4);
                            data.IMGO[m].Stringlength = er.ReadInt32();
                            data.IMGO[m].Name = er.ReadString(Encoding.ASCII, data.IMGO[m].Stringlength);
                            data.IMGO[m].TexFormat = er.ReadInt32();
                            data.IMGO[m].Width = er.ReadInt16();
                            data.IMGO[m].Height = er.ReadInt16();
                            data.IMGO[m].Unknown1 = er.ReadInt16();

                            data.IMGO[m].Color0 = er.ReadByte();
                            data.IMGO[m].Unknown2 = er.ReadByte();
                            data.IMGO[m].imgLength = er.ReadInt32();
                            data.IMGO[m].spDataLength = er.ReadInt32();
                            data.IMGO[m].Unknown4 = er.ReadInt32();

                            data.IMGO[m].Image = er.ReadBytes(data.IMGO[m].imgLength);
                            data.IMGO[m].spData = er.ReadBytes(data.IMGO[m].spDataLength);
                            m++;
                            data.order.Add(1);
                            break;
                        case "PLTO":
                            while (data.IMGO[n].TexFormat == 7)
                                n++;

                            data.PLTO[n].Magic = "PLTO";
                            data.PLTO[n].Lenght = er.ReadInt32();
                            data.PLTO[n].NameMagic = er.ReadString(Encoding.ASCII, 4);
                            data.PLTO[n].Stringlength = er.ReadInt32();
                            data.PLTO[n].Name = er.ReadString(Encoding.ASCII, data.PLTO[n].Stringlength);
                            data.PLTO[n].Pallength = er.ReadInt32();
                            data.PLTO[n].Unknown = er.ReadInt32();
                            data.PLTO[n].Pal = Convertir.BGR555(er.ReadBytes(data.PLTO[n].Pallength));
                            n++;
                            data.order.Add(2);
                            break;
                    }
                }

                data.beafter = er.ReadBytes((int)(er.BaseStream.Length - er.BaseStream.Position));
                er.Close();
            }
            else
                er.Close();

            return data;
        }


        /// <summary>
        /// Decodes the selected image into a new bitmap and shows it. Pixel i of the row-major data
        /// goes to x = i mod Width (written as i minus i / Width * Width) and y = i / Width; for
        /// Width 8, pixel 19 lands at (3, 2). Palette colours come from the PLTO at the same list
        /// position.
        /// </summary>
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Pixel count, and so the number of loop steps in the per-pixel formats.
            int result = sp.IMGO[listBox1.SelectedIndex].Height * sp.IMGO[listBox1.SelectedIndex].Width;
            Bitmap BB1 = new Bitmap(sp.IMGO[listBox1.SelectedIndex].Width, sp.IMGO[listBox1.SelectedIndex].Height);
            // An exception while decoding, such as reading past the end of Image or Pal, leaves
            // the switch, and whatever was drawn up to then is still shown.
            try
            {
                switch (sp.IMGO[listBox1.SelectedIndex].TexFormat)
                {
                    case 1:
                        for (int i = 0; i < result; i++)
                        {
                            // A3I5: the low five bits index the palette and the top three bits are
                            // alpha. The 0 to 7 alpha is spread to 0 to 248: 7 gives (28 + 3) * 8
                            // = 248, and 1 gives 4 * 8 = 32.
                            int a = sp.IMGO[listBox1.SelectedIndex].Image[i] & 0x1F;
                            int p = sp.IMGO[listBox1.SelectedIndex].Image[i] >> 5;
                            p = (p * 4 + p / 2) * 8;
                            Color a2 = Color.FromArgb(p, sp.PLTO[listBox1.SelectedIndex].Pal[a]);
                            BB1.SetPixel(i - (i / sp.IMGO[listBox1.SelectedIndex].Width * sp.IMGO[listBox1.SelectedIndex].Width), i / sp.IMGO[listBox1.SelectedIndex].Width, a2);

                        }
                        break;
                    case 2:
                        for (int i = 0; i < result; i++)
                        {
                            // Four pixels per byte, lowest two bits first: pixel 5 is in byte 1,
                            // shifted right by 2.
                            uint a = sp.IMGO[listBox1.SelectedIndex].Image[i / 4];
                            a = (a >> ((i % 4) << 1)) & 3;
                            BB1.SetPixel(i - (i / sp.IMGO[listBox1.SelectedIndex].Width * sp.IMGO[listBox1.SelectedIndex].Width), i / sp.IMGO[listBox1.SelectedIndex].Width, sp.PLTO[listBox1.SelectedIndex].Pal[a]);

                        }

                        break;
                    case 3:
                        byte[] tex;
                        // When Unknown4 is 1, the pixel bytes are LZ77-decompressed before
                        // decoding.
                        if (sp.IMGO[listBox1.SelectedIndex].Unknown4 == 1)
                            tex = NSMBe4.ROM.LZ77_Decompress(sp.IMGO[listBox1.SelectedIndex].Image);
                        else
                            tex = sp.IMGO[listBox1.SelectedIndex].Image;

                        for (int i = 0; i < result; i++)
                        {
                            // Two pixels per byte, low nibble first: pixel 7 is the high nibble of
                            // byte 3.
                            uint a = tex[i / 2];
                            a = (a >> ((i % 2) << 2)) & 0xF;
                            BB1.SetPixel(i - (i / sp.IMGO[listBox1.SelectedIndex].Width * sp.IMGO[listBox1.SelectedIndex].Width), i / sp.IMGO[listBox1.SelectedIndex].Width, sp.PLTO[listBox1.SelectedIndex].Pal[a]);

                        }
                        // Rotate180FlipX amounts to a vertical flip, so rows stored bottom-up come
                        // out top-down. The import of formats 3 and 5 applies the same flip before
                        // encoding.
                        BB1.RotateFlip(RotateFlipType.Rotate180FlipX);
                        break;
                    case 4:
                        for (int i = 0; i < result; i++)
                        {
                            // One byte per pixel, used directly as the palette index.
                            byte a = sp.IMGO[listBox1.SelectedIndex].Image[i];
                            BB1.SetPixel(i - (i / sp.IMGO[listBox1.SelectedIndex].Width * sp.IMGO[listBox1.SelectedIndex].Width), i / sp.IMGO[listBox1.SelectedIndex].Width, sp.PLTO[listBox1.SelectedIndex].Pal[a]);

                        }
                        break;
                    case 5:
                        // Format 5 needs the texel words from Image and the per-block palette
                        // words from spData; the result is flipped like format 3.
                        convert_4x4texel_b(sp.IMGO[listBox1.SelectedIndex].Image, sp.IMGO[listBox1.SelectedIndex].Width, sp.IMGO[listBox1.SelectedIndex].Height, sp.IMGO[listBox1.SelectedIndex].spData, sp.PLTO[listBox1.SelectedIndex].Pal, BB1);
                        BB1.RotateFlip(RotateFlipType.Rotate180FlipX);
                        break;
                    case 6:
                        for (int i = 0; i < result; i++)
                        {
                            // A5I3: the low three bits index the palette and the top five bits are
                            // alpha, times 8, so 31 gives 248.
                            int a = sp.IMGO[listBox1.SelectedIndex].Image[i] & 0x7;
                            int p = sp.IMGO[listBox1.SelectedIndex].Image[i] >> 3;
                            p *= 8;
                            Color a2 = Color.FromArgb(p, sp.PLTO[listBox1.SelectedIndex].Pal[a]);
                            BB1.SetPixel(i - (i / sp.IMGO[listBox1.SelectedIndex].Width * sp.IMGO[listBox1.SelectedIndex].Width), i / sp.IMGO[listBox1.SelectedIndex].Width, a2);
                        }
                        break;
                    case 7:
                        for (int i = 0; i < result; i++)
                        {
                            // Two bytes per pixel, low byte first. Bits 0-4 are red, 5-9 green and
                            // 10-14 blue, each shifted up three places, and bit 15 makes the pixel
                            // opaque: 0x801F gives alpha 255, red 248, green 0, blue 0.
                            UInt16 a = (UInt16)(sp.IMGO[listBox1.SelectedIndex].Image[i * 2] + (sp.IMGO[listBox1.SelectedIndex].Image[i * 2 + 1] << 8));
                            Color b = Color.FromArgb(((a & (1 << 15)) != 0 ? 255 : 0), ((a & 31) << 3), (((a >> 5) & 31) << 3), (((a >> 10) & 31) << 3));
                            BB1.SetPixel(i - (i / sp.IMGO[listBox1.SelectedIndex].Width * sp.IMGO[listBox1.SelectedIndex].Width), i / sp.IMGO[listBox1.SelectedIndex].Width, b);
                        }
                        break;
                }

            }
            catch { }
            // The new bitmap replaces the preview; Export saves this same image.
            pictureBox1.Image = BB1;
        }

        /// <summary>
        /// Returns a new bitmap holding bmp turned by angle degrees and sized to the bounds of the
        /// turned rectangle; 100x50 at 90 degrees gives 50x100. Areas outside the picture get
        /// bkColor.
        /// </summary>
        public static Bitmap RotateImg(Bitmap bmp, float angle, Color bkColor)
        {
            int w = bmp.Width;
            int h = bmp.Height;

            System.Drawing.Imaging.PixelFormat pf = default(System.Drawing.Imaging.PixelFormat);

            // A transparent background needs an alpha channel, so 32-bit ARGB is used. Otherwise
            // the source pixel format is kept, which has to be one that Graphics.FromImage can
            // draw into, not an indexed format.
            if (bkColor == Color.Transparent)
            {
                pf = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
            }
            else
            {
                pf = bmp.PixelFormat;
            }
            Bitmap tmp = new Bitmap(w, h, pf);
            Graphics g = Graphics.FromImage(tmp);
            g.Clear(bkColor);

            g.DrawImageUnscaled(bmp, 1, 1);
            g.Dispose();

            var path = new System.Drawing.Drawing2D.GraphicsPath();

            path.AddRectangle(new RectangleF(0f, 0f, w, h));
            var mtrx = new System.Drawing.Drawing2D.Matrix();
            mtrx.Rotate(angle);
            // Bounds of the picture rectangle after the rotation; X and Y can be negative.
            RectangleF rct = path.GetBounds(mtrx);

            Bitmap dst = new Bitmap(Convert.ToInt32(rct.Width), Convert.ToInt32(rct.Height), pf);
            g = Graphics.FromImage(dst);
            g.Clear(bkColor);
            // Each transform call is prepended, so points are rotated first and then shifted by
            // minus the bounds' corner, which brings the turned picture to start at (0, 0).
            g.TranslateTransform(-rct.X, -rct.Y);
            g.RotateTransform(angle);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            g.DrawImageUnscaled(tmp, 0, 0);
            g.Dispose();

            // The intermediate canvas is disposed. The caller owns the returned bitmap, and bmp is
            // not changed.
            tmp.Dispose();
            return dst;
        }

        /// <param name="b">byte</param>
        /// <param name="bitNumber">Must be 0 - 7</param>
        public static bool GetBit(byte b, int bitNumber)
        {
            // GetBit(0x05, 2) is true and GetBit(0x05, 1) is false.
            return (b & (1 << bitNumber)) > 0;
        }
        /// <summary>
        /// Decodes a 4x4-texel image into rgbaOut one block at a time. Each 4x4 block has one
        /// 32-bit word of 2-bit texel codes in tex, and one 16-bit word in data whose low 14 bits
        /// are the palette offset, counted in pairs of colours, and whose top 2 bits are the mode.
        /// Width and height are divided by 4, so pixels past a multiple of 4 are not set; it
        /// returns true in every case.
        /// </summary>
        private bool convert_4x4texel(uint[] tex, int width, int height, ushort[] data, Color[] pal, Bitmap rgbaOut)
        {
            int blockRowLength = width / 4; // How much block is a row?
            int blockRows = height / 4; // How much block is a column?
            for (int blockRow = 0; blockRow < blockRows; ++blockRow)
            {
                for (int blockCol = 0; blockCol < blockRowLength; ++blockCol)
                {
                    // Blocks are numbered row by row; in a 16-pixel-wide image, block row 2,
                    // column 1 is number 9.
                    int blockNum = blockRow * blockRowLength + blockCol;
                    uint blockData = tex[blockNum]; // What pixels does a block have?
                    ushort palData = data[blockNum]; // The block uses what palette part?

                    // Getting block pixel infos
                    ushort palOffset = (ushort)(palData & 0x3FFF); //  Adress offset for the palette
                    ushort mode = (ushort)(palData >> 14 & 0b00000011); // How to decode the block color? (converting algorithm)

                    for (int blockr = 0; blockr < 4; blockr++)
                    {
                        for (int blockc = 0; blockc < 4; blockc++)
                        {
                            // Texel codes run row by row inside the block, lowest bits first:
                            // texel row 1, column 2 sits in bits 12-13.
                            int pix = (int)((blockData >> (blockr * 4 + blockc) * 2) & 0b00000011); // Getting what pixel is
                            Color actualColor = rgbaOut.GetPixel(blockCol * 4 + blockc, blockRow * 4 + blockr); // Getting the actual color


                            // Color pixel decoding
                            switch (mode)
                            {
                                case 0:
                                    // Mode 0: codes 0 to 2 are palette colours starting at colour
                                    // palOffset * 2, and code 3 is transparent. With palOffset 3,
                                    // code 2 is pal[8].
                                    actualColor = pal[(palOffset << 1) + pix];
                                    if (pix == 3) actualColor = Color.Transparent;
                                    break;
                                // Mode 2: all four codes take colours straight from the palette.
                                case 2:
                                    actualColor = pal[(palOffset << 1) + pix];
                                    break;
                                // Mode 1: codes 0 and 1 come from the palette, code 2 is their
                                // average and code 3 is transparent; red values 200 and 40 average
                                // to 120.
                                case 1:
                                    switch (pix)
                                    {
                                        case 0: actualColor = pal[(palOffset << 1) + pix]; break;
                                        case 1: actualColor = pal[(palOffset << 1) + pix]; break;
                                        case 2: actualColor = Color.FromArgb(0xFF, (pal[palOffset << 1].R + pal[(palOffset << 1) + 1].R) / 2, (pal[palOffset << 1].G + pal[(palOffset << 1) + 1].G) / 2, (pal[palOffset << 1].B + pal[(palOffset << 1) + 1].B) / 2); break; // The mean of both pixels
                                        case 3: actualColor = Color.Transparent; break; // Transparent color
                                    }
                                    break;
                                // Mode 3: codes 0 and 1 come from the palette, and codes 2 and 3
                                // blend them 5:3 and 3:5. Red values 200 and 40 give (1000 + 120)
                                // / 8 = 140 and (600 + 200) / 8 = 100.
                                case 3:
                                    switch (pix)
                                    {
                                        case 0: actualColor = pal[(palOffset << 1) + pix]; break;
                                        case 1: actualColor = pal[(palOffset << 1) + pix]; break;
                                        case 2: actualColor = Color.FromArgb(0xFF, (pal[palOffset << 1].R * 5 + pal[(palOffset << 1) + 1].R * 3) / 8, (pal[palOffset << 1].G * 5 + pal[(palOffset << 1) + 1].G * 3) / 8, (pal[palOffset << 1].B * 5 + pal[(palOffset << 1) + 1].B * 3) / 8); break; // 5/8 * first color + 3/8 * second color
                                        case 3: actualColor = Color.FromArgb(0xFF, (pal[palOffset << 1].R * 3 + pal[(palOffset << 1) + 1].R * 5) / 8, (pal[palOffset << 1].G * 3 + pal[(palOffset << 1) + 1].G * 5) / 8, (pal[palOffset << 1].B * 3 + pal[(palOffset << 1) + 1].B * 5) / 8); break; // 3/8 * first color + 5/8 * second color
                                    }
                                    break;
                            }
                            rgbaOut.SetPixel(blockCol * 4 + blockc, blockRow * 4 + blockr, actualColor); // Putting color

                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Adapter for the byte arrays kept in IMGO. It groups the texel bytes four at a time into
        /// words and the slot bytes two at a time, then decodes; an 8-byte tex gives 2 words, one
        /// per block.
        /// </summary>
        private void convert_4x4texel_b(byte[] tex, int width, int height, byte[] data, Color[] pal, Bitmap rgbaOut)
        {
            // To make 4x4 texel compressed textures work, we need 2 textures: the tex texture (above)
            // and the slot texture (right here)
            List<UInt32> lista = new List<UInt32>();
            for (int n = 0; n < (tex.Length + 1) / 4; n++)
                lista.Add(LibNDSFormats.Utils.Read4BytesAsUInt32(tex, n * 4));

            List<UInt16> listb = new List<UInt16>();
            for (int n = 0; n < (data.Length + 1) / 2; n++)
                listb.Add(LibNDSFormats.Utils.Read2BytesAsUInt16(data, n * 2));

            convert_4x4texel(lista.ToArray(), width, height, listb.ToArray(), pal, rgbaOut);
        }

        /// <summary>
        /// Cuts a picture made of blockrows horizontal bands into strips width pixels wide and
        /// stacks them vertically, band after band, on a gray background. For a 256x32 picture,
        /// blockrows 2 and width 64: block size 16, 16 blocks per band, 4 blocks per strip, 4
        /// strips per band, and a 64x128 result.
        /// </summary>
        public static Bitmap CutImage(Image im, int width, int blockrows)
        {
            // The height has to be at least blockrows and width at least this block size, or one
            // of the divisions below is by zero.
            int blocksize = im.Height / blockrows;
            int blockrowlength = im.Width / blocksize;
            int blockrow0 = width / blocksize;
            int blockrow = blockrowlength / blockrow0;

            Bitmap result = new Bitmap(blockrow0 * blocksize, blockrow * blocksize * blockrows);
            Graphics g = Graphics.FromImage(result);
            g.Clear(System.Drawing.Color.Gray);
            Rectangle cropRect = new Rectangle(0, 0, blockrow0 * blocksize, blocksize);
            Rectangle resultRect = new Rectangle(0, 0, blockrow0 * blocksize, blocksize);
            for (int i = 0; i < blockrows; i++)
            {
                cropRect.Y = i * blocksize;
                for (int j = 0; j < blockrow; j++)
                {
                    cropRect.X = j * blockrow0 * blocksize;
                    // Strip j of band i goes below the strips of earlier bands, at y = j *
                    // blocksize + i * blockrow * blocksize; in the example, band 1 strip 2 lands
                    // at 32 + 64 = 96.
                    resultRect.Y = j * blocksize + i * blockrow * blocksize;
                    g.DrawImage(im, resultRect, cropRect, GraphicsUnit.Pixel);
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the previewed bitmap as PNG, so an entry has to have been shown first.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK && saveFileDialog1.FileName.Length > 0)
            {
                pictureBox1.Image.Save(saveFileDialog1.FileName, ImageFormat.Png);
            }
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            // A palette record is written for each image that is palettized now. An image
            // converted from direct colour (format 7) gains one, named after the image, with that
            // name in its TEXO; one converted to format 7 loses its record. The palettes then pair
            // with their images again when the file is read.
            for (int i = 0; i < sp.PLTO.Length; i++)
            {
                // A slot counts as palettized when it holds colours and its image is not format 7.
                // Magic tells whether a PLTO record is already listed for it.
                bool pal = sp.PLTO[i].Pal != null && sp.IMGO[i].TexFormat != 7;
                if (pal && sp.PLTO[i].Magic != "PLTO")
                {
                    sp.PLTO[i].Magic = "PLTO";
                    if (sp.PLTO[i].Name == null)
                        sp.PLTO[i].Name = sp.IMGO[i].Name + "_pl";
                    sp.PLTO[i].Stringlength = sp.PLTO[i].Name.Length;
                    // Bytes after the length field: name tag and length (8), the name, Pallength
                    // and Unknown (8), then the colours. A 6-letter name and 16 colours give 8 + 6
                    // + 8 + 32 = 54.
                    sp.PLTO[i].Lenght = 8 + sp.PLTO[i].Stringlength + 8 + sp.PLTO[i].Pallength;
                    // The new record goes to the end of order, so it is written after all the
                    // others; which PLTO slot it is written from is chosen by the skip in the
                    // writing loop.
                    sp.order.Add(2);
                    if (sp.TEXO[i].NameMagic2 != "NAME")
                    {
                        sp.TEXO[i].NameMagic2 = "NAME";
                        sp.TEXO[i].PalName = sp.PLTO[i].Name;
                        sp.TEXO[i].Stringlength2 = sp.TEXO[i].PalName.Length;
                        // The palette-name entry adds its tag, its length field and the name to
                        // the texture record's length.
                        sp.TEXO[i].Lenght += 8 + sp.TEXO[i].Stringlength2;
                    }
                }
                else if (!pal && sp.PLTO[i].Magic == "PLTO")
                {
                    sp.PLTO[i].Magic = null;
                    // Removes the last palette entry of order, so one fewer PLTO record is
                    // written; the skip in the writing loop decides which slots are written.
                    sp.order.RemoveAt(sp.order.LastIndexOf(2));
                }
            }
            // Overwrites the file that was loaded, starting with the unchanged prefix.
            EndianBinaryWriter er = new EndianBinaryWriter(File.Create(file), Endianness.LittleEndian);
            er.Write(sp.before, 0, sp.before.Length);

            er.Write("TEXS", Encoding.ASCII, false);
            // Placeholder for the block length, patched once every record has been written.
            er.Write(0);
            er.Write(sp.Unknown1);
            er.Write(sp.Unknown2);
            er.Write(sp.NrTex);

            int texo = 0, imgo = 0, plto = 0;
            // Walks order and writes the next unwritten record of each listed kind; texo, imgo and
            // plto count how many of each are done.
            for (int i = 0; i < sp.order.Count; i++)
            {
                switch (sp.order[i])
                {
                    case 0:
                        er.Write("TEXO", Encoding.ASCII, false);
                        er.Write(sp.TEXO[texo].Lenght);
                        er.Write(new Byte[8], 0, 8);
                        er.Write("NAME", Encoding.ASCII, false);
                        er.Write(sp.TEXO[texo].Stringlength1);
                        er.Write(sp.TEXO[texo].TexName, Encoding.ASCII, false);
                        // The palette-name record is written when one was read, or was given above
                        // to a TEXO whose image was converted away from format 7.
                        if (sp.TEXO[texo].NameMagic2 == "NAME")
                        {
                            er.Write("NAME", Encoding.ASCII, false);
                            er.Write(sp.TEXO[texo].Stringlength2);
                            er.Write(sp.TEXO[texo].PalName, Encoding.ASCII, false);
                        }
                        texo++;
                        break;
                    case 1:
                        er.Write("IMGO", Encoding.ASCII, false);
                        er.Write(sp.IMGO[imgo].Lenght);
                        er.Write("NAME", Encoding.ASCII, false);
                        er.Write(sp.IMGO[imgo].Stringlength);
                        er.Write(sp.IMGO[imgo].Name, Encoding.ASCII, false);
                        er.Write(sp.IMGO[imgo].TexFormat);
                        er.Write(sp.IMGO[imgo].Width);
                        er.Write(sp.IMGO[imgo].Height);
                        er.Write(sp.IMGO[imgo].Unknown1);
                        er.Write(sp.IMGO[imgo].Color0);
                        er.Write(sp.IMGO[imgo].Unknown2);
                        er.Write(sp.IMGO[imgo].imgLength);
                        er.Write(sp.IMGO[imgo].spDataLength);
                        er.Write(sp.IMGO[imgo].Unknown4);

                        er.Write(sp.IMGO[imgo].Image, 0, sp.IMGO[imgo].Image.Length);
                        // spData is written only for format 5. The palette imports set
                        // spDataLength to 0 and spData empty, so the written length matches the
                        // bytes that follow.
                        if (sp.IMGO[imgo].TexFormat == 5)
                            er.Write(sp.IMGO[imgo].spData, 0, sp.IMGO[imgo].spData.Length);

                        imgo++;
                        break;
                    case 2:
                        // This repeats the index skip done on load, on the formats being saved, so
                        // palettes are read back into the slots they are written from; the two
                        // rules must stay in step.
                        while (sp.IMGO[plto].TexFormat == 7)
                            plto++;
                        er.Write("PLTO", Encoding.ASCII, false);
                        er.Write(sp.PLTO[plto].Lenght);
                        er.Write("NAME", Encoding.ASCII, false);
                        er.Write(sp.PLTO[plto].Stringlength);
                        er.Write(sp.PLTO[plto].Name, Encoding.ASCII, false);
                        er.Write(sp.PLTO[plto].Pallength);
                        er.Write(sp.PLTO[plto].Unknown);
                        // Each colour is encoded back to a 16-bit BGR555 value, two bytes per
                        // colour, which matches the Pallength written above when Pallength is
                        // twice the colour count.
                        nclr_e encoder = new nclr_e();
                        List<Int16> colors = new List<Int16>();
                        for (int i1 = 0; i1 < sp.PLTO[plto].Pal.Length; i1++)
                        {
                            Color color = sp.PLTO[plto].Pal[i1];
                            int w = encoder.encodeColor(color.ToArgb(), encoder.BGR555);
                            colors.Add((Int16)w);
                        }
                        er.Write(colors.ToArray(), 0, colors.Count);

                        plto++;
                        break;
                }

            }
            er.Write(sp.beafter, 0, sp.beafter.Length);
            // Patches the placeholder just after the TEXS tag. Stream length minus prefix, suffix
            // and the 8 bytes of tag and length is what the load expects: a 16-byte prefix, a
            // 1000-byte block and a 4-byte suffix give 1020 - 16 - 4 - 8 = 992.
            er.BaseStream.Position = sp.before.Length + 4;
            er.Write((int)(er.BaseStream.Length - sp.before.Length - sp.beafter.Length - 8));

            er.Close();
        }

        #region Import tools

        /// <summary>
        /// Returns the index of the palette entry nearest to c by ImageIndexer's colour difference
        /// without alpha. A fully transparent pixel gets index 0 whatever its colour; any other
        /// pixel needs a palette with at least one entry. On a tie the lower index wins, because
        /// only a strictly smaller difference replaces the best.
        /// </summary>
        public static int getClosestColor(Color c, Color[] pal)
        {
            if (c.A == 0)
                return 0;
            else
            {
                int closest = 0;
                float close = ImageIndexer.colorDifferenceWithoutAlpha(pal[0], c);
                for (int i = 0; i < pal.Length; i++)
                {
                    float diff = ImageIndexer.colorDifferenceWithoutAlpha(pal[i], c);
                    if (diff < close)
                    {
                        close = diff;
                        closest = i;
                    }
                }
                return closest;
            }
            
        }


        /// <summary>
        /// Replaces the selected image with a picture file and keeps its current format. Formats
        /// other than 5 are encoded here on the UI thread with a new palette as large as the
        /// current one; format 5 goes to a BackgroundWorker running tex4x4.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {

            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
            {
                Bitmap BB1 = (Bitmap)Image.FromFile(openFileDialog1.FileName);

                // Formats 3 and 5 are shown flipped vertically, so the picture is flipped the same
                // way before encoding and comes back upright in the preview.
                if (sp.IMGO[listBox1.SelectedIndex].TexFormat == 3 || sp.IMGO[listBox1.SelectedIndex].TexFormat == 5)
                {
                    BB1.RotateFlip(RotateFlipType.Rotate180FlipX);
                }
                if (sp.IMGO[listBox1.SelectedIndex].TexFormat != 5)
                {
                    Color[] ctt = new Color[0];
                    // Format 7 stores colours directly, so ctt stays empty; the other formats ask
                    // for as many colours as the slot's palette holds now.
                    if (sp.IMGO[listBox1.SelectedIndex].TexFormat != 7)
                        ctt = ImageIndexer.createPaletteForImage(BB1, sp.PLTO[listBox1.SelectedIndex].Pal.Length);

                    List<byte> pict = new List<byte>();
                    // The buffer size follows the bits per pixel: one byte per pixel for 8 bits, a
                    // quarter for 2, a half for 4, two bytes for 16. A 32x32 picture gives 1024,
                    // 256, 512 or 2048 bytes.
                    switch (sp.IMGO[listBox1.SelectedIndex].TexFormat)
                    {
                        case 1:
                        case 4:
                        case 6:
                            pict.AddRange(new byte[BB1.Width * BB1.Height]);
                            break;
                        case 2:
                        case 5:
                            pict.AddRange(new byte[BB1.Width * BB1.Height / 4]);
                            break;
                        case 3:
                            pict.AddRange(new byte[(BB1.Width * BB1.Height) / 2]);
                            break;
                        case 7:
                            pict.AddRange(new byte[(BB1.Width * BB1.Height) * 2]);
                            break;
                    }
                    for (int x = 0; x < BB1.Width; x++)
                    {
                        for (int y = 0; y < BB1.Height; y++)
                        {
                            Color c = BB1.GetPixel(x, y);
                            int clr = c.ToArgb();
                            // Palette formats store the nearest palette index and format 7 the
                            // ARGB value itself. setPixel places either at the pixel's row-major
                            // position, so the x-outer loop order does not matter.
                            if (sp.IMGO[listBox1.SelectedIndex].TexFormat != 7)
                                clr = getClosestColor(c, ctt);
                            pict = setPixel(x, y, clr, BB1.Width, BB1.Height, sp.IMGO[listBox1.SelectedIndex].TexFormat, pict, c.A);
                        }
                    }

                    byte[] image;
                    // Compression follows the flag of the image being replaced.
                    if (sp.IMGO[listBox1.SelectedIndex].Unknown4 == 1)
                        image = NSMBe4.ROM.LZ77_Compress(pict.ToArray(), false);
                    else
                        image = pict.ToArray();

                    sp.IMGO[listBox1.SelectedIndex].Image = image;
                    sp.IMGO[listBox1.SelectedIndex].Height = ((Int16)BB1.Height);
                    sp.IMGO[listBox1.SelectedIndex].Width = ((Int16)BB1.Width);
                    sp.IMGO[listBox1.SelectedIndex].imgLength = image.Length;
                    // Every import recomputes this the same way, from the current name, spData and
                    // image lengths.
                    sp.IMGO[listBox1.SelectedIndex].Lenght = 8 + sp.IMGO[listBox1.SelectedIndex].Stringlength + 16 + sp.IMGO[listBox1.SelectedIndex].spDataLength + sp.IMGO[listBox1.SelectedIndex].imgLength;
                    if (sp.IMGO[listBox1.SelectedIndex].TexFormat != 7)
                    {
                        // The picture may have fewer colours than the old palette.
                        sp.PLTO[listBox1.SelectedIndex].Pal = ctt;
                        sp.PLTO[listBox1.SelectedIndex].Pallength = ctt.Length * 2;
                        sp.PLTO[listBox1.SelectedIndex].Lenght = 8 + sp.PLTO[listBox1.SelectedIndex].Stringlength + 8 + sp.PLTO[listBox1.SelectedIndex].Pallength;
                    }
                    // Redraws the preview from the new data.
                    listBox1_SelectedIndexChanged(listBox1, EventArgs.Empty);
                }
                else
                {
                    // tex4x4 gets the list index as its argument and opens the picture from the
                    // dialog's file name itself.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.WorkerReportsProgress = true;
                    worker.WorkerSupportsCancellation = true;
                    worker.DoWork += new DoWorkEventHandler(tex4x4);
                    worker.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                    worker.RunWorkerAsync(listBox1.SelectedIndex);
                    this.bwr = worker;
                    toolStripButton4.Enabled = true;
                    // Redraws at once from the data as it stands; the completion handler redraws
                    // again after the worker has replaced it.
                    listBox1_SelectedIndexChanged(listBox1, EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// Packs one pixel value into pic for the given format and returns the list. For formats 1
        /// and 6, the top bits of the alpha join the palette index: in format 6, alpha 200 (0xC8)
        /// and index 3 give 0xCB, which the preview reads back as 25 * 8 = 200; in format 1, alpha
        /// 200 and index 5 give 0xC5, read back as 216.
        /// </summary>
        public List<byte> setPixel(int x, int y, int c, int width, int height, int format, List<byte> pic, int alpha)
        {

            List<byte> pict = pic;
            // Coordinates outside the picture return null instead of the list; the callers only
            // pass coordinates inside it.
            if (x < 0 || x >= width)
                return null;
            if (y < 0 || y >= height)
                return null;
            if (format == 1)
            {
                c &= 0x1F;
                c |= (alpha & 0xE0);
            }
            if (format == 6)
            {
                c &= 0x7;
                c |= (alpha & 0xF8);
            }
            // bpp maps the format to bits per pixel; format 0 gives 0, and setPixelVal throws on
            // that.
            pict = setPixelVal(x, y, c, width, bpp[format], pic);
            return pict;
        }
        /// <summary>
        /// Writes value v for pixel (x, y) into pic at the given bit width. pitch is the row-major
        /// pixel number x + y * width, so (3, 2) in an 8-wide picture is 19.
        /// </summary>
        private List<byte> setPixelVal(int x, int y, int v, int width, int bpp, List<byte> pic)
        {

            List<byte> pict = pic;
            int pitch = x + (y * width);
            if (bpp == 8)
            {
                pict[pitch] = (byte)v;
                return pict;
            }
            else if (bpp == 16)
            {
                // 16 bits: nclr_e converts the ARGB value to BGR555, and the result is stored as
                // two bytes at pitch * 2, in BitConverter's byte order.
                nclr_e encoder = new nclr_e();
                Int16 pixel = (Int16)(encoder.encodeColor(v, encoder.BGR555));
                pixel |= (Int16)((Color.FromArgb(v).A == 0) ? ~0x8000 : 0x8000);
                pict[pitch * 2] = BitConverter.GetBytes(pixel)[0];
                pict[pitch * 2 + 1] = BitConverter.GetBytes(pixel)[1];
                return pict;
            }
            else
            {
                int val;
                if (bpp == 4)
                {
                    // 4 bits: even pixels take the low nibble and odd ones the high nibble; pixel
                    // 5 is the high nibble of byte 2.
                    val = pict[pitch / 2];
                    val &= ~(0xF << ((pitch % 2) * 4));
                    val |= ((v & 0xF) << ((pitch % 2) * 4));
                    pict[pitch / 2] = (byte)val;
                }
                else if (bpp == 2)
                {
                    // 2 bits: pixel pitch sits in byte pitch / 4 at bit (pitch % 4) * 2, where the
                    // preview reads it; pixel 6 is byte 1, bit 4.
                    val = pict[pitch / 4];
                    val &= ~(0xF << ((pitch % 4) * 2));
                    val |= ((v & 0xF) << ((pitch % 4) * 2));
                    pict[pitch / 4] = (byte)val;
                }
                else
                {
                    // Any other width, such as the 0 of format 0, throws.
                    throw new Exception("Unsupported BPP Value: " + bpp);
                }
                return pict;
            }
        }




        /// <summary>
        /// Converts a picture into format 1 for the selected slot: a 24-colour palette, with each
        /// pixel's palette index in the low five bits and the top three bits of its alpha above it.
        /// No flip is applied, because the preview draws format 1 upright; spData is cleared.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // A3I5 Translucent Image

            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
            {
                // new Bitmap(Image) makes a 32-bit ARGB copy, so GetPixel returns the alpha the
                // format packs in.
                Bitmap BB1 = new Bitmap(Image.FromFile(openFileDialog1.FileName));


                Color[] ctt = ImageIndexer.createPaletteForImage(BB1, 24);
                List<byte> pict = new List<byte>();
                pict.AddRange(new byte[BB1.Width * BB1.Height]);
                for (int x = 0; x < BB1.Width; x++)
                {
                    for (int y = 0; y < BB1.Height; y++)
                    {
                        Color c = BB1.GetPixel(x, y);
                        int clr = getClosestColor(c, ctt);
                        pict = setPixel(x, y, clr, BB1.Width, BB1.Height, 1, pict, c.A);

                    }
                }

                byte[] image;
                if (sp.IMGO[listBox1.SelectedIndex].Unknown4 == 1)
                    image = NSMBe4.ROM.LZ77_Compress(pict.ToArray(), false);
                else
                    image = pict.ToArray();

                sp.IMGO[listBox1.SelectedIndex].Image = image;
                sp.IMGO[listBox1.SelectedIndex].spDataLength = 0;
                sp.IMGO[listBox1.SelectedIndex].spData = new byte[0];
                sp.IMGO[listBox1.SelectedIndex].TexFormat = 1;
                sp.IMGO[listBox1.SelectedIndex].Height = ((Int16)BB1.Height);
                sp.IMGO[listBox1.SelectedIndex].Width = ((Int16)BB1.Width);
                sp.IMGO[listBox1.SelectedIndex].imgLength = image.Length;
                sp.IMGO[listBox1.SelectedIndex].Lenght = 8 + sp.IMGO[listBox1.SelectedIndex].Stringlength + 16 + sp.IMGO[listBox1.SelectedIndex].spDataLength + sp.IMGO[listBox1.SelectedIndex].imgLength;
                // The slot's palette is replaced. If the image was format 7 the slot had none, and
                // the save adds a PLTO record for it.
                sp.PLTO[listBox1.SelectedIndex].Pal = ctt;
                sp.PLTO[listBox1.SelectedIndex].Pallength = ctt.Length * 2;
                sp.PLTO[listBox1.SelectedIndex].Lenght = 8 + sp.PLTO[listBox1.SelectedIndex].Stringlength + 8 + sp.PLTO[listBox1.SelectedIndex].Pallength;
                listBox1_SelectedIndexChanged(listBox1, EventArgs.Empty);

            }
        }

        /// <summary>
        /// Converts a picture into format 2: four colours, four pixels per byte, and a buffer of
        /// Width * Height / 4 bytes, rounded down.
        /// </summary>
        private void colorPaletteTextureToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // 4 Colors

            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
            {
                Bitmap BB1 = new Bitmap(Image.FromFile(openFileDialog1.FileName));

                Color[] ctt = ImageIndexer.createPaletteForImage(BB1, 4);

                List<byte> pict = new List<byte>();
                pict.AddRange(new byte[(BB1.Width * BB1.Height) / 4]);
                for (int x = 0; x < BB1.Width; x++)
                {
                    for (int y = 0; y < BB1.Height; y++)
                    {
                        Color c = BB1.GetPixel(x, y);
                        int clr = getClosestColor(c, ctt);
                        pict = setPixel(x, y, clr, BB1.Width, BB1.Height, 2, pict, c.A);
                    }
                }

                byte[] image;
                if (sp.IMGO[listBox1.SelectedIndex].Unknown4 == 1)
                    image = NSMBe4.ROM.LZ77_Compress(pict.ToArray(), false);
                else
                    image = pict.ToArray();

                sp.IMGO[listBox1.SelectedIndex].Image = image;
                sp.IMGO[listBox1.SelectedIndex].TexFormat = 2;
                sp.IMGO[listBox1.SelectedIndex].spDataLength = 0;
                sp.IMGO[listBox1.SelectedIndex].spData = new byte[0];
                sp.IMGO[listBox1.SelectedIndex].Height = ((Int16)BB1.Height);
                sp.IMGO[listBox1.SelectedIndex].Width = ((Int16)BB1.Width);
                sp.IMGO[listBox1.SelectedIndex].imgLength = image.Length;
                sp.IMGO[listBox1.SelectedIndex].Lenght = 8 + sp.IMGO[listBox1.SelectedIndex].Stringlength + 16 + sp.IMGO[listBox1.SelectedIndex].spDataLength + sp.IMGO[listBox1.SelectedIndex].imgLength;
                sp.PLTO[listBox1.SelectedIndex].Pal = ctt;
                sp.PLTO[listBox1.SelectedIndex].Pallength = ctt.Length * 2;
                sp.PLTO[listBox1.SelectedIndex].Lenght = 8 + sp.PLTO[listBox1.SelectedIndex].Stringlength + 8 + sp.PLTO[listBox1.SelectedIndex].Pallength;
                listBox1_SelectedIndexChanged(listBox1, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Converts a picture into format 3: sixteen colours, two pixels per byte. The picture is
        /// first flipped vertically, matching the flip the preview applies to format 3.
        /// </summary>
        private void colorPaletteTextureToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // 16 Colors

            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
            {
                Bitmap BB1 = (Bitmap)Image.FromFile(openFileDialog1.FileName);
                BB1.RotateFlip(RotateFlipType.Rotate180FlipX);

                Color[] ctt = ImageIndexer.createPaletteForImage(BB1, 16);

                List<byte> pict = new List<byte>();
                pict.AddRange(new byte[(BB1.Width * BB1.Height) / 2]);
                for (int x = 0; x < BB1.Width; x++)
                {
                    for (int y = 0; y < BB1.Height; y++)
                    {
                        Color c = BB1.GetPixel(x, y);
                        int clr = getClosestColor(c, ctt);
                        pict = setPixel(x, y, clr, BB1.Width, BB1.Height, 3, pict, c.A);
                    }
                }

                byte[] image;
                if (sp.IMGO[listBox1.SelectedIndex].Unknown4 == 1)
                    image = NSMBe4.ROM.LZ77_Compress(pict.ToArray(), false);
                else
                    image = pict.ToArray();

                sp.IMGO[listBox1.SelectedIndex].Image = image;
                sp.IMGO[listBox1.SelectedIndex].TexFormat = 3;
                sp.IMGO[listBox1.SelectedIndex].spDataLength = 0;
                sp.IMGO[listBox1.SelectedIndex].spData = new byte[0];
                sp.IMGO[listBox1.SelectedIndex].Height = ((Int16)BB1.Height);
                sp.IMGO[listBox1.SelectedIndex].Width = ((Int16)BB1.Width);
                sp.IMGO[listBox1.SelectedIndex].imgLength = image.Length;
                sp.IMGO[listBox1.SelectedIndex].Lenght = 8 + sp.IMGO[listBox1.SelectedIndex].Stringlength + 16 + sp.IMGO[listBox1.SelectedIndex].spDataLength + sp.IMGO[listBox1.SelectedIndex].imgLength;
                sp.PLTO[listBox1.SelectedIndex].Pal = ctt;
                sp.PLTO[listBox1.SelectedIndex].Pallength = ctt.Length * 2;
                sp.PLTO[listBox1.SelectedIndex].Lenght = 8 + sp.PLTO[listBox1.SelectedIndex].Stringlength + 8 + sp.PLTO[listBox1.SelectedIndex].Pallength;
                listBox1_SelectedIndexChanged(listBox1, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Converts a picture into format 4: up to 256 colours, one byte per pixel holding the
        /// palette index.
        /// </summary>
        private void colorPaletteTextureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 256 Colors

            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
            {
                Bitmap BB1 = new Bitmap(Image.FromFile(openFileDialog1.FileName));

                Color[] ctt = ImageIndexer.createPaletteForImage(BB1, 256);

                List<byte> pict = new List<byte>();
                pict.AddRange(new byte[BB1.Width * BB1.Height]);
                for (int x = 0; x < BB1.Width; x++)
                {
                    for (int y = 0; y < BB1.Height; y++)
                    {
                        Color c = BB1.GetPixel(x, y);
                        int clr = getClosestColor(c, ctt);
                        pict = setPixel(x, y, clr, BB1.Width, BB1.Height, 4, pict, c.A);
                    }
                }

                byte[] image;
                if (sp.IMGO[listBox1.SelectedIndex].Unknown4 == 1)
                    image = NSMBe4.ROM.LZ77_Compress(pict.ToArray(), false);
                else
                    image = pict.ToArray();

                sp.IMGO[listBox1.SelectedIndex].Image = image;
                sp.IMGO[listBox1.SelectedIndex].TexFormat = 4;
                sp.IMGO[listBox1.SelectedIndex].spDataLength = 0;
                sp.IMGO[listBox1.SelectedIndex].spData = new byte[0];
                sp.IMGO[listBox1.SelectedIndex].Height = ((Int16)BB1.Height);
                sp.IMGO[listBox1.SelectedIndex].Width = ((Int16)BB1.Width);
                sp.IMGO[listBox1.SelectedIndex].imgLength = image.Length;
                sp.IMGO[listBox1.SelectedIndex].Lenght = 8 + sp.IMGO[listBox1.SelectedIndex].Stringlength + 16 + sp.IMGO[listBox1.SelectedIndex].spDataLength + sp.IMGO[listBox1.SelectedIndex].imgLength;
                sp.PLTO[listBox1.SelectedIndex].Pal = ctt;
                sp.PLTO[listBox1.SelectedIndex].Pallength = ctt.Length * 2;
                sp.PLTO[listBox1.SelectedIndex].Lenght = 8 + sp.PLTO[listBox1.SelectedIndex].Stringlength + 8 + sp.PLTO[listBox1.SelectedIndex].Pallength;
                listBox1_SelectedIndexChanged(listBox1, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts the 4x4-texel conversion of the chosen picture on a worker. The selected list
        /// index is passed, so the result lands in the slot that was selected when the import
        /// began.
        /// </summary>
        private void x4TexelCompressedTextureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 4x4-Texel Compressed Texture

            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += new DoWorkEventHandler(tex4x4);
                worker.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                worker.RunWorkerAsync(listBox1.SelectedIndex);
                // Kept for the Stop button, which stays enabled until the worker completes.
                this.bwr = worker;
                toolStripButton4.Enabled = true;
            }
        }
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Result is the list index that was passed in; it is selected again and the preview
            // redrawn from the new data (selecting the entry already selected raises no event).
            // A worker that failed, as on a file that is no picture, has no result; its error is
            // shown instead.
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else
                listBox1.SetSelected((int)e.Result, true);
            listBox1_SelectedIndexChanged(listBox1, EventArgs.Empty);
            // Clearing bwr and disabling Stop ends the time in which a cancel request can reach
            // this worker.
            this.bwr = null;
            toolStripButton4.Enabled = false;
        }
        /// <summary>
        /// Runs on the UI thread. The label shows the state passed with the report, so it reads
        /// "Error" for a rejected size and goes blank for reports that pass none.
        /// </summary>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            toolStripProgressBar1.Value = e.ProgressPercentage;
            toolStripLabel1.Text = (string)e.UserState;
        }
        /// <summary>
        /// Worker body for format 5. It re-reads the picture named in the open dialog, checks its
        /// size, flips it vertically as the preview expects, and lets NSBMD.ImageTexeler build the
        /// texel data, per-block palette words and palette. The slot given as argument is updated
        /// only if no cancel has been requested by the time the texeler returns.
        /// </summary>
        void tex4x4(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            worker.ReportProgress(0);

            Bitmap BB1 = (Bitmap)Image.FromFile(openFileDialog1.FileName);


            // Accepts up to 1024x512 or 512x1024; a 600x600 picture fails both tests.
            if ((BB1.Height <= 512 && BB1.Width <= 1024) || (BB1.Height <= 1024 && BB1.Width <= 512))
            {

                worker.ReportProgress(10);

                BB1.RotateFlip(RotateFlipType.Rotate180FlipX);
                NSBMD.ImageTexeler t = new NSBMD.ImageTexeler(BB1, 1024, ref worker, false);
                if (!(worker.CancellationPending))
                {
                    // Using the argument keeps the target slot fixed even if the selection changes
                    // while the worker runs.
                    int reqi = (int)e.Argument;
                    sp.IMGO[reqi].Image = t.texdata;
                    sp.IMGO[reqi].spData = t.f5data;
                    sp.IMGO[reqi].TexFormat = 5;
                    sp.IMGO[reqi].Height = ((Int16)BB1.Height);
                    sp.IMGO[reqi].Width = ((Int16)BB1.Width);
                    sp.IMGO[reqi].imgLength = t.texdata.Length;
                    sp.IMGO[reqi].spDataLength = t.f5data.Length;
                    sp.IMGO[reqi].Lenght = 8 + sp.IMGO[reqi].Stringlength + 16 + sp.IMGO[reqi].spDataLength + sp.IMGO[reqi].imgLength;
                    sp.PLTO[reqi].Pal = t.finalPalette;
                    sp.PLTO[reqi].Pallength = t.finalPalette.Length * 2;
                    sp.PLTO[reqi].Lenght = 8 + sp.PLTO[reqi].Stringlength + 8 + sp.PLTO[reqi].Pallength;
                    worker.ReportProgress(100);
                }

            }
            else
            {
                worker.ReportProgress(0, "Error");
                // On a rejected size the slot is left unchanged; this message box is shown from
                // the worker thread.
                MessageBox.Show("The maximum size for 4x4-Texel Compressed Textures is 1024x512 or 512x1024.");
            }
            // The index is returned in every case, so the completion handler can select the entry
            // again.
            e.Result = e.Argument;
        }

        /// <summary>
        /// Converts a picture into format 6: an 8-colour palette, with each pixel's index in the
        /// low three bits and the top five bits of its alpha above it.
        /// </summary>
        private void a5I3TranslucentTextureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A5I3 Translucent Image

            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
            {
                Bitmap BB1 = new Bitmap(Image.FromFile(openFileDialog1.FileName));

                Color[] ctt = ImageIndexer.createPaletteForImage(BB1, 8);
                List<byte> pict = new List<byte>();
                pict.AddRange(new byte[BB1.Width * BB1.Height]);
                for (int x = 0; x < BB1.Width; x++)
                {
                    for (int y = 0; y < BB1.Height; y++)
                    {
                        Color c = BB1.GetPixel(x, y);
                        int clr = getClosestColor(c, ctt);
                        pict = setPixel(x, y, clr, BB1.Width, BB1.Height, 6, pict, c.A);

                    }
                }

                byte[] image;
                if (sp.IMGO[listBox1.SelectedIndex].Unknown4 == 1)
                    image = NSMBe4.ROM.LZ77_Compress(pict.ToArray(), false);
                else
                    image = pict.ToArray();

                sp.IMGO[listBox1.SelectedIndex].Image = image;
                sp.IMGO[listBox1.SelectedIndex].TexFormat = 6;
                sp.IMGO[listBox1.SelectedIndex].spDataLength = 0;
                sp.IMGO[listBox1.SelectedIndex].spData = new byte[0];
                sp.IMGO[listBox1.SelectedIndex].Height = ((Int16)BB1.Height);
                sp.IMGO[listBox1.SelectedIndex].Width = ((Int16)BB1.Width);
                sp.IMGO[listBox1.SelectedIndex].imgLength = image.Length;
                sp.IMGO[listBox1.SelectedIndex].Lenght = 8 + sp.IMGO[listBox1.SelectedIndex].Stringlength + 16 + sp.IMGO[listBox1.SelectedIndex].spDataLength + sp.IMGO[listBox1.SelectedIndex].imgLength;
                sp.PLTO[listBox1.SelectedIndex].Pal = ctt;
                sp.PLTO[listBox1.SelectedIndex].Pallength = ctt.Length * 2;
                sp.PLTO[listBox1.SelectedIndex].Lenght = 8 + sp.PLTO[listBox1.SelectedIndex].Stringlength + 8 + sp.PLTO[listBox1.SelectedIndex].Pallength;
                listBox1_SelectedIndexChanged(listBox1, EventArgs.Empty);

            }
        }
        /// <summary>
        /// Starts the direct-colour conversion on a worker running fullColor, with the selected
        /// index as argument.
        /// </summary>
        private void directColorTextureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Direct Color Image

            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += new DoWorkEventHandler(fullColor);
                worker.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                worker.RunWorkerAsync(listBox1.SelectedIndex);
                this.bwr = worker;
                toolStripButton4.Enabled = true;
            }
        }
        /// <summary>
        /// Worker body for format 7. It stores each pixel as a 16-bit colour, compresses when the
        /// slot's flag says so, and updates the image record only. The palette slot is left as it
        /// is; the save drops its PLTO record because the format is now 7.
        /// </summary>
        void fullColor(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            worker.ReportProgress(0);

            Bitmap BB1 = new Bitmap(Image.FromFile(openFileDialog1.FileName));
            worker.ReportProgress(25);

            List<byte> pict = new List<byte>();
            pict.AddRange(new byte[(BB1.Width * BB1.Height) * 2]);

            // Progress starts at 25 and gains 75 / pixel count per pixel, reaching 100 at the last
            // one; a 100x100 picture adds 0.0075 per pixel. A report is sent for every pixel.
            float xs = 75.0f / (BB1.Width * BB1.Height);
            float temp = 25;
            for (int x = 0; x < BB1.Width; x++)
            {
                for (int y = 0; y < BB1.Height; y++)
                {
                    Color c = BB1.GetPixel(x, y);
                    int clr = c.ToArgb();
                    pict = setPixel(x, y, clr, BB1.Width, BB1.Height, 7, pict, c.A);
                    temp += xs;
                    worker.ReportProgress((int)temp);
                }
            }

            byte[] image;
            int reqi = (int)e.Argument;
            if (sp.IMGO[reqi].Unknown4 == 1)
                image = NSMBe4.ROM.LZ77_Compress(pict.ToArray(), false);
            else
                image = pict.ToArray();

            sp.IMGO[reqi].Image = image;
            sp.IMGO[reqi].TexFormat = 7;
            sp.IMGO[reqi].spDataLength = 0;
            sp.IMGO[reqi].spData = new byte[0];
            sp.IMGO[reqi].Height = ((Int16)BB1.Height);
            sp.IMGO[reqi].Width = ((Int16)BB1.Width);
            sp.IMGO[reqi].imgLength = image.Length;
            sp.IMGO[reqi].Lenght = 8 + sp.IMGO[reqi].Stringlength + 16 + sp.IMGO[reqi].spDataLength + sp.IMGO[reqi].imgLength;
            worker.ReportProgress(100);
            e.Result = e.Argument;
        }
        #endregion

        private void toolStripProgressBar2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Asks the running worker to stop. tex4x4 checks CancellationPending after the texeler
        /// returns, and if it is set leaves the slot unchanged.
        /// </summary>
        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            if (bwr != null)
            {
                bwr.CancelAsync();
            }
        }

    }
}
