/*
 * Builds one bitmap from tile data, a colour list and an optional screen map, and shows it in an
 * auto-sized picture box inside a scrolling control. SetData stores the three arrays, and SetData
 * and the Bpp8 and TileWidth setters each redraw at once. Render wraps the arrays in the plugin's
 * palette and character structures and passes them to Tinke routines that split the tiles, reorder
 * them by the map and draw the image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PluginInterface;

namespace MKDS_Course_Editor.UI
{
    /// <summary>
    /// Shows tile graphics with a palette, in screen map order when there is one, TileWidth
    /// tiles a row.
    /// </summary>
    public partial class GraphicsControl : UserControl
    {
        public enum GraphicsType
        {
            /// <summary>Bare character data, palette and map without any file header.</summary>
            Raw
        }

        private byte[] graphics;
        private Color[] palette;
        private byte[] screen;
        private bool bpp8 = false;
        private int tileWidth = 32;

        public GraphicsControl()
        {
            InitializeComponent();
        }

        public void SetData(byte[] graphics, Color[] palette, byte[] screen)
        {
            this.graphics = graphics;
            this.palette = palette;
            this.screen = screen;
            Render();
        }

        public bool Bpp8
        {
            get { return bpp8; }
            set { bpp8 = value; Render(); }
        }

        public int TileWidth
        {
            get { return tileWidth; }
            set { tileWidth = value; Render(); }
        }

        private void Render()
        {
            // Setting Bpp8 or TileWidth before SetData only stores the value; nothing is drawn
            // until graphics is set.
            if (graphics == null)
                return;
            ColorDepth depth = bpp8 ? ColorDepth.Depth8Bit : ColorDepth.Depth4Bit;
            int perPalette = bpp8 ? 256 : 16;
            NCLR nclr = new NCLR();
            nclr.pltt = new TTLP();
            nclr.pltt.profundidad = depth;
            // Colours are cut into banks of 16 (4-bit) or 256 (8-bit), rounding up: 40 colours at
            // 4-bit give banks of 16, 16 and 8, and an empty palette still yields one empty bank.
            nclr.pltt.paletas = new NTFP[Math.Max(1, (palette.Length + perPalette - 1) / perPalette)];
            for (int i = 0; i < nclr.pltt.paletas.Length; i++)
            {
                nclr.pltt.paletas[i] = new NTFP();
                nclr.pltt.paletas[i].colores = new Color[Math.Max(0, Math.Min(perPalette, palette.Length - i * perPalette))];
                Array.Copy(palette, i * perPalette, nclr.pltt.paletas[i].colores, 0, nclr.pltt.paletas[i].colores.Length);
            }

            NCGR ncgr = new NCGR();
            ncgr.rahc = new RAHC();
            ncgr.rahc.depth = depth;
            ncgr.rahc.tileData = Tinke.Imagen_NCGR.Leer_Tiles(graphics, depth);
            if (screen != null)
            {
                NSCR nscr = new NSCR();
                nscr.section = new NRCS();
                // Each map entry is two bytes; an odd last byte is ignored.
                nscr.section.mapData = new ushort[screen.Length / 2];
                for (int i = 0; i < nscr.section.mapData.Length; i++)
                    nscr.section.mapData[i] = BitConverter.ToUInt16(screen, i * 2);
                ncgr.rahc.tileData = Tinke.Imagen_NSCR.Modificar_Tile(nscr, ncgr.rahc.tileData);
            }
            ncgr.rahc.nTilesX = (ushort)tileWidth;
            // Rows round up: 100 tiles at 32 a row give 4 rows.
            ncgr.rahc.nTilesY = (ushort)((ncgr.rahc.tileData.tiles.Length + tileWidth - 1) / tileWidth);
            pictureBox1.Image = Tinke.Imagen_NCGR.Crear_Imagen(ncgr, nclr);
        }
    }
}
