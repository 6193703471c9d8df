using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// A picture box that can be marked selected; a selected box draws a checkered frame.
    /// </summary>
    public class SpecialPictureBox : PictureBox
    {
        private bool selected = false;

        public bool Selected
        {
            get { return selected; }
            set { selected = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (selected)
                pe.Graphics.DrawRectangle(new Pen(new HatchBrush(HatchStyle.SmallCheckerBoard, Color.Black, Color.White)), 0, 0, Width - 1, Height - 1);
        }
    }

    /// <summary>
    /// A panel that can be marked selected, with the same frame as SpecialPictureBox.
    /// </summary>
    public class SpecialPanel : Panel
    {
        private bool selected = false;

        public bool Selected
        {
            get { return selected; }
            set { selected = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (selected)
                e.Graphics.DrawRectangle(new Pen(new HatchBrush(HatchStyle.SmallCheckerBoard, Color.Black, Color.White)), 0, 0, Width - 1, Height - 1);
        }
    }
}
