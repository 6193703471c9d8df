using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using OpenTK;

namespace MKDS_Course_Editor.GCN.BMD
{
    /// <summary>
    /// A J3D model (.bmd): its scene hierarchy (INF1), vertex arrays (VTX1), envelopes (EVP1), draw
    /// matrices (DRW1), joints (JNT1), shapes with their primitives (SHP1), materials (MAT3) and
    /// textures (TEX1). Big-endian, each section a tag, its size and its data.
    /// </summary>
    public class BMD
    {
        public class Vertex
        {
            /// <summary>Draw matrix (DRW1 entry) and indices into the vertex arrays (-1: none).</summary>
            public int Matrix, Position = -1, Color = -1, TexCoord = -1;
        }

        public class Primitive
        {
            /// <summary>The OpenGL primitive: 4 triangles, 5 strip, 6 fan, 7 quads.</summary>
            public int Mode;
            public List<Vertex> Vertices = new List<Vertex>();
        }

        public class Joint
        {
            public string Name;
            public int Parent = -1;
            public Matrix4 Local, World;
        }

        public class Material
        {
            public string Name;
            /// <summary>The texture of the first stage (TEX1 index), -1 for none.</summary>
            public int Texture = -1;
        }

        public class Texture
        {
            public string Name;
            public Bitmap Image;
            /// <summary>0 clamp, 1 repeat, 2 mirror.</summary>
            public int WrapS, WrapT;
        }

        public List<float[]> Positions = new List<float[]>(), TexCoords = new List<float[]>();
        public List<Color> Colors = new List<Color>();
        public List<Joint> Joints = new List<Joint>();
        /// <summary>DRW1: for each draw matrix, whether it is an envelope, and the joint or envelope index.</summary>
        public bool[] Weighted = new bool[0];
        public int[] DrawIndex = new int[0];
        /// <summary>EVP1: the joints and weights of each envelope, and each joint's inverse bind matrix.</summary>
        public List<int[]> EnvelopeJoints = new List<int[]>();
        public List<float[]> EnvelopeWeights = new List<float[]>();
        public Matrix4[] InverseBind = new Matrix4[0];
        public List<List<Primitive>> Shapes = new List<List<Primitive>>();
        public List<Material> Materials = new List<Material>();
        /// <summary>MAT3's remap from the scene's material index to a material.</summary>
        public int[] MaterialRemap = new int[0];
        public List<Texture> Textures = new List<Texture>();
        /// <summary>The shapes in the order the scene draws them, each with its material (scene index).</summary>
        public List<int[]> Scene = new List<int[]>();

        byte[] d;

        public static BMD loadBmd(string path)
        {
            BMD b = new BMD();
            b.d = File.ReadAllBytes(path);
            Dictionary<string, int> sections = new Dictionary<string, int>();
            for (int o = 0x20; o + 8 <= b.d.Length; o += (int)BigEndian.U32(b.d, o + 4))
            {
                sections[Encoding.ASCII.GetString(b.d, o, 4)] = o;
                if (BigEndian.U32(b.d, o + 4) == 0) break;
            }
            int s;
            if (sections.TryGetValue("JNT1", out s)) b.ReadJoints(s);
            if (sections.TryGetValue("INF1", out s)) b.ReadScene(s);
            foreach (Joint j in b.Joints)
                j.World = j.Parent < 0 ? j.Local : j.Local * b.Joints[j.Parent].World;
            if (sections.TryGetValue("VTX1", out s)) b.ReadVertices(s);
            if (sections.TryGetValue("EVP1", out s)) b.ReadEnvelopes(s);
            if (sections.TryGetValue("DRW1", out s)) b.ReadDrawMatrices(s);
            if (sections.TryGetValue("SHP1", out s)) b.ReadShapes(s);
            if (sections.TryGetValue("MAT3", out s)) b.ReadMaterials(s);
            if (sections.TryGetValue("TEX1", out s)) b.ReadTextures(s);
            return b;
        }

