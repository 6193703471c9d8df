/*
 * Holds one point with an X/Y/Z position, an index, a loop flag and a display size, and computes
 * the square it covers on a 2D view of the X–Z plane. Each bound scales the coordinate, moves it
 * by half the view size so world zero lands at the view centre, then adds or subtracts half the
 * scaled point size.
 */
namespace MKDS_Course_Editor.NKM
{
    public class NkmPoitPoint
    {
        /// <summary>
        /// For example, X=10, ScaleX=2, Width=100 and PointSize 5 give 20-2.5+50 = 67.5, and
        /// GetMaxX gives 72.5.
        /// </summary>
        public float GetMinX(float ScaleX, int Width, float scale = 1)
        {
            return X * ScaleX - PointSize * scale / 2 + Width / 2f;
        }
        public float GetMaxX(float ScaleX, int Width, float scale = 1)
        {
            return X * ScaleX + PointSize * scale / 2 + Width / 2f;
        }
        /// <summary>
        /// The vertical bounds use Z, not Y, so height never moves the drawn square.
        /// </summary>
        public float GetMinY(float ScaleY, int Height, float scale = 1)
        {
            return Z * ScaleY - PointSize * scale / 2 + Height / 2f;
        }
        public float GetMaxY(float ScaleY, int Height, float scale = 1)
        {
            return Z * ScaleY + PointSize * scale / 2 + Height / 2f;
        }

        float x = 0;
        float y = 0;
        float z = 0;
        bool loop = false;
        float pointsize = 5;
        public int Nr = -1;

        public NkmPoitPoint(float X, float Y, float Z, int Nr, float PointSize = 5, bool loop = false)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
            this.Nr = Nr;
            Loop = loop;
            this.PointSize = PointSize;
        }

        /// <summary>
        /// The Category attributes group these properties under headings when shown in a property
        /// grid.
        /// </summary>
        [System.ComponentModel.Category("Position")]
        public float X { get { return x; } set { x = value; } }
        [System.ComponentModel.Category("Position")]
        public float Y { get { return y; } set { y = value; } }
        [System.ComponentModel.Category("Position")]
        public float Z { get { return z; } set { z = value; } }

        [System.ComponentModel.Category("Settings")]
        public bool Loop { get { return loop; } set { loop = value; } }

        /// <summary>
        /// PointSize is the square's full side before the bounds methods multiply it by their scale
        /// argument.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        public float PointSize { get { return pointsize; } set { pointsize = value; } }
    }
}
