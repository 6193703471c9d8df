// Replacement of the LibNDSFormats library: runs GX geometry display lists into primitives.
using System.Collections.Generic;

namespace LibNDSFormats.NSBMD
{
    public class GxVertex
    {
        public float[] Position;
        public float[] Normal;
        /// <summary>Texture coordinate in texels (divide by the texture size for 0..1).</summary>
        public float[] TexCoord;
        public RGBA Color;
    }

    public class GxPrimitive
    {
        /// <summary>BEGIN_VTXS type: 0 triangles, 1 quads, 2 triangle strip, 3 quad strip.</summary>
        public int Type;
        public List<GxVertex> Vertices = new List<GxVertex>();

        /// <summary>The primitive as triangles (indices into Vertices, counter-clockwise as drawn).</summary>
        public List<int[]> Triangles()
        {
            List<int[]> t = new List<int[]>();
            int n = Vertices.Count;
            switch (Type)
            {
                case 0: for (int i = 0; i + 2 < n; i += 3) t.Add(new[] { i, i + 1, i + 2 }); break;
                case 1: for (int i = 0; i + 3 < n; i += 4) { t.Add(new[] { i, i + 1, i + 2 }); t.Add(new[] { i, i + 2, i + 3 }); } break;
                case 2: for (int i = 0; i + 2 < n; i++) t.Add(i % 2 == 0 ? new[] { i, i + 1, i + 2 } : new[] { i + 1, i, i + 2 }); break;
                case 3: for (int i = 0; i + 3 < n; i += 2) { t.Add(new[] { i, i + 1, i + 3 }); t.Add(new[] { i, i + 3, i + 2 }); } break;
            }
            return t;
        }
    }

    public static class GxDisplayList
    {
        /// <summary>Parameter word count of each GX command (0x10..0x72); -1 unknown.</summary>
        static int ParamCount(int cmd)
        {
            switch (cmd)
            {
                case 0x00: case 0x11: case 0x15: case 0x41: return 0;
                case 0x16: case 0x18: return 16;
                case 0x17: case 0x19: return 12;
                case 0x1A: return 9;
                case 0x1B: case 0x1C: case 0x70: return 3;
                case 0x23: case 0x71: return 2;
                case 0x34: return 32;
                default: return cmd >= 0x10 && cmd <= 0x72 ? 1 : -1;
            }
        }

        static int Sx(int v, int bits) { return v << 32 - bits >> 32 - bits; }

        /// <summary>Runs a packed display list from the given current matrix; MTX_RESTORE reads the stack.</summary>
        public static List<GxPrimitive> Decode(byte[] dl, MTX44 current, MTX44[] stack)
        {
            List<GxPrimitive> prims = new List<GxPrimitive>();
            GxPrimitive prim = null;
            MTX44 cur = current.Clone();
            float[] v = new float[3], normal = null, tex = null;
            RGBA color = new RGBA { R = 255, G = 255, B = 255, A = 255 };
            int pos = 0;
            while (pos + 4 <= dl.Length)
            {
                byte[] cmds = { dl[pos], dl[pos + 1], dl[pos + 2], dl[pos + 3] };
                pos += 4;
                foreach (byte c in cmds)
                {
                    int n = ParamCount(c);
                    if (n < 0 || pos + n * 4 > dl.Length) return prims;
                    int[] p = new int[n];
                    for (int i = 0; i < n; i++) p[i] = Utils.Read4BytesAsInt32(dl, pos + i * 4);
                    pos += n * 4;
                    bool vtx = false;
                    switch (c)
                    {
                        case 0x14: cur = stack[p[0] & 31].Clone(); break;
                        case 0x15: cur.LoadIdentity(); break;
                        case 0x1B: { MTX44 s = MTX44.Identity(); for (int i = 0; i < 3; i++) s[i * 5] = p[i] / 4096f; cur = s.MultMatrix(cur); } break;
                        case 0x1C: { MTX44 s = MTX44.Identity(); for (int i = 0; i < 3; i++) s[12 + i] = p[i] / 4096f; cur = s.MultMatrix(cur); } break;
                        case 0x20: color = NsbmdTexture.Bgr555(p[0]); break;
                        case 0x21: normal = new float[] { Sx(p[0], 10) / 512f, Sx(p[0] >> 10, 10) / 512f, Sx(p[0] >> 20, 10) / 512f }; break;
                        case 0x22: tex = new float[] { (short)p[0] / 16f, (short)(p[0] >> 16) / 16f }; break;
                        case 0x23: v = new float[] { (short)p[0] / 4096f, (short)(p[0] >> 16) / 4096f, (short)p[1] / 4096f }; vtx = true; break;
                        case 0x24: v = new float[] { Sx(p[0], 10) / 64f, Sx(p[0] >> 10, 10) / 64f, Sx(p[0] >> 20, 10) / 64f }; vtx = true; break;
                        case 0x25: v = new float[] { (short)p[0] / 4096f, (short)(p[0] >> 16) / 4096f, v[2] }; vtx = true; break;
                        case 0x26: v = new float[] { (short)p[0] / 4096f, v[1], (short)(p[0] >> 16) / 4096f }; vtx = true; break;
                        case 0x27: v = new float[] { v[0], (short)p[0] / 4096f, (short)(p[0] >> 16) / 4096f }; vtx = true; break;
                        case 0x28: v = new float[] { v[0] + Sx(p[0], 10) / 4096f, v[1] + Sx(p[0] >> 10, 10) / 4096f, v[2] + Sx(p[0] >> 20, 10) / 4096f }; vtx = true; break;
                        case 0x40: prim = new GxPrimitive { Type = p[0] & 3 }; prims.Add(prim); break;
                        case 0x41: prim = null; break;
                    }
                    if (vtx && prim != null)
                        prim.Vertices.Add(new GxVertex
                        {
                            Position = cur.MultVector(v),
                            Normal = normal == null ? null : cur.MultDirection(normal),
                            TexCoord = tex,
                            Color = color
                        });
                }
            }
            return prims;
        }
    }
}
