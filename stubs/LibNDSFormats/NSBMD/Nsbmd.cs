// Replacement of the LibNDSFormats library: the loaded model file (models, materials, textures, palettes).
using System.Collections.Generic;
using System.Drawing;

namespace LibNDSFormats.NSBMD
{
    /// <summary>One model file: its models and the textures and palettes it carries (or that were loaded for it).</summary>
    public class Nsbmd
    {
        public List<NsbmdModel> models = new List<NsbmdModel>();
        public List<NsbmdMaterial> materials = new List<NsbmdMaterial>();
        public List<NsbmdTexture> Textures = new List<NsbmdTexture>();
        public List<NsbmdPalette> Palettes = new List<NsbmdPalette>();

        /// <summary>Gives every material of every model its texture and palette by name and decodes the texture to RGBA.</summary>
        public void MatchTextures()
        {
            foreach (NsbmdModel m in models)
                foreach (NsbmdMaterial mat in m.Materials)
                {
                    mat.Texture = Textures.Find(t => t.Name == mat.TexName);
                    mat.Palette = Palettes.Find(p => p.Name == mat.PalName);
                    if (mat.Texture == null) continue;
                    mat.Width = mat.Texture.Width;
                    mat.Height = mat.Texture.Height;
                    mat.Pixels = mat.Texture.Decode(mat.Palette);
                }
        }
    }

    public class NsbmdModel
    {
        public List<NsbmdMaterial> Materials = new List<NsbmdMaterial>();
        public List<NsbmdPolygon> Polygons = new List<NsbmdPolygon>();
        public List<NsbmdNode> Nodes = new List<NsbmdNode>();
        /// <summary>The matrix stack slots as the render commands leave them (the display lists restore from them).</summary>
        public MTX44[] MatrixStack = new MTX44[32];
        /// <summary>Vertex scale (fx32 posScale as float): display-list positions times this give model units.</summary>
        public float modelScale = 1;
        /// <summary>Bounding-box scale (fx32 as float).</summary>
        public float boundScale = 1;
        /// <summary>Bounding box X, Y, Z, width, height, depth (times boundScale).</summary>
        public float[] BoundingBox = new float[6];

        public NsbmdModel()
        {
            for (int i = 0; i < MatrixStack.Length; i++) { MatrixStack[i] = new MTX44(); MatrixStack[i].LoadIdentity(); }
        }
    }

    public class NsbmdNode
    {
        public MTX44 Local = MTX44.Identity();
        public MTX44 World = MTX44.Identity();
    }

    public class NsbmdMaterial
    {
        public string Name = "", TexName = "", PalName = "";
        public uint DiffAmb = 0x7FFF, PolyAttr = 0x1F0080, TexImageParam;
        public int OrigWidth, OrigHeight;
        /// <summary>Set by MatchTextures (or LoadNsbtx): the texture, its palette, and the decoded pixels (Width x Height, rows top down).</summary>
        public NsbmdTexture Texture;
        public NsbmdPalette Palette;
        public RGBA[] Pixels;
        public int Width, Height;

        public bool RepeatS { get { return (TexImageParam >> 16 & 1) != 0; } }
        public bool RepeatT { get { return (TexImageParam >> 17 & 1) != 0; } }
        public bool FlipS { get { return (TexImageParam >> 18 & 1) != 0; } }
        public bool FlipT { get { return (TexImageParam >> 19 & 1) != 0; } }
        /// <summary>Polygon alpha, 0..31 (0 draws as wireframe on the hardware).</summary>
        public int Alpha { get { return (int)(PolyAttr >> 16 & 31); } }
        public Color Diffuse { get { return NsbmdTexture.Bgr555((int)(DiffAmb & 0x7FFF)).ToColor(); } }
    }

    /// <summary>One shape: a GX display list drawn with a material under the matrix current when the render commands draw it.</summary>
    public class NsbmdPolygon
    {
        public string Name = "";
        public int MatId = -1;
        public byte[] DL = new byte[0];
        public MTX44 Matrix = MTX44.Identity();

        /// <summary>Runs the display list: primitives with positions transformed by Matrix (and the model's stack), not yet times modelScale.</summary>
        public List<GxPrimitive> Decode(NsbmdModel model)
        {
            return GxDisplayList.Decode(DL, Matrix, model.MatrixStack);
        }
    }

    /// <summary>4x4 float matrix, row-vector convention (v' = v * M, translation in elements 12..14).</summary>
    public class MTX44
    {
        public float[] m = new float[16];

        public float this[int i] { get { return m[i]; } set { m[i] = value; } }
        /// <summary>[column, row].</summary>
        public float this[int col, int row] { get { return m[row * 4 + col]; } set { m[row * 4 + col] = value; } }

        public void LoadIdentity()
        {
            for (int i = 0; i < 16; i++) m[i] = i % 5 == 0 ? 1 : 0;
        }

        public static MTX44 Identity()
        {
            MTX44 r = new MTX44();
            r.LoadIdentity();
            return r;
        }

        /// <summary>this * b.</summary>
        public MTX44 MultMatrix(MTX44 b)
        {
            MTX44 r = new MTX44();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    float s = 0;
                    for (int k = 0; k < 4; k++) s += m[i * 4 + k] * b.m[k * 4 + j];
                    r.m[i * 4 + j] = s;
                }
            return r;
        }

        public float[] MultVector(float[] v)
        {
            return new float[] {
                v[0] * m[0] + v[1] * m[4] + v[2] * m[8] + m[12],
                v[0] * m[1] + v[1] * m[5] + v[2] * m[9] + m[13],
                v[0] * m[2] + v[1] * m[6] + v[2] * m[10] + m[14] };
        }

        /// <summary>Direction times the 3x3 part (for normals).</summary>
        public float[] MultDirection(float[] v)
        {
            return new float[] {
                v[0] * m[0] + v[1] * m[4] + v[2] * m[8],
                v[0] * m[1] + v[1] * m[5] + v[2] * m[9],
                v[0] * m[2] + v[1] * m[6] + v[2] * m[10] };
        }

        public MTX44 Clone()
        {
            MTX44 r = new MTX44();
            m.CopyTo(r.m, 0);
            return r;
        }
    }
}
