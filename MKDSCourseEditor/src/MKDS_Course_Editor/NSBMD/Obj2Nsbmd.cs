/*
 * Converts a Wavefront OBJ file and its MTL library into a BMD0 file with an MDL0 block and, when
 * any material has an image, a TEX0 block. Convert runs the steps in order: ReadObj fills the
 * shared lists v, vt, vn and mats, materials with no faces are dropped, Model builds the MDL0 body
 * (node dictionary, bytecode, materials, shapes and header), and Tex0 builds the texture block.
 * Every section is built from byte arrays with Concat, which pads each result to four bytes, and
 * every name list goes through Dict. The lists are instance fields, so a second Convert on the
 * same instance adds the new OBJ's data to the old.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using LibNDSFormats.NSBMD;

namespace MKDS_Course_Editor.NSBMD
{
    /// <summary>
    /// Converts a Wavefront OBJ into a .nsbmd: one model with one root node, one material and one
    /// shape (a triangle display list) per OBJ material, and the materials' map_Kd images as
    /// direct-colour textures in a TEX0 block.
    /// </summary>
    public class Obj2Nsbmd
    {
        /// <summary>
        /// One OBJ material and the triangles drawn with it; it stays white and opaque when the MTL
        /// gives no Kd or d.
        /// </summary>
        class Mat
        {
            public string Name;
            public Color Kd = Color.White;
            public float D = 1;
            public Bitmap Tex;
            /// <summary>
            /// ReadObj appends three corners per triangle, so Count / 3 is the triangle count that
            /// Model uses.
            /// </summary>
            public List<int[]> Corners = new List<int[]>(); // v, vt, vn (0-based, -1 none), three per triangle
        }

        /// <summary>
        /// These are filled by ReadObj and read by Model, in file order, so OBJ index k maps to
        /// list index k-1.
        /// </summary>
        List<float[]> v = new List<float[]>(), vt = new List<float[]>(), vn = new List<float[]>();
        /// <summary>
        /// The order of first use here fixes each material's index in the dictionaries, the
        /// bytecode and the shape list.
        /// </summary>
        List<Mat> mats = new List<Mat>();

        public void Convert(string objPath, string nsbmdPath)
        {
            ReadObj(objPath);
            // Dropping empty materials keeps material i, shape i and bytecode entry i on the same
            // OBJ material, with faces in each.
            mats.RemoveAll(m => m.Corners.Count == 0);
            byte[] mdl = Model(Path.GetFileNameWithoutExtension(nsbmdPath));
            // The entry points just past the block header and this one-name dictionary, where mdl
            // starts: 8 + DictSize(1, 4) = 8 + 40 = 48.
            List<byte[]> blocks = new List<byte[]> { Block("MDL0", Concat(Dict(new[] { Name(Path.GetFileNameWithoutExtension(nsbmdPath)) }, 4, i => U32(8 + DictSize(1, 4))), mdl)) };
            if (mats.Exists(m => m.Tex != null)) blocks.Add(Tex0());
            MemoryStream o = new MemoryStream();
            BinaryWriter w = new BinaryWriter(o);
            // The header is 16 bytes plus one 32-bit offset per block, so with MDL0 and TEX0 the
            // first block starts at 0x18.
            int hdr = 0x10 + 4 * blocks.Count, size = hdr;
            blocks.ForEach(b => size += b.Length);
            w.Write(Encoding.ASCII.GetBytes("BMD0")); w.Write((ushort)0xFEFF); w.Write((ushort)2); w.Write(size); w.Write((ushort)0x10); w.Write((ushort)blocks.Count);
            int at = hdr;
            foreach (byte[] b in blocks) { w.Write(at); at += b.Length; }
            blocks.ForEach(b => w.Write(b));
            File.WriteAllBytes(nsbmdPath, o.ToArray());
        }

        /// <summary>
        /// Lines are split on spaces and tabs, and keywords not in the switch are ignored. Faces go
        /// to the material set by the latest usemtl, and polygons are fanned into triangles.
        /// </summary>
        void ReadObj(string path)
        {
            Dictionary<string, Mat> lib = new Dictionary<string, Mat>();
            Mat cur = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string[] p = raw.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length == 0) continue;
                switch (p[0])
                {
                    case "v": v.Add(new[] { F(p[1]), F(p[2]), F(p[3]) }); break;
                    // A texture coordinate with only one value gets 0 as its second.
                    case "vt": vt.Add(new[] { F(p[1]), p.Length > 2 ? F(p[2]) : 0 }); break;
                    case "vn": vn.Add(new[] { F(p[1]), F(p[2]), F(p[3]) }); break;
                    // The library name is taken from the rest of the raw line, so a name with
                    // spaces stays whole, and it is resolved against the OBJ's folder.
                    case "mtllib": ReadMtl(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), raw.Trim().Substring(7).Trim()), lib); break;
                    case "usemtl":
                        string n = p.Length > 1 ? p[1] : "default";
                        // Reusing a material already in mats keeps all faces of one name in one
                        // shape when usemtl repeats. A name not in the library gets the default
                        // settings.
                        cur = mats.Find(m => m.Name == n);
                        if (cur == null) mats.Add(cur = lib.ContainsKey(n) ? lib[n] : new Mat { Name = n });
                        break;
                    case "f":
                        // Faces that come before any usemtl go to a material named default.
                        if (cur == null) mats.Add(cur = new Mat { Name = "default" });
                        List<int[]> c = new List<int[]>();
                        for (int i = 1; i < p.Length; i++)
                        {
                            string[] s = p[i].Split('/');
                            // A corner may be v, v/vt, v/vt/vn or v//vn, and an empty field such
                            // as the middle of v//vn becomes -1 through Idx.
                            c.Add(new[] { Idx(s[0], v.Count), s.Length > 1 ? Idx(s[1], vt.Count) : -1, s.Length > 2 ? Idx(s[2], vn.Count) : -1 });
                        }
                        // Corners A B C D give triangles ABC and ACD, and a face with fewer than
                        // three corners adds nothing.
                        for (int i = 2; i < c.Count; i++) { cur.Corners.Add(c[0]); cur.Corners.Add(c[i - 1]); cur.Corners.Add(c[i]); }
                        break;
                }
            }
        }

        /// <summary>
        /// A missing library file is skipped, and lines before the first newmtl are ignored. Of the
        /// keywords, only Kd, d and map_Kd are read.
        /// </summary>
        void ReadMtl(string path, Dictionary<string, Mat> lib)
        {
            if (!File.Exists(path)) return;
            Mat cur = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string[] p = raw.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length < 2) continue;
                // Kd components from 0 to 1 are scaled to 0 to 255 by truncation, so 0.5 gives
                // 127; values outside that range make Color.FromArgb throw.
                if (p[0] == "newmtl") lib[p[1]] = cur = new Mat { Name = p[1] };
                else if (cur == null) continue;
                else if (p[0] == "Kd") cur.Kd = Color.FromArgb((int)(F(p[1]) * 255), (int)(F(p[2]) * 255), (int)(F(p[3]) * 255));
                else if (p[0] == "d") cur.D = F(p[1]);
                else if (p[0] == "map_Kd")
                {
                    // The image path is the rest of the line, relative to the MTL file's folder.
                    // An image that does not exist leaves the material untextured.
                    string img = Path.Combine(Path.GetDirectoryName(path), raw.Trim().Substring(6).Trim());
                    if (File.Exists(img)) cur.Tex = new Bitmap(img);
                }
            }
        }

        /// <summary>
        /// The invariant culture makes "1.5" parse the same under any system locale.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
        /// <summary>
        /// Positive OBJ indices are 1-based, and negative ones count back from the entries read so
        /// far: -1 with 10 entries gives 9.
        /// </summary>
        static int Idx(string s, int count) { if (s.Length == 0) return -1; int i = int.Parse(s); return i < 0 ? count + i : i - 1; }
        static string Name(string s) { return s.Length > 16 ? s.Substring(0, 16) : s; }
        /// <summary>
        /// Gives the smallest power of two from 8 up that is at least n, capped at 1024: 100 gives
        /// 128, 3 gives 8 and 2000 gives 1024.
        /// </summary>
        static int Pow2(int n) { int p = 8; while (p < n && p < 1024) p <<= 1; return p; }
        /// <summary>
        /// Reverses Pow2's results into a size code: 8 gives 0, 128 gives 4 and 1024 gives 7.
        /// </summary>
        static int Log(int p) { int l = 0; while (8 << l < p) l++; return l; }
        static byte[] U32(int x) { return BitConverter.GetBytes(x); }
        static byte[] U16(int x) { return BitConverter.GetBytes((ushort)x); }

        /// <summary>
        /// The padding keeps every section word-aligned, and offsets taken from a Length already
        /// include it.
        /// </summary>
        static byte[] Concat(params byte[][] parts)
        {
            MemoryStream m = new MemoryStream();
            foreach (byte[] p in parts) m.Write(p, 0, p.Length);
            while (m.Length % 4 != 0) m.WriteByte(0);
            return m.ToArray();
        }

        /// <summary>
        /// The size field counts the 8-byte header as well as the body.
        /// </summary>
        static byte[] Block(string magic, byte[] body)
        {
            return Concat(Encoding.ASCII.GetBytes(magic), U32(body.Length + 8), body);
        }

        /// <summary>
        /// Returns the length of Dict's output: an 8-byte header, num+1 four-byte tree nodes, a
        /// 4-byte entry header, then a unit-byte entry and a 16-byte name per item. One 4-byte
        /// entry gives 40.
        /// </summary>
        internal static int DictSize(int num, int unit) { return 8 + 4 * (num + 1) + 4 + (unit + 16) * num; }

        static byte[] Name16(string s) { byte[] b = new byte[16]; Encoding.ASCII.GetBytes(s, 0, s.Length, b, 0); return b; }
        /// <summary>
        /// Reads key bit n as little-endian over 16 bytes: byte n &gt;&gt; 3, bit n &amp; 7.
        /// </summary>
        static int Bit(byte[] k, int n) { return n > 127 ? 0 : k[n >> 3] >> (n & 7) & 1; }

        /// <summary>A NITRO name dictionary: header, the Patricia search tree over the 128-bit names
        /// (node 0 is the root, node i+1 leads to entry i), the entries (data(i) gives entry i's unit bytes) and the names.</summary>
        internal static byte[] Dict(string[] names, int unit, Func<int, byte[]> data)
        {
            int n = names.Length;
            // The root tests bit 127, and its left link starts at 0, pointing back to itself.
            List<int[]> t = new List<int[]> { new[] { 127, 0, 0, 0 } }; // refBit, left, right, entry
            List<byte[]> keys = new List<byte[]>();
            foreach (string s in names)
            {
                byte[] k = Name16(s);
                int p = 0, x = t[0][1];
                // The descent continues while reference bits fall; a link to a node whose bit is
                // not lower is a back link, and it ends at the closest existing name.
                while (t[x][0] < t[p][0]) { p = x; x = t[x][1 + Bit(k, t[x][0])]; }
                byte[] near = x == 0 ? new byte[16] : keys[t[x][3]];
                // Scans down from 127 for the highest bit where the new key differs from the
                // closest one; duplicate names stop at 0.
                int b = 127;
                while (b > 0 && Bit(k, b) == Bit(near, b)) b--;
                p = 0; x = t[0][1];
                // A second descent finds where a node testing bit b belongs: below every node with
                // a higher bit, above any back link.
                while (t[x][0] > b && t[x][0] < t[p][0]) { p = x; x = t[x][1 + Bit(k, t[x][0])]; }
                int z = t.Count;
                // In the new node, the link matching the key's own bit b points back to the node
                // itself (z), and the other link keeps the subtree x.
                t.Add(Bit(k, b) == 1 ? new[] { b, x, z, keys.Count } : new[] { b, z, x, keys.Count });
                if (p == 0) t[0][1] = z; else t[p][1 + Bit(k, t[p][0])] = z;
                keys.Add(k);
            }
            // The header holds the entry count, the total size, and the offsets of the tree (8)
            // and of the entry header.
            List<byte> o = new List<byte> { 0, (byte)n };
            o.AddRange(U16(DictSize(n, unit))); o.AddRange(U16(8)); o.AddRange(U16(8 + 4 * (n + 1)));
            foreach (int[] node in t) o.AddRange(new[] { (byte)node[0], (byte)node[1], (byte)node[2], (byte)node[3] });
            o.AddRange(U16(unit)); o.AddRange(U16(4 + unit * n));
            // Because data is only called when there are names, callers may pass null for an empty
            // dictionary.
            for (int i = 0; i < n; i++) o.AddRange(data(i));
            keys.ForEach(o.AddRange);
            return o.ToArray();
        }

        /// <summary>Packs commands (each with its parameter words) four to a command word, as the hardware reads them.</summary>
        static byte[] Pack(List<KeyValuePair<byte, int[]>> commands)
        {
            // Five commands give four command bytes and their parameters, then the fifth's byte,
            // three zero bytes and its parameters.
            List<byte> o = new List<byte>();
            for (int i = 0; i < commands.Count; i += 4)
            {
                for (int j = 0; j < 4; j++) o.Add(i + j < commands.Count ? commands[i + j].Key : (byte)0);
                for (int j = i; j < i + 4 && j < commands.Count; j++)
                    foreach (int w in commands[j].Value) o.AddRange(System.BitConverter.GetBytes(w));
            }
            return o.ToArray();
        }

        /// <summary>
        /// Untextured materials get 0. Otherwise the value packs 0x30000, the size codes at bits 20
        /// and 23 and 7 at bit 26; a 100x50 image gives codes 4 and 3. Tex0 ORs in the texel
        /// offset.
        /// </summary>
        uint TexParam(Mat m)
        {
            return m.Tex == null ? 0 : (uint)(0x30000 | Log(Pow2(m.Tex.Width)) << 20 | Log(Pow2(m.Tex.Height)) << 23 | 7 << 26);
        }

        byte[] Model(string name)
        {
            // Vertex positions are 4.12 fixed point, so they are divided by a power-of-two scale to stay under 8.
            float max = 0, scale = 1;
            foreach (float[] p in v) foreach (float f in p) max = Math.Max(max, Math.Abs(f));
            while (max / scale >= 7.99f) scale *= 2;
            float[] lo = { 0, 0, 0 }, hi = { 0, 0, 0 };
            // With no vertices, the bounding box stays all zeros.
            for (int k = 0; k < 3 && v.Count > 0; k++) { lo[k] = v.ConvertAll(p => p[k]).Min(); hi[k] = v.ConvertAll(p => p[k]).Max(); }

            string[] names = mats.ConvertAll(m => Name(m.Name)).ToArray();
            int n = mats.Count, tris = 0;
            // The node's entry points just past this 40-byte dictionary, to the record that
            // follows it.
            byte[] nodes = Dict(new[] { "world_root" }, 4, i => U32(DictSize(1, 4)));
            nodes = Concat(nodes, U16(7), U16(4096));
            // After the fixed opening bytes, there is a 0x04 i, 0x05 i pair for each material
            // index i, then 0x2B 0x01.
            List<byte> sbc = new List<byte> { 0x06, 0, 0, 0, 0x0B };
            for (int i = 0; i < n; i++) sbc.AddRange(new byte[] { 0x04, (byte)i, 0x05, (byte)i });
            sbc.AddRange(new byte[] { 0x2B, 0x01 });
            byte[] sbcB = Concat(sbc.ToArray());

            // Materials: header, material dictionary, texture-to-material dictionary, empty palette dictionary, index lists, records.
            List<int> textured = new List<int>();
            for (int i = 0; i < n; i++) if (mats[i].Tex != null) textured.Add(i);
            int dMat = DictSize(n, 4), dTex = DictSize(textured.Count, 4), dPal = DictSize(0, 4);
            // The one-byte material index lists start after the 4-byte header and three
            // dictionaries, and the records follow them padded to four bytes: three textured
            // materials take 3 bytes, padded to 4.
            int lists = 4 + dMat + dTex + dPal, recs = lists + (textured.Count + 3) / 4 * 4;
            // Offsets here are from the start of the section. Each texture entry points at its
            // one-byte index list and carries a 1 for that single index.
            byte[] matB = Concat(U16(4 + dMat), U16(4 + dMat + dTex),
                Dict(names, 4, i => U32(recs + i * 0x2C)),
                Dict(textured.ConvertAll(i => names[i]).ToArray(), 4, i => Concat(U16(lists + i), new byte[] { 1, 0 })),
                Dict(new string[0], 4, null),
                textured.ConvertAll(i => (byte)i).ToArray());
            // Because Concat pads matB to a multiple of four, its length equals recs, so record i
            // lands at recs + i * 0x2C, as the dictionary says.
            List<byte[]> recList = new List<byte[]> { matB };
            foreach (Mat m in mats)
            {
                // Opacity is clamped to 0..1 and scaled to 0..31, so d = 0.5 gives 16, because
                // Math.Round rounds 15.5 to even.
                int alpha = (int)Math.Round(Math.Max(0, Math.Min(1, m.D)) * 31);
                // The fields add up to 0x2C bytes, matching the size written at the start and the
                // record stride. Kd is written with bit 15 set, and alpha goes at bit 16 of the
                // fifth word.
                recList.Add(Concat(U16(0), U16(0x2C), U32(nclr_e.ToBGR555(m.Kd) | 0x8000 | 0x294A << 16), U32(0), U32(0x80 | 1 | alpha << 16), U32(0x3F1F3FFF),
                    U32((int)TexParam(m)), U32(-1), U16(0), U16(0x0E), U16(m.Tex == null ? 0 : m.Tex.Width), U16(m.Tex == null ? 0 : m.Tex.Height), U32(4096), U32(4096)));
            }
            matB = Concat(recList.ToArray());

            // Shapes: dictionary, 16-byte records, display lists.
            List<byte[]> dls = new List<byte[]>();
            foreach (Mat m in mats)
            {
                // Each list opens with command 0x40 taking parameter 0 and closes with 0x41. Each
                // corner adds an optional texture coordinate, an optional normal and its position.
                List<KeyValuePair<byte, int[]>> c = new List<KeyValuePair<byte, int[]>> { new KeyValuePair<byte, int[]>(0x40, new[] { 0 }) };
                // The padded sizes match the image Tex0 stretches to, so a coordinate of 1 reaches
                // the texture's far edge.
                int tw = m.Tex == null ? 0 : Pow2(m.Tex.Width), th = m.Tex == null ? 0 : Pow2(m.Tex.Height);
                foreach (int[] k in m.Corners)
                {
                    // Both u and the flipped v are measured in 1/16 texels of the padded size: u =
                    // 0.5 on a 128-wide texture gives 1024.
                    if (k[1] >= 0 && tw > 0)
                        c.Add(new KeyValuePair<byte, int[]>(0x22, new[] { (ushort)(short)Math.Round(vt[k[1]][0] * tw * 16) | (int)(short)Math.Round((1 - vt[k[1]][1]) * th * 16) << 16 }));
                    if (k[2] >= 0)
                    {
                        int nw = 0;
                        // Each component is clamped and scaled to ±511 in 10 bits at bits 0, 10
                        // and 20, so (0, 1, 0) gives 511 << 10.
                        for (int j = 0; j < 3; j++) nw |= ((int)Math.Round(Math.Max(-1, Math.Min(1, vn[k[2]][j])) * 511) & 0x3FF) << j * 10;
                        c.Add(new KeyValuePair<byte, int[]>(0x21, new[] { nw }));
                    }
                    float[] p = v[k[0]];
                    // Positions use the same power-of-two scale in 4.12, with x and y in the first
                    // word and z in the low half of the second.
                    int x = (int)Math.Round(p[0] / scale * 4096), y = (int)Math.Round(p[1] / scale * 4096), z = (int)Math.Round(p[2] / scale * 4096);
                    c.Add(new KeyValuePair<byte, int[]>(0x23, new[] { (x & 0xFFFF) | y << 16, z & 0xFFFF }));
                }
                c.Add(new KeyValuePair<byte, int[]>(0x41, new int[0]));
                dls.Add(Pack(c));
                tris += m.Corners.Count / 3;
            }
            // The layout is the dictionary, then n 16-byte records, then the display lists; dlAt
            // is where the first list starts.
            int dShp = DictSize(n, 4), dlAt = dShp + 16 * n;
            List<byte[]> shp = new List<byte[]> { Dict(names, 4, i => U32(dShp + 16 * i)) };
            int dlOfs = dlAt;
            // Each record's list offset is relative to the record itself, at dShp + 16 * i, so
            // record 0's list lies 16 * n bytes after it.
            for (int i = 0; i < n; i++) { shp.Add(Concat(U16(0), U16(16), U32(0), U32(dlOfs - dShp - 16 * i), U32(dls[i].Length))); dlOfs += dls[i].Length; }
            shp.AddRange(dls);
            byte[] shpB = Concat(shp.ToArray());

            // Header: offsets, counts, scales, bounding box.
            int head = 0x40, ofsSbc = head + nodes.Length, ofsMat = ofsSbc + sbcB.Length, ofsShp = ofsMat + matB.Length, end = ofsShp + shpB.Length;
            float bs = 1;
            // The box scale follows the same rule as the vertex scale, applied to both box corners
            // and its extents.
            foreach (float f in lo.Concat(hi).Concat(new[] { hi[0] - lo[0], hi[1] - lo[1], hi[2] - lo[2] })) while (Math.Abs(f) / bs >= 7.99f) bs *= 2;
            byte[] box = Concat(U16((int)Math.Round(lo[0] / bs * 4096)), U16((int)Math.Round(lo[1] / bs * 4096)), U16((int)Math.Round(lo[2] / bs * 4096)),
                U16((int)Math.Round((hi[0] - lo[0]) / bs * 4096)), U16((int)Math.Round((hi[1] - lo[1]) / bs * 4096)), U16((int)Math.Round((hi[2] - lo[2]) / bs * 4096)));
            // The header is exactly 0x40 bytes, matching head, so the offsets above count from the
            // model start. It holds both scales with their inverses, the vertex count (tris * 3)
            // and the triangle count twice.
            byte[] h = Concat(U32(end), U32(ofsSbc), U32(ofsMat), U32(ofsShp), U32(end),
                new byte[] { 0, 0, 0, 1, (byte)n, (byte)n, 1, 0 }, U32((int)(scale * 4096)), U32((int)(4096 / scale)),
                U16(tris * 3), U16(tris), U16(tris), U16(0), box, U32((int)(bs * 4096)), U32((int)(4096 / bs)));
            return Concat(h, nodes, sbcB, matB, shpB);
        }

        /// <summary>
        /// Each texture is resampled to its padded power-of-two size and stored as 16-bit pixels,
        /// with bit 15 set where alpha is at least 128; the images are packed back to back.
        /// </summary>
        byte[] Tex0()
        {
            List<Mat> t = mats.FindAll(m => m.Tex != null);
            List<byte[]> data = new List<byte[]>();
            List<int> ofs = new List<int>();
            int at = 0;
            foreach (Mat m in t)
            {
                int w = Pow2(m.Tex.Width), h = Pow2(m.Tex.Height);
                byte[] px = new byte[w * h * 2];
                using (Bitmap b = new Bitmap(m.Tex, w, h))
                    for (int i = 0; i < w * h; i++)
                    {
                        Color c = b.GetPixel(i % w, i / w);
                        int x = nclr_e.ToBGR555(c) | (c.A >= 128 ? 0x8000 : 0);
                        px[i * 2] = (byte)x; px[i * 2 + 1] = (byte)(x >> 8);
                    }
                // Every image is at least 8 * 8 * 2 = 128 bytes and a power of two, so each offset
                // divides by 8 exactly, as the texture parameters need.
                ofs.Add(at); data.Add(px); at += px.Length;
            }
            byte[] texDict = Dict(t.ConvertAll(m => Name(m.Name)).ToArray(), 8, i => Concat(U32((int)TexParam(t[i]) | ofs[i] >> 3), U32(0)));
            byte[] palDict = Dict(new string[0], 4, null);
            // The body header before the dictionaries is 0x34 bytes, so with the block header they
            // start at 0x3C, the value written twice in it.
            int dataAt = 8 + 0x34 + texDict.Length + palDict.Length, end = dataAt + at;
            // Offsets are from the block start; the 8-byte block header precedes this body.
            byte[] body = Concat(U32(0), U16(at >> 3), U16(0x3C), U32(0), U32(dataAt), U32(0), U16(0), U16(0x3C), U32(0), U32(end), U32(end), U32(0),
                U16(0), U16(0), U32(8 + 0x34 + texDict.Length), U32(end), texDict, palDict, Concat(data.ToArray()));
            return Block("TEX0", body);
        }
    }
}
