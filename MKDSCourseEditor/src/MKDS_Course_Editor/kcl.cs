/*
 * Reads a little-endian KCL stream once, in the constructor: each prism record becomes a coloured
 * triangle in Planes, tallied by collision type, and each octree leaf's prism list goes to Octree.
 * The tallies fill the list view with one coloured row per type found. Painting scales the X and Z
 * extent of Planes to fit the picture box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MKDS_Course_Editor.KCL;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Collision viewer: the triangles of a KCL seen from above, coloured by collision type
    /// (bits 8-12 of the prism attribute).
    /// </summary>
    public partial class kcl : Form
    {
        /// <summary>
        /// Filled in prism order, then reordered by each triangle's highest Y before any paint.
        /// </summary>
        public List<KclPlanePoint> Planes = new List<KclPlanePoint>();
        /// <summary>
        /// One entry per octree leaf, holding its prism numbers in file order without the
        /// terminating 0.
        /// </summary>
        public List<ushort[]> Octree = new List<ushort[]>();

        public kcl(string path)
            : this(File.OpenRead(path), false)
        {
            Text += " - " + Path.GetFileName(path);
        }

        /// <summary>
        /// Closes data when done reading; compressed only adds a note to the title.
        /// </summary>
        public kcl(Stream data, bool compressed)
        {
            InitializeComponent();
            if (compressed) Text += " (LZ77)";
            EndianBinaryReader er = new EndianBinaryReader(data, Endianness.LittleEndian);
            uint posOffset = er.ReadUInt32();
            uint nrmOffset = er.ReadUInt32();
            uint prismOffset = er.ReadUInt32();
            uint octreeOffset = er.ReadUInt32();
            er.ReadInt32(); // prism thickness
            er.ReadBytes(12); // area minimum
            uint xMask = er.ReadUInt32(), yMask = er.ReadUInt32(), zMask = er.ReadUInt32();
            int shift = er.ReadInt32(), xShift = er.ReadInt32(), xyShift = er.ReadInt32();

            // Prisms are numbered from 1; the octree follows the last one.
            int count = (int)(octreeOffset - prismOffset) / 0x10 - 1;
            Dictionary<int, int> types = new Dictionary<int, int>();
            for (int i = 1; i <= count; i++)
            {
                er.BaseStream.Position = prismOffset + i * 0x10;
                float height = er.ReadInt32() / 4096f;
                ushort pos = er.ReadUInt16(), fnrm = er.ReadUInt16(), e1 = er.ReadUInt16(), e2 = er.ReadUInt16(), e3 = er.ReadUInt16();
                ushort attribute = er.ReadUInt16();
                // Indices are scaled by record size: 12 bytes per fx32 position, 6 per fx16
                // normal.
                OpenTK.Vector3 a = ReadVector(er, posOffset + pos * 12u, true);
                OpenTK.Vector3 n = ReadVector(er, nrmOffset + fnrm * 6u, false);
                OpenTK.Vector3 en1 = ReadVector(er, nrmOffset + e1 * 6u, false);
                OpenTK.Vector3 en2 = ReadVector(er, nrmOffset + e2 * 6u, false);
                OpenTK.Vector3 en3 = ReadVector(er, nrmOffset + e3 * 6u, false);
                OpenTK.Vector3 crossA = OpenTK.Vector3.Cross(en1, n);
                OpenTK.Vector3 crossB = OpenTK.Vector3.Cross(en2, n);
                // Each far corner starts at a and runs along one edge's in-plane direction (the
                // face normal crossed with en2 or en1) until its component along en3 equals
                // height.
                OpenTK.Vector3 b = a + crossB * (height / OpenTK.Vector3.Dot(crossB, en3));
                OpenTK.Vector3 c = a + crossA * (height / OpenTK.Vector3.Dot(crossA, en3));
                int type = (attribute >> 8) & 0x1F;
                types[type] = types.ContainsKey(type) ? types[type] + 1 : 1;
                Planes.Add(new KclPlanePoint(a.X, a.Y, a.Z, b.X, b.Y, b.Z, c.X, c.Y, c.Z, TypeColor(type)));
            }
            // Roots per axis are the mask's free bits shifted down plus one; if each ~mask >>
            // shift is 1, that is 2 × 2 × 2 = 8 root nodes.
            int roots = (int)(((~xMask >> shift) + 1) * ((~yMask >> shift) + 1) * ((~zMask >> shift) + 1));
            ReadBranch(er, octreeOffset, roots);
            // This also closes the stream the path constructor opened.
            data.Close();

            foreach (KeyValuePair<int, int> t in types.OrderBy(t => t.Key))
            {
                ListViewItem item = listView1.Items.Add("0x" + t.Key.ToString("X2"));
                item.SubItems.Add(t.Value.ToString());
                item.BackColor = TypeColor(t.Key);
            }
            label1.Text = Planes.Count + " triangles, " + Octree.Count + " octree cubes";
            // Higher triangles are drawn last, so they cover what lies beneath them.
            Planes = Planes.OrderBy(p => Math.Max(p.Y1, Math.Max(p.Y2, p.Y3))).ToList();
        }

        static OpenTK.Vector3 ReadVector(EndianBinaryReader er, uint offset, bool fx32)
        {
            er.BaseStream.Position = offset;
            // Both forms divide by 4096, so 4096 reads as 1.0 whether stored in 32 or 16 bits.
            if (fx32) return new OpenTK.Vector3(er.ReadInt32() / 4096f, er.ReadInt32() / 4096f, er.ReadInt32() / 4096f);
            return new OpenTK.Vector3(er.ReadInt16() / 4096f, er.ReadInt16() / 4096f, er.ReadInt16() / 4096f);
        }

        /// <summary>
        /// Reads one level of the octree: a leaf node (top bit set) points 2 bytes before its
        /// 0-terminated prism list, any other node to its 8 children; both from the level's start.
        /// </summary>
        void ReadBranch(EndianBinaryReader er, long start, int nodes)
        {
            for (int i = 0; i < nodes; i++)
            {
                // The position is set again for each node because a leaf read or a recursive call
                // leaves the stream elsewhere.
                er.BaseStream.Position = start + i * 4;
                uint node = er.ReadUInt32();
                if ((node & 0x80000000) != 0)
                {
                    // Offsets are relative to start, the beginning of this level, not of the whole
                    // octree.
                    er.BaseStream.Position = start + (node & 0x7FFFFFFF) + 2;
                    List<ushort> list = new List<ushort>();
                    for (ushort p = er.ReadUInt16(); p != 0; p = er.ReadUInt16()) list.Add(p);
                    Octree.Add(list.ToArray());
                }
                else ReadBranch(er, start + node, 8);
            }
        }

        static Color TypeColor(int type)
        {
            // Spreads the 32 types around the colour wheel, neighbouring types far apart.
            double h = (type * 7 % 32) / 32.0 * 6;
            // h runs from 0 to under 6; i picks the sector, f rises from 40 towards 240 within it
            // and q falls from 240 to 40. Type 1 gives h = 1.3125, i = 1, f = 102, q = 178, so
            // (178, 240, 40).
            int i = (int)h;
            int f = (int)((h - i) * 200) + 40, q = 240 - f + 40;
            int[][] rgb = { new[] { 240, f, 40 }, new[] { q, 240, 40 }, new[] { 40, 240, f }, new[] { 40, q, 240 }, new[] { f, 40, 240 }, new[] { 240, 40, q } };
            return Color.FromArgb(rgb[i][0], rgb[i][1], rgb[i][2]);
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            // Starting at 1 keeps the scale finite when there are no triangles or all lie at the
            // origin.
            float max = 1;
            foreach (KclPlanePoint p in Planes)
                max = Math.Max(max, new[] { Math.Abs(p.X1), Math.Abs(p.X2), Math.Abs(p.X3), Math.Abs(p.Z1), Math.Abs(p.Z2), Math.Abs(p.Z3) }.Max());
            // Half the shorter side over the largest |X| or |Z|, so the farthest corner reaches
            // the edge of the smaller dimension.
            float s = Math.Min(pictureBox1.Width, pictureBox1.Height) / 2f / max;
            foreach (KclPlanePoint p in Planes) p.Render(e, s, s);
        }

        private void pictureBox1_Resize(object sender, EventArgs e)
        {
            // The scale depends on the box size, so a resize must repaint.
            pictureBox1.Invalidate();
        }
    }
}
