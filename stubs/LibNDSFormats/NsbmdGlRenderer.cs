// Replacement of the LibNDSFormats library: draws a loaded model with OpenGL and rips it to OBJ.
using System.Collections.Generic;
using Tao.OpenGl;
using NSBTA_File = MKDS_Course_Editor.NSBTA.NSBTA.NSBTA_File;
using NSBTP_File = MKDS_Course_Editor.NSBTP.NSBTP.NSBTP_File;
using NSBCA_File = MKDS_Course_Editor.NSBCA.NSBCA.NSBCA_File;

namespace LibNDSFormats.NSBMD
{
    public class NsbmdGlRenderer
    {
        static readonly int[] PrimitiveModes = { Gl.GL_TRIANGLES, Gl.GL_QUADS, Gl.GL_TRIANGLE_STRIP, Gl.GL_QUAD_STRIP };

        /// <summary>
        /// Material i is drawn with GL texture name materialOffset + i + 1, so renderers sharing a
        /// context keep their textures apart when each starts after the materials of the ones before.
        /// </summary>
        readonly int materialOffset;
        NsbmdModel model;
        /// <summary>
        /// The primitives of each polygon, decoded once; null until the model is first drawn (the
        /// textures are uploaded then too).
        /// </summary>
        List<List<GxPrimitive>> shapes;

        public NsbmdGlRenderer()
            : this(0)
        {
        }

        public NsbmdGlRenderer(int materialOffset)
        {
            this.materialOffset = materialOffset;
        }

        public NsbmdModel Model
        {
            get { return model; }
            set { model = value; shapes = null; }
        }

        /// <summary>
        /// Draws Model in model units (positions not yet times modelScale) under the current GL
        /// matrices. Each material named in ani is drawn with the texture matrix of its scale
        /// (frame aniScaleS/aniScaleT), rotation (aniframeR) and translation (aniframeS/aniframeT,
        /// in whole textures); when anim is true each of these frame counters first advances by
        /// one, wrapping at ani.MAT.frames. The joint and pattern animations and the camera values
        /// are taken as given and not applied.
        /// </summary>
        public void RenderModel(string file, NSBTA_File ani, int[] aniframeS, int[] aniframeT, int[] aniScaleS, int[] aniScaleT, int[] aniframeR,
            NSBCA_File ca, bool anim, int frame, float X, float Y, float dist, float elev, float ang, NSBTP_File tp, Nsbmd nsb)
        {
            if (shapes == null)
            {
                MakeTextures();
                shapes = new List<List<GxPrimitive>>();
                foreach (NsbmdPolygon poly in model.Polygons)
                    shapes.Add(poly.Decode(model));
            }
            MKDS_Course_Editor.NSBTA.NSBTA.MAT_ srt = ani.MAT;
            if (anim)
                for (int a = 0; a < srt.num_objs; a++)
                {
                    aniframeS[a] = (aniframeS[a] + 1) % srt.frames;
                    aniframeT[a] = (aniframeT[a] + 1) % srt.frames;
                    aniScaleS[a] = (aniScaleS[a] + 1) % srt.frames;
                    aniScaleT[a] = (aniScaleT[a] + 1) % srt.frames;
                    aniframeR[a] = (aniframeR[a] + 1) % srt.frames;
                }
            for (int p = 0; p < model.Polygons.Count; p++)
            {
                int matId = model.Polygons[p].MatId;
                NsbmdMaterial mat = matId >= 0 && matId < model.Materials.Count ? model.Materials[matId] : null;
                bool textured = mat != null && mat.Pixels != null;
                Gl.glBindTexture(Gl.GL_TEXTURE_2D, textured ? materialOffset + matId + 1 : 0);
                Gl.glMatrixMode(Gl.GL_TEXTURE);
                Gl.glLoadIdentity();
                int m = mat == null ? -1 : System.Array.IndexOf(srt.names, mat.Name);
                if (m >= 0)
                {
                    Gl.glTranslatef(srt.transS[m][aniframeS[m]], srt.transT[m][aniframeT[m]], 0);
                    Gl.glRotatef(srt.rotate[m][aniframeR[m]] * 180 / (float)System.Math.PI, 0, 0, 1);
                    Gl.glScalef(srt.scaleS[m][aniScaleS[m]], srt.scaleT[m][aniScaleT[m]], 1);
                }
                Gl.glMatrixMode(Gl.GL_MODELVIEW);
                // Without lighting the vertex colour is what shows; the material's diffuse colour
                // tints it when the material sets it as the vertex colour (bit 15).
                float[] tint = { 1, 1, 1, 1 };
                if (mat != null)
                {
                    if ((mat.DiffAmb & 0x8000) != 0)
                    {
                        System.Drawing.Color d = mat.Diffuse;
                        tint = new float[] { d.R / 255f, d.G / 255f, d.B / 255f, 1 };
                    }
                    // Alpha 0 draws as wireframe on the hardware; it is drawn solid here.
                    if (mat.Alpha != 0)
                        tint[3] = mat.Alpha / 31f;
                }
                foreach (GxPrimitive prim in shapes[p])
                {
                    Gl.glBegin(PrimitiveModes[prim.Type]);
                    foreach (GxVertex v in prim.Vertices)
                    {
                        Gl.glColor4f(v.Color.R / 255f * tint[0], v.Color.G / 255f * tint[1], v.Color.B / 255f * tint[2], tint[3]);
                        if (v.Normal != null)
                            Gl.glNormal3f(v.Normal[0], v.Normal[1], v.Normal[2]);
                        if (textured && v.TexCoord != null)
                            Gl.glTexCoord2f(v.TexCoord[0] / mat.Width, v.TexCoord[1] / mat.Height);
                        Gl.glVertex3fv(v.Position);
                    }
                    Gl.glEnd();
                }
            }
        }