        /// <summary>The vertex's position in the model, moved by its joint or blended by its envelope.</summary>
        public Vector3 Transform(Vertex v)
        {
            Vector3 p = new Vector3(Positions[v.Position][0], Positions[v.Position][1], Positions[v.Position][2]);
            if (v.Matrix >= DrawIndex.Length) return p;
            int i = DrawIndex[v.Matrix];
            if (!Weighted[v.Matrix]) return i < Joints.Count ? Vector3.TransformPosition(p, Joints[i].World) : p;
            Vector3 r = Vector3.Zero;
            for (int k = 0; k < EnvelopeJoints[i].Length; k++)
            {
                int j = EnvelopeJoints[i][k];
                r += EnvelopeWeights[i][k] * Vector3.TransformPosition(p, InverseBind[j] * Joints[j].World);
            }
            return r;
        }

        int U16(int o) { return BigEndian.U16(d, o); }
        int U32(int o) { return (int)BigEndian.U32(d, o); }

        /// <summary>A J3D name table: a count, then a hash and an offset (from the table) per name.</summary>
        string Name(int table, int i)
        {
            int o = table + U16(table + 4 + i * 4 + 2), e = o;
            while (d[e] != 0) e++;
            return Encoding.ASCII.GetString(d, o, e - o);
        }

        /// <summary>Each joint's scale, rotation (x, y, z in 1/32768 of a half turn) and translation.</summary>
        void ReadJoints(int s)
        {
            int entries = s + U32(s + 0xC), names = s + U32(s + 0x14);
            for (int i = 0; i < U16(s + 8); i++)
            {
                int e = entries + i * 0x40;
                float[] f = new float[3];
                Matrix4 m = Matrix4.CreateScale(BigEndian.F32(d, e + 4), BigEndian.F32(d, e + 8), BigEndian.F32(d, e + 12));
                for (int a = 0; a < 3; a++) f[a] = BigEndian.S16(d, e + 16 + a * 2) * (float)Math.PI / 32768;
                m = m * Matrix4.CreateRotationX(f[0]) * Matrix4.CreateRotationY(f[1]) * Matrix4.CreateRotationZ(f[2]);
                m = m * Matrix4.CreateTranslation(BigEndian.F32(d, e + 24), BigEndian.F32(d, e + 28), BigEndian.F32(d, e + 32));
                Joints.Add(new Joint { Name = Name(names, i), Local = m, World = m });
            }
        }

        /// <summary>
        /// The scene hierarchy: 1 opens a child level, 2 closes it, 0x10 a joint, 0x11 a material for
        /// the shapes that follow, 0x12 a shape; 0 ends.
        /// </summary>
        void ReadScene(int s)
        {
            Stack<int> parents = new Stack<int>();
            int joint = -1, material = -1;
            for (int o = s + U32(s + 0x14); U16(o) != 0; o += 4)
            {
                int index = U16(o + 2);
                switch (U16(o))
                {
                    case 1: parents.Push(joint); break;
                    case 2: parents.Pop(); break;
                    case 0x10:
                        joint = index;
                        if (index < Joints.Count) Joints[index].Parent = parents.Count > 0 ? parents.Peek() : -1;
                        break;
                    case 0x11: material = index; break;
                    case 0x12: Scene.Add(new int[] { index, material }); break;
                }
            }
        }

