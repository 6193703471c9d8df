// Replacement of the LibNDSFormats library: reads BMD0 model files (MDL0 models, TEX0 textures).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LibNDSFormats.NSBMD
{
    public static class NsbmdLoader
    {
        public static Nsbmd LoadNsbmd(Stream stream)
        {
            byte[] d = ReadAll(stream);
            if (Encoding.ASCII.GetString(d, 0, 4) != "BMD0") throw new InvalidDataException("Not a BMD0 file.");
            Nsbmd r = new Nsbmd();
            foreach (int blk in Blocks(d))
            {
                string magic = Encoding.ASCII.GetString(d, blk, 4);
                if (magic == "MDL0")
                    foreach (KeyValuePair<string, int> e in ReadDict(d, blk + 8))
                        r.models.Add(ReadModel(d, blk + Utils.Read4BytesAsInt32(d, e.Value)));
                else if (magic == "TEX0")
                    ReadTex0(d, blk, out r.Textures, out r.Palettes);
            }
            return r;
        }

        internal static byte[] ReadAll(Stream stream)
        {
            using (stream)
            {
                MemoryStream m = new MemoryStream();
                stream.CopyTo(m);
                return m.ToArray();
            }
        }

        /// <summary>Block offsets from the common NITRO file header.</summary>
        internal static IEnumerable<int> Blocks(byte[] d)
        {
            int n = Utils.Read2BytesAsUInt16(d, 0x0E);
            for (int i = 0; i < n; i++) yield return Utils.Read4BytesAsInt32(d, 0x10 + i * 4);
        }

        /// <summary>Reads a NITRO name dictionary: each entry's name and the file offset of its data.</summary>
        internal static List<KeyValuePair<string, int>> ReadDict(byte[] d, int off)
        {
            List<KeyValuePair<string, int>> r = new List<KeyValuePair<string, int>>();
            int num = d[off + 1];
            int info = off + Utils.Read2BytesAsUInt16(d, off + 6);
            int unit = Utils.Read2BytesAsUInt16(d, info);
            int names = info + 4 + unit * num;
            for (int i = 0; i < num; i++)
                r.Add(new KeyValuePair<string, int>(Encoding.ASCII.GetString(d, names + i * 16, 16).TrimEnd('\0'), info + 4 + unit * i));
            return r;
        }

        static float Fx32(byte[] d, int o) { return Utils.Read4BytesAsInt32(d, o) / 4096f; }
        static float Fx16(byte[] d, int o) { return (short)Utils.Read2BytesAsUInt16(d, o) / 4096f; }

        static NsbmdModel ReadModel(byte[] d, int mdl)
        {
            NsbmdModel m = new NsbmdModel();
            int sbc = mdl + Utils.Read4BytesAsInt32(d, mdl + 4);
            int mat = mdl + Utils.Read4BytesAsInt32(d, mdl + 8);
            int shp = mdl + Utils.Read4BytesAsInt32(d, mdl + 12);
            m.modelScale = Fx32(d, mdl + 0x1C);
            for (int i = 0; i < 6; i++) m.BoundingBox[i] = Fx16(d, mdl + 0x2C + i * 2);
            m.boundScale = Fx32(d, mdl + 0x38);

            foreach (KeyValuePair<string, int> e in ReadDict(d, mdl + 0x40))
                m.Nodes.Add(ReadNode(d, mdl + 0x40 + Utils.Read4BytesAsInt32(d, e.Value)));

            foreach (KeyValuePair<string, int> e in ReadDict(d, mat + 4))
            {
                int o = mat + Utils.Read4BytesAsInt32(d, e.Value);
                m.Materials.Add(new NsbmdMaterial
                {
                    Name = e.Key,
                    DiffAmb = Utils.Read4BytesAsUInt32(d, o + 4),
                    PolyAttr = Utils.Read4BytesAsUInt32(d, o + 12),
                    TexImageParam = Utils.Read4BytesAsUInt32(d, o + 20),
                    OrigWidth = Utils.Read2BytesAsUInt16(d, o + 32),
                    OrigHeight = Utils.Read2BytesAsUInt16(d, o + 34)
                });
            }
            // Texture and palette names bound to materials: each entry lists material indices.
            for (int k = 0; k < 2; k++)
                foreach (KeyValuePair<string, int> e in ReadDict(d, mat + Utils.Read2BytesAsUInt16(d, mat + k * 2)))
                {
                    int list = mat + Utils.Read2BytesAsUInt16(d, e.Value);
                    for (int i = 0; i < d[e.Value + 2]; i++)
                    {
                        NsbmdMaterial mm = m.Materials[d[list + i]];
                        if (k == 0) mm.TexName = e.Key; else mm.PalName = e.Key;
                    }
                }

            foreach (KeyValuePair<string, int> e in ReadDict(d, shp))
            {
                int o = shp + Utils.Read4BytesAsInt32(d, e.Value);
                byte[] dl = new byte[Utils.Read4BytesAsInt32(d, o + 12)];
                System.Array.Copy(d, o + Utils.Read4BytesAsInt32(d, o + 8), dl, 0, dl.Length);
                m.Polygons.Add(new NsbmdPolygon { Name = e.Key, DL = dl });
            }
            RunSbc(d, sbc, mat, m);
            return m;
        }

        static NsbmdNode ReadNode(byte[] d, int o)
        {
            NsbmdNode n = new NsbmdNode();
            int flag = Utils.Read2BytesAsUInt16(d, o);
            float m0 = Fx16(d, o + 2);
            o += 4;
            MTX44 t = MTX44.Identity(), r = MTX44.Identity(), s = MTX44.Identity();
            if ((flag & 1) == 0) { for (int i = 0; i < 3; i++) t[12 + i] = Fx32(d, o + i * 4); o += 12; }
            if ((flag & 2) == 0)
            {
                if ((flag & 8) != 0)
                {
                    // Pivot form: one element is +-1, its row and column are 0, the other four are A, B, C, D.
                    float a = Fx16(d, o), b = Fx16(d, o + 2);
                    o += 4;
                    int p = flag >> 4 & 15;
                    float[] rest = { a, b, (flag & 0x200) != 0 ? -b : b, (flag & 0x400) != 0 ? -a : a };
                    for (int i = 0, k = 0; i < 9; i++)
                    {
                        float val = i == p ? ((flag & 0x100) != 0 ? -1 : 1) : (i / 3 == p / 3 || i % 3 == p % 3) ? 0 : rest[k++];
                        r[i % 3, i / 3] = val;
                    }
                }
                else
                {
                    r[0] = m0;
                    for (int i = 1; i < 9; i++) r[i % 3, i / 3] = Fx16(d, o + (i - 1) * 2);
                    o += 16;
                }
            }
            if ((flag & 4) == 0) { for (int i = 0; i < 3; i++) s[i * 5] = Fx32(d, o + i * 4); }
            n.Local = s.MultMatrix(r).MultMatrix(t);
            return n;
        }

        /// <summary>Runs the render command bytes: node matrices, stack slots, and which material and matrix each shape is drawn with.</summary>
        static void RunSbc(byte[] d, int o, int end, NsbmdModel m)
        {
            MTX44 cur = MTX44.Identity();
            int matId = -1;
            while (o < end)
            {
                int c = d[o];
                switch (c & 0x1F)
                {
                    case 0x00: o++; break;
                    case 0x01: return;
                    case 0x02: o += 3; break;
                    case 0x03: cur = m.MatrixStack[d[o + 1] & 31].Clone(); o += 2; break;
                    case 0x04: matId = d[o + 1]; o += 2; break;
                    case 0x05:
                        if (d[o + 1] < m.Polygons.Count) { m.Polygons[d[o + 1]].MatId = matId; m.Polygons[d[o + 1]].Matrix = cur.Clone(); }
                        o += 2;
                        break;
                    case 0x06:
                        {
                            int node = d[o + 1], parent = d[o + 2];
                            int dest = c == 0x26 || c == 0x66 ? d[o + 4] : -1;
                            int src = c == 0x46 ? d[o + 4] : c == 0x66 ? d[o + 5] : -1;
                            MTX44 bas = src >= 0 ? m.MatrixStack[src & 31] : parent != node && parent < m.Nodes.Count ? m.Nodes[parent].World : MTX44.Identity();
                            if (node < m.Nodes.Count)
                            {
                                m.Nodes[node].World = m.Nodes[node].Local.MultMatrix(bas);
                                cur = m.Nodes[node].World.Clone();
                            }
                            if (dest >= 0) m.MatrixStack[dest & 31] = cur.Clone();
                            o += 4 + (c == 0x26 || c == 0x46 ? 1 : c == 0x66 ? 2 : 0);
                        }
                        break;
                    case 0x07: case 0x08: o += 2 + (c == 0x27 || c == 0x28 || c == 0x47 || c == 0x48 ? 1 : c == 0x67 || c == 0x68 ? 2 : 0); break;
                    case 0x09:
                        // Weighted matrix of skinned vertices: at rest pose the blend of bind-relative matrices is identity.
                        m.MatrixStack[d[o + 1] & 31] = MTX44.Identity();
                        o += 3 + d[o + 2] * 3;
                        break;
                    case 0x0A: o += 9; break;
                    case 0x0B: o++; break;
                    case 0x0C: case 0x0D: o += 3; break;
                    default: return;
                }
            }
        }

        internal static void ReadTex0(byte[] d, int tex, out List<NsbmdTexture> textures, out List<NsbmdPalette> palettes)
        {
            textures = new List<NsbmdTexture>();
            palettes = new List<NsbmdPalette>();
            int texData = tex + Utils.Read4BytesAsInt32(d, tex + 0x14);
            int spData = tex + Utils.Read4BytesAsInt32(d, tex + 0x24);
            int spIdx = tex + Utils.Read4BytesAsInt32(d, tex + 0x28);
            int palSize = Utils.Read2BytesAsUInt16(d, tex + 0x30) << 3;
            int palInfo = tex + Utils.Read4BytesAsInt32(d, tex + 0x34);
            int palData = tex + Utils.Read4BytesAsInt32(d, tex + 0x38);

            foreach (KeyValuePair<string, int> e in ReadDict(d, tex + Utils.Read2BytesAsUInt16(d, tex + 0x0E)))
            {
                uint p = Utils.Read4BytesAsUInt32(d, e.Value);
                NsbmdTexture t = new NsbmdTexture
                {
                    Name = e.Key,
                    TexImageParam = p,
                    Format = (int)(p >> 26 & 7),
                    Width = 8 << (int)(p >> 20 & 7),
                    Height = 8 << (int)(p >> 23 & 7),
                    Color0Transparent = (p >> 29 & 1) != 0
                };
                int ofs = (int)(p & 0xFFFF) << 3;
                t.Data = new byte[t.Width * t.Height * NsbmdTexture.Bpp[t.Format] / 8];
                if (t.Format == 5)
                {
                    System.Array.Copy(d, spData + ofs, t.Data, 0, t.Data.Length);
                    t.SpData = new byte[t.Width * t.Height / 8];
                    System.Array.Copy(d, spIdx + ofs / 2, t.SpData, 0, t.SpData.Length);
                }
                else System.Array.Copy(d, texData + ofs, t.Data, 0, t.Data.Length);
                textures.Add(t);
            }

            List<KeyValuePair<string, int>> pd = ReadDict(d, palInfo);
            List<int> starts = pd.ConvertAll(e => Utils.Read2BytesAsUInt16(d, e.Value) << 3);
            foreach (KeyValuePair<string, int> e in pd)
            {
                int s = Utils.Read2BytesAsUInt16(d, e.Value) << 3, end = palSize;
                foreach (int o in starts) if (o > s && o < end) end = o;
                NsbmdPalette pl = new NsbmdPalette { Name = e.Key, Colors = new RGBA[(end - s) / 2] };
                for (int i = 0; i < pl.Colors.Length; i++) pl.Colors[i] = NsbmdTexture.Bgr555(Utils.Read2BytesAsUInt16(d, palData + s + i * 2));
                palettes.Add(pl);
            }
        }
    }
}
