// Replacement of the Tinke image plug-in: the views of palettes, graphics, cells and animations, and the plug-in host.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PluginInterface;

namespace Tinke
{
    /// <summary>Plug-in host; the views need nothing from it.</summary>
    public class PluginHost
    {
    }

    /// <summary>Shows every palette of a file, one row of 16 swatches after another.</summary>
    public class iNCLR : UserControl
    {
        public iNCLR(NCLR paleta)
        {
            List<Color> colors = new List<Color>();
            foreach (NTFP p in paleta.pltt.paletas)
                colors.AddRange(p.colores);
            int rows = Math.Max(1, (colors.Count + 15) / 16);
            Bitmap bmp = new Bitmap(16 * 16, rows * 16);
            Graphics g = Graphics.FromImage(bmp);
            for (int i = 0; i < colors.Count; i++)
            {
                g.FillRectangle(new SolidBrush(colors[i]), (i % 16) * 16, (i / 16) * 16, 16, 16);
                g.DrawRectangle(Pens.Gray, (i % 16) * 16, (i / 16) * 16, 15, 15);
            }
            g.Dispose();

            Label info = new Label();
            info.AutoSize = true;
            info.Location = new Point(3, 3);
            info.Text = paleta.pltt.paletas.Length + " palette(s), " +
                (paleta.pltt.profundidad == ColorDepth.Depth8Bit ? "256" : "16") + " colours";
            PictureBox pic = new PictureBox();
            pic.Location = new Point(3, 22);
            pic.SizeMode = PictureBoxSizeMode.AutoSize;
            pic.Image = bmp;
            Controls.Add(info);
            Controls.Add(pic);
            AutoScroll = true;
            Dock = DockStyle.Fill;
        }
    }

    /// <summary>
    /// Shows a graphic and lets its pixels be painted: pick a colour in the palette strip, then
    /// click the picture. Each change raises tilechange with tile holding the edited graphic.
    /// </summary>
    public class iNCGR : UserControl
    {
        public NCGR tile;
        NCLR paleta;
        public event EventHandler tilechange;

        PictureBox pic = new PictureBox();
        PictureBox strip = new PictureBox();
        NumericUpDown zoom = new NumericUpDown();
        NumericUpDown nPal = new NumericUpDown();
        byte colorIndex = 1;

        public iNCGR()
        {
            FlowLayoutPanel top = new FlowLayoutPanel();
            top.Dock = DockStyle.Top;
            top.Height = 28;
            zoom.Minimum = 1; zoom.Maximum = 8; zoom.Value = 2; zoom.Width = 40;
            zoom.ValueChanged += delegate { Dibujar(); };
            nPal.Width = 40;
            nPal.ValueChanged += delegate { Dibujar(); };
            strip.SizeMode = PictureBoxSizeMode.AutoSize;
            strip.MouseClick += strip_MouseClick;
            top.Controls.Add(new Label() { Text = "Zoom", AutoSize = true, Margin = new Padding(3, 6, 0, 0) });
            top.Controls.Add(zoom);
            top.Controls.Add(new Label() { Text = "Palette", AutoSize = true, Margin = new Padding(3, 6, 0, 0) });
            top.Controls.Add(nPal);
            top.Controls.Add(strip);

            Panel view = new Panel();
            view.Dock = DockStyle.Fill;
            view.AutoScroll = true;
            pic.SizeMode = PictureBoxSizeMode.StretchImage;
            pic.MouseDown += pic_MouseDown;
            view.Controls.Add(pic);
            Controls.Add(view);
            Controls.Add(top);
        }

        public iNCGR(NCGR tile, NCLR paleta) : this()
        {
            this.tile = tile;
            this.paleta = paleta;
            nPal.Maximum = paleta.pltt.paletas.Length - 1;
            Dock = DockStyle.Fill;
            Dibujar();
        }

        void Dibujar()
        {
            if (tile == null)
                return;
            Bitmap bmp = Imagen_NCGR.Crear_Imagen(tile, paleta);
            pic.Image = bmp;
            pic.Size = new Size(bmp.Width * (int)zoom.Value, bmp.Height * (int)zoom.Value);

            Color[] colors = Imagen_NCLR.Paleta(paleta, (int)nPal.Value);
            Bitmap s = new Bitmap(Math.Max(1, Math.Min(colors.Length, 16) * 12), Math.Max(1, (colors.Length + 15) / 16 * 12));
            Graphics g = Graphics.FromImage(s);
            for (int i = 0; i < colors.Length; i++)
                g.FillRectangle(new SolidBrush(colors[i]), (i % 16) * 12, (i / 16) * 12, 12, 12);
            if (colorIndex < colors.Length)
                g.DrawRectangle(Pens.Red, (colorIndex % 16) * 12, (colorIndex / 16) * 12, 11, 11);
            g.Dispose();
            strip.Image = s;
        }

