using System.Collections.Generic;
using System.IO;
using System.Text;
using LibNDSFormats;
using LibNDSFormats.NSBMD;

namespace MKDS_Course_Editor.NSBTP
{
    /// <summary>
    /// Texture pattern animation (.nsbtp, BTP0 with a PAT0 block): per animation and material, the
    /// frames at which the material switches to another texture and palette of the animation's
    /// name lists.
    /// </summary>
    public partial class NSBTP
    {
        public partial class NSBTP_File
        {
            public List<Animation> Animations = new List<Animation>();
        }

        public class Animation
        {
            public string Name = "";
            public int Frames;
            public List<string> Textures = new List<string>(), Palettes = new List<string>();
            public List<Material> Materials = new List<Material>();
        }

        public class Material
        {
            public string Name = "";
            public ushort Unknown, Ratio;
            public List<Key> Keys = new List<Key>();
        }

        public class Key
        {
            public int Frame, Texture, Palette;
        }

        public static NSBTP_File Read(string path)
        {
            byte[] d = File.ReadAllBytes(path);
            int pat = Utils.Read4BytesAsInt32(d, 0x10);
            if (Encoding.ASCII.GetString(d, 0, 4) != "BTP0" || Encoding.ASCII.GetString(d, pat, 4) != "PAT0") throw new InvalidDataException("Not a BTP0 file.");
            NSBTP_File f = new NSBTP_File();
            foreach (KeyValuePair<string, int> e in NsbmdLoader.ReadDict(d, pat + 8))
            {
                int anm = pat + Utils.Read4BytesAsInt32(d, e.Value);
                Animation a = new Animation { Name = e.Key, Frames = Utils.Read2BytesAsUInt16(d, anm + 4) };
                for (int i = 0; i < d[anm + 6]; i++) a.Textures.Add(Name(d, anm + Utils.Read2BytesAsUInt16(d, anm + 8) + i * 16));
                for (int i = 0; i < d[anm + 7]; i++) a.Palettes.Add(Name(d, anm + Utils.Read2BytesAsUInt16(d, anm + 10) + i * 16));
                foreach (KeyValuePair<string, int> m in NsbmdLoader.ReadDict(d, anm + 12))
                {
                    Material mat = new Material { Name = m.Key, Unknown = Utils.Read2BytesAsUInt16(d, m.Value + 2), Ratio = Utils.Read2BytesAsUInt16(d, m.Value + 4) };
                    int keys = anm + Utils.Read2BytesAsUInt16(d, m.Value + 6);
                    for (int k = 0; k < Utils.Read2BytesAsUInt16(d, m.Value); k++)
                        mat.Keys.Add(new Key { Frame = Utils.Read2BytesAsUInt16(d, keys + k * 4), Texture = d[keys + k * 4 + 2], Palette = d[keys + k * 4 + 3] });
                    a.Materials.Add(mat);
                }
                f.Animations.Add(a);
            }
            return f;
        }

        static string Name(byte[] d, int o)
        {
            return Encoding.ASCII.GetString(d, o, 16).TrimEnd('\0');
        }

        public static void Write(NSBTP_File f, string path)
        {
            List<byte[]> anims = new List<byte[]>();
            foreach (Animation a in f.Animations)
            {
                // Header, material dictionary, keys, then the texture and palette names.
                int keys = 12 + DictSize(a.Materials.Count, 8), key = keys;
                List<byte[]> entries = new List<byte[]>();
                MemoryStream body = new MemoryStream();
                BinaryWriter w = new BinaryWriter(body);
                foreach (Material m in a.Materials)
                {
                    entries.Add(Entry((ushort)m.Keys.Count, m.Unknown, m.Ratio, (ushort)key));
                    foreach (Key k in m.Keys)
                    {
                        w.Write((ushort)k.Frame);
                        w.Write((byte)k.Texture);
                        w.Write((byte)k.Palette);
                    }
                    key += m.Keys.Count * 4;
                }
                MemoryStream s = new MemoryStream();
                w = new BinaryWriter(s);
                w.Write(Encoding.ASCII.GetBytes("M\0PT"));
                w.Write((ushort)a.Frames);
                w.Write((byte)a.Textures.Count);
                w.Write((byte)a.Palettes.Count);
                w.Write((ushort)key);
                w.Write((ushort)(key + a.Textures.Count * 16));
                w.Write(Dict(a.Materials.ConvertAll(m => m.Name), entries));
                w.Write(body.ToArray());
                foreach (string n in a.Textures) w.Write(Name16(n));
                foreach (string n in a.Palettes) w.Write(Name16(n));
                anims.Add(s.ToArray());
            }
            int offset = 8 + DictSize(anims.Count, 4);
            List<byte[]> offsets = new List<byte[]>();
            foreach (byte[] a in anims)
            {
                offsets.Add(System.BitConverter.GetBytes(offset));
                offset += a.Length;
            }
            MemoryStream o = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(o);
            bw.Write(Encoding.ASCII.GetBytes("BTP0"));
            bw.Write((ushort)0xFEFF);
            bw.Write((ushort)1);
            bw.Write(0x14 + offset);
            bw.Write((ushort)0x10);
            bw.Write((ushort)1);
            bw.Write(0x14);
            bw.Write(Encoding.ASCII.GetBytes("PAT0"));
            bw.Write(offset);
            bw.Write(Dict(f.Animations.ConvertAll(a => a.Name), offsets));
            foreach (byte[] a in anims) bw.Write(a);
            File.WriteAllBytes(path, o.ToArray());
        }

