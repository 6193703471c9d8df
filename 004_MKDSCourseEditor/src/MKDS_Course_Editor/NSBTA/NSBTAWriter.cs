using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MKDS_Course_Editor.NSBTA
{
    public partial class NSBTA
    {
        /// <summary>
        /// Writes the animation as a BTA0 file with one SRT0 animation. A component that keeps one
        /// value is stored as a constant, any other as one fx32 value (rotations: a sin/cos fx16
        /// pair) per frame.
        /// </summary>
        public static void Write(NSBTA_File f, string path)
        {
            MAT_ m = f.MAT;
            int at = 8 + NSBMD.Obj2Nsbmd.DictSize(m.num_objs, 40);
            MemoryStream data = new MemoryStream();
            BinaryWriter dw = new BinaryWriter(data);
            List<byte[]> entries = new List<byte[]>();
            for (int i = 0; i < m.num_objs; i++)
            {
                MemoryStream e = new MemoryStream();
                BinaryWriter ew = new BinaryWriter(e);
                float[][] comp = { m.scaleS[i], m.scaleT[i], m.rotate[i], m.transS[i], m.transT[i] };
                for (int c = 0; c < 5; c++)
                {
                    bool rot = c == 2;
                    if (System.Array.TrueForAll(comp[c], v => v == comp[c][0]))
                    {
                        ew.Write(1u << 29);
                        ew.Write(rot ? Rot(comp[c].Length == 0 ? 0 : comp[c][0]) : Fx32(comp[c].Length == 0 ? 0 : comp[c][0]));
                        continue;
                    }
                    ew.Write(0u);
                    ew.Write(at);
                    foreach (float v in comp[c]) dw.Write(rot ? Rot(v) : Fx32(v));
                    at += comp[c].Length * 4;
                }
                entries.Add(e.ToArray());
            }
            MemoryStream anm = new MemoryStream();
            BinaryWriter aw = new BinaryWriter(anm);
            aw.Write(Encoding.ASCII.GetBytes("M\0AT"));
            aw.Write((ushort)m.frames);
            aw.Write((ushort)0);
            aw.Write(NSBMD.Obj2Nsbmd.Dict(m.names, 40, i => entries[i]));
            aw.Write(data.ToArray());

            int offset = 8 + NSBMD.Obj2Nsbmd.DictSize(1, 4);
            MemoryStream o = new MemoryStream();
            BinaryWriter w = new BinaryWriter(o);
            w.Write(Encoding.ASCII.GetBytes("BTA0"));
            w.Write((ushort)0xFEFF);
            w.Write((ushort)1);
            w.Write(0x14 + offset + (int)anm.Length);
            w.Write((ushort)0x10);
            w.Write((ushort)1);
            w.Write(0x14);
            w.Write(Encoding.ASCII.GetBytes("SRT0"));
            w.Write(offset + (int)anm.Length);
            w.Write(NSBMD.Obj2Nsbmd.Dict(new[] { f.Name }, 4, i => System.BitConverter.GetBytes(offset)));
            w.Write(anm.ToArray());
            File.WriteAllBytes(path, o.ToArray());
        }

        static int Fx32(float v)
        {
            return (int)System.Math.Round(v * 4096);
        }

        static int Rot(float radians)
        {
            return (ushort)(short)System.Math.Round(System.Math.Sin(radians) * 4096) | (short)System.Math.Round(System.Math.Cos(radians) * 4096) << 16;
        }
    }
}
