/*
 * Round-trips models, textures and texture animations through the editor's converters, loaders and
 * viewers. Test files are built in code: an OBJ with its MTL and PNG, a BTX0 texture file and a
 * BTA0 animation, each assembled byte by byte. Dict writes the name dictionary that the binary
 * files share. Pal and Mix compute the colours the decoded pixels are expected to have.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LibNDSFormats.NSBMD;
using LibNDSFormats.NSBTX;
using MKDS_Course_Editor.NSBMD;
using MKDS_Course_Editor.NSBTX;
using Xunit;

namespace Tests
{
    public class ModelTests
    {
        static string TempDir()
        {
            // A fresh folder for each call; it is not removed afterwards.
            string d = Path.Combine(Path.GetTempPath(), "modeltests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        /// <summary>
        /// Keeps the top five bits of an 8-bit channel and refills the low three bits from its top
        /// bits: 96 gives 96 | 3 = 99.
        /// </summary>
        static int Q(int c) { return c >> 3 << 3 | c >> 5; }

        /// <summary>An OBJ with a quad and a triangle in two materials, the second textured.</summary>
        static string WriteObj(string dir)
        {
            using (Bitmap b = new Bitmap(8, 8))
            {
                // Each pixel's red and green come from its column and row, so any pixel shows
                // where it was read from.
                for (int i = 0; i < 64; i++) b.SetPixel(i % 8, i / 8, Color.FromArgb(i % 8 * 32, i / 8 * 32, 200));
                b.Save(Path.Combine(dir, "t.png"));
            }
            File.WriteAllText(Path.Combine(dir, "t.mtl"), "newmtl red\nKd 1 0 0\nnewmtl tex\nKd 1 1 1\nmap_Kd t.png\n");
            string obj = Path.Combine(dir, "in.obj");
            // Four positions, the last with z = -5.5, and one normal. A quad uses the untextured
            // material and a triangle (corners 1, 3, 4) the textured one.
            File.WriteAllText(obj, "mtllib t.mtl\nv 0 0 0\nv 10 0 0\nv 10 20 0\nv 0 20 -5.5\nvt 0 0\nvt 1 0\nvt 1 1\nvt 0 1\nvn 0 0 1\n" +
                "usemtl red\nf 1/1/1 2/2/1 3/3/1 4/4/1\nusemtl tex\nf 1/1/1 3/3/1 4/4/1\n");
            return obj;
        }

        [Fact]
        public void ObjToNsbmdLoadsBackAndExportsSameFaces()
        {
            string dir = TempDir(), nsbmd = Path.Combine(dir, "m.nsbmd"), outObj = Path.Combine(dir, "out.obj");
            new Obj2Nsbmd().Convert(WriteObj(dir), nsbmd);

            Nsbmd mdl = NsbmdLoader.LoadNsbmd(File.OpenRead(nsbmd));
            // Only the second material has a map_Kd, so exactly one texture is expected.
            Assert.Single(mdl.Textures);
            mdl.MatchTextures();
            NsbmdModel m = mdl.models[0];
            Assert.Equal(new[] { "red", "tex" }, m.Materials.Select(x => x.Name));
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), m.Materials[0].Diffuse.ToArgb());
            // Pixel 5 * 8 + 3 is column 3, row 5 of the PNG, so it holds (96, 160, 200), each
            // channel passed through Q.
            Assert.Equal(Color.FromArgb(Q(3 * 32), Q(5 * 32), Q(200)).ToArgb(), m.Materials[1].Pixels[5 * 8 + 3].ToColor().ToArgb());

            new NsbmdGlRenderer { Model = m }.RipModel(outObj);
            string[] lines = File.ReadAllLines(outObj);
            // Each "v" line becomes its floats, read with the invariant culture so that a decimal
            // point parses on any locale.
            List<float[]> v = lines.Where(l => l.StartsWith("v ")).Select(l => l.Split(' ').Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray()).ToList();
            List<string> vt = lines.Where(l => l.StartsWith("vt ")).ToList();
            List<string[]> f = lines.Where(l => l.StartsWith("f ")).Select(l => l.Split(' ').Skip(1).ToArray()).ToList();
            float[][] input = { new float[] { 0, 0, 0 }, new float[] { 10, 0, 0 }, new float[] { 10, 20, 0 }, new float[] { 0, 20, -5.5f } };
            // The quad comes out as two triangles on the diagonal 0-2, followed by the textured
            // triangle. Corners are compared by position through each face's vertex index, not by
            // the index itself.
            int[][] faces = { new[] { 0, 1, 2 }, new[] { 0, 2, 3 }, new[] { 0, 2, 3 } };
            Assert.Equal(faces.Length, f.Count);
            for (int i = 0; i < faces.Length; i++)
                for (int k = 0; k < 3; k++)
                    Assert.Equal(input[faces[i][k]], v[int.Parse(f[i][k].Split('/')[0]) - 1]);
            // The textured triangle keeps its texture coordinates: its second corner is (1, 1).
            Assert.Equal("vt 1 1", vt[int.Parse(f[2][1].Split('/')[1]) - 1]);
        }

        static byte[] Dict(string[] names, int unit, byte[][] data)
        {
            int n = names.Length;
            // Byte 1 is the entry count. Byte 6 is 8 + 4 * (n + 1), the offset of the unit-size
            // field: 40 for the seven textures.
            List<byte> o = new List<byte> { 0, (byte)n, 0, 0, 8, 0, (byte)(8 + 4 * (n + 1)), 0, 0x7F, 1, 0, 0 };
            o.AddRange(new byte[4 * n]);
            // The unit size, then 4 + unit * n. For the texture dictionary that is 8 and 60.
            o.AddRange(BitConverter.GetBytes((ushort)unit)); o.AddRange(BitConverter.GetBytes((ushort)(4 + unit * n)));
            foreach (byte[] d in data) o.AddRange(d);
            // Names are padded with zeros to 16 bytes each, after all the data units.
            foreach (string s in names) o.AddRange(Encoding.ASCII.GetBytes(s.PadRight(16, '\0')));
            return o.ToArray();
        }

        static byte[] Cat(params byte[][] p) { return p.SelectMany(x => x).ToArray(); }
        static byte[] U32(long x) { return BitConverter.GetBytes((uint)x); }

        /// <summary>A BTX0 with one 8x8 texture of each format (1-7, named f1..f7) and one 16-colour palette,
        /// colour i = red i, green 31 - i. The first texels of each texture are set, the rest are 0.</summary>
        static byte[] Btx0()
        {
            // Byte sizes of one 8 x 8 texture for formats 1 to 7; index 0 is unused.
            int[] size = { 0, 64, 16, 32, 64, 16, 64, 128 };
            byte[][] tex = new byte[8][];
            for (int fm = 1; fm < 8; fm++) tex[fm] = new byte[size[fm]];
            tex[1][0] = 7 << 5 | 3; tex[1][1] = 0 << 5 | 4; tex[1][2] = 3 << 5 | 5;
            tex[2][0] = 0xE4;                        // indices 0, 1, 2, 3
            tex[3][0] = 0x21;                        // indices 1, 2
            tex[4][0] = 9; tex[4][1] = 15;
            // Format 5 data is kept out of the main texel data and is written after it on its own,
            // followed by its index bytes spIdx.
            tex[5][0] = 0xE4; tex[5][4] = 0xE4;      // block 0 and block 1 first rows: 0, 1, 2, 3
            tex[6][0] = 31 << 3 | 5; tex[6][1] = 16 << 3 | 2;
            tex[7][0] = 0x1F; tex[7][1] = 0x80; tex[7][2] = 0xE0; tex[7][3] = 0x03;  // opaque red, transparent green
            byte[] spIdx = { 1, 0x40, 2, 0xC0, 0, 0, 0, 0 };  // block 0: mode 1 at colour 2; block 1: mode 3 at colour 4
            byte[] pal = new byte[32];
            for (int i = 0; i < 16; i++) BitConverter.GetBytes((ushort)(i | (31 - i) << 5)).CopyTo(pal, i * 2);

            List<byte[]> entries = new List<byte[]>();
            int ofs = 0;
            for (int fm = 1; fm < 8; fm++)
            {
                // The format sits from bit 26 and the texel offset is stored in 8-byte units. For
                // example, f4 follows 64 + 16 + 32 = 112 bytes, so it gets 14; format 5 gets
                // offset 0 in its own area.
                uint param = (uint)(fm << 26 | (fm == 2 ? 1 << 29 : 0) | (fm == 5 ? 0 : ofs >> 3));
                entries.Add(Cat(U32(param), U32(0)));
                // Format 5 does not advance the offset because its bytes are not in texData.
                if (fm != 5) ofs += size[fm];
            }
            byte[] texDict = Dict(Enumerable.Range(1, 7).Select(i => "f" + i).ToArray(), 8, entries.ToArray());
            byte[] palDict = Dict(new[] { "pal" }, 4, new[] { new byte[4] });
            byte[] texData = Cat(tex[1], tex[2], tex[3], tex[4], tex[6], tex[7]);
            // Section offsets chain in file order: texel data after the header (0x3C) and both
            // dictionaries, then 16 bytes of format 5 data, 8 index bytes and the 32-byte palette.
            int texAt = 0x3C + texDict.Length + palDict.Length, spAt = texAt + texData.Length, idxAt = spAt + 16, palAt = idxAt + 8;
            // The block size is palAt + 32, because the palette ends the block; the texel data
            // size is given in 8-byte units.
            byte[] tex0 = Cat(Encoding.ASCII.GetBytes("TEX0"), U32(palAt + 32), U32(0), BitConverter.GetBytes((ushort)(texData.Length >> 3)), BitConverter.GetBytes((ushort)0x3C),
                U32(0), U32(texAt), U32(0), U32(2), U32(0), U32(spAt), U32(idxAt), U32(0), U32(4), U32(0x3C + texDict.Length), U32(palAt),
                texDict, palDict, texData, tex[5], spIdx, pal);
            // The file header ends at 0x14, where the single block starts, so the total length is
            // 0x14 plus the block.
            return Cat(Encoding.ASCII.GetBytes("BTX0"), new byte[] { 0xFF, 0xFE, 1, 0 }, U32(0x14 + tex0.Length), new byte[] { 0x10, 0, 1, 0 }, U32(0x14), tex0);
        }

        static int Pal(int i, int a = 255)
        {
            int g = 31 - i;
            // Widens the 5-bit red i and green 31 - i to 8 bits by repeating their top bits: i = 3
            // gives red 24 and green 231.
            return Color.FromArgb(a, i << 3 | i >> 2, g << 3 | g >> 2, 0).ToArgb();
        }

        static int Mix(int i, int j, int wi, int wj)
        {
            Color a = Color.FromArgb(Pal(i)), b = Color.FromArgb(Pal(j));
            // Weighted sum of two palette colours over 8; the callers' weights always add up to 8.
            return Color.FromArgb(255, (a.R * wi + b.R * wj) / 8, (a.G * wi + b.G * wj) / 8, 0).ToArgb();
        }

        [Fact]
        public void EveryTextureFormatDecodes()
        {
            List<NsbmdTexture> t;
            List<NsbmdPalette> p;
            List<NsbmdMaterial> mats = NsbtxLoader.LoadNsbtx(new MemoryStream(Btx0()), out t, out p);
            Assert.Equal(7, t.Count);
            // Materials follow the order f1..f7, so format fm is material fm - 1.
            Func<int, int, int> px = (fm, i) => mats[fm - 1].Pixels[i].ToColor().ToArgb();
            Assert.Equal(new[] { Pal(3), Pal(4, 0), Pal(5, 13 * 255 / 31) }, new[] { px(1, 0), px(1, 1), px(1, 2) });
            Assert.Equal(new[] { Pal(0, 0), Pal(1), Pal(2), Pal(3) }, new[] { px(2, 0), px(2, 1), px(2, 2), px(2, 3) });
            Assert.Equal(new[] { Pal(1), Pal(2), Pal(0) }, new[] { px(3, 0), px(3, 1), px(3, 2) });
            Assert.Equal(new[] { Pal(9), Pal(15), Pal(0) }, new[] { px(4, 0), px(4, 1), px(4, 2) });
            // Block 0 is mode 1 at colour 2, so texels 0 to 3 are colour 2, colour 3, their 4:4
            // mix, and 0 for the last index.
            Assert.Equal(new[] { Pal(2), Pal(3), Mix(2, 3, 4, 4), 0 }, new[] { px(5, 0), px(5, 1), px(5, 2), px(5, 3) });
            // Block 1 is mode 3 at colour 4, so indices 2 and 3 give 5:3 and 3:5 mixes of colours
            // 4 and 5.
            Assert.Equal(new[] { Pal(4), Pal(5), Mix(4, 5, 5, 3), Mix(4, 5, 3, 5) }, new[] { px(5, 4), px(5, 5), px(5, 6), px(5, 7) });
            Assert.Equal(new[] { Pal(5), Pal(2, 16 * 255 / 31) }, new[] { px(6, 0), px(6, 1) });
            // The two direct-colour texels carry their own alpha: red opaque, green fully
            // transparent.
            Assert.Equal(new[] { Color.FromArgb(255, 255, 0, 0).ToArgb(), Color.FromArgb(0, 0, 255, 0).ToArgb() }, new[] { px(7, 0), px(7, 1) });
        }

        [Fact]
        public void TextureViewerShowsPickedTexture()
        {
            string dir = TempDir(), btx = Path.Combine(dir, "t.nsbtx"), nsbmd = Path.Combine(dir, "m.nsbmd");
            File.WriteAllBytes(btx, Btx0());
            using (nsbtx_ f = new nsbtx_(btx, false))
            {
                f.Show();
                // Sorted by Top, the texture list comes first and the palette list second.
                ListBox[] lists = f.Controls.OfType<ListBox>().OrderBy(c => c.Top).ToArray();
                PictureBox pic = f.Controls.OfType<PictureBox>().Single();
                Assert.Equal(7, lists[0].Items.Count);
                Assert.Equal("pal", lists[1].SelectedItem);
                // Index 3 is f4, whose first texels are 9 and 15, so pixel (1, 0) must show
                // palette colour 15.
                lists[0].SelectedIndex = 3;
                // Lets the selection change be handled and the picture redrawn before it is read.
                Application.DoEvents();
                Assert.Equal(Pal(15), ((Bitmap)pic.Image).GetPixel(1, 0).ToArgb());
            }
            // A model file shows the textures it carries.
            new Obj2Nsbmd().Convert(WriteObj(dir), nsbmd);
            using (nsbtx_ f = new nsbtx_(nsbmd, true))
            {
                f.Show();
                // The model from WriteObj carries the 8 x 8 PNG, so the shown image is 8 wide.
                Assert.Equal(8, f.Controls.OfType<PictureBox>().Single().Image.Width);
            }
        }

        [Fact]
        public void TextureSrtAnimationReads()
        {
            // One material over 4 frames: constant S scale 2 and rotation 90 degrees (sin 1, cos 0), T scale 1,
            // S translation per frame as fx32, T translation every 2nd frame as fx16.
            byte[] mat = Cat(U32(0x20000000), U32(8192), U32(0x20000000), U32(4096), U32(0x20000000), U32(4096), U32(0), U32(84), U32(0x50000000), U32(100));
            byte[] anmDict = Dict(new[] { "mat" }, 40, new[] { mat });
            byte[] anm = Cat(Encoding.ASCII.GetBytes("M\0AT"), new byte[] { 4, 0, 0, 0 }, anmDict);
            // Four per-frame S translations: 1024 steps over 4096 give 0, 0.25, 0.5 and 0.75. Two
            // 16-bit T values follow, 0x1000 and 0x2000, which give 1 and 2.
            anm = Cat(anm, U32(0), U32(1024), U32(2048), U32(3072), new byte[] { 0, 16, 0, 32 });
            byte[] srt0 = Cat(Encoding.ASCII.GetBytes("SRT0"), U32(0), Dict(new[] { "anim" }, 4, new[] { U32(8 + 40) }), anm);
            string path = Path.Combine(TempDir(), "a.nsbta");
            // Same file header layout as Btx0: total length, then one block at 0x14.
            File.WriteAllBytes(path, Cat(Encoding.ASCII.GetBytes("BTA0"), new byte[] { 0xFF, 0xFE, 1, 0 }, U32(0x14 + srt0.Length), new byte[] { 0x10, 0, 1, 0 }, U32(0x14), srt0));

            MKDS_Course_Editor.NSBTA.NSBTA.MAT_ m = MKDS_Course_Editor.NSBTA.NSBTA.Read(path).MAT;
            Assert.Equal(1, m.num_objs);
            Assert.Equal("mat", m.names[0]);
            // 8192 over 4096 gives the constant S scale of 2 on every frame.
            Assert.Equal(new float[] { 2, 2, 2, 2 }, m.scaleS[0]);
            Assert.Equal(Math.PI / 2, m.rotate[0][3], 3);
            Assert.Equal(new[] { 0, 0.25f, 0.5f, 0.75f }, m.transS[0]);
            // T has a value only every second frame, so each one spans two frames.
            Assert.Equal(new float[] { 1, 1, 2, 2 }, m.transT[0]);
        }
    }
}
