/*
 * Provides a horizontal strip of 69-pixel frame tiles, each drawn by hand with a checkerboard
 * backdrop, the item's image, its index badge and its caption. An external HScrollBar hooked up
 * through HScrollbar feeds its value into offset, and both the painting and the mouse hit-testing
 * subtract that offset. Selection changes and resizes trigger a repaint and are re-raised as the
 * idexChange and Resized events.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MKDS_Course_Editor.NSBTP
{
    public class ListViewFrameItem : ListViewItem
    {
        public override void EnsureVisible()
        {
            base.EnsureVisible();
        }
    }
    public class ListViewFrameControl : ListView
    {
        public ListViewFrameControl()
        {
            this.View = View.Tile;
            this.TileSize = new Size(2, 2);
        }
        /// <summary>
        /// The getter always reports true, whatever value was last assigned.
        /// </summary>
        protected override bool DoubleBuffered
        {
            get
            {
                return true;
            }
            set
            {
                base.DoubleBuffered = value;
            }
        }

        /// <summary>
        /// Repaints on focus loss so that selection colours drawn by OnDrawItem are redrawn.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Horizontal scroll position in pixels, taken from the attached scroll bar and shared by
        /// OnMouseUp and OnDrawItem.
        /// </summary>
        private int offset = 0;
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
        public event EventHandler Resized;
        /// <summary>
        /// Pins the size limits to the current size around the SetBounds call, then releases them.
        /// SetBounds asks for height 82 and a width grown by 100 pixels per item.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            MaximumSize = new Size(Width, Height);
            MinimumSize = new Size(Width, Height);
            SetBounds(Location.X, Location.Y, Width + Items.Count * 100, 82);
            MaximumSize = new Size(0, 0);
            MinimumSize = new Size(0, 0);
            if (Resized != null) Resized(this, new EventArgs());
            Refresh();
        }
        /// <summary>
        /// Picks the tile under the cursor from scrolled X divided by the 69-pixel tile width; for
        /// example X=150 with offset 0 gives 150/69 = 2, the third item. Clicks below y=80 or past
        /// the last item do nothing. With an existing selection it is cleared first, so at most the
        /// clicked index ends up selected.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (SelectedIndices.Count != 0)
            {
                if (e.Y <= 80)
                    if ((e.X + offset) / 69 < Items.Count)
                    {
                        SelectedIndices.Clear();
                        SelectedIndices.Add((e.X + offset) / 69);
                        Refresh();
                    }

            }
            else
            {
                if (e.Y <= 80)
                    if ((e.X + offset) / 69 < Items.Count)
                    {
                        SelectedIndices.Add((e.X + offset) / 69);
                        Refresh();
                    }
            }
        }
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
        }
        /// <summary>
        /// Write-only: each assignment subscribes another scroll bar's Scroll event, and nothing
        /// unsubscribes it.
        /// </summary>
        public HScrollBar HScrollbar
        {
            set
            {
                value.Scroll += new ScrollEventHandler(value_Scroll);
            }
        }

        void value_Scroll(object sender, ScrollEventArgs e)
        {
            offset = e.NewValue;
            Refresh();
        }
        /// <summary>
        /// Always returns the fixed light grey used as the tile background, regardless of any
        /// assigned value.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return Color.FromArgb(237, 237, 237);
            }
            set
            {
                base.BackColor = value;
            }
        }
        public event EventHandler idexChange;
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (idexChange != null)
                idexChange(this, new EventArgs());
            Refresh();
        }
        /// <summary>
        /// Draws the strip's top and bottom rules across the whole control, then shifts the origin
        /// to this item's tile. Item 3 with offset 50 starts at 3*69+2-50 = 159.
        /// </summary>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            Color TopBorderCol = Color.FromArgb(160, 160, 160);
            using (Pen pen = new Pen(TopBorderCol)) e.Graphics.DrawLine(pen, 2, 0, Width - 2, 0);
            using (Pen pen = new Pen(TopBorderCol)) e.Graphics.DrawLine(pen, 2, 81, Width - 2, 81);
            e.Graphics.TranslateTransform(e.Item.Index * 69 + 2 - offset, 1);
            Color BackgroundCol = Color.FromArgb(237, 237, 237);
            Color BackdropCol = BackgroundCol;
            Color BorderCol = Color.FromArgb(200, 200, 200);
            Color InCol = Color.FromArgb(160, 160, 160);
            Color ForeCol = Color.FromArgb(30, 30, 30);
            Color SelectedCol = Color.FromArgb(51, 153, 255);

            SolidBrush brush = new SolidBrush(Color.Black);
            // Selected tiles swap to a blue backdrop with white border and text.
            if ((e.State & ListViewItemStates.Selected) != 0)
            {
                BackdropCol = SelectedCol;
                BorderCol = Color.White;
                ForeCol = Color.White;
            }

            brush.Color = BackdropCol;
            e.Graphics.FillRectangle(brush, 0, 0, 69, 79);

            int imgSize = 67;
            brush.Color = Color.FromArgb(160, 160, 160);
            using (Pen pen = new Pen(brush)) e.Graphics.DrawLine(pen, 68, 0, imgSize + 1, 80);
            int margin = 4;
            brush.Color = BorderCol;
            using (Pen pen = new Pen(brush)) e.Graphics.DrawRectangle(pen, margin, margin, imgSize - margin * 2, imgSize - margin * 2);
            margin = 7;
            // The checkerboard is 67-14 = 53 pixels square at (8,8), the same spot where the item
            // image is drawn over it.
            using (Image grid = drawGrid(4, 4, imgSize - margin * 2, imgSize - margin * 2)) e.Graphics.DrawImage(grid, margin + 1, margin + 1);
            // Any failure fetching or drawing the image is swallowed, so the tile still shows its
            // grid, badge and caption.
            try
            {
                e.Graphics.DrawImage(e.Item.ImageList.Images[e.Item.ImageIndex], margin + 1, margin + 1);
            }
            catch { }
            string txtIndex = e.Item.Index.ToString();
            // Badge width estimates 5 pixels per digit plus 7, so index "12" gives 17.
            int TWNIndex = txtIndex.Length * 5 + 7;
            int textlen = (e.Item.Text.Length * 5 + 7);
            brush.Color = BackgroundCol;
            e.Graphics.FillRectangle(brush, margin, margin, TWNIndex, 14);
            brush.Color = InCol;
            using (Pen pen = new Pen(brush)) e.Graphics.DrawRectangle(pen, margin, margin, imgSize - margin * 2, imgSize - margin * 2);
            using (Pen pen = new Pen(brush)) e.Graphics.DrawRectangle(pen, margin, margin, TWNIndex, 14);

            brush.Color = Color.FromArgb(100, 100, 100);
            using (Font font = new Font(new FontFamily("Tahoma"), 9)) e.Graphics.DrawString(txtIndex, font, brush, margin, margin);

            brush.Color = ForeCol;
            // Centres the caption on x=34.5 using the same 5-per-character estimate: "abc" gives
            // width 22, drawn from 23.5.
            using (Font font = new Font(new FontFamily("Tahoma"), 9)) e.Graphics.DrawString(e.Item.Text, font, brush, 34.5f - textlen / 2f, imgSize - 4);
            brush.Dispose();
        }
        /// <summary>
        /// Builds a white bitmap with grey cells wherever the cell column and row differ in parity,
        /// which gives a checkerboard of tw by th cells.
        /// </summary>
        private Image drawGrid(int tw, int th, int width, int height)
        {
            Image img = new Bitmap(width, height);
            Color transparentNoAlpha = Color.FromArgb(255, 255, 255);
            Color transparentDarker = Color.FromArgb(204, 204, 204);
            using (Graphics g = Graphics.FromImage(img))
            {
                using (SolidBrush brush = new SolidBrush(transparentNoAlpha)) g.FillRectangle(brush, 0, 0, width, height);
                // Rounds up so a partial cell at the edge is still filled; width 53 with tw 4
                // gives 14 columns, the last one clipped by the bitmap.
                int itX = (int)Math.Ceiling((double)width / tw);
                for (int y = 0, itY = (int)Math.Ceiling((double)height / th); y < itY; y++)
                {
                    for (int x = 0; x < itX; x++)
                    {
                        bool checkCond1 = (x % 2 == 1 && y % 2 == 0);
                        bool checkCond2 = (x % 2 == 0 && y % 2 == 1);

                        if (checkCond1 || checkCond2)
                            using (SolidBrush brush = new SolidBrush(transparentDarker)) g.FillRectangle(brush, x * tw, y * th, tw, th);
                    }
                }
            }
            return img;
        }
    }
}