        /// <summary>
        /// Uploads the decoded texture of each material that has one.
        /// </summary>
        void MakeTextures()
        {
            for (int i = 0; i < model.Materials.Count; i++)
            {
                NsbmdMaterial mat = model.Materials[i];
                if (mat.Pixels == null)
                    continue;
                byte[] rgba = new byte[mat.Pixels.Length * 4];
                for (int p = 0; p < mat.Pixels.Length; p++)
                {
                    rgba[p * 4] = mat.Pixels[p].R;
                    rgba[p * 4 + 1] = mat.Pixels[p].G;
                    rgba[p * 4 + 2] = mat.Pixels[p].B;
                    rgba[p * 4 + 3] = mat.Pixels[p].A;
                }
                Gl.glBindTexture(Gl.GL_TEXTURE_2D, materialOffset + i + 1);
                Gl.glTexEnvi(Gl.GL_TEXTURE_ENV, Gl.GL_TEXTURE_ENV_MODE, Gl.GL_MODULATE);
                Gl.glTexImage2D(Gl.GL_TEXTURE_2D, 0, Gl.GL_RGBA, mat.Width, mat.Height, 0, Gl.GL_RGBA, Gl.GL_UNSIGNED_BYTE, rgba);
                Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_NEAREST);
                Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_NEAREST);
                Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_S, !mat.RepeatS ? Gl.GL_CLAMP_TO_EDGE : mat.FlipS ? Gl.GL_MIRRORED_REPEAT : Gl.GL_REPEAT);
                Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_T, !mat.RepeatT ? Gl.GL_CLAMP_TO_EDGE : mat.FlipT ? Gl.GL_MIRRORED_REPEAT : Gl.GL_REPEAT);
            }
        }

        /// <summary>
        /// Writes Model as a Wavefront OBJ, with its materials and textures beside it.
        /// </summary>
        public void RipModel(string path)
        {
            NsbmdObjExporter.Export(model, path);
        }
    }
}
