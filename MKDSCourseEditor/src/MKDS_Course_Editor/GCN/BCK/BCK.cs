using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace MKDS_Course_Editor.GCN.BCK
{
    /// <summary>
    /// A J3D joint animation (.bck): per joint and axis, keys of scale, rotation and translation
    /// (time, value, in and out tangents), interpolated as Hermite curves.
    /// </summary>
    public class BCK
    {
        public int FrameCount;
        /// <summary>Per joint nine channels (scale, rotation, translation of x, then y, then z), each its keys {time, value, in, out}; rotations in degrees.</summary>
        public List<float[][][]> Joints = new List<float[][][]>();

        public static BCK readBck(string path)
        {
            byte[] d = File.ReadAllBytes(path);
            BCK b = new BCK();
            int s = 0x20;
            while (Encoding.ASCII.GetString(d, s, 4) != "ANK1") s += (int)BigEndian.U32(d, s + 4);
            b.FrameCount = BigEndian.U16(d, s + 0xA);
            float angle = (1 << d[s + 9]) * 180f / 32768;
            int[] tables = { s + (int)BigEndian.U32(d, s + 0x18), s + (int)BigEndian.U32(d, s + 0x1C), s + (int)BigEndian.U32(d, s + 0x20) };
            for (int j = 0; j < BigEndian.U16(d, s + 0xC); j++)
            {
                float[][][] channels = new float[9][][];
                for (int c = 0; c < 9; c++)
                {
                    int e = s + (int)BigEndian.U32(d, s + 0x14) + j * 54 + c * 6;
                    int count = BigEndian.U16(d, e), index = BigEndian.U16(d, e + 2), stride = BigEndian.U16(d, e + 4) == 0 ? 3 : 4;
                    // Rotations are 16-bit fractions of a half turn, shifted by the angle scale; the rest are floats.
                    Func<int, float> value = i => c % 3 == 1 ? BigEndian.S16(d, tables[1] + i * 2) * angle : BigEndian.F32(d, tables[c % 3] + i * 4);
                    channels[c] = new float[count][];
                    if (count == 1) channels[c][0] = new float[] { 0, value(index), 0, 0 };
                    else
                        for (int k = 0; k < count; k++)
                        {
                            int i = index + k * stride;
                            // Key times are frames in either table.
                            float time = c % 3 == 1 ? BigEndian.S16(d, tables[1] + i * 2) : BigEndian.F32(d, tables[c % 3] + i * 4);
                            channels[c][k] = new float[] { time, value(i + 1), value(i + 2), value(i + stride - 1) };
                        }
                }
                b.Joints.Add(channels);
            }
            return b;
        }

        /// <summary>The channel's value at a frame: Hermite between the keys around it, held outside them.</summary>
        public static float Value(float[][] keys, float frame)
        {
            if (keys.Length == 0) return 0;
            if (frame <= keys[0][0]) return keys[0][1];
            for (int k = 1; k < keys.Length; k++)
            {
                if (frame > keys[k][0]) continue;
                float len = keys[k][0] - keys[k - 1][0], t = (frame - keys[k - 1][0]) / len;
                float v0 = keys[k - 1][1], v1 = keys[k][1], d0 = keys[k - 1][3] * len, d1 = keys[k][2] * len;
                return (2 * t * t * t - 3 * t * t + 1) * v0 + (t * t * t - 2 * t * t + t) * d0 + (-2 * t * t * t + 3 * t * t) * v1 + (t * t * t - t * t) * d1;
            }
            return keys[keys.Length - 1][1];
        }

        /// <summary>
        /// Writes the animation as a NITRO intermediate character animation (.ica): every channel
        /// sampled once a frame (one value when it does not change) into the scale, rotation and
        /// translation data lists, which each joint's channels point into.
        /// </summary>
        public void ToNSBCA(string icaPath)
        {
            string[] names = { "scale", "rotate", "translate" };
            List<string>[] data = { new List<string>(), new List<string>(), new List<string>() };
            StringBuilder nodes = new StringBuilder();
            for (int j = 0; j < Joints.Count; j++)
            {
                nodes.AppendLine("\t\t\t<node_anm index=\"" + j + "\">");
                for (int kind = 0; kind < 3; kind++)
                    for (int axis = 0; axis < 3; axis++)
                    {
                        float[][] keys = Joints[j][axis * 3 + kind];
                        List<string> values = new List<string>();
                        for (int f = 0; f < Math.Max(1, FrameCount); f++)
                            values.Add(Value(keys, f).ToString("0.000000", CultureInfo.InvariantCulture));
                        if (values.TrueForAll(v => v == values[0])) values.RemoveRange(1, values.Count - 1);
                        nodes.AppendLine("\t\t\t\t<" + names[kind] + "_" + "xyz"[axis] + " frame_step=\"1\" data_size=\"" + values.Count + "\" data_head=\"" + data[kind].Count + "\" />");
                        data[kind].AddRange(values);
                    }
                nodes.AppendLine("\t\t\t</node_anm>");
            }
            StringBuilder s = new StringBuilder();
            s.AppendLine("<?xml version=\"1.0\" encoding=\"Shift_JIS\"?>");
            s.AppendLine("<ica version=\"1.6.0\">");
            s.AppendLine("\t<body>");
            s.AppendLine("\t\t<node_anm_info frame_size=\"" + FrameCount + "\" scaling_rule=\"standard\" magnify=\"1.000000\" tool_start_frame=\"0\" interpolation=\"frame\" interp_end_to_start=\"off\" compress_node=\"none\" node_size=\"" + Joints.Count + "\" frame_step_mode=\"1\" />");
            s.AppendLine("\t\t<node_anm_array size=\"" + Joints.Count + "\">");
            s.Append(nodes);
            s.AppendLine("\t\t</node_anm_array>");
            for (int kind = 0; kind < 3; kind++)
                s.AppendLine("\t\t<node_" + names[kind] + "_data size=\"" + data[kind].Count + "\">" + string.Join(" ", data[kind]) + "</node_" + names[kind] + "_data>");
            s.AppendLine("\t</body>");
            s.AppendLine("</ica>");
            File.WriteAllText(icaPath, s.ToString(), Encoding.ASCII);
        }
    }
}
