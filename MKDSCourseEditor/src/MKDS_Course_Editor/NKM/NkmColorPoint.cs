using System.Drawing;

namespace MKDS_Course_Editor.NKM
{
    /// <summary>
    /// A point of the course drawn as a dot of one colour (respawn and cannon points).
    /// </summary>
    public class NkmColorPoint
    {
        public float X, Y, Z;
        public Color MarkerColor;

        public NkmColorPoint(float X, float Y, float Z, Color MarkerColor)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
            this.MarkerColor = MarkerColor;
        }
    }
}
