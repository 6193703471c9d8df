/*
 * Draws a course's points as a top-down map and keeps that map up to date. Each section's points
 * sit in a PointCollection that invalidates this control whenever an item is inserted, removed or
 * replaced, and a 250 ms timer invalidates it as well. OnPaint asks GetScale for one
 * pixels-per-unit factor, built from the current zoom and every point except the cameras. It then
 * draws the sections in a fixed order, so later sections cover earlier ones. The wheel multiplies
 * the zoom, and hovering over the control gives it focus.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using MKDS_Course_Editor.KCL;

namespace MKDS_Course_Editor.NKM
{
    /// <summary>
    /// Top-down map of a course's points: screen x is world X, screen y is world Z, with the world
    /// origin in the middle. The scale fits every point in the view; the mouse wheel zooms.
    /// </summary>
    public class NkmEditorControl : UserControl
    {
        public ObjiPointCollection OBJI, KTPS;
        public PoitPointCollection POIT, IPOI, EPOI, MEPO, AREA;
        public ColorPointCollection KTPJ, KTP2, KTPC, KTPM;
        public CheckPointCollection CPOI;
        public CameraCollection CAME;
        /// <summary>
        /// Multiplier on the fitted scale; at 1 the farthest counted point just fits in the view.
        /// </summary>
        float zoom = 1;
        Timer repaint = new Timer();

        public NkmEditorControl()
        {
            OBJI = new ObjiPointCollection(this); KTPS = new ObjiPointCollection(this);
            POIT = new PoitPointCollection(this); IPOI = new PoitPointCollection(this); EPOI = new PoitPointCollection(this);
            MEPO = new PoitPointCollection(this); AREA = new PoitPointCollection(this);
            KTPJ = new ColorPointCollection(this); KTP2 = new ColorPointCollection(this);
            KTPC = new ColorPointCollection(this); KTPM = new ColorPointCollection(this);
            CPOI = new CheckPointCollection(this);
            CAME = new CameraCollection(this);
            BackColor = Color.Black;
            DoubleBuffered = true;
            ResizeRedraw = true;
            // The points' members are set directly by the editor, so the map repaints on a timer
            // as well as when a collection changes.
            repaint.Interval = 250;
            repaint.Tick += (s, e) => Invalidate();
            repaint.Start();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the timer stops its ticks, which would otherwise keep invalidating a
            // disposed control.
            if (disposing)
                repaint.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // 1.25 and 0.8 are reciprocal, so one notch in followed by one notch out gives back
            // the same zoom; a Delta of zero counts as out.
            zoom *= e.Delta > 0 ? 1.25f : 0.8f;
            Invalidate();
            base.OnMouseWheel(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Wheel messages go to the focused control, so taking focus on hover lets the wheel
            // zoom without a click first.
            Focus();
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// World units to pixels, such that the point farthest from the origin still fits.
        /// </summary>
        float GetScale()
        {
            // Starting at 1 keeps the divisor above zero when every collection is empty or all
            // points lie near the origin; cameras are not counted, so they can fall outside the
            // view.
            float max = 1;
            foreach (var p in OBJI) max = Math.Max(max, Math.Max(Math.Abs(p.X), Math.Abs(p.Z)));
            foreach (var p in KTPS) max = Math.Max(max, Math.Max(Math.Abs(p.X), Math.Abs(p.Z)));
            foreach (var l in new[] { POIT, IPOI, EPOI, MEPO, AREA })
                foreach (var p in l) max = Math.Max(max, Math.Max(Math.Abs(p.X), Math.Abs(p.Z)));
            foreach (var l in new[] { KTPJ, KTP2, KTPC, KTPM })
                foreach (var p in l) max = Math.Max(max, Math.Max(Math.Abs(p.X), Math.Abs(p.Z)));
            // Checkpoint Y values are world Z, so they are compared alongside the other points' Z.
            foreach (var p in CPOI) max = Math.Max(max, Math.Max(Math.Max(Math.Abs(p.X1), Math.Abs(p.Y1)), Math.Max(Math.Abs(p.X2), Math.Abs(p.Y2))));
            // Example: in a 400x300 view with the farthest point at 1000, the scale is 1 * 0.45 *
            // 300 / 1000 = 0.135 pixels per unit, which puts that point 135 pixels from the
            // centre, inside the 150-pixel half height.
            return zoom * 0.45f * Math.Min(ClientSize.Width, ClientSize.Height) / max;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The points centre themselves on the clip rectangle, so they get the whole view.
            var pe = new PaintEventArgs(e.Graphics, ClientRectangle);
            float s = GetScale();
            // The world origin maps to the centre of the view: screen = world * s + half size.
            float w = ClientSize.Width / 2f, h = ClientSize.Height / 2f;
            // Cameras are drawn first, so every other marker paints over their triangles; OBJI
            // objects are drawn last and end up on top.
            foreach (var c in CAME) c.Render(pe, s, s);
            using (var pen = new Pen(Color.Yellow))
                foreach (var c in CPOI) e.Graphics.DrawLine(pen, c.X1 * s + w, c.Y1 * s + h, c.X2 * s + w, c.Y2 * s + h);
            DrawPoints(e.Graphics, AREA, s, Color.Gray);
            DrawPoints(e.Graphics, MEPO, s, Color.Firebrick);
            DrawPoints(e.Graphics, EPOI, s, Color.Firebrick);
            DrawPoints(e.Graphics, IPOI, s, Color.Green);
            DrawPoints(e.Graphics, POIT, s, Color.CornflowerBlue);
            // Respawn and cannon dots are a fixed 6 pixels across at any zoom, centred on the
            // point by the 3-pixel offset.
            foreach (var l in new[] { KTPJ, KTP2, KTPC, KTPM })
                foreach (var p in l)
                    using (var b = new SolidBrush(p.MarkerColor))
                        e.Graphics.FillEllipse(b, p.X * s - 3 + w, p.Z * s - 3 + h, 6, 6);
            foreach (var p in KTPS) p.Render(pe, s, s);
            foreach (var p in OBJI) p.Render(pe, s, s);
        }

        void DrawPoints(Graphics g, PoitPointCollection points, float s, Color color)
        {
            using (var b = new SolidBrush(color))
                foreach (var p in points)
                {
                    // The point size is in world units, but a point stays at least 3 pixels wide.
                    float scale = Math.Max(1, 3 / (p.PointSize * s));
                    // Example: PointSize 10 at s = 0.135 would be 1.35 pixels, so scale = 3 / 1.35
                    // ≈ 2.22 and the point is drawn 3 pixels wide; a point already 3 pixels or
                    // wider keeps scale 1.
                    g.FillEllipse(b, p.GetMinX(s, ClientSize.Width, s * scale), p.GetMinY(s, ClientSize.Height, s * scale), p.PointSize * s * scale, p.PointSize * s * scale);
                }
        }

        /// <summary>
        /// The points of one section, in the order of its entries; a change repaints the map.
        /// </summary>
        public class PointCollection<T> : Collection<T>
        {
            readonly Control owner;

            public PointCollection(Control owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Each of these changes invalidates the owner, so the map shows it on the next paint.
            /// </summary>
            protected override void InsertItem(int index, T item) { base.InsertItem(index, item); owner.Invalidate(); }
            protected override void RemoveItem(int index) { base.RemoveItem(index); owner.Invalidate(); }
            protected override void SetItem(int index, T item) { base.SetItem(index, item); owner.Invalidate(); }
        }

        public class ObjiPointCollection : PointCollection<NkmObjiPoint>
        {
            public ObjiPointCollection(Control owner) : base(owner) { }
            /// <summary>
            /// These shorthands build the point from its values and add it through the overrides
            /// above, so they invalidate too.
            /// </summary>
            public void Add(float X, float Y, float Z, float Angle) { Add(new NkmObjiPoint(X, Y, Z, Angle)); }
            public void Add(float X, float Y, float Z, float Angle, Bitmap MarkerImage) { Add(new NkmObjiPoint(X, Y, Z, Angle, MarkerImage)); }
        }

        public class PoitPointCollection : PointCollection<NkmPoitPoint>
        {
            public PoitPointCollection(Control owner) : base(owner) { }
            public void Add(float X, float Y, float Z, int Nr, float PointSize) { Add(new NkmPoitPoint(X, Y, Z, Nr, PointSize)); }
        }

        public class ColorPointCollection : PointCollection<NkmColorPoint>
        {
            public ColorPointCollection(Control owner) : base(owner) { }
            public void Add(float X, float Y, float Z, Color MarkerColor) { Add(new NkmColorPoint(X, Y, Z, MarkerColor)); }
        }

        public class CheckPointCollection : PointCollection<NkmCheckPoint>
        {
            public CheckPointCollection(Control owner) : base(owner) { }
            public void Add(float X1, float Y1, float X2, float Y2) { Add(new NkmCheckPoint(X1, Y1, X2, Y2)); }
        }

        /// <summary>
        /// Cameras are drawn as the triangle of their three positions.
        /// </summary>
        public class CameraCollection : PointCollection<KclPlanePoint>
        {
            public CameraCollection(Control owner) : base(owner) { }
            public void Add(float X1, float Y1, float Z1, float X2, float Y2, float Z2, float X3, float Y3, float Z3)
            {
                // White at alpha 60 of 255, so overlapping camera triangles show through one
                // another.
                Add(new KclPlanePoint(X1, Y1, Z1, X2, Y2, Z2, X3, Y3, Z3, Color.FromArgb(60, Color.White)));
            }
        }
    }
}
