// Replacement of the LibNDSFormats library: an RGBA8 pixel.
using System.Drawing;

namespace LibNDSFormats.NSBMD
{
    public struct RGBA
    {
        public byte R, G, B, A;

        public static RGBA fromColor(Color c)
        {
            return new RGBA { R = c.R, G = c.G, B = c.B, A = c.A };
        }

        public Color ToColor()
        {
            return Color.FromArgb(A, R, G, B);
        }
    }
}
