// Replacement of the AngleAltitudeControls angle selector: a round dial on which a click or drag picks
// an angle in whole degrees.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AngleAltitudeControls
{
    /// <summary>
    /// A dial whose hand points at Angle: degrees counter-clockwise from the right, -180 to 180.
    /// </summary>
    public class AngleSelector : UserControl
    {
        int angle;

        public AngleSelector()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public int Angle
        {
            get { return angle; }
            set { angle = value; Invalidate(); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            SetAngle(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
                SetAngle(e.Location);
        }

        void SetAngle(Point p)
        {
            Angle = (int)Math.Round(Math.Atan2(Height / 2.0 - p.Y, p.X - Width / 2.0) * 180 / Math.PI);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            float r = Math.Min(Width, Height) / 2f - 2, cx = Width / 2f, cy = Height / 2f;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            e.Graphics.FillEllipse(Brushes.White, cx - r, cy - r, 2 * r, 2 * r);
            e.Graphics.DrawEllipse(Pens.Black, cx - r, cy - r, 2 * r, 2 * r);
            double a = angle * Math.PI / 180;
            e.Graphics.DrawLine(Pens.Red, cx, cy, cx + (float)(Math.Cos(a) * r), cy - (float)(Math.Sin(a) * r));
        }
    }
}
