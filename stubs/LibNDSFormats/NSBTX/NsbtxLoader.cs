// Replacement of the LibNDSFormats library: reads BTX0 texture files.
using System.Collections.Generic;
using System.IO;
using System.Text;
using LibNDSFormats.NSBMD;

namespace LibNDSFormats.NSBTX
{
    public static class NsbtxLoader
    {
        /// <summary>Reads the textures and palettes; returns one material per texture, with the palette of the same
        /// name (or name + "_pl", else the first) and the decoded pixels.</summary>
        public static List<NsbmdMaterial> LoadNsbtx(Stream stream, out List<NsbmdTexture> textures, out List<NsbmdPalette> palettes)
        {
            byte[] d = NsbmdLoader.ReadAll(stream);
            if (Encoding.ASCII.GetString(d, 0, 4) != "BTX0") throw new InvalidDataException("Not a BTX0 file.");
            textures = new List<NsbmdTexture>();
            palettes = new List<NsbmdPalette>();
            foreach (int blk in NsbmdLoader.Blocks(d))
                if (Encoding.ASCII.GetString(d, blk, 4) == "TEX0")
                    NsbmdLoader.ReadTex0(d, blk, out textures, out palettes);
            List<NsbmdMaterial> mats = new List<NsbmdMaterial>();
            foreach (NsbmdTexture t in textures)
            {
                List<NsbmdPalette> pals = palettes;
                NsbmdPalette p = t.Format == 7 ? null : pals.Find(x => x.Name == t.Name) ?? pals.Find(x => x.Name == t.Name + "_pl") ?? (pals.Count > 0 ? pals[0] : null);
                mats.Add(new NsbmdMaterial { Name = t.Name, TexName = t.Name, PalName = p == null ? "" : p.Name, TexImageParam = t.TexImageParam, Texture = t, Palette = p, Width = t.Width, Height = t.Height, Pixels = t.Decode(p) });
            }
            return mats;
        }
    }
}