        /// <summary>
        /// The vertex formats (attribute, component count, data type, fixed-point shift), then 13 array
        /// offsets: position, normal, NBT, colour 0 and 1, texture coordinates 0 to 7.
        /// </summary>
        void ReadVertices(int s)
        {
            int[] offsets = new int[13];
            for (int i = 0; i < 13; i++) offsets[i] = U32(s + 0xC + i * 4);
            for (int f = s + U32(s + 8); U32(f) != 0xFF; f += 16)
            {
                int attr = U32(f), comps = U32(f + 4), type = U32(f + 8), shift = d[f + 12];
                int slot = attr == 9 ? 0 : attr == 11 ? 3 : attr == 13 ? 5 : -1;
                if (slot < 0 || offsets[slot] == 0) continue;
                int end = U32(s + 4);
                for (int i = slot + 1; i < 13; i++)
                    if (offsets[i] != 0) { end = offsets[i]; break; }
                if (slot == 3)
                {
                    // Colours: 0 RGB565, 1 RGB8, 2 RGBX8, 3 RGBA4, 4 RGBA6, 5 RGBA8.
                    int[] size = { 2, 3, 4, 2, 3, 4 };
                    for (int o = s + offsets[slot]; o + size[type] <= s + end; o += size[type])
                    {
                        int v = (int)(BigEndian.U32(d, o) >> (32 - size[type] * 8));
                        switch (type)
                        {
                            case 0: Colors.Add(Color.FromArgb((v >> 11) * 255 / 31, (v >> 5 & 63) * 255 / 63, (v & 31) * 255 / 31)); break;
                            case 3: Colors.Add(Color.FromArgb((v & 15) * 17, (v >> 12) * 17, (v >> 8 & 15) * 17, (v >> 4 & 15) * 17)); break;
                            case 4: Colors.Add(Color.FromArgb((v & 63) * 255 / 63, (v >> 18) * 255 / 63, (v >> 12 & 63) * 255 / 63, (v >> 6 & 63) * 255 / 63)); break;
                            case 5: Colors.Add(Color.FromArgb(v & 255, v >> 24 & 255, v >> 16 & 255, v >> 8 & 255)); break;
                            default: Colors.Add(Color.FromArgb(d[o], d[o + 1], d[o + 2])); break;
                        }
                    }
                    continue;
                }
                // Components: position 0 XY, 1 XYZ; texture coordinate 0 S, 1 ST.
                int n = slot == 0 ? 2 + comps : 1 + comps;
                int bytes = new int[] { 1, 1, 2, 2, 4 }[type];
                List<float[]> list = slot == 0 ? Positions : TexCoords;
                for (int o = s + offsets[slot]; o + n * bytes <= s + end; o += n * bytes)
                {
                    float[] v = new float[3];
                    for (int c = 0; c < n; c++)
                    {
                        int p = o + c * bytes;
                        v[c] = type == 4 ? BigEndian.F32(d, p) : (type == 0 ? d[p] : type == 1 ? (sbyte)d[p] : type == 2 ? U16(p) : BigEndian.S16(d, p)) / (float)(1 << shift);
                    }
                    list.Add(v);
                }
            }
        }

        /// <summary>Per envelope a joint count, then joint indices, weights and the joints' inverse bind matrices (3x4).</summary>
        void ReadEnvelopes(int s)
        {
            int counts = s + U32(s + 0xC), indices = s + U32(s + 0x10), weights = s + U32(s + 0x14), matrices = s + U32(s + 0x18);
            int k = 0, joints = 0;
            for (int i = 0; i < U16(s + 8); i++)
            {
                int n = d[counts + i];
                int[] j = new int[n];
                float[] w = new float[n];
                for (int c = 0; c < n; c++, k++)
                {
                    j[c] = U16(indices + k * 2);
                    w[c] = BigEndian.F32(d, weights + k * 4);
                    joints = Math.Max(joints, j[c] + 1);
                }
                EnvelopeJoints.Add(j);
                EnvelopeWeights.Add(w);
            }
            InverseBind = new Matrix4[joints];
            for (int i = 0; i < joints && U32(s + 0x18) != 0; i++)
            {
                float[] m = new float[12];
                for (int c = 0; c < 12; c++) m[c] = BigEndian.F32(d, matrices + i * 48 + c * 4);
                // Rows of the file's matrix become columns: positions are rows here.
                InverseBind[i] = new Matrix4(m[0], m[4], m[8], 0, m[1], m[5], m[9], 0, m[2], m[6], m[10], 0, m[3], m[7], m[11], 1);
            }
        }

        void ReadDrawMatrices(int s)
        {
            int n = U16(s + 8);
            Weighted = new bool[n];
            DrawIndex = new int[n];
            for (int i = 0; i < n; i++)
            {
                Weighted[i] = d[s + U32(s + 0xC) + i] != 0;
                DrawIndex[i] = U16(s + U32(s + 0x10) + i * 2);
            }
        }

