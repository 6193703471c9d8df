/*
 * Shows a palette as a grid of 16-pixel swatch panels and lets the user reorder colors by dragging
 * one swatch onto another. The Colors list is the input. repaint, which also runs on Load and on
 * every Resize, throws away all child swatches and builds one ColorPanel per list entry. After
 * that the swatches hold the edited state, because drag-and-drop swaps colors between panels, and
 * getPallete, addColor and removeColor read the colors back from the panels in child order. Mouse
 * presses and releases on a swatch are raised through ColorClicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    public partial class nclr_viewer : UserControl
    {
        /// <summary>
        /// Raised with the swatch as sender on MouseDown through p_MouseDown, which reads the
        /// current handlers. MouseUp is bound to whatever handlers the event holds when the grid is
        /// built, so handlers added later only see releases after the next rebuild.
        /// </summary>
        public event MouseEventHandler ColorClicked;

        /// <summary>
        /// Source list for the grid. The getter hands out this same list, so changes made through
        /// it show only after repaint.
        /// </summary>
        private List<Color> colors_ = new List<Color>();
        /// <summary>
        /// Picks the wrapping rule in repaint: true wraps by control width, false wraps after a
        /// fixed 16 swatches per row.
        /// </summary>
        private bool bpp8_ = false;

        #region "Public Properties | Methods"

        /// <summary>
        /// Rebuilds Colors from the swatches in child order, so a drag reorder is kept, then
        /// appends black as the new entry and rebuilds the grid. Example: swatches red, green, blue
        /// give Colors red, green, blue, black and four swatches.
        /// </summary>
        public void addColor()
        {
            List<Color> newcolors = new List<Color>();
            for (int i = 0; i < this.Controls.Count; i++)
            {
                ColorPanel colors = (ColorPanel)this.Controls[i];
                newcolors.Add(colors.PanelColor);
            }
            this.Colors.Clear();
            newcolors.Add(Color.Black);
            this.Colors.AddRange(newcolors.ToArray());
            this.repaint();
        }

        /// <summary>
        /// Does the same read-back as addColor but drops the last swatch's color. With no swatches,
        /// RemoveAt(-1) throws ArgumentOutOfRangeException, and by then Colors has already been
        /// cleared.
        /// </summary>
        public void removeColor()
        {
            List<Color> newcolors = new List<Color>();

            for (int i = 0; i < this.Controls.Count; i++)
            {
                ColorPanel colors = (ColorPanel)this.Controls[i];
                newcolors.Add(colors.PanelColor);
            }
            this.Colors.Clear();
            newcolors.RemoveAt(newcolors.Count-1);
            this.Colors.AddRange(newcolors.ToArray());
            this.repaint();
        }

        /// <summary>
        /// Setting replaces the list and rebuilds the grid at once. A null value makes repaint
        /// throw on colors_.Count.
        /// </summary>
        public List<Color> Colors
        {
            get
            {
                return colors_;
            }
            set
            {
                colors_ = value;
                repaint();
            }
        }

        /// <summary>
        /// Setting rebuilds the grid so the new wrap rule applies right away.
        /// </summary>
        public bool bpp8
        {
            get
            {
                return bpp8_;
            }
            set
            {
                bpp8_ = value;
                repaint();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // nclr_viewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "nclr_viewer";
            this.Size = new System.Drawing.Size(287, 226);
            this.Load += new System.EventHandler(this.nlcr_viewer_Load);
            this.SizeChanged += new System.EventHandler(this.nlcr_viewer_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.nlcr_viewer_Paint);
            this.Resize += new System.EventHandler(this.nlcr_viewer_Resize);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// InitializeComponent hooks Load and Resize, and both handlers rebuild the grid from
        /// colors_.
        /// </summary>
        public nclr_viewer()
        {
            InitializeComponent();
        }

        #region Form Stuff

        private IContainer components = null;
        #endregion

        #region "Public Functions"

        //You must call this every time its changes...
        public void repaint()
        {
            // Always take index 0, because each Dispose shrinks Controls. Walking by an increasing
            // index would skip every other swatch.
            while (this.Controls.Count > 0)
                this.Controls[0].Dispose();
            int yOffset = 0;
            int xOffset = 0;
            for (int i = 0; i < colors_.Count; i++)
            {
                ColorPanel colorBox = new ColorPanel();
                colorBox.BackColor = colors_[i];
                colorBox.Size = new System.Drawing.Size(16, 16);

                if (bpp8_)
                {
                    // Wrap when the next swatch's left edge, 5 + xOffset*21, passes Width - 16. At
                    // the default width 287 the limit is 271, so columns 0 to 12 fit (column 12
                    // gives 257), and the 14th swatch, which would sit at 278, starts a new row.
                    if ((xOffset * 21) + 5 > this.Width - 16)
                    {
                        yOffset++; xOffset = 0;
                    }
                }
                else
                {
                    // Fixed rows of 16: index 17 lands at xOffset 1, yOffset 1, giving Location
                    // (26, 26).
                    if (xOffset == 16) { yOffset++; xOffset = 0; }
                }
                colorBox.PanelColor = colors_[i];
                // Cells are 21 pixels apart, a 16-pixel swatch plus a 5-pixel gap, inside a
                // 5-pixel margin.
                colorBox.Location = new System.Drawing.Point(5 + (xOffset * 21), 5 + (yOffset * 21));
                colorBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                // Makes every swatch a drop target for another swatch.
                colorBox.AllowDrop = true;

                colorBox.MouseEnter += new EventHandler(p_MouseEnter);
                colorBox.MouseLeave += new EventHandler(p_MouseLeave);
                colorBox.DragOver += new DragEventHandler(p_DragOver);
                colorBox.MouseDown += new System.Windows.Forms.MouseEventHandler(p_MouseDown);
                colorBox.DragDrop += new DragEventHandler(p_DragDrop);
                colorBox.DragLeave += new EventHandler(p_DragLeave);
                colorBox.MouseUp += ColorClicked;
                colorBox.MouseMove += new MouseEventHandler(p_MouseMove);

                this.Controls.Add(colorBox);
                xOffset++;
            }
        }
        #endregion

        private void nlcr_viewer_Load(object sender, EventArgs e)
        {
            // Clears the swatches the Colors setter may have added before the control loaded.
            while (this.Controls.Count > 0)
                this.Controls[0].Dispose();
            int yOffset = 0;
            int xOffset = 0;
            for (int i = 0; i < colors_.Count; i++)
            {
                ColorPanel colorBox = new ColorPanel();
                colorBox.BackColor = colors_[i];
                colorBox.Size = new System.Drawing.Size(16, 16);

                if (bpp8_)
                {
                    if ((xOffset * 21) + 5 > this.Width - 16)
                    {
                        yOffset++; xOffset = 0;
                    }
                }
                else
                {
                    if (xOffset == 16) { yOffset++; xOffset = 0; }
                }
                colorBox.PanelColor = colors_[i];
                colorBox.Location = new System.Drawing.Point(5 + (xOffset * 21), 5 + (yOffset * 21));
                colorBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                colorBox.AllowDrop = true;

                colorBox.MouseEnter += new EventHandler(p_MouseEnter);
                colorBox.MouseLeave += new EventHandler(p_MouseLeave);
                colorBox.DragOver += new DragEventHandler(p_DragOver);
                colorBox.MouseDown += new System.Windows.Forms.MouseEventHandler(p_MouseDown);
                colorBox.DragDrop += new DragEventHandler(p_DragDrop);
                colorBox.DragLeave += new EventHandler(p_DragLeave);
                colorBox.MouseUp += ColorClicked;
                colorBox.MouseMove += new MouseEventHandler(p_MouseMove);

                this.Controls.Add(colorBox);
                xOffset++;
            }
        }

        private void nlcr_viewer_Paint(object sender, PaintEventArgs e)
        {
            
        }

        #region Dragdrop

        /// <summary>
        /// Any move with the left button held starts a drag that carries the swatch object itself.
        /// DoDragDrop runs until the drop or cancel, while the DragOver, DragLeave and DragDrop
        /// handlers do the work.
        /// </summary>
        private void p_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ColorPanel item = (ColorPanel)sender;

                item.DoDragDrop(item, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Scratch state shared by the drag handlers. Srcs keeps the last dragged swatch across
        /// events and starts as null.
        /// </summary>
        private Color color;
        private Color Sender_color;
        private ColorPanel Srcs;

        /// <summary>
        /// Undoes the DragOver preview by setting both panels' BackColor back from their
        /// PanelColor. If no DragOver has run yet, Srcs is null and the empty catch swallows the
        /// resulting exception.
        /// </summary>
        private void p_DragLeave(object sender, EventArgs e)
        {
            ColorPanel Sender = (ColorPanel)sender;

            try
            {
                color = Srcs.PanelColor;
                Sender_color = Sender.PanelColor;
                Sender.BackColor = Sender_color;
                Srcs.BackColor = color;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Commits the swap by exchanging both BackColor and PanelColor, so getPallete sees the new
        /// order. Dropping a swatch on itself reads and writes the same color, leaving it
        /// unchanged.
        /// </summary>
        private void p_DragDrop(object sender, DragEventArgs e)
        {
            ColorPanel Sender = (ColorPanel)sender;

            e.Effect = DragDropEffects.Move;

            // The drag data is the source ColorPanel, fetched by its type.
            Srcs = (ColorPanel)e.Data.GetData(Sender.GetType());
            color = Srcs.PanelColor;
            Sender_color = Sender.PanelColor;

            Sender.BackColor = color;
            Sender.PanelColor = color;

            Srcs.BackColor = Sender_color;
            Srcs.PanelColor = Sender_color;
        }

        /// <summary>
        /// Forwards presses to ColorClicked only when it has subscribers.
        /// </summary>
        private void p_MouseDown(object sender, MouseEventArgs e)
        {
            if (ColorClicked != null)
                ColorClicked(sender, e);
        }

        /// <summary>
        /// Previews the swap while hovering by exchanging BackColor only. PanelColor stays
        /// untouched until DragDrop, so DragLeave can restore the preview.
        /// </summary>
        private void p_DragOver(object sender, DragEventArgs e)
        {
            ColorPanel Sender = (ColorPanel)sender;

            e.Effect = DragDropEffects.Move;
            Srcs = (ColorPanel)e.Data.GetData(Sender.GetType());
            color = Srcs.PanelColor;
            Sender_color = Sender.PanelColor;

            Sender.BackColor = color;

            Srcs.BackColor = Sender_color;
        }

        /// <summary>
        /// Hover feedback: the border is dropped while the pointer is over a swatch and restored in
        /// p_MouseLeave.
        /// </summary>
        private void p_MouseEnter(object sender, EventArgs e)
        {
            ColorPanel Sender = (ColorPanel)sender;

            Sender.BorderStyle = BorderStyle.None;
        }

        private void p_MouseLeave(object sender, EventArgs e)
        {
            ColorPanel Sender = (ColorPanel)sender;

            Sender.BorderStyle = BorderStyle.FixedSingle;
        }
        #endregion

        private void nlcr_viewer_Resize(object sender, EventArgs e)
        {
            // Rebuilds the grid on every resize, since the wrap point in bpp8 mode depends on
            // Width. The old swatches are disposed, which also takes them out of Controls.
            while (this.Controls.Count > 0)
                this.Controls[0].Dispose();
            int yOffset = 0;
            int xOffset = 0;
            for (int i = 0; i < colors_.Count; i++)
            {
                ColorPanel colorBox = new ColorPanel();
                colorBox.BackColor = colors_[i];
                colorBox.Size = new System.Drawing.Size(16, 16);

                if (bpp8_)
                {
                    if ((xOffset * 21) + 5 > this.Width - 16)
                    {
                        yOffset++; xOffset = 0;
                    }
                }
                else
                {
                    if (xOffset == 16) { yOffset++; xOffset = 0; }
                }
                colorBox.PanelColor = colors_[i];
                colorBox.Location = new System.Drawing.Point(5 + (xOffset * 21), 5 + (yOffset * 21));
                colorBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                colorBox.AllowDrop = true;
                
                colorBox.MouseEnter += new EventHandler(p_MouseEnter);
                colorBox.MouseLeave += new EventHandler(p_MouseLeave);
                colorBox.DragOver += new DragEventHandler(p_DragOver);
                colorBox.MouseDown += new System.Windows.Forms.MouseEventHandler(p_MouseDown);
                colorBox.DragDrop += new DragEventHandler(p_DragDrop);
                colorBox.DragLeave += new EventHandler(p_DragLeave);
                colorBox.MouseUp += ColorClicked;
                colorBox.MouseMove += new MouseEventHandler(p_MouseMove);

                this.Controls.Add(colorBox);
                xOffset++;
            }
        }

        private void nlcr_viewer_SizeChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Returns each swatch's PanelColor in child order, which is the order repaint added them.
        /// It reflects finished drag reorders but not a drag still in progress, whose preview only
        /// touches BackColor. Before the grid is built it returns an empty array.
        /// </summary>
        public Color[] getPallete()
        {
            List<Color> col = new List<Color>();
            for (int i = 0; i < this.Controls.Count; i++)
            {
                ColorPanel colors = (ColorPanel)this.Controls[i];
                col.Add(colors.PanelColor);
            }
            return col.ToArray();
        }

        /// <summary>
        /// Swatch panel. PanelColor is the palette entry it stands for, while BackColor may show a
        /// preview color mid-drag.
        /// </summary>
        public class ColorPanel : Panel
        {
            public Color PanelColor = Color.Black; //INTERNAL COLOR
        }
    }
}
