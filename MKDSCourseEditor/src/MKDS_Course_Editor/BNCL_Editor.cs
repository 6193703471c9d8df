/*
 * Shows and edits a layout of sprite placements. Each object names a cell from the NCER file,
 * drawn with the NCGR tiles and NCLR palette, at a byte position with an anchor code for each
 * axis. The constructor loads the three graphic files, and BNCL_Load parses the JNCL layout plus
 * an optional JNBL box file beside it. Paint draws every object on the 256 by 192 area left of the
 * side panel, and can add the boxes as yellow overlays. A left click picks the topmost opaque
 * object and fills the property grid, whose edits write back into the parallel arrays in b. The
 * tool strip buttons save, add or remove objects, all working on those same in-memory arrays, so
 * nothing reaches disk until a save.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using PluginInterface;
using Tinke;
using System.Text;
using PropertyGridEx;

namespace MKDS_Course_Editor
{
    public partial class BNCL : Form
    {
        /// <summary>
        /// Stays true until BNCL_Load has run, so Paint draws nothing before the object arrays
        /// exist.
        /// </summary>
        bool isfirst = true;
        /// <summary>
        /// Index into the b.objects arrays of the object picked by a click, or -1 when none is
        /// picked; the property grid edits and the delete button both read it.
        /// </summary>
        int objselected = -1;

        /// <summary>
        /// Layout as read from disk; its parallel arrays each hold header.nrObject entries, and
        /// every edit and save goes through it.
        /// </summary>
        BNCL_File b = new BNCL_File();
        /// <summary>
        /// Box data from the .bnbl file beside the layout; its count stays 0 when that file is
        /// absent or its stamp does not match.
        /// </summary>
        BNBL_File bb = new BNBL_File();

        /// <summary>
        /// Only the graphic files are read here; the layout itself is parsed later in BNCL_Load.
        /// </summary>
        public BNCL(string file, string ncer, string ncgr, string nclr)
        {
            InitializeComponent();
            DoubleBuffered = true;

            this.file = file;
            this.ncer = ncer;
            this.ncgr = ncgr;
            this.nclr = nclr;
            cl = Imagen_NCLR.Leer(nclr);
            ce = Imagen_NCER.Leer(ncer);
            cg = Imagen_NCGR.Leer(ncgr);

            // Grid items are later reached by index, not by label: Item[0] is the overlay switch
            // read in Paint, and Items 1 to 3 are the picked object's fields, read-only until a
            // click picks one.
            propertyGridEx1.Item.Add("Show Overlays", true, false, "View", "", true);
            propertyGridEx1.Item.Add("X Position", (byte)0, true, "Object", "", true);
            propertyGridEx1.Item.Add("Y Position", (byte)0, true, "Object", "", true);
            propertyGridEx1.Item.Add("Cell Number", 0, true, "Object", "", true);
        }

        /// <summary>
        /// In-memory form of a JNCL layout: a four-byte stamp and an object count, then for each
        /// object X, an X anchor code, Y, a Y anchor code and a 32-bit cell index; the Objects
        /// arrays are indexed together by object number.
        /// </summary>
        public struct BNCL_File
        {
            public Header header;
            public Objects objects;

            public struct Header
            {
                public string Stamp;
                public int nrObject;
            }

            public struct Objects
            {
                public int[] X;
                /// <summary>
                /// Paint and BNCL_MouseUp switch on this value to choose how X becomes a screen
                /// position.
                /// </summary>
                public byte[] Unknown1;
                public int[] Y;
                public byte[] Unknown2;

                /// <summary>
                /// Index into the NCER cell banks; the grid refuses values outside the bank range.
                /// </summary>
                public int[] Cell;
            }
        }
        /// <summary>
        /// Same header as BNCL_File, but each object carries a byte width and height instead of a
        /// cell, six bytes per record; only the yellow overlay uses it.
        /// </summary>
        public struct BNBL_File
        {
            public Header header;
            public Objects objects;

            public struct Header
            {
                public string Stamp;
                public int nrObject;
            }

            public struct Objects
            {
                public int[] X;
                public byte[] Unknown1;
                public int[] Y;
                public byte[] Unknown2;

                public int[] Width;
                public int[] Height;
            }
        }

        /// <summary>
        /// Crops source to the smallest rectangle holding every pixel with non-zero alpha, or
        /// returns null when all pixels are fully transparent.
        /// </summary>
        private Bitmap TrimBitmap(Bitmap source)
        {
            Rectangle srcRect;
            BitmapData data = null;
            try
            {
                // Locking as 32bpp ARGB gives four bytes per pixel in B, G, R, A order, so the
                // alpha of pixel x sits at offset 4*x+3 within its row.
                data = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                // Stride is the byte length of one row and may include padding, so rows are
                // addressed with it rather than with 4*Width.
                byte[] buffer = new byte[data.Height * data.Stride];
                System.Runtime.InteropServices.Marshal.Copy(data.Scan0, buffer, 0, buffer.Length);
                // Minimums start high and maximums at zero, so the first opaque pixel sets all
                // four; if no pixel is opaque, each maximum stays below its minimum.
                int xMin = int.MaxValue,
                xMax = 0,
                yMin = int.MaxValue,
                yMax = 0;
                for (int y = 0; y < data.Height; y++)
                {
                    for (int x = 0; x < data.Width; x++)
                    {
                        byte a = buffer[y * data.Stride + 4 * x + 3];
                        if (a != 0)
                        {
                            if (x < xMin) xMin = x;
                            if (x > xMax) xMax = x;
                            if (y < yMin) yMin = y;
                            if (y > yMax) yMax = y;
                        }
                    }
                }
                if (xMax < xMin || yMax < yMin)
                {
                    // Image is empty...
                    return null;
                }
                // Right and bottom are exclusive, hence the +1: opaque columns 2 through 5 give a
                // width of 4.
                srcRect = Rectangle.FromLTRB(xMin, yMin, xMax + 1, yMax + 1);
            }
            finally
            {
                // The lock is released before DrawImage reads the source below, and also when an
                // exception leaves the try block.
                if (data != null)
                    source.UnlockBits(data);
            }
            Bitmap dest = new Bitmap(srcRect.Width, srcRect.Height);
            Rectangle destRect = new Rectangle(0, 0, srcRect.Width, srcRect.Height);
            using (Graphics graphics = Graphics.FromImage(dest))
            {
                // Copies only the srcRect region of the source to the origin of dest, at the same
                // pixel size.
                graphics.DrawImage(source, destRect, srcRect, GraphicsUnit.Pixel);
            }
            return dest;
        }

        void BNCL_Load(object sender, EventArgs e)
        {
            // The layout is little-endian: a four-byte ASCII stamp, two bytes that are skipped, a
            // 16-bit object count, then eight bytes per object.
            EndianBinaryReader b_R = new EndianBinaryReader(File.OpenRead(file), Endianness.LittleEndian);

            this.b.header.Stamp = b_R.ReadString(Encoding.ASCII, 4); //JNCL
            if (this.b.header.Stamp == "JNCL")
            {
                // These two bytes are not kept; the save methods write zero in their place.
                b_R.ReadBytes(2);
                this.b.header.nrObject = b_R.ReadInt16();
                // All five arrays are sized from the count before any record is read, so they
                // always share one length.
                this.b.objects.X = new int[this.b.header.nrObject];
                this.b.objects.Unknown1 = new byte[this.b.header.nrObject];
                this.b.objects.Y = new int[this.b.header.nrObject];
                this.b.objects.Unknown2 = new byte[this.b.header.nrObject];

                this.b.objects.Cell = new int[this.b.header.nrObject];
                for (int i = 0; i < this.b.header.nrObject; i++)    //Objects
                {
                    // Position and anchor bytes widen to int here and are narrowed back to byte on
                    // save.
                    this.b.objects.X[i] = b_R.ReadByte();
                    this.b.objects.Unknown1[i] = b_R.ReadByte();
                    this.b.objects.Y[i] = b_R.ReadByte();
                    this.b.objects.Unknown2[i] = b_R.ReadByte();

                    this.b.objects.Cell[i] = b_R.ReadInt32();
                }
                b_R.Close();
                // The box file is found by swapping the extension text; String.Replace is
                // case-sensitive, so a path ending in .BNCL maps to itself and then fails the JNBL
                // stamp check.
                if (File.Exists(file.Replace(".bncl", ".bnbl")))
                {
                    EndianBinaryReader bb_R = new EndianBinaryReader(File.OpenRead(file.Replace(".bncl", ".bnbl")), Endianness.LittleEndian);

                    this.bb.header.Stamp = bb_R.ReadString(Encoding.ASCII, 4); //JNBL
                    // A wrong stamp leaves bb with a count of 0, so the overlay loop in Paint
                    // draws nothing.
                    if (this.bb.header.Stamp == "JNBL")
                    {
                        bb_R.ReadBytes(2);
                        this.bb.header.nrObject = bb_R.ReadInt16();
                        this.bb.objects.X = new int[this.bb.header.nrObject];
                        this.bb.objects.Unknown1 = new byte[this.bb.header.nrObject];
                        this.bb.objects.Y = new int[this.bb.header.nrObject];
                        this.bb.objects.Unknown2 = new byte[this.bb.header.nrObject];

                        this.bb.objects.Width = new int[this.bb.header.nrObject];
                        this.bb.objects.Height = new int[this.bb.header.nrObject];
                        for (int i = 0; i < this.bb.header.nrObject; i++)    //Objects
                        {
                            this.bb.objects.X[i] = bb_R.ReadByte();
                            this.bb.objects.Unknown1[i] = bb_R.ReadByte();
                            this.bb.objects.Y[i] = bb_R.ReadByte();
                            this.bb.objects.Unknown2[i] = bb_R.ReadByte();

                            // Each record ends with a byte width and a byte height, making six
                            // bytes per box.
                            this.bb.objects.Width[i] = bb_R.ReadByte();
                            this.bb.objects.Height[i] = bb_R.ReadByte();
                        }
                        bb_R.Close();
                    }
                    else
                        bb_R.Close();
                }
            }
            else
            {
                // On a wrong stamp b keeps a count of 0, so Paint and hit-testing find no objects.
                b_R.Close();
                MessageBox.Show("This isn't a BNCL file.");
            }
            // Set on both paths, so Paint starts drawing once loading is done, even when the
            // layout is empty.
            isfirst = false;
        }

        /// <summary>
        /// Keeps at most one SpecialPictureBox flagged: the previous one is cleared before sender
        /// becomes the one the arrow keys move.
        /// </summary>
        void p_Selection(object sender, EventArgs e)
        {
            if (selected != null)
                selected.Selected = false;
            selected = (SpecialPictureBox)sender;
        }

        void p_Click(object sender, EventArgs e)
        {
            SpecialPictureBox p = (SpecialPictureBox)sender;
            p.Selected = true;
        }

        /// <summary>
        /// While a picture box is selected, arrow keys move it one pixel and are consumed by
        /// returning true; other keys, and any key when nothing is selected, go to the base
        /// handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (selected != null)
            {
                switch (keyData)
                {
                    case Keys.Left:
                        // Movement stops at the edges: left until Right reaches 1, right until
                        // Left reaches 255, up until Bottom reaches 1, down until Top reaches 191,
                        // so at least one pixel stays inside a 256 by 192 area.
                        if (selected.Right != 1)
                            selected.Left -= 1;
                        return true;
                    case Keys.Right:
                        if (selected.Left != 255)
                            selected.Left += 1;
                        return true;
                    case Keys.Up:
                        if (selected.Bottom != 1)
                            selected.Top -= 1;
                        return true;
                    case Keys.Down:
                        if (selected.Top != 191)
                            selected.Top += 1;
                        return true;
                    default:
                        return base.ProcessCmdKey(ref msg, keyData);
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        void p2_Click(object sender, EventArgs e)
        {
            SpecialPanel p = (SpecialPanel)sender;
            p.Selected = true;
        }

        /// <summary>
        /// Draws the objects in index order, so a later object covers an earlier one, then the
        /// optional boxes on top of all of them.
        /// </summary>
        void BNCL_Paint(object sender, PaintEventArgs e)
        {
            if (!isfirst)
            {
                for (int i = 0; i < this.b.header.nrObject; i++)
                {
                    // Each cell is rendered from its NCER bank with the NCGR tiles and NCLR
                    // palette, then trimmed to its opaque pixels; the anchoring below uses the
                    // trimmed width and height.
                    Bitmap objs = new Bitmap(TrimBitmap(Imagen_NCER.Obtener_Imagen(ce.cebk.banks[b.objects.Cell[i]],
                        ce.cebk.block_size, cg, cl, false, false, false, false, true)));
                    // The first colour of the palette used by the first tile becomes fully
                    // transparent, so those pixels neither draw nor count in the click alpha test.
                    objs.MakeTransparent(cl.pltt.paletas[cg.rahc.tileData.nPaleta[0]].colores[0]);
                    Point p = new Point();

                    // The anchor code picks how X is placed: 0x00 as is; 0x01 multiplies by the
                    // width (X 3, width 16 gives 48); 0x0f gives (255 - X) * 2 (X 250 gives 10);
                    // 0x10 centres on X (X 128, width 32 gives 112); 0x20 puts the right edge at
                    // X; 0x21 measures from the right of a 256-wide area (X 8, width 16 gives
                    // 232); other codes use X as is.
                    switch (b.objects.Unknown1[i])
                    {
                        case 0x00:
                            p.X = b.objects.X[i];
                            break;
                        case 0x01:
                            p.X = b.objects.X[i] * objs.Width;
                            break;
                        case 0x0f:
                            p.X = (255 - b.objects.X[i]) * 2;
                            break;
                        case 0x10:
                            p.X = b.objects.X[i] - objs.Width / 2;
                            break;
                        case 0x20:
                            p.X = b.objects.X[i] - objs.Width;
                            break;
                        case 0x21:
                            p.X = 256 - b.objects.X[i] - objs.Width;
                            break;
                        default:
                            p.X = b.objects.X[i];
                            break;
                    }
                    // Y follows the same codes with height in place of width; for example, 0x10
                    // with Y 96 and height 20 gives 86.
                    switch (b.objects.Unknown2[i])
                    {
                        case 0x00:
                            p.Y = b.objects.Y[i];
                            break;
                        case 0x01:
                            p.Y = b.objects.Y[i] * objs.Height;
                            break;
                        case 0x0f:
                            p.Y = (255 - b.objects.Y[i]) * 2;
                            break;
                        case 0x10:
                            p.Y = b.objects.Y[i] - objs.Height / 2;
                            break;
                        case 0x20:
                            p.Y = b.objects.Y[i] - objs.Height;
                            break;
                        case 0x21:
                            p.Y = 256 - b.objects.Y[i] - objs.Height;
                            break;
                        default:
                            p.Y = b.objects.Y[i];
                            break;
                    }
                    e.Graphics.DrawImage(objs, p);
                    if (i == objselected)
                    {
                        // The outline runs through the last column and row (Width - 1, Height -
                        // 1), so the checkerboard frame lies on the sprite's own edge pixels
                        // rather than outside them.
                        e.Graphics.DrawLines(new Pen(new HatchBrush(HatchStyle.SmallCheckerBoard, Color.Black, Color.White)), new Point[]{
                            p,
                            new Point(p.X + objs.Width - 1, p.Y),
                            new Point(p.X + objs.Width - 1, p.Y + objs.Height - 1),
                            new Point(p.X, p.Y + objs.Height - 1),
                            p
                            });
                    }
                }
                // Item[0] is the Show Overlays switch; the boxes use the same anchor codes, with
                // the stored width and height in place of a bitmap's size.
                if (File.Exists(file.Replace(".bncl", ".bnbl")) && (bool)propertyGridEx1.Item[0].Value)
                {
                    for (int i = 0; i < this.bb.header.nrObject; i++)
                    {
                        Point p = new Point();

                        switch (bb.objects.Unknown1[i])
                        {
                            case 0x00:
                                p.X = bb.objects.X[i];
                                break;
                            case 0x01:
                                p.X = bb.objects.X[i] * bb.objects.Width[i];
                                break;
                            case 0x0f:
                                p.X = (255 - bb.objects.X[i]) * 2;
                                break;
                            case 0x10:
                                p.X = bb.objects.X[i] - bb.objects.Width[i] / 2;
                                break;
                            case 0x20:
                                p.X = bb.objects.X[i] - bb.objects.Width[i];
                                break;
                            case 0x21:
                                p.X = 256 - bb.objects.X[i] - bb.objects.Width[i];
                                break;
                            default:
                                p.X = bb.objects.X[i];
                                break;
                        }
                        switch (bb.objects.Unknown2[i])
                        {
                            case 0x00:
                                p.Y = bb.objects.Y[i];
                                break;
                            case 0x01:
                                p.Y = bb.objects.Y[i] * bb.objects.Height[i];
                                break;
                            case 0x0f:
                                p.Y = (255 - bb.objects.Y[i]) * 2;
                                break;
                            case 0x10:
                                p.Y = bb.objects.Y[i] - bb.objects.Height[i] / 2;
                                break;
                            case 0x20:
                                p.Y = bb.objects.Y[i] - bb.objects.Height[i];
                                break;
                            case 0x21:
                                p.Y = 256 - bb.objects.Y[i] - bb.objects.Height[i];
                                break;
                            default:
                                p.Y = bb.objects.Y[i];
                                break;
                        }
                        // Alpha 127 makes the yellow about half transparent, so the sprites
                        // beneath stay visible.
                        e.Graphics.FillRectangle(
                            new SolidBrush(Color.FromArgb(127, Color.Yellow.R, Color.Yellow.G, Color.Yellow.B)),
                            p.X, p.Y, bb.objects.Width[i], bb.objects.Height[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Repaints only when the .bnbl file exists, since without it there are no boxes to show or
        /// hide.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (File.Exists(file.Replace(".bncl", ".bnbl")))
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Hit-tests every object with the same placement rules as Paint; the loop does not stop at
        /// a match, so the last matching index wins, which is the one drawn on top.
        /// </summary>
        private void BNCL_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int o = -1;
                Point p = new Point();
                for (int i = 0; i < this.b.header.nrObject; i++)
                {
                    Bitmap objs = new Bitmap(TrimBitmap(Imagen_NCER.Obtener_Imagen(ce.cebk.banks[b.objects.Cell[i]],
                        ce.cebk.block_size, cg, cl, false, false, false, false, true)));
                    objs.MakeTransparent(cl.pltt.paletas[cg.rahc.tileData.nPaleta[0]].colores[0]);
                    switch (b.objects.Unknown1[i])
                    {
                        case 0x00:
                            p.X = b.objects.X[i];
                            break;
                        case 0x01:
                            p.X = b.objects.X[i] * objs.Width;
                            break;
                        case 0x0f:
                            p.X = (255 - b.objects.X[i]) * 2;
                            break;
                        case 0x10:
                            p.X = b.objects.X[i] - objs.Width / 2;
                            break;
                        case 0x20:
                            p.X = b.objects.X[i] - objs.Width;
                            break;
                        case 0x21:
                            p.X = 256 - b.objects.X[i] - objs.Width;
                            break;
                        default:
                            p.X = b.objects.X[i];
                            break;
                    }
                    switch (b.objects.Unknown2[i])
                    {
                        case 0x00:
                            p.Y = b.objects.Y[i];
                            break;
                        case 0x01:
                            p.Y = b.objects.Y[i] * objs.Height;
                            break;
                        case 0x0f:
                            p.Y = (255 - b.objects.Y[i]) * 2;
                            break;
                        case 0x10:
                            p.Y = b.objects.Y[i] - objs.Height / 2;
                            break;
                        case 0x20:
                            p.Y = b.objects.Y[i] - objs.Height;
                            break;
                        case 0x21:
                            p.Y = 256 - b.objects.Y[i] - objs.Height;
                            break;
                        default:
                            p.Y = b.objects.Y[i];
                            break;
                    }
                    // A point counts only inside the trimmed bounds, with right and bottom
                    // exclusive, and on a pixel with non-zero alpha, so clicks on transparent
                    // parts go to objects below or to nothing.
                    if (p.X <= e.X && (p.X + objs.Width) > e.X && p.Y <= e.Y && (p.Y + objs.Height) > e.Y && objs.GetPixel(e.X - p.X, e.Y - p.Y).A != 0)
                    {
                        o = i;
                    }

                }
                // The grid and the repaint are updated only when the pick changes; clicking the
                // object that is already picked leaves the grid as it was.
                if (objselected != o)
                {

                    objselected = o;
                    Invalidate();
                    // p still holds the last object tested in the loop, so the picked object's
                    // position is computed again here.
                    if (o != -1)
                    {
                        Bitmap objs = new Bitmap(TrimBitmap(Imagen_NCER.Obtener_Imagen(ce.cebk.banks[b.objects.Cell[o]],
                            ce.cebk.block_size, cg, cl, false, false, false, false, true)));
                        objs.MakeTransparent(cl.pltt.paletas[cg.rahc.tileData.nPaleta[0]].colores[0]);
                        switch (b.objects.Unknown1[o])
                        {
                            case 0x00:
                                p.X = b.objects.X[o];
                                break;
                            case 0x01:
                                p.X = b.objects.X[o] * objs.Width;
                                break;
                            case 0x0f:
                                p.X = (255 - b.objects.X[o]) * 2;
                                break;
                            case 0x10:
                                p.X = b.objects.X[o] - objs.Width / 2;
                                break;
                            case 0x20:
                                p.X = b.objects.X[o] - objs.Width;
                                break;
                            case 0x21:
                                p.X = 256 - b.objects.X[o] - objs.Width;
                                break;
                            default:
                                p.X = b.objects.X[o];
                                break;
                        }
                        switch (b.objects.Unknown2[o])
                        {
                            case 0x00:
                                p.Y = b.objects.Y[o];
                                break;
                            case 0x01:
                                p.Y = b.objects.Y[o] * objs.Height;
                                break;
                            case 0x0f:
                                p.Y = (255 - b.objects.Y[o]) * 2;
                                break;
                            case 0x10:
                                p.Y = b.objects.Y[o] - objs.Height / 2;
                                break;
                            case 0x20:
                                p.Y = b.objects.Y[o] - objs.Height;
                                break;
                            case 0x21:
                                p.Y = 256 - b.objects.Y[o] - objs.Height;
                                break;
                            default:
                                p.Y = b.objects.Y[o];
                                break;
                        }
                    }
                    if (objselected != -1)
                    {
                        // The grid shows the computed screen position, not the stored byte; an
                        // edit sets the anchor code to 0x00, so the value shown becomes the value
                        // stored.
                        propertyGridEx1.Item[1].Value = p.X;
                        propertyGridEx1.Item[1].IsReadOnly = false;
                        propertyGridEx1.Item[2].Value = p.Y;
                        propertyGridEx1.Item[2].IsReadOnly = false;
                        propertyGridEx1.Item[3].Value = b.objects.Cell[o];
                        propertyGridEx1.Item[3].IsReadOnly = false;
                        propertyGridEx1.Refresh();
                    }
                    else
                    {
                        // With nothing picked the fields are zeroed and locked, so the grid offers
                        // no edit that would index the arrays with -1.
                        propertyGridEx1.Item[1].Value = 0;
                        propertyGridEx1.Item[1].IsReadOnly = true;
                        propertyGridEx1.Item[2].Value = 0;
                        propertyGridEx1.Item[2].IsReadOnly = true;
                        propertyGridEx1.Item[3].Value = 0;
                        propertyGridEx1.Item[3].IsReadOnly = true;
                        propertyGridEx1.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Routes a grid edit by the item's label to the matching field of the picked object, then
        /// repaints.
        /// </summary>
        private void propertyGridEx1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (e.OldValue != e.ChangedItem.Value)
            {
                switch (e.ChangedItem.Label)
                {
                    case "Show Overlays":
                        Invalidate();
                        break;
                    case "X Position":
                        // Writing 0x00 to the anchor code turns the new value into an absolute
                        // position, matching what the grid showed.
                        b.objects.X[objselected] = (int)e.ChangedItem.Value;
                        b.objects.Unknown1[objselected] = 0x00;
                        Invalidate();
                        break;
                    case "Y Position":
                        b.objects.Y[objselected] = (int)e.ChangedItem.Value;
                        b.objects.Unknown2[objselected] = 0x00;
                        Invalidate();
                        break;
                    case "Cell Number":
                        // A number with no cell in the cell file is refused, and the grid shows the
                        // object's cell again.
                        if ((int)e.ChangedItem.Value >= 0 && (int)e.ChangedItem.Value < ce.cebk.banks.Length)
                            b.objects.Cell[objselected] = (int)e.ChangedItem.Value;
                        else
                        {
                            propertyGridEx1.Item[3].Value = b.objects.Cell[objselected];
                            propertyGridEx1.Refresh();
                        }
                        Invalidate();
                        break;
                }
            }
        }

        private void propertyGridEx1_SelectedObjectsChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Writes the layout in the form BNCL_Load reads: stamp, two zero bytes, a 16-bit count,
        /// then eight bytes per object. File.OpenWrite writes from the start without shortening the
        /// file, so if the old file was longer, its trailing bytes remain.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            EndianBinaryWriter b_W = new EndianBinaryWriter(File.OpenWrite(file), Endianness.LittleEndian);
            b_W.Write("JNCL", Encoding.ASCII, false);
            b_W.Write((short)(0));
            b_W.Write((short)this.b.header.nrObject);
            for (int i = 0; i < this.b.header.nrObject; i++)
            {
                // The byte cast keeps only the low eight bits, so a position of 300 is stored as
                // 44 and -4 as 252.
                b_W.Write((byte)this.b.objects.X[i]);
                b_W.Write(this.b.objects.Unknown1[i]);
                b_W.Write((byte)this.b.objects.Y[i]);
                b_W.Write(this.b.objects.Unknown2[i]);

                b_W.Write(this.b.objects.Cell[i]);
            }
            b_W.Close();
        }

        /// <summary>
        /// Produces the same bytes as button1_Click, also through File.OpenWrite.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            EndianBinaryWriter b_W = new EndianBinaryWriter(File.OpenWrite(file), Endianness.LittleEndian);
            b_W.Write("JNCL", Encoding.ASCII, false);
            b_W.Write((short)(0));
            b_W.Write((short)this.b.header.nrObject);
            for (int i = 0; i < this.b.header.nrObject; i++)
            {
                b_W.Write((byte)this.b.objects.X[i]);
                b_W.Write(this.b.objects.Unknown1[i]);
                b_W.Write((byte)this.b.objects.Y[i]);
                b_W.Write(this.b.objects.Unknown2[i]);

                b_W.Write(this.b.objects.Cell[i]);
            }
            b_W.Close();
        }

        /// <summary>
        /// Same record layout, but File.Create empties any existing file first, so the result holds
        /// exactly the 8-byte header and the records: 3 objects give 32 bytes.
        /// </summary>
        private void toolStripButton1_Click_1(object sender, EventArgs e)
        {
            EndianBinaryWriter b_W = new EndianBinaryWriter(File.Create(file), Endianness.LittleEndian);
            b_W.Write("JNCL", Encoding.ASCII, false);
            b_W.Write((short)(0));
            b_W.Write((short)this.b.header.nrObject);
            for (int i = 0; i < this.b.header.nrObject; i++)
            {
                b_W.Write((byte)this.b.objects.X[i]);
                b_W.Write(this.b.objects.Unknown1[i]);
                b_W.Write((byte)this.b.objects.Y[i]);
                b_W.Write(this.b.objects.Unknown2[i]);

                b_W.Write(this.b.objects.Cell[i]);
            }
            b_W.Close();
        }

        /// <summary>
        /// Appends one object at position 0,0 with anchor codes 0x00 and cell 0, growing each
        /// parallel array by one so all five match the new count.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            // The count rises before the arrays grow; Paint only runs after Invalidate, by which
            // time all five arrays hold the new entry.
            this.b.header.nrObject++;
            List<int> cells = new List<int>();
            cells.AddRange(this.b.objects.Cell);
            cells.Add(0);
            this.b.objects.Cell = cells.ToArray();

            List<int> x = new List<int>();
            x.AddRange(this.b.objects.X);
            x.Add(0);
            this.b.objects.X = x.ToArray();

            List<byte> unknown1 = new List<byte>();
            unknown1.AddRange(this.b.objects.Unknown1);
            unknown1.Add(0);
            this.b.objects.Unknown1 = unknown1.ToArray();

            List<int> y = new List<int>();
            y.AddRange(this.b.objects.Y);
            y.Add(0);
            this.b.objects.Y = y.ToArray();

            List<byte> unknown2 = new List<byte>();
            unknown2.AddRange(this.b.objects.Unknown2);
            unknown2.Add(0);
            this.b.objects.Unknown2 = unknown2.ToArray();

            this.Invalidate();
        }

        /// <summary>
        /// Removes the picked object from all five arrays at the same index, so later objects shift
        /// down by one and keep their pairing; it does nothing when no object is picked.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            if (objselected != -1)
            {
                this.b.header.nrObject--;
                List<int> cells = new List<int>();
                cells.AddRange(this.b.objects.Cell);
                cells.RemoveAt(objselected);
                this.b.objects.Cell = cells.ToArray();

                List<int> x = new List<int>();
                x.AddRange(this.b.objects.X);
                x.RemoveAt(objselected);
                this.b.objects.X = x.ToArray();

                List<byte> unknown1 = new List<byte>();
                unknown1.AddRange(this.b.objects.Unknown1);
                unknown1.RemoveAt(objselected);
                this.b.objects.Unknown1 = unknown1.ToArray();

                List<int> y = new List<int>();
                y.AddRange(this.b.objects.Y);
                y.RemoveAt(objselected);
                this.b.objects.Y = y.ToArray();

                List<byte> unknown2 = new List<byte>();
                unknown2.AddRange(this.b.objects.Unknown2);
                unknown2.RemoveAt(objselected);
                this.b.objects.Unknown2 = unknown2.ToArray();

                // The object is gone, so nothing is selected, as after a click on empty space.
                objselected = -1;
                propertyGridEx1.Item[1].Value = 0;
                propertyGridEx1.Item[1].IsReadOnly = true;
                propertyGridEx1.Item[2].Value = 0;
                propertyGridEx1.Item[2].IsReadOnly = true;
                propertyGridEx1.Item[3].Value = 0;
                propertyGridEx1.Item[3].IsReadOnly = true;
                propertyGridEx1.Refresh();
                this.Invalidate();
            }
        }
    }
}
