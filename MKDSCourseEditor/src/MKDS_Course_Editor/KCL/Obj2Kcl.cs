/*
 * Reads OBJ vertices, splits each face into a fan of triangles and turns each triangle into a
 * prism whose vertex, normals, height and attribute go into parallel lists. Write then fits a grid
 * of root cubes around all triangles, writes the sections after a header placeholder, builds the
 * octree through the recursive Branch and fills in the header last. The lists are never cleared,
 * so a second call on one instance keeps the earlier triangles.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using OpenTK;

namespace MKDS_Course_Editor.KCL
{
    /// <summary>
    /// Converts a Wavefront OBJ into a collision file: positions (fx32), normals (fx16), one prism
    /// per triangle and the octree of cubes that lists the triangles near each point. The material
    /// name of a face, read as a hexadecimal number, is its collision attribute.
    /// </summary>
    public class Obj2Kcl
    {
        /// <summary>
        /// A cube touched by more than this many triangles is split into 8, unless it is already at
        /// the smallest width.
        /// </summary>
        const int MaxTriangles = 32;
        /// <summary>
        /// The smallest cube is 2^3 = 8 units wide, which is also the starting root cube width.
        /// </summary>
        const int MinCubeShift = 3;

        List<Vector3> vertices = new List<Vector3>();
        List<Vector3> normals = new List<Vector3>();
        /// <summary>
        /// Maps each exact vector to its list index, so repeated positions and normals are stored
        /// once.
        /// </summary>
        Dictionary<Vector3, int> vertexIndex = new Dictionary<Vector3, int>(), normalIndex = new Dictionary<Vector3, int>();
        List<int[]> prisms = new List<int[]>(); // position, face normal, edge normals 1-3, attribute
        /// <summary>
        /// Prism heights, by index parallel to prisms and triangles.
        /// </summary>
        List<float> heights = new List<float>();
        List<Vector3[]> triangles = new List<Vector3[]>();

        public void ConvertToKcl(string objPath, string kclPath)
        {
            // Every OBJ vertex in file order, used or not; face indices point into this list.
            List<Vector3> v = new List<Vector3>();
            ushort attribute = 0;
            foreach (string line in File.ReadAllLines(objPath))
            {
                string[] p = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length == 0) continue;
                if (p[0] == "v")
                    v.Add(new Vector3(Parse(p[1]), Parse(p[2]), Parse(p[3])));
                else if (p[0] == "usemtl")
                {
                    // A missing or non-hex material name gives attribute 0; "usemtl 1A" gives
                    // 0x1A.
                    if (!ushort.TryParse(p.Length > 1 ? p[1] : "", NumberStyles.HexNumber, CultureInfo.InvariantCulture, out attribute))
                        attribute = 0;
                }
                else if (p[0] == "f")
                {
                    int[] idx = new int[p.Length - 1];
                    for (int i = 1; i < p.Length; i++)
                    {
                        // Only the position index before the first slash is used; texture and
                        // normal indices are ignored.
                        int n = int.Parse(p[i].Split('/')[0], CultureInfo.InvariantCulture);
                        // OBJ indices start at 1, and negative ones count back from the vertices
                        // read so far: with 10 vertices, -1 gives 9.
                        idx[i - 1] = n < 0 ? v.Count + n : n - 1;
                    }
                    // Fan split: a quad a, b, c, d gives (a, b, c) and (a, c, d); a face with
                    // fewer than 3 indices gives none.
                    for (int i = 1; i + 1 < idx.Length; i++)
                        AddTriangle(v[idx[0]], v[idx[i]], v[idx[i + 1]], attribute);
                }
            }
            Write(kclPath);
        }

        static float Parse(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        void AddTriangle(Vector3 a, Vector3 b, Vector3 c, ushort attribute)
        {
            Vector3 n = Vector3.Cross(b - a, c - a);
            // A zero-area triangle has a zero cross product and is dropped, so it gets no prism.
            if (n.Length == 0) return;
            n.Normalize();
            // Each edge normal lies in the triangle's plane at right angles to one edge: e1 to
            // c-a, e2 to a-b, e3 to b-c.
            Vector3 e1 = Vector3.Normalize(Vector3.Cross(a - c, n));
            Vector3 e2 = Vector3.Normalize(Vector3.Cross(b - a, n));
            Vector3 e3 = Vector3.Normalize(Vector3.Cross(c - b, n));
            // Since b lies on edge b-c, this is the distance from a to that edge along e3.
            heights.Add(Vector3.Dot(b - a, e3));
            prisms.Add(new int[] { Index(vertices, vertexIndex, a), Index(normals, normalIndex, n), Index(normals, normalIndex, e1), Index(normals, normalIndex, e2), Index(normals, normalIndex, e3), attribute });
            triangles.Add(new Vector3[] { a, b, c });
        }

        static int Index(List<Vector3> list, Dictionary<Vector3, int> index, Vector3 value)
        {
            int i;
            if (index.TryGetValue(value, out i)) return i;
            index[value] = list.Count;
            list.Add(value);
            return list.Count - 1;
        }

        void Write(string kclPath)
        {
            // The area starts at the lowest corner and spans whole root cubes of 2^shift units,
            // each axis a power of two of them.
            Vector3 min = new Vector3(float.MaxValue), max = new Vector3(float.MinValue);
            foreach (Vector3[] t in triangles)
                foreach (Vector3 p in t)
                {
                    min = Vector3.ComponentMin(min, p);
                    max = Vector3.ComponentMax(max, p);
                }
            if (triangles.Count == 0) min = max = Vector3.Zero;
            min = new Vector3((float)Math.Floor(min.X) - 1, (float)Math.Floor(min.Y) - 1, (float)Math.Floor(min.Z) - 1);
            Vector3 size = max - min + new Vector3(1);
            int shift = MinCubeShift;
            while ((1 << shift) < Math.Max(size.X, Math.Max(size.Y, size.Z)) / 8) shift++;
            int xb = Bits(size.X, shift), yb = Bits(size.Y, shift), zb = Bits(size.Z, shift);

            MemoryStream m = new MemoryStream();
            EndianBinaryWriter w = new EndianBinaryWriter(m, Endianness.LittleEndian);
            // Placeholder for the 0x3C-byte header, rewritten at the end once the offsets are
            // known.
            w.Write(new byte[0x3C]);
            uint posOffset = (uint)m.Position;
            // Fixed point with 12 fraction bits: 1.5 becomes 6144.
            foreach (Vector3 p in vertices) { w.Write(Fx32(p.X)); w.Write(Fx32(p.Y)); w.Write(Fx32(p.Z)); }
            Align(w);
            uint nrmOffset = (uint)m.Position;
            foreach (Vector3 p in normals) { w.Write(Fx16(p.X)); w.Write(Fx16(p.Y)); w.Write(Fx16(p.Z)); }
            Align(w);
            // Prisms are numbered from 1, so the offset points one entry before the first.
            uint prismOffset = (uint)m.Position - 0x10;
            // Each entry is 16 bytes, a 4-byte height and six 2-byte values, which is why one
            // entry back is 0x10.
            for (int i = 0; i < prisms.Count; i++)
            {
                w.Write(Fx32(heights[i]));
                for (int j = 0; j < 6; j++) w.Write((ushort)prisms[i][j]);
            }
            uint octreeOffset = (uint)m.Position;
            List<int> all = new List<int>();
            for (int i = 0; i < triangles.Count; i++) all.Add(i);
            List<Vector3> cubes = new List<Vector3>();
            // Root cubes in x-fastest, then y, then z order.
            for (int z = 0; z < (1 << zb); z++)
                for (int y = 0; y < (1 << yb); y++)
                    for (int x = 0; x < (1 << xb); x++)
                        cubes.Add(min + new Vector3(x << shift, y << shift, z << shift));
            byte[] octree = Branch(cubes, 1 << shift, all);
            w.Write(octree);

            // Rewinds to overwrite the placeholder.
            m.Position = 0;
            w.Write(posOffset);
            w.Write(nrmOffset);
            w.Write(prismOffset);
            w.Write(octreeOffset);
            w.Write(Fx32(40));
            w.Write(Fx32(min.X)); w.Write(Fx32(min.Y)); w.Write(Fx32(min.Z));
            // Masks with the low xb + shift bits cleared; xb 3 and shift 7 give ~1023.
            w.Write(~(uint)((1 << (xb + shift)) - 1));
            w.Write(~(uint)((1 << (yb + shift)) - 1));
            w.Write(~(uint)((1 << (zb + shift)) - 1));
            w.Write((uint)shift);
            w.Write((uint)xb);
            w.Write((uint)(xb + yb));
            w.Write(Fx32(25));
            File.WriteAllBytes(kclPath, m.ToArray());
        }

        static int Bits(float size, int shift)
        {
            int b = 0;
            while ((float)(1 << (b + shift)) < size) b++;
            return b;
        }

        static void Align(BinaryWriter w)
        {
            while (w.BaseStream.Position % 4 != 0) w.Write((byte)0);
        }

        static int Fx32(float f) { return (int)Math.Round(f * 4096); }
        static short Fx16(float f) { return (short)Math.Round(f * 4096); }

        /// <summary>
        /// One level of the octree: a node word per cube, then the data they point to, with
        /// offsets from the start of this level. A leaf (top bit set) points 2 bytes before its
        /// 0-terminated list of prism numbers; any other node points to its 8 children.
        /// </summary>
        byte[] Branch(List<Vector3> cubes, int width, List<int> candidates)
        {
            MemoryStream m = new MemoryStream();
            EndianBinaryWriter w = new EndianBinaryWriter(m, Endianness.LittleEndian);
            // Node words are reserved first, then filled in once every cube's data offset is
            // known.
            w.Write(new byte[cubes.Count * 4]);
            uint[] nodes = new uint[cubes.Count];
            for (int i = 0; i < cubes.Count; i++)
            {
                // Filters only the parent's candidates, so a child never lists a triangle its
                // parent left out.
                List<int> inside = candidates.FindAll(t => Touches(triangles[t], cubes[i], width));
                if (inside.Count > MaxTriangles && width > (1 << MinCubeShift))
                {
                    List<Vector3> children = new List<Vector3>();
                    int h = width / 2;
                    for (int c = 0; c < 8; c++)
                        children.Add(cubes[i] + new Vector3((c & 1) * h, ((c >> 1) & 1) * h, ((c >> 2) & 1) * h));
                    // Offsets count from the start of this level's buffer; the child level's own
                    // offsets count from its start.
                    nodes[i] = (uint)m.Position;
                    w.Write(Branch(children, h, inside));
                }
                else
                {
                    // Points 2 bytes before the list, the top bit marking a leaf; a cube touching
                    // nothing gets just the 0 terminator.
                    nodes[i] = 0x80000000 | (uint)(m.Position - 2);
                    // Plus 1 because prisms are numbered from 1 and 0 ends the list.
                    foreach (int t in inside) w.Write((ushort)(t + 1));
                    w.Write((ushort)0);
                }
                Align(w);
            }
            m.Position = 0;
            foreach (uint n in nodes) w.Write(n);
            return m.ToArray();
        }

        static bool Touches(Vector3[] t, Vector3 corner, int width)
        {
            // Bounding boxes only: boxes that merely touch count, so a triangle can be listed in a
            // cube it never crosses.
            Vector3 lo = Vector3.ComponentMin(t[0], Vector3.ComponentMin(t[1], t[2]));
            Vector3 hi = Vector3.ComponentMax(t[0], Vector3.ComponentMax(t[1], t[2]));
            return lo.X <= corner.X + width && hi.X >= corner.X
                && lo.Y <= corner.Y + width && hi.Y >= corner.Y
                && lo.Z <= corner.Z + width && hi.Z >= corner.Z;
        }
    }
}
