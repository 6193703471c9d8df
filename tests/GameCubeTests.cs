/*
 * Builds small GameCube, Wii, DS and 3DS files byte by byte and checks how the editor's readers,
 * viewers and converters handle them. The BE builder writes big-endian fields, pads up to offsets
 * with At and patches sizes afterward with Put, so each test lays out a file by its offsets. The
 * file is then opened in a form or passed to a converter. Forms are shown and pumped with
 * Application.DoEvents, and private controls are read through Field to compare list text and
 * decoded pixels. Each test gets its own temporary directory, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MKDS_Course_Editor;
using MKDS_Course_Editor.GCN;
using MKDS_Course_Editor.GCN.BMD;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace Tests
{
    public class GameCubeTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public GameCubeTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>Big-endian file data, written at the end or at a given position.</summary>
        class BE : List<byte>
        {
            /// <summary>
            /// Each value keeps its low 8 bits; U16 and U32 call U8 with shifted values, so 0x1234
            /// is written as 0x12, 0x34.
            /// </summary>
            public BE U8(params int[] v) { foreach (int x in v) Add((byte)x); return this; }
            public BE U16(params int[] v) { foreach (int x in v) U8(x >> 8, x); return this; }
            public BE U32(params int[] v) { foreach (int x in v) U8(x >> 24, x >> 16, x >> 8, x); return this; }
            /// <summary>
            /// Writes the float's IEEE bits as a big-endian 32-bit value: 1.0f becomes 3F 80 00 00.
            /// </summary>
            public BE F32(params float[] v) { foreach (float x in v) U32(BitConverter.ToInt32(BitConverter.GetBytes(x), 0)); return this; }
            public BE Text(string s) { AddRange(Encoding.ASCII.GetBytes(s)); return this; }
            /// <summary>
            /// Pads with zeros up to offset o and never truncates: At(0x20) on a 40-byte list does
            /// nothing.
            /// </summary>
            public BE At(int o) { while (Count < o) Add(0); return this; }
            /// <summary>
            /// Overwrites v's bytes at o, padding first if the list is shorter; used to patch sizes
            /// once the rest is laid out.
            /// </summary>
            public BE Put(int o, BE v) { At(o + v.Count); for (int i = 0; i < v.Count; i++) this[o + i] = v[i]; return this; }
            public string Save(string dir, string name) { string p = Path.Combine(dir, name); File.WriteAllBytes(p, ToArray()); return p; }
        }

        /// <summary>A J3D section: its tag, its size (padded to 32 bytes), the body from 8 on.</summary>
        static BE Section(string tag, BE body)
        {
            // The size is a 0 placeholder until the padding is known.
            BE s = new BE().Text(tag).U32(0);
            s.AddRange(body);
            // Rounds up to 32: a 20-byte body makes 28 bytes, padded to 32, and 32 is then written
            // as the size.
            s.At((s.Count + 31) / 32 * 32);
            return s.Put(4, new BE().U32(s.Count));
        }

        static BE NameTable(string name)
        {
            // A one-entry table whose last field, 8, points at the zero-terminated name right
            // after the four 16-bit fields.
            return new BE().U16(1, 0xFFFF, 0, 8).Text(name + "\0");
        }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        static Bitmap Decode(int format, Action<byte[]> fill, params int[] palette)
        {
            // 256 bytes hold a full 8 x 8 image at 32 bits a pixel, the largest case tested;
            // unfilled bytes stay zero.
            byte[] d = new byte[256];
            fill(d);
            return GXTexture.Decode(d, 0, format, 8, 8, palette);
        }

        static void Pixel(int a, int r, int g, int b, Bitmap image, int x, int y)
        {
            // Compares full ARGB values, alpha included.
            Assert.Equal(Color.FromArgb(a, r, g, b), image.GetPixel(x, y));
        }

        [Fact]
        public void TextureFormatsDecodeByTheirTiles()
        {
            // I4: one 8x8 tile, two pixels a byte, high nibble first.
            Bitmap i4 = Decode(0, d => { d[0] = 0x1F; d[4] = 0x20; });
            // d[0] = 0x1F gives (0, 0) level 1, which is 17, and (1, 0) level 15, which is 255;
            // rows are 4 bytes, so d[4] starts row 1.
            Pixel(255, 17, 17, 17, i4, 0, 0); Pixel(255, 255, 255, 255, i4, 1, 0); Pixel(255, 34, 34, 34, i4, 0, 1);
            // I8 and IA4: 8x4 tiles, so the second tile starts the fifth row.
            Pixel(255, 200, 200, 200, Decode(1, d => d[32] = 200), 0, 4);
            // IA4: 0xA5 at d[33] is pixel (1, 4), alpha 170 from the high nibble and intensity 85
            // from the low.
            Pixel(170, 85, 85, 85, Decode(2, d => d[33] = 0xA5), 1, 4);
            // 16-bit formats: 4x4 tiles, the second tile to the right of the first.
            Pixel(128, 60, 60, 60, Decode(3, d => { d[32] = 128; d[33] = 60; }), 4, 0);
            // RGB565: d[2] starts pixel (1, 0), and 0xF800 is full red with no green or blue.
            Pixel(255, 255, 0, 0, Decode(4, d => d[2] = 0xF8), 1, 0);
            // 0x3F00 has the top bit clear, so alpha takes the next 3 bits (3, scaled to 109) and
            // red the next four (15, so 255); 0x801F has it set and is opaque 5-bit colour, here
            // full blue.
            Bitmap rgb5a3 = Decode(5, d => { d[0] = 0x3F; d[1] = 0x00; d[2] = 0x80; d[3] = 0x1F; });
            Pixel(109, 255, 0, 0, rgb5a3, 0, 0); Pixel(255, 0, 0, 255, rgb5a3, 1, 0);
            // RGBA8: alpha and red of a tile's pixels, then green and blue.
            Pixel(10, 20, 30, 40, Decode(6, d => { d[66] = 10; d[67] = 20; d[98] = 30; d[99] = 40; }), 5, 0);
            int[] palette = { Color.Red.ToArgb(), Color.Lime.ToArgb(), Color.Blue.ToArgb() };
            // Two 4-bit indexes a byte, high first: 0x12 gives colours 1 and 2 to the first two
            // pixels.
            Bitmap c4 = Decode(8, d => d[0] = 0x12, palette);
            Assert.Equal(Color.Lime.ToArgb(), c4.GetPixel(0, 0).ToArgb()); Assert.Equal(Color.Blue.ToArgb(), c4.GetPixel(1, 0).ToArgb());
            // C8 rows are 8 bytes, so d[9] is pixel (1, 1); in the 16-bit index case 0xC001 opens
            // the second 4 x 4 tile at (4, 0) and selects colour 1, its top two bits ignored.
            Assert.Equal(Color.Blue.ToArgb(), Decode(9, d => d[9] = 2, palette).GetPixel(1, 1).ToArgb());
            Assert.Equal(Color.Lime.ToArgb(), Decode(10, d => { d[32] = 0xC0; d[33] = 1; }, palette).GetPixel(4, 0).ToArgb());
            // CMPR: 4x4 blocks in 8x8 tiles; the third colour lies between the two, the fourth is
            // transparent when the first colour is not the greater.
            Bitmap cmpr = Decode(14, d =>
            {
                // Block 0: first colour 0xF800 (red), second 0x001F (blue), and 0x1B gives indexes
                // 0, 1, 2, 3 across row 0: red, blue, (2 * red + blue) / 3 = (170, 0, 85) and (red
                // + 2 * blue) / 3 = (85, 0, 170).
                d[0] = 0xF8; d[3] = 0x1F; d[4] = 0x1B;
                // Block 1, from (4, 0): first colour 0 is not greater than 0xF800, so index 3,
                // which 0xFF sets for the whole row, gives transparent black.
                d[10] = 0xF8; d[12] = 0xFF;
            });
            Pixel(255, 255, 0, 0, cmpr, 0, 0); Pixel(255, 0, 0, 255, cmpr, 1, 0); Pixel(255, 170, 0, 85, cmpr, 2, 0); Pixel(255, 85, 0, 170, cmpr, 3, 0);
            Pixel(0, 0, 0, 0, cmpr, 4, 0);
            // Format 7 has no decoder and must throw.
            Assert.Throws<NotSupportedException>(() => Decode(7, d => { }));
        }

        [Fact]
        public void BtiShowsItsImageWithPalette()
        {
            // Format 9, width 8 and height 4, two palette entries at 0x40, and image data at 0x20
            // as given by the field at 0x1C.
            BE bti = new BE().U8(9, 0).U16(8, 4).U8(0, 0, 0, 2).U16(2).U32(0x40).At(0x1C).U32(0x20);
            // Pixel (3, 2) is byte 2 * 8 + 3 of the single 8 x 4 tile and gets index 1, all others
            // index 0; entries 0xFC00 and 0x801F come out red and blue.
            bti.At(0x20 + 8 * 2 + 3).U8(1).At(0x40).U16(0xFC00, 0x801F);
            using (Form f = new MKDS_Course_Editor.GCN.BTI.BTI(bti.Save(dir, "t.bti")))
            {
                f.Show();
                Application.DoEvents();
                Bitmap image = (Bitmap)((PictureBox)Field(f, "pictureBox1")).Image;
                Assert.Equal(new Size(8, 4), image.Size);
                Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(3, 2).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), image.GetPixel(4, 2).ToArgb());
                Assert.Equal("8x4, C8", ((Label)Field(f, "label1")).Text);
            }
        }

        [Fact]
        public void TplListsItsImages()
        {
            // Two images: RGB565 4x4 green, and C4 8x8 from an IA8 palette.
            BE tpl = new BE().U32(0x0020AF30, 2, 0x0C).U32(0x20, 0, 0x40, 0x60);
            // Image headers: two 16-bit sizes, the format (4, then 8) and the data offset.
            tpl.At(0x20).U16(4, 4).U32(4, 0x80);
            tpl.At(0x40).U16(8, 8).U32(8, 0xA0);
            // Palette header: 2 entries, format 0, entries at 0xC0.
            tpl.At(0x60).U16(2, 0).U32(0, 0xC0);
            tpl.At(0x80); for (int i = 0; i < 16; i++) tpl.U16(0x07E0);
            // The C4 byte 0x01 gives (0, 0) index 0 and (1, 0) index 1; entries 0xFF00 and 0x80C0
            // read as opaque black and alpha 128 with intensity 192.
            tpl.At(0xA0).U8(0x01).At(0xC0).U16(0xFF00, 0x80C0);
            using (Form f = new MKDS_Course_Editor.WII.TPL.TPL(tpl.Save(dir, "t.tpl")))
            {
                f.Show();
                Application.DoEvents();
                ListBox list = (ListBox)Field(f, "listBox1");
                Assert.Equal(new object[] { "0: 4x4, RGB565", "1: 8x8, C4" }, list.Items.Cast<object>());
                PictureBox box = (PictureBox)Field(f, "pictureBox1");
                Assert.Equal(Color.Lime.ToArgb(), ((Bitmap)box.Image).GetPixel(3, 3).ToArgb());
                // Selecting the second item puts the C4 image in the picture box.
                list.SelectedIndex = 1;
                Pixel(255, 0, 0, 0, (Bitmap)box.Image, 0, 0);
                Pixel(128, 192, 192, 192, (Bitmap)box.Image, 1, 0);
            }
        }

        /// <summary>
        /// A model of one joint moved 10 along x, whose one shape (a strip of four vertices, a 2 x 2
        /// square) has a material with a blue 4x4 texture. The last vertex is bound by an envelope
        /// (the joint, whose inverse bind matrix moves back 10), so it is stored where it is drawn.
        /// </summary>
        string BlueSquareBmd()
        {
            // Offsets in a section header count from the section start, so At(x - 8) places data
            // at section offset x, the 8 being tag and size.
            BE jnt = new BE().U16(1, 0xFFFF).U32(0x18, 0x58, 0x5C).At(0x18 - 8).U16(0, 0).F32(1, 1, 1).U16(0, 0, 0, 0).F32(10, 0, 0);
            jnt.At(0x5C - 8).AddRange(NameTable("j0"));
            BE inf = new BE().U16(0, 0).U32(1, 4, 0x18).At(0x18 - 8).U16(0x10, 0, 1, 0, 0x11, 0, 1, 0, 0x12, 0, 2, 0, 2, 0, 0, 0);
            // Positions (-1, -1, 0), (1, -1, 0) and (-1, 1, 0) in the joint's space and (11, 1, 0)
            // for the envelope-bound vertex, then four texture coordinate pairs.
            BE vtx = new BE().U32(0x40, 0x70, 0, 0, 0, 0, 0xA0).At(0x40 - 8).U32(9, 1, 4, 0, 13, 1, 4, 0, 0xFF, 0, 0, 0)
                .F32(-1, -1, 0, 1, -1, 0, -1, 1, 0, 11, 1, 0).F32(0, 0, 1, 0, 0, 1, 1, 1);
            // After the weight 1 comes a 3 x 4 row-major matrix with -10 as its x translation,
            // undoing the joint's move.
            BE evp = new BE().U16(1, 0xFFFF).U32(0x1C, 0x1E, 0x20, 0x24).U8(1, 0).U16(0).F32(1, 1, 0, 0, -10, 0, 1, 0, 0, 0, 0, 1, 0);
            // Two draw entries, 0 for the plain joint and 1 for the envelope, both with index 0.
            BE drw = new BE().U16(2, 0xFFFF).U32(0x14, 0x16).U8(0, 1).U16(0, 0);
            // The primitive at the end has type byte 0x98 and count 4, read back below as mode 5
            // over positions 0 to 3.
            BE shp = new BE().U16(1, 0xFFFF).U32(0x30, 0x58, 0, 0x5C, 0x7C, 0xA0, 0x80, 0x88)
                .At(0x30 - 8).U8(0, 0).U16(1, 0, 0, 0).At(0x5C - 8).U32(0, 1, 9, 2, 13, 2, 0xFF, 0).U16(0, 1)
                .U16(0xFFFF, 2).U32(0, 0x20, 0).At(0xA0 - 8).U8(0x98).U16(4).U8(0, 0, 0, 0, 1, 1, 0, 2, 2, 3, 3, 3);
            BE mat = new BE().U16(1, 0xFFFF).U32(0x84, 0x1D0, 0x1D4).At(0x48 - 8).U32(0x1E0).At(0x84 + 0x84 - 8).U16(0);
            mat.At(0x1D4 - 8).AddRange(NameTable("m0"));
            mat.At(0x1E2 - 8);
            // One 4 x 4 texture in format 4, its 16 pixels 0x001F, full blue.
            BE tex = new BE().U16(1, 0xFFFF).U32(0x20, 0x80).At(0x20 - 8).U8(4, 0).U16(4, 4).U8(1, 1).At(0x3C - 8).U32(0x40).At(0x60 - 8);
            for (int i = 0; i < 16; i++) tex.U16(0x001F);
            tex.At(0x80 - 8).AddRange(NameTable("blue"));
            // The file size is a placeholder and the section count is 8, with sections from 0x20;
            // the size is patched once all are appended.
            BE file = new BE().Text("J3D2bmd3").U32(0, 8).At(0x20);
            foreach (BE s in new[] { Section("INF1", inf), Section("VTX1", vtx), Section("EVP1", evp), Section("DRW1", drw),
                Section("JNT1", jnt), Section("SHP1", shp), Section("MAT3", mat), Section("TEX1", tex) })
                file.AddRange(s);
            return file.Put(8, new BE().U32(file.Count)).Save(dir, "sq.bmd");
        }

        [Fact]
        public void BmdLoadsShapeWithVerticesAndTexture()
        {
            BMD model = BMD.loadBmd(BlueSquareBmd());
            Assert.Equal(4, model.Positions.Count);
            // Positions come back as stored, so the envelope-bound vertex keeps (11, 1, 0).
            Assert.Equal(new float[] { 11, 1, 0 }, model.Positions[3]);
            Assert.Equal(new float[] { 1, 1, 0 }, model.TexCoords[3].Take(2).Concat(new float[] { 0 }));
            BMD.Primitive strip = Assert.Single(Assert.Single(model.Shapes));
            Assert.Equal(5, strip.Mode);
            Assert.Equal(new[] { 0, 1, 2, 3 }, strip.Vertices.Select(v => v.Position));
            // Vertices are stored in their joint's space.
            Assert.Equal(new OpenTK.Vector3(9, -1, 0), model.Transform(strip.Vertices[0]));
            Assert.Equal(new OpenTK.Vector3(11, 1, 0), model.Transform(strip.Vertices[3]));
            Assert.Equal("j0", model.Joints[0].Name);
            Assert.Equal(new[] { new[] { 0, 0 } }, model.Scene);
            Assert.Equal(0, model.Materials[model.MaterialRemap[0]].Texture);
            Assert.Equal("blue", model.Textures[0].Name);
            Assert.Equal(Color.Blue.ToArgb(), model.Textures[0].Image.GetPixel(3, 3).ToArgb());
        }

        /// <summary>Repaints a 3D view and reads back its middle pixel.</summary>
        static Color Centre(Form f, int dx = 0)
        {
            Control view = f.Controls[0];
            byte[] px = new byte[4];
            // The handler is attached for one synchronous Refresh only, so only that repaint
            // copies a pixel into px; alpha is dropped when the Color is built.
            PaintEventHandler read = (s, e) => GL.ReadPixels(view.Width / 2 + dx, view.Height / 2, 1, 1, PixelFormat.Rgba, PixelType.UnsignedByte, px);
            view.Paint += read;
            view.Refresh();
            view.Paint -= read;
            return Color.FromArgb(px[0], px[1], px[2]);
        }

        [Fact]
        public void BmdViewDrawsTexturedShape()
        {
            using (Form f = new bmd_view(BlueSquareBmd()))
            {
                f.Show();
                Application.DoEvents();
                Assert.Equal(Color.Blue.ToArgb(), Centre(f).ToArgb());
                // 200 pixels right of centre is off the square, on the grey (51, 51, 51)
                // background.
                Assert.Equal(Color.FromArgb(51, 51, 51), Centre(f, 200));
            }
        }

        [Fact]
        public void BckToIcaSamplesItsKeys()
        {
            // One joint over 10 frames: x moves from 0 to 10 (tangents 1, so one a frame), y turns a quarter.
            BE ank = new BE().U8(0, 0).U16(10, 1, 1, 1, 7).U32(0x40, 0x80, 0xA0, 0xC0).At(0x40 - 8)
                .U16(1, 0, 0, 1, 0, 0, 2, 1, 0, 1, 0, 0, 1, 1, 0, 1, 0, 0, 1, 0, 0, 1, 0, 0, 1, 0, 0)
                .At(0x80 - 8).F32(1).At(0xA0 - 8).U16(0, 0x4000).At(0xC0 - 8).F32(0, 0, 0, 1, 10, 10, 1);
            // A J3D header and one ANK1 section.
            BE bck = new BE().Text("J3D1bck1").U32(0x100, 1).At(0x20);
            bck.AddRange(Section("ANK1", ank));
            string path = bck.Save(dir, "walk.bck");
            MKDS_Course_Editor.GCN.BCK.BCK anim = MKDS_Course_Editor.GCN.BCK.BCK.readBck(path);
            // Writes the animation as an XML .ica file, which is then queried by XPath.
            anim.ToNSBCA(Path.Combine(dir, "walk.ica"));
            System.Xml.XmlDocument ica = new System.Xml.XmlDocument();
            ica.Load(Path.Combine(dir, "walk.ica"));
            Assert.Equal("10", ica.SelectSingleNode("//node_anm_info/@frame_size").Value);
            System.Xml.XmlElement tx = (System.Xml.XmlElement)ica.SelectSingleNode("//node_anm[@index='0']/translate_x");
            Assert.Equal("10", tx.GetAttribute("data_size"));
            string[] translations = ica.SelectSingleNode("//node_translate_data").InnerText.Split(' ');
            int head = int.Parse(tx.GetAttribute("data_head"));
            // The x track is sampled every frame, and with tangents of 1 frame i holds i;
            // data_head gives where the track starts in the shared list.
            Assert.Equal(new[] { "0.000000", "1.000000", "5.000000", "9.000000" }, new[] { 0, 1, 5, 9 }.Select(i => translations[head + i]));
            System.Xml.XmlElement ry = (System.Xml.XmlElement)ica.SelectSingleNode("//node_anm[@index='0']/rotate_y");
            Assert.Equal("1", ry.GetAttribute("data_size"));
            // A constant track keeps one value: the quarter turn written as 90 degrees.
            Assert.Equal("90.000000", ica.SelectSingleNode("//node_rotate_data").InnerText.Split(' ')[int.Parse(ry.GetAttribute("data_head"))]);
            Assert.Equal("1.000000", ica.SelectSingleNode("//node_scale_data").InnerText.Split(' ')[0]);
        }

        [Fact]
        public void BcoToObjHoldsTriangles()
        {
            // Two triangles at 0x18; the fields at 0x28 and 0x30 give the offsets of the triangle
            // records (0x40) and the vertex floats (0x88).
            BE bco = new BE().Text("0003").U16(1, 1).At(0x18).U16(2).At(0x28).U32(0x40).At(0x30).U32(0x88);
            // Triangle records are 0x24 bytes apart and start with three vertex indexes; four
            // vertices follow as x, y, z floats.
            bco.At(0x40).U32(0, 1, 2).At(0x64).U32(2, 3, 0).At(0x88).F32(0, 0, 0, 100, 0, 0, 100, 0, 100, 0, 0, 100);
            string obj = Path.Combine(dir, "c.obj");
            MKDS_Course_Editor.GCN.BCO.BCO.Read(bco.Save(dir, "c.bco"), obj);
            // OBJ indexes count from 1, so (0, 1, 2) becomes f 1 2 3; whole numbers print without
            // decimals.
            Assert.Equal(new[] { "v 0 0 0", "v 100 0 0", "v 100 0 100", "v 0 0 100", "f 1 2 3", "f 3 4 1" }, File.ReadAllLines(obj));
        }

        [Fact]
        public void BolViewerListsSectionsAndEntries()
        {
            // One checkpoint group with two checkpoints, two objects; the other sections empty.
            int[] offsets = { 0x80, 0x80, 0x10C, 0x10C, 0x10C, 0x18C, 0x18C, 0x18C, 0x18C, 0x18C, 0x18C };
            // Counts at 0x1C and 0x80, section offsets at 0x44; objects are 64 bytes apart, the
            // first starting with 1.5 at 0x10C and the second holding 7 at 0x14C.
            BE bol = new BE().Text("0015").At(0x1C).U16(1).At(0x44).U32(offsets).At(0x80).U16(2).At(0x10C).F32(1.5f, 2, 3).At(0x14C).U32(7).At(0x18C);
            using (Form f = new MKDS_Course_Editor.GCN.BOL.BOL_Viewer(bol.Save(dir, "course.bol")))
            {
                f.Show();
                Application.DoEvents();
                TreeView tree = (TreeView)Field(f, "treeView1");
                Assert.Equal(new[] { "Enemy/item points (0)", "Checkpoint groups (1)", "Checkpoints (2)", "Route groups (0)", "Route points (0)", "Objects (2)",
                    "Kart points (0)", "Areas (0)", "Cameras (0)", "Respawn points (0)", "Light parameters (0)", "Minigame parameters (0)" },
                    tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                ListView list = (ListView)Field(f, "listView1");
                // Nodes[5] is Objects; selecting one of its children fills the list with that
                // object's 16 fields.
                tree.SelectedNode = tree.Nodes[5].Nodes[0];
                Assert.Equal(16, list.Items.Count);
                Assert.Equal("1.5", list.Items[0].SubItems[2].Text);
                tree.SelectedNode = tree.Nodes[5].Nodes[1];
                Assert.Equal("7", list.Items[0].SubItems[3].Text);
            }
        }
        /// <summary>A JPEG as THP keeps it: the 0x00 after each 0xFF of the scan left out.</summary>
        static byte[] ThpJpeg(Bitmap picture, out Bitmap decoded)
        {
            MemoryStream ms = new MemoryStream();
            picture.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            byte[] j = ms.ToArray();
            // JPEG is lossy, so pixels are compared with GDI+'s decoding of the JPEG, not with the
            // source bitmap.
            decoded = new Bitmap(new MemoryStream(j));
            // Walks the segments after the start marker: each is 2 marker bytes plus a big-endian
            // length counting itself, until the scan header (0xDA), which the next line skips too.
            int o = 2;
            while (j[o + 1] != 0xDA) o += 2 + (j[o + 2] << 8 | j[o + 3]);
            o += 2 + (j[o + 2] << 8 | j[o + 3]);
            BE thp = new BE();
            thp.AddRange(j.Take(o));
            // Drops each 0x00 that follows 0xFF in the scan data; the check reads the source
            // array, not the output.
            for (; o < j.Length; o++)
                if (!(j[o] == 0 && j[o - 1] == 0xFF)) thp.Add(j[o]);
            // Pads to a multiple of 4 bytes.
            return thp.At((thp.Count + 3) / 4 * 4).ToArray();
        }

        [Fact]
        public void ThpPlayerShowsFramesAtFileRate()
        {
            Random random = new Random(1);
            Bitmap noise = new Bitmap(32, 32), green = new Bitmap(16, 16);
            for (int i = 0; i < 32 * 32; i++)
                noise.SetPixel(i % 32, i / 32, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
            using (Graphics g = Graphics.FromImage(green)) g.Clear(Color.Lime);
            Bitmap first, second;
            byte[][] pictures = { ThpJpeg(noise, out first), ThpJpeg(green, out second) };
            // A video and an audio component (one channel, 14 samples a frame); two frames at 25 a second.
            BE thp = new BE().Text("THP\0").U32(0x10000, 0, 0).F32(25).U32(2, 0, 0, 0x30, 0, 0x60, 0);
            thp.At(0x30).U32(2).U8(0, 1).At(0x44).U32(32, 32, 1, 32000, 14).At(0x60);
            // A frame is a 16-byte header, the picture and 88 bytes of audio.
            int[] sizes = pictures.Select(p => 16 + p.Length + 88).ToArray();
            // The header field at 0x18 holds the first frame's size.
            thp.Put(0x18, new BE().U32(sizes[0]));
            for (int f = 0; f < 2; f++)
            {
                // Frame header: the next frame's size (0 after the last), a 0, the picture size
                // and the audio size.
                thp.U32(f == 0 ? sizes[1] : 0, 0, pictures[f].Length, 88).AddRange(pictures[f]);
                // Audio: two 32-bit fields, 72 zero bytes and 8 data bytes, 88 in all.
                thp.U32(8, 14).At(thp.Count + 72).U8(0x00, 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE);
            }
            using (Form f = new MKDS_Course_Editor.GCN.THP.THPPlayer(thp.Save(dir, "movie.thp")))
            {
                f.Show();
                Application.DoEvents();
                Timer timer = (Timer)Field(f, "timer1");
                // 1000 ms / 25 frames = 40 ms a frame.
                Assert.Equal(40, timer.Interval);
                Assert.True(timer.Enabled);
                PictureBox box = (PictureBox)Field(f, "pictureBox1");
                Bitmap shown = (Bitmap)box.Image;
                for (int i = 0; i < 32 * 32; i++)
                    Assert.Equal(first.GetPixel(i % 32, i / 32), shown.GetPixel(i % 32, i / 32));
                // Calls the tick handler directly to step one frame without waiting on the timer.
                f.GetType().GetMethod("timer1_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, null });
                // The second frame is 16 x 16, so a pixel inside it is compared.
                Assert.Equal(second.GetPixel(8, 8), ((Bitmap)box.Image).GetPixel(8, 8));
            }
        }
        [Fact]
        public void SpaListsParticlesAndTheirTextures()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // Particle 0 has a scale animation and gravity (their blocks follow its header) and uses
            // texture 1; particle 1 uses texture 0.
            w.Write(Encoding.ASCII.GetBytes(" APS12_1")); w.Write((short)2); w.Write((short)2); w.Write(0); w.Write(0); w.Write(0); w.Write(0xE4); w.Write(0);
            // Particle 0: flags, its texture index at byte 0x47, the 0x10-byte block, then 0xC + 8
            // bytes for the two blocks its flags add, 0x6C bytes in all.
            w.Write(0x01000100); w.Write(new byte[0x43]); w.Write((byte)1); w.Write(new byte[0x10 + 0xC + 8]);
            w.Write(0); w.Write(new byte[0x43]); w.Write((byte)0); w.Write(new byte[0x10]);
            // 0x20 header + 0x6C + 0x58 = 0xE4, the offset the header gives.
            Assert.Equal(0xE4, ms.Length);
            // Texture 0: 8x8 direct colour, red. Texture 1: 8x8 in 16 colours, colour 1 green.
            w.Write(Encoding.ASCII.GetBytes(" TPS")); w.Write(7); w.Write(128); w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0x20 + 128);
            for (int i = 0; i < 64; i++) w.Write((ushort)0x801F);
            // Texture 1: 32 bytes of 4-bit pixels and a 4-byte palette at 0x40, total 0x44; each
            // byte 0x11 gives every pixel index 1, and entry 1, 0x03E0, is full green.
            w.Write(Encoding.ASCII.GetBytes(" TPS")); w.Write(3 | 1 << 16); w.Write(32); w.Write(0x40); w.Write(4); w.Write(0); w.Write(0); w.Write(0x44);
            for (int i = 0; i < 32; i++) w.Write((byte)0x11);
            w.Write((ushort)0); w.Write((ushort)0x03E0);
            string path = Path.Combine(dir, "p.spa");
            File.WriteAllBytes(path, ms.ToArray());
            using (Form f = new spa(path))
            {
                f.Show();
                Application.DoEvents();
                ListBox particles = (ListBox)Field(f, "listBox1"), textures = (ListBox)Field(f, "listBox2");
                Assert.Equal(new object[] { "0: texture 1, flags 01000100", "1: texture 0, flags 00000000" }, particles.Items.Cast<object>());
                Assert.Equal(new object[] { "0: 8x8", "1: 8x8" }, textures.Items.Cast<object>());
                PictureBox box = (PictureBox)Field(f, "pictureBox1");
                // Texture 1, the one particle 0 uses, is shown first.
                Assert.Equal(1, textures.SelectedIndex);
                Assert.Equal(Color.Lime.ToArgb(), ((Bitmap)box.Image).GetPixel(7, 7).ToArgb());
                // Selecting particle 1 switches to its texture 0.
                particles.SelectedIndex = 1;
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)box.Image).GetPixel(0, 0).ToArgb());
            }
        }

        [Fact]
        public void CbmdUnpacksItsModels()
        {
            // The common model only: LZ11, four bytes and a copy of them.
            byte[] cbmd = new byte[0x98];
            Encoding.ASCII.GetBytes("CBMD").CopyTo(cbmd, 0);
            // Byte 8 holds 0x88, where the compressed model is placed.
            cbmd[8] = 0x88;
            // LZ11: type 0x11, size 8; flag 0x08 makes the fifth token a copy after four literals,
            // and 0x30 0x03 copies 3 + 1 = 4 bytes from 3 + 1 = 4 back, repeating CGFX.
            new byte[] { 0x11, 8, 0, 0, 0x08, (byte)'C', (byte)'G', (byte)'F', (byte)'X', 0x30, 3 }.CopyTo(cbmd, 0x88);
            _3DSExplorer.Modules.CBMDContext context = new _3DSExplorer.Modules.CBMDContext();
            Assert.True(context.Open(new MemoryStream(cbmd)));
            Assert.Equal("CGFXCGFX", Encoding.ASCII.GetString(context.Models[0]));
            // No offset is set for the second model, so its slot is null.
            Assert.Null(context.Models[1]);
        }
    }
}
