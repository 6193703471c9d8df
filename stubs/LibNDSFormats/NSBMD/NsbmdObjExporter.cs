// Replacement of the LibNDSFormats library: writes a loaded model as Wavefront OBJ (+ MTL and PNG textures).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace LibNDSFormats.NSBMD
{
    public static class NsbmdObjExporter
    {
        static string F(float f) { return f.ToString("0.######", CultureInfo.InvariantCulture); }

        /// <summary>Writes the model's shapes (times modelScale) to path, its materials to a .mtl beside it,
        /// and each decoded texture as a .png.</summary>
        public static void Export(NsbmdModel model, string path)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path)), name = Path.GetFileNameWithoutExtension(path);
            StringBuilder obj = new StringBuilder(), mtl = new StringBuilder();
            obj.AppendLine("mtllib " + name + ".mtl");
            Dictionary<string, int> vs = new Dictionary<string, int>(), vts = new Dictionary<string, int>(), vns = new Dictionary<string, int>();
            StringBuilder vo = new StringBuilder(), fo = new StringBuilder();
            for (int mi = 0; mi < model.Materials.Count; mi++)
            {
                NsbmdMaterial mat = model.Materials[mi];
                System.Drawing.Color c = mat.Diffuse;
                mtl.AppendLine("newmtl " + mat.Name).AppendLine("Kd " + F(c.R / 255f) + " " + F(c.G / 255f) + " " + F(c.B / 255f)).AppendLine("d " + F(mat.Alpha / 31f));
                if (mat.Pixels != null)
                {
                    using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(mat.Width, mat.Height))
                    {
                        for (int i = 0; i < mat.Pixels.Length; i++) b.SetPixel(i % mat.Width, i / mat.Width, mat.Pixels[i].ToColor());
                        b.Save(Path.Combine(dir, mat.Name + ".png"), System.Drawing.Imaging.ImageFormat.Png);
                    }
                    mtl.AppendLine("map_Kd " + mat.Name + ".png");
                }
            }
            foreach (NsbmdPolygon poly in model.Polygons)
            {
                NsbmdMaterial mat = poly.MatId >= 0 && poly.MatId < model.Materials.Count ? model.Materials[poly.MatId] : null;
                float tw = mat == null ? 1 : mat.Pixels != null ? mat.Width : mat.OrigWidth > 0 ? mat.OrigWidth : 1;
                float th = mat == null ? 1 : mat.Pixels != null ? mat.Height : mat.OrigHeight > 0 ? mat.OrigHeight : 1;
                fo.AppendLine("g " + poly.Name);
                if (mat != null) fo.AppendLine("usemtl " + mat.Name);
                foreach (GxPrimitive prim in poly.Decode(model))
                {
                    int[][] idx = prim.Vertices.ConvertAll(vx =>
                    {
                        float[] p = vx.Position;
                        int v = Index(vs, vo, "v " + F(p[0] * model.modelScale) + " " + F(p[1] * model.modelScale) + " " + F(p[2] * model.modelScale));
                        int t = vx.TexCoord == null ? 0 : Index(vts, vo, "vt " + F(vx.TexCoord[0] / tw) + " " + F(1 - vx.TexCoord[1] / th));
                        int n = vx.Normal == null ? 0 : Index(vns, vo, "vn " + F(vx.Normal[0]) + " " + F(vx.Normal[1]) + " " + F(vx.Normal[2]));
                        return new[] { v, t, n };
                    }).ToArray();
                    foreach (int[] tri in prim.Triangles())
                    {
                        fo.Append("f");
                        foreach (int k in tri)
                            fo.Append(" " + idx[k][0] + (idx[k][1] > 0 || idx[k][2] > 0 ? "/" + (idx[k][1] > 0 ? idx[k][1].ToString() : "") : "") + (idx[k][2] > 0 ? "/" + idx[k][2] : ""));
                        fo.AppendLine();
                    }
                }
            }
            File.WriteAllText(path, obj.ToString() + vo + fo);
            File.WriteAllText(Path.Combine(dir, name + ".mtl"), mtl.ToString());
        }

        static int Index(Dictionary<string, int> seen, StringBuilder o, string line)
        {
            int i;
            if (seen.TryGetValue(line, out i)) return i;
            seen[line] = i = seen.Count + 1;
            o.AppendLine(line);
            return i;
        }
    }
}