        /// <summary>
        /// Shapes: each a vertex descriptor (attribute and how it is stored: 1 direct, 2 8-bit index,
        /// 3 16-bit index) and packets, each packet with its primitives and the draw matrices its
        /// vertices pick from (0xFFFF keeps the previous packet's).
        /// </summary>
        void ReadShapes(int s)
        {
            int shapes = s + U32(s + 0xC), remap = s + U32(s + 0x10), attributes = s + U32(s + 0x18), matrixTable = s + U32(s + 0x1C);
            int primitives = s + U32(s + 0x20), matrixData = s + U32(s + 0x24), packets = s + U32(s + 0x28);
            for (int i = 0; i < U16(s + 8); i++)
            {
                int e = shapes + U16(remap + i * 2) * 0x28;
                List<int[]> desc = new List<int[]>();
                for (int a = attributes + U16(e + 4); U32(a) != 0xFF; a += 8) desc.Add(new int[] { U32(a), U32(a + 4) });
                List<Primitive> shape = new List<Primitive>();
                int[] matrices = new int[10];
                for (int p = 0; p < U16(e + 2); p++)
                {
                    int md = matrixData + (U16(e + 6) + p) * 8, pk = packets + (U16(e + 8) + p) * 8;
                    for (int m = 0; m < U16(md + 2); m++)
                        if (U16(matrixTable + (U32(md + 4) + m) * 2) != 0xFFFF) matrices[m] = U16(matrixTable + (U32(md + 4) + m) * 2);
                    int o = primitives + U32(pk + 4), end = o + U32(pk);
                    while (o < end && d[o] != 0)
                    {
                        Primitive prim = new Primitive { Mode = d[o] == 0x80 ? 7 : d[o] == 0x90 ? 4 : d[o] == 0x98 ? 5 : d[o] == 0xA0 ? 6 : 0 };
                        int count = U16(o + 1);
                        o += 3;
                        for (int v = 0; v < count; v++)
                        {
                            Vertex vx = new Vertex { Matrix = matrices[0] };
                            foreach (int[] a in desc)
                            {
                                int value = a[1] == 3 ? U16(o) : d[o];
                                o += a[1] == 3 ? 2 : 1;
                                switch (a[0])
                                {
                                    case 0: vx.Matrix = matrices[value / 3]; break;
                                    case 9: vx.Position = value; break;
                                    case 11: vx.Color = value; break;
                                    case 13: vx.TexCoord = value; break;
                                }
                            }
                            prim.Vertices.Add(vx);
                        }
                        if (prim.Mode != 0) shape.Add(prim);
                    }
                }
                Shapes.Add(shape);
            }
        }

        /// <summary>
        /// Materials: 0x14C-byte entries of indices into MAT3's tables; the first texture stage (at
        /// 0x84) goes through the texture table (the 16th offset) to a TEX1 texture.
        /// </summary>
        void ReadMaterials(int s)
        {
            int n = U16(s + 8), entries = s + U32(s + 0xC), remap = s + U32(s + 0x10), names = s + U32(s + 0x14), textures = s + U32(s + 0x48);
            MaterialRemap = new int[n];
            int count = 0;
            for (int i = 0; i < n; i++) count = Math.Max(count, (MaterialRemap[i] = U16(remap + i * 2)) + 1);
            for (int i = 0; i < count; i++)
            {
                int stage = U16(entries + i * 0x14C + 0x84);
                Materials.Add(new Material { Name = Name(names, i), Texture = stage == 0xFFFF ? -1 : U16(textures + stage * 2) });
            }
        }

        /// <summary>BTI headers (their offsets count from each header), then the names.</summary>
        void ReadTextures(int s)
        {
            int headers = s + U32(s + 0xC), names = s + U32(s + 0x10);
            for (int i = 0; i < U16(s + 8); i++)
            {
                int h = headers + i * 0x20;
                Textures.Add(new Texture { Name = Name(names, i), Image = GXTexture.ReadBti(d, h), WrapS = d[h + 6], WrapT = d[h + 7] });
            }
        }
    }
}
