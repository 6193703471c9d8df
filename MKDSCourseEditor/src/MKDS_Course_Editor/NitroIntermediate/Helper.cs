/*
 * Rewrites the texture coordinates of an XML intermediate model file in place. Images and
 * materials are indexed by their index attribute, and display elements link polygons to materials.
 * Each polygon's material gives the tiling mode, and its image gives width and height. For every
 * primitive the smallest s and t are found, and all its coordinates are moved down by the whole
 * number of periods below that minimum, so the mapping keeps its shape.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace MKDS_Course_Editor.NitroIntermediate
{
    public static class Helper
    {
        /// <summary>
        /// Brings the texture coordinates of an intermediate model (.imd) back into the range the
        /// hardware holds (texels as 12.4 fixed point, -2048 to 2047): each primitive's coordinates
        /// are moved by whole texture repeats (two for flipped tiling) so the lowest starts in the
        /// first repeat. Clamped axes are left alone. The file is written in place.
        /// </summary>
        public static void FixUV(string path)
        {
            XmlDocument doc = new XmlDocument();
            // Keeps the file's layout, so the save changes only the st attributes.
            doc.PreserveWhitespace = true;
            doc.Load(path);
            Dictionary<string, XmlElement> images = Indexed(doc, "tex_image");
            Dictionary<string, XmlElement> materials = Indexed(doc, "material");
            // Keyed by polygon index; if several display elements name one polygon, the last one
            // wins.
            Dictionary<string, XmlElement> polygonMaterial = new Dictionary<string, XmlElement>();
            foreach (XmlElement d in doc.GetElementsByTagName("display"))
                if (materials.ContainsKey(d.GetAttribute("material")))
                    polygonMaterial[d.GetAttribute("polygon")] = materials[d.GetAttribute("material")];
            foreach (XmlElement polygon in doc.GetElementsByTagName("polygon"))
            {
                XmlElement material;
                XmlElement image;
                // Polygons with no display, an unknown material or an unknown image are left
                // untouched. The image lookup runs only once material has been found.
                if (!polygonMaterial.TryGetValue(polygon.GetAttribute("index"), out material)
                    || !images.TryGetValue(material.GetAttribute("tex_image_idx"), out image))
                    continue;
                // tex_tiling holds one or two words; a single word applies to both axes.
                string[] tiling = material.GetAttribute("tex_tiling").Split(' ');
                float[] period = {
                    Period(tiling[0], image.GetAttribute("width")),
                    Period(tiling.Length > 1 ? tiling[1] : tiling[0], image.GetAttribute("height")) };
                foreach (XmlElement primitive in polygon.GetElementsByTagName("primitive"))
                {
                    XmlNodeList tex = primitive.GetElementsByTagName("tex");
                    // Starting at float.MaxValue lets any coordinate lower the minimum. A
                    // primitive without tex elements changes nothing, as the second loop has
                    // nothing to rewrite.
                    float[] min = { float.MaxValue, float.MaxValue };
                    foreach (XmlElement t in tex)
                    {
                        float[] st = Floats(t.GetAttribute("st"));
                        min[0] = Math.Min(min[0], st[0]);
                        min[1] = Math.Min(min[1], st[1]);
                    }
                    float[] shift = new float[2];
                    for (int i = 0; i < 2; i++)
                        if (period[i] > 0) shift[i] = (float)Math.Floor(min[i] / period[i]) * period[i];
                    foreach (XmlElement t in tex)
                    {
                        float[] st = Floats(t.GetAttribute("st"));
                        // Written with six decimals in the invariant culture, so the separator is
                        // a dot whatever the locale.
                        t.SetAttribute("st", (st[0] - shift[0]).ToString("0.000000", CultureInfo.InvariantCulture) + " "
                            + (st[1] - shift[1]).ToString("0.000000", CultureInfo.InvariantCulture));
                    }
                }
            }
            doc.Save(path);
        }

        /// <summary>
        /// Elements sharing an index attribute overwrite each other; the last one read is kept.
        /// </summary>
        static Dictionary<string, XmlElement> Indexed(XmlDocument doc, string name)
        {
            Dictionary<string, XmlElement> list = new Dictionary<string, XmlElement>();
            foreach (XmlElement e in doc.GetElementsByTagName(name)) list[e.GetAttribute("index")] = e;
            return list;
        }

        static float Period(string tiling, string size)
        {
            // For example, a 64 wide image gives 64 for repeat and 128 for flip, since a mirrored
            // pair of copies is needed before the pattern recurs; any other value gives 0.
            if (tiling == "repeat") return float.Parse(size, CultureInfo.InvariantCulture);
            if (tiling == "flip") return 2 * float.Parse(size, CultureInfo.InvariantCulture);
            return 0;
        }

        static float[] Floats(string s)
        {
            // Empty entries are dropped so repeated spaces do no harm; only the first two numbers
            // are read.
            string[] p = s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return new float[] { float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture) };
        }
    }
}
