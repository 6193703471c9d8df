using System.Globalization;
using System.IO;
using System.Text;

namespace MKDS_Course_Editor.GCN.BCO
{
    /// <summary>
    /// GameCube course collision (.bco): a "0003" header with the search grid, the triangle count
    /// (0x18), the triangle (0x28) and vertex (0x30) offsets; triangles of 0x24 bytes, starting with
    /// their three vertex indices, vertices (three floats) up to the end of the file.
    /// </summary>
    public class BCO
    {
        /// <summary>Writes the collision's triangles as a Wavefront OBJ.</summary>
        public static void Read(string bcoPath, string objPath)
        {
            byte[] d = File.ReadAllBytes(bcoPath);
            int triangles = (int)BigEndian.U32(d, 0x28), vertices = (int)BigEndian.U32(d, 0x30);
            StringBuilder obj = new StringBuilder();
            for (int o = vertices; o + 12 <= d.Length; o += 12)
                obj.AppendLine(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}", BigEndian.F32(d, o), BigEndian.F32(d, o + 4), BigEndian.F32(d, o + 8)));
            for (int i = 0; i < BigEndian.U16(d, 0x18); i++)
            {
                int t = triangles + i * 0x24;
                obj.AppendLine("f " + (BigEndian.U32(d, t) + 1) + " " + (BigEndian.U32(d, t + 4) + 1) + " " + (BigEndian.U32(d, t + 8) + 1));
            }
            File.WriteAllText(objPath, obj.ToString());
        }
    }
}
