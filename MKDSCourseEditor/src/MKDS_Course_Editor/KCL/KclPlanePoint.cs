/*
 * Stores the three corners of one collision triangle in 3D, plus a fill colour, and draws it as a
 * flat top-down polygon. Render and the GetMin/GetMax helpers use the same projection: X becomes
 * screen X, Z becomes screen Y, and Y is dropped. Each value is multiplied by a scale factor and
 * then offset by half the canvas size, so world origin lands at the canvas centre. The helpers
 * give one projected corner coordinate at a time, so callers can work out screen extents.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MKDS_Course_Editor.KCL
{
    public class KclPlanePoint
    {

        private Color marker;
        private float x1 = 0;
        private float y1 = 0;
        private float z1 = 0;
        private float x2 = 0;
        private float y2 = 0;
        private float z2 = 0;
        private float x3 = 0;
        private float y3 = 0;
        private float z3 = 0;

        public KclPlanePoint(float X1, float Y1, float Z1, float X2, float Y2, float Z2, float X3, float Y3, float Z3, Color MarkerColor)
        {
            this.X1 = X1;
            this.Y1 = Y1;
            this.Z1 = Z1;
            this.X2 = X2;
            this.Y2 = Y2;
            this.Z2 = Z2;
            this.X3 = X3;
            this.Y3 = Y3;
            this.Z3 = Z3;
            this.MarkerColor = MarkerColor;
        }

        /// <summary>
        /// Fills the projected triangle for the corners' current values. For example, X1 = 10,
        /// ScaleX = 2 and a clip width of 800 put the first corner at screen X 20 + 400 = 420.
        /// </summary>
        public void Render(PaintEventArgs e, float ScaleX, float ScaleY)
        {
            try
            {
                // The half-size offset here uses integer division, while the getters use floating
                // division. With a width of 801, this gives 400 and the getters give 400.5. Any
                // exception during drawing is caught and discarded, so Render never throws.
                e.Graphics.FillPolygon(new SolidBrush(MarkerColor),
                new PointF[]
            {
            new PointF((X1 * ScaleX) + (e.ClipRectangle.Width / 2), (Z1 * ScaleY) + (e.ClipRectangle.Height / 2)),
            new PointF((X2 * ScaleX) + (e.ClipRectangle.Width / 2), (Z2 * ScaleY) + (e.ClipRectangle.Height / 2)),
            new PointF((X3 * ScaleX) + (e.ClipRectangle.Width / 2), (Z3 * ScaleY) + (e.ClipRectangle.Height / 2))
            });
            }
            catch
            {

            }
        }

        /// <summary>
        /// Each Min/Max pair projects a single corner, so both members of a pair return the same
        /// value. For X1 = -5, ScaleX = 3 and Width = 100, both return -15 + 50 = 35.
        /// </summary>
        public float GetMinX1(float ScaleX, int Width)
        {
            return (X1 * ScaleX) + (Width / 2f);
        }

        public float GetMaxX1(float ScaleX, int Width)
        {
            return (X1 * ScaleX) + (Width / 2f);
        }

        /// <summary>
        /// The vertical screen coordinate comes from the Z value, not from Y.
        /// </summary>
        public float GetMinY1(float ScaleY, int Height)
        {
            return (Z1 * ScaleY) + (Height / 2f);
        }

        public float GetMaxY1(float ScaleY, int Height)
        {
            return (Z1 * ScaleY) + (Height / 2f);
        }

        public float GetMinX2(float ScaleX, int Width)
        {
            return (X2 * ScaleX) + (Width / 2f);
        }

        public float GetMaxX2(float ScaleX, int Width)
        {
            return (X2 * ScaleX) + (Width / 2f);
        }

        public float GetMinY2(float ScaleY, int Height)
        {
            return (Z2 * ScaleY) + (Height / 2f);
        }

        public float GetMaxY2(float ScaleY, int Height)
        {
            return (Z2 * ScaleY) + (Height / 2f);
        }

        public float GetMinX3(float ScaleX, int Width)
        {
            return (X3 * ScaleX) + (Width / 2f);
        }

        public float GetMaxX3(float ScaleX, int Width)
        {
            return (X3 * ScaleX) + (Width / 2f);
        }

        public float GetMinY3(float ScaleY, int Height)
        {
            return (Z3 * ScaleY) + (Height / 2f);
        }

        public float GetMaxY3(float ScaleY, int Height)
        {
            return (Z3 * ScaleY) + (Height / 2f);
        }

        /// <summary>
        /// These Category attributes group the properties under "Marker" and "Position" when the
        /// object is shown in a PropertyGrid.
        /// </summary>
        [System.ComponentModel.Category("Marker")]
        public Color MarkerColor
        {
            get { return marker; }
            set { marker = value; }
        }

        /// <summary>
        /// The coordinates are plain setters with no validation, and nothing cached depends on
        /// them. A change shows up at the next Render or getter call.
        /// </summary>
        [System.ComponentModel.Category("Position")]
        public float X1
        {
            get { return x1; }
            set { x1 = value; }
        }

        [System.ComponentModel.Category("Position")]
        public float Y1
        {
            get { return y1; }
            set { y1 = value; }
        }

        [System.ComponentModel.Category("Position")]
        public float Z1
        {
            get { return z1; }
            set { z1 = value; }
        }

        [System.ComponentModel.Category("Position")]
        public float X2
        {
            get { return x2; }
            set { x2 = value; }
        }

        [System.ComponentModel.Category("Position")]
        public float Y2
        {
            get { return y2; }
            set { y2 = value; }
        }

        [System.ComponentModel.Category("Position")]
        public float Z2
        {
            get { return z2; }
            set { z2 = value; }
        }

        [System.ComponentModel.Category("Position")]
        public float X3
        {
            get { return x3; }
            set { x3 = value; }
        }

        [System.ComponentModel.Category("Position")]
        public float Y3
        {
            get { return y3; }
            set { y3 = value; }
        }

        [System.ComponentModel.Category("Position")]
        public float Z3
        {
            get { return z3; }
            set { z3 = value; }
        }

    }
}