        void strip_MouseClick(object sender, MouseEventArgs e)
        {
            colorIndex = (byte)((e.Y / 12) * 16 + e.X / 12);
            Dibujar();
        }

        void pic_MouseDown(object sender, MouseEventArgs e)
        {
            if (tile == null || e.Button != MouseButtons.Left)
                return;
            int x = e.X / (int)zoom.Value, y = e.Y / (int)zoom.Value;
            int w = pic.Image.Width / 8;
            int n = (y / 8) * w + x / 8;
            if (n >= tile.rahc.tileData.tiles.Length)
                return;
            tile.rahc.tileData.tiles[n][(y % 8) * 8 + x % 8] = colorIndex;
            Dibujar();
            if (tilechange != null)
                tilechange(this, EventArgs.Empty);
        }
    }

    /// <summary>Lists the cells of a cell file and draws the chosen one.</summary>
    public class iNCER : UserControl
    {
        NCER ncer;
        NCGR tile;
        NCLR paleta;
        ComboBox cells = new ComboBox();
        PictureBox pic = new PictureBox();

        public iNCER(NCER ncer, NCGR tile, NCLR paleta)
        {
            this.ncer = ncer;
            this.tile = tile;
            this.paleta = paleta;
            cells.DropDownStyle = ComboBoxStyle.DropDownList;
            cells.Location = new Point(3, 3);
            for (int i = 0; i < ncer.cebk.banks.Length; i++)
                cells.Items.Add("Cell " + i);
            cells.SelectedIndexChanged += delegate {
                pic.Image = Imagen_NCER.Obtener_Imagen(ncer.cebk.banks[cells.SelectedIndex], ncer.cebk.block_size,
                    tile, paleta, true, false, false, true, true);
            };
            pic.Location = new Point(3, 30);
            pic.SizeMode = PictureBoxSizeMode.AutoSize;
            Controls.Add(cells);
            Controls.Add(pic);
            AutoScroll = true;
            Dock = DockStyle.Fill;
            if (cells.Items.Count > 0)
                cells.SelectedIndex = 0;
        }
    }

    /// <summary>Plays the animations of an animation file with the cells they name.</summary>
    public class iNANR : UserControl
    {
        NANR nanr;
        NCER ncer;
        NCGR tile;
        NCLR paleta;
        ComboBox anis = new ComboBox();
        Button play = new Button();
        PictureBox pic = new PictureBox();
        Timer timer = new Timer();
        int frame;

        public iNANR(NCLR paleta, NCGR tile, NCER ncer, NANR nanr)
        {
            this.paleta = paleta;
            this.tile = tile;
            this.ncer = ncer;
            this.nanr = nanr;
            anis.DropDownStyle = ComboBoxStyle.DropDownList;
            anis.Location = new Point(3, 3);
            for (int i = 0; i < nanr.abnk.anis.Length; i++)
                anis.Items.Add("Animation " + i);
            anis.SelectedIndexChanged += delegate { frame = 0; Mostrar(); };
            play.Location = new Point(130, 2);
            play.Text = "Play";
            play.Click += delegate {
                timer.Enabled = !timer.Enabled;
                play.Text = timer.Enabled ? "Stop" : "Play";
            };
            timer.Tick += delegate {
                Animation ani = nanr.abnk.anis[anis.SelectedIndex];
                frame = ani.nFrames == 0 ? 0 : (frame + 1) % ani.nFrames;
                Mostrar();
            };
            pic.Location = new Point(3, 30);
            pic.SizeMode = PictureBoxSizeMode.AutoSize;
            Controls.Add(anis);
            Controls.Add(play);
            Controls.Add(pic);
            AutoScroll = true;
            Dock = DockStyle.Fill;
            if (anis.Items.Count > 0)
                anis.SelectedIndex = 0;
        }

        void Mostrar()
        {
            Animation ani = nanr.abnk.anis[anis.SelectedIndex];
            if (ani.nFrames == 0)
                return;
            Frame f = ani.frames[frame];
            if (f.nCell < ncer.cebk.banks.Length)
                pic.Image = Imagen_NCER.Obtener_Imagen(ncer.cebk.banks[f.nCell], ncer.cebk.block_size,
                    tile, paleta, false, false, false, true, true);
            // Durations count 60ths of a second.
            timer.Interval = Math.Max(1, f.duration * 1000 / 60);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
