using System.Collections.Generic;
using System.IO;
using System.Text;
using LibNDSFormats;
using LibNDSFormats.NSBMD;
using MKDS_Course_Editor.NSBMD;

namespace MKDS_Course_Editor.NSBTP
{
    /// <summary>
    /// Texture pattern animation (.nsbtp, BTP0 with a PAT0 block): per animation and material, the
    /// frames at which the material switches to another texture and palette of the animation's
    /// name lists.
    /// </summary>
    public class NSBTP
    {
        public class NSBTP_File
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
                int key = 12 + Obj2Nsbmd.DictSize(a.Materials.Count, 8);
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
                w.Write(Obj2Nsbmd.Dict(a.Materials.ConvertAll(m => m.Name).ToArray(), 8, i => entries[i]));
                w.Write(body.ToArray());
                foreach (string n in a.Textures) w.Write(Name16(n));
                foreach (string n in a.Palettes) w.Write(Name16(n));
                anims.Add(s.ToArray());
            }
            int offset = 8 + Obj2Nsbmd.DictSize(anims.Count, 4);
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
            bw.Write(Obj2Nsbmd.Dict(f.Animations.ConvertAll(a => a.Name).ToArray(), 4, i => offsets[i]));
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
    }
}
