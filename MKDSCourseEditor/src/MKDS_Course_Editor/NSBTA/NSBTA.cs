/*
 * Reads and writes texture SRT animations as per-frame float arrays. Read finds the SRT0 block
 * from the offset at 0x10, takes the first animation in its dictionary, and expands each
 * material's five 8-byte component headers into one value per frame with Track. Write does the
 * reverse with Obj2Nsbmd's dictionary builder, storing each component either as a constant or as a
 * full per-frame table. Values are 4.12 fixed point, and rotations go between radians and sin/cos
 * pairs.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using LibNDSFormats;

namespace MKDS_Course_Editor.NSBTA
{
    /// <summary>
    /// Texture SRT animation (.nsbta, BTA0 with an SRT0 block). Only the first animation of the file
    /// is kept: per material, the S/T scale, rotation and S/T translation for every frame.
    /// </summary>
    public class NSBTA
    {
        public class NSBTA_File
        {
            public string Name = "";
            public MAT_ MAT = new MAT_();
        }

        public class MAT_
        {
            /// <summary>
            /// num_objs must equal the length of names and of each array's first dimension, because
            /// Write indexes all of them up to it.
            /// </summary>
            public int num_objs;
            public int frames;
            public string[] names = new string[0];
            /// <summary>[material][frame]; rotation in radians.</summary>
            public float[][] scaleS = new float[0][], scaleT = new float[0][], rotate = new float[0][], transS = new float[0][], transT = new float[0][];
        }

        public static NSBTA_File Read(string path)
        {
            byte[] d = File.ReadAllBytes(path);
            NSBTA_File f = new NSBTA_File();
            // The first block's offset sits right after the 16-byte file header.
            int srt = Utils.Read4BytesAsInt32(d, 0x10);
            if (Encoding.ASCII.GetString(d, 0, 4) != "BTA0" || Encoding.ASCII.GetString(d, srt, 4) != "SRT0") throw new InvalidDataException("Not a BTA0 file.");
            // The dictionary follows the 4-byte block magic and the 4-byte size.
            List<KeyValuePair<string, int>> anims = LibNDSFormats.NSBMD.NsbmdLoader.ReadDict(d, srt + 8);
            if (anims.Count == 0) return f;
            f.Name = anims[0].Key;
            int anm = srt + Utils.Read4BytesAsInt32(d, anims[0].Value);
            MAT_ m = f.MAT;
            // The frame count sits after the 4-byte magic, and the material dictionary follows the
            // 8-byte animation header.
            m.frames = Utils.Read2BytesAsUInt16(d, anm + 4);
            List<KeyValuePair<string, int>> mats = LibNDSFormats.NSBMD.NsbmdLoader.ReadDict(d, anm + 8);
            m.num_objs = mats.Count;
            m.names = mats.ConvertAll(e => e.Key).ToArray();
            // comp aliases the five new arrays, so the loop fills scale S, scale T, rotation,
            // translation S and translation T in that order.
            float[][][] comp = { m.scaleS = new float[m.num_objs][], m.scaleT = new float[m.num_objs][], m.rotate = new float[m.num_objs][], m.transS = new float[m.num_objs][], m.transT = new float[m.num_objs][] };
            // Each material's entry value is used as the position of its five consecutive 8-byte
            // component headers.
            for (int i = 0; i < m.num_objs; i++)
                for (int c = 0; c < 5; c++)
                    comp[c][i] = Track(d, anm, mats[i].Value + c * 8, m.frames, c == 2);
            return f;
        }

        /// <summary>One component: a constant (bit 29 of the info word) or one value per 1, 2 or 4 frames
        /// (bits 30-31) at an offset from the animation start, fx16 when bit 28 is set, else fx32;
        /// rotations are (sin, cos) fx16 pairs.</summary>
        static float[] Track(byte[] d, int anm, int o, int frames, bool rot)
        {
            uint info = Utils.Read4BytesAsUInt32(d, o);
            int val = Utils.Read4BytesAsInt32(d, o + 4);
            float[] r = new float[frames];
            // Each stored value covers 1 << step frames. Entries are 4 bytes for rotation pairs
            // and fx32, and 2 bytes for fx16.
            int step = (int)(info >> 30), size = rot ? 4 : (info >> 28 & 1) != 0 ? 2 : 4;
            for (int i = 0; i < frames; i++)
            {
                // With step 2 and size 4, frame 9 reads entry 2, at val + 8 from the animation
                // start.
                int at = anm + val + (i >> step) * size;
                // A constant lives in the value word itself, with sin in its low half and cos in
                // its high half for rotations. An entry past the end of the file repeats the
                // previous frame, or 0 for the first.
                if ((info >> 29 & 1) != 0) r[i] = rot ? Rot(val & 0xFFFF, val >> 16) : val / 4096f;
                else if (at + size > d.Length) r[i] = i > 0 ? r[i - 1] : 0;
                else if (rot) r[i] = Rot(Utils.Read2BytesAsUInt16(d, at), Utils.Read2BytesAsUInt16(d, at + 2));
                else r[i] = size == 2 ? (short)Utils.Read2BytesAsUInt16(d, at) / 4096f : Utils.Read4BytesAsInt32(d, at) / 4096f;
            }
            return r;
        }

        static float Rot(int sin, int cos)
        {
            // sin 4096 with cos 0 gives π/2.
            return (float)System.Math.Atan2((short)sin / 4096.0, (short)cos / 4096.0);
        }

        /// <summary>
        /// Writes the animation as a BTA0 file with one SRT0 animation. A component that keeps one
        /// value is stored as a constant, any other as one fx32 value (rotations: a sin/cos fx16
        /// pair) per frame.
        /// </summary>
        public static void Write(NSBTA_File f, string path)
        {
            MAT_ m = f.MAT;
            // The first table offset counts from the animation start: an 8-byte header, then a
            // dictionary whose 40-byte entries each hold five 8-byte headers.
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
                    // TrueForAll is true for an empty array, so an empty track is stored as the
                    // constant 0.
                    if (System.Array.TrueForAll(comp[c], v => v == comp[c][0]))
                    {
                        ew.Write(1u << 29);
                        ew.Write(rot ? Rot(comp[c].Length == 0 ? 0 : comp[c][0]) : Fx32(comp[c].Length == 0 ? 0 : comp[c][0]));
                        continue;
                    }
                    // Info 0 marks a table with one fx32 entry per frame, and the value word is
                    // its offset.
                    ew.Write(0u);
                    ew.Write(at);
                    // Tables go into data, which is appended right after the dictionary, so at
                    // stays accurate.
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

            // The animation starts after the 8-byte block header and a one-entry dictionary: 8 +
            // 40 = 48.
            int offset = 8 + NSBMD.Obj2Nsbmd.DictSize(1, 4);
            MemoryStream o = new MemoryStream();
            BinaryWriter w = new BinaryWriter(o);
            w.Write(Encoding.ASCII.GetBytes("BTA0"));
            w.Write((ushort)0xFEFF);
            w.Write((ushort)1);
            // The total size is the 16-byte header, the single 4-byte block offset (0x14 together)
            // and the block.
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
            // This reverses Rot(int, int), putting sin in the low 16 bits and cos in the high 16,
            // so 0 radians gives 4096 << 16.
            return (ushort)(short)System.Math.Round(System.Math.Sin(radians) * 4096) | (short)System.Math.Round(System.Math.Cos(radians) * 4096) << 16;
        }
    }
}