        static byte[] Entry(params ushort[] values)
        {
            byte[] b = new byte[values.Length * 2];
            for (int i = 0; i < values.Length; i++) System.BitConverter.GetBytes(values[i]).CopyTo(b, i * 2);
            return b;
        }

        static byte[] Name16(string name)
        {
            byte[] b = new byte[16];
            Encoding.ASCII.GetBytes(name, 0, System.Math.Min(16, name.Length), b, 0);
            return b;
        }

        internal static int DictSize(int count, int unit)
        {
            return 20 + count * (4 + unit + 16);
        }

        /// <summary>
        /// A name dictionary: the search tree over the names' bits, one data entry of equal size
        /// per name, then the names (16 bytes each). Entries are padded to 4 bytes.
        /// </summary>
        internal static byte[] Dict(List<string> names, List<byte[]> entries)
        {
            int unit = entries.Count == 0 ? 4 : entries[0].Length;
            MemoryStream s = new MemoryStream();
            BinaryWriter w = new BinaryWriter(s);
            w.Write((byte)0);
            w.Write((byte)names.Count);
            w.Write((ushort)DictSize(names.Count, unit));
            w.Write((ushort)8);
            w.Write((ushort)(12 + 4 * names.Count));
            w.Write(0x17F);
            foreach (byte[] node in Tree(names.ConvertAll(Name16))) w.Write(node);
            w.Write((ushort)unit);
            w.Write((ushort)(4 + unit * names.Count));
            foreach (byte[] e in entries) w.Write(e);
            foreach (string n in names) w.Write(Name16(n));
            return s.ToArray();
        }

        static int Bit(byte[] name, int bit)
        {
            return bit >= 128 ? 0 : name[bit >> 3] >> (bit & 7) & 1;
        }

        /// <summary>
        /// Patricia tree nodes (reference bit, left, right, entry); node 0 is the root with bit 127
        /// and only a left link, node i + 1 holds name i.
        /// </summary>
        static List<byte[]> Tree(List<byte[]> names)
        {
            List<byte[]> nodes = new List<byte[]> { new byte[] { 0x7F, 0, 0, 0 } };
            List<byte[]> keys = new List<byte[]> { new byte[16] };
            for (int n = 0; n < names.Count; n++)
            {
                byte[] name = names[n];
                int p = 0, x = nodes[0][1];
                while (nodes[p][0] > nodes[x][0]) { p = x; x = nodes[x][Bit(name, nodes[x][0]) + 1]; }
                int i = 127;
                while (i > 0 && Bit(name, i) == Bit(keys[x], i)) i--;
                p = 0; x = nodes[0][1];
                while (nodes[p][0] > nodes[x][0] && nodes[x][0] > i) { p = x; x = nodes[x][Bit(name, nodes[x][0]) + 1]; }
                int t = nodes.Count;
                nodes.Add(Bit(name, i) == 1 ? new byte[] { (byte)i, (byte)x, (byte)t, (byte)n } : new byte[] { (byte)i, (byte)t, (byte)x, (byte)n });
                keys.Add(name);
                if (p == 0) nodes[0][1] = (byte)t;
                else nodes[p][Bit(name, nodes[p][0]) + 1] = (byte)t;
            }
            return nodes;
        }
    }
}
