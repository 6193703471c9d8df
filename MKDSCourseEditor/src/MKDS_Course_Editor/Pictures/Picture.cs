/*
 * Opens a form that reads a graphic file, a palette file converted from BGR555 and an optional
 * screen file, and hands them to a GraphicsControl for display. Two drop-downs set the colour
 * depth and the number of tiles drawn per row.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MKDS_Course_Editor.Pictures
{
    /// <summary>
    /// Viewer of a picture kept as separate graphic, palette and (optional) screen files.
    /// </summary>
    public partial class Picture : Form
    {
        public Picture(string graphics, string palette, UI.GraphicsControl.GraphicsType type, string screen)
        {
            InitializeComponent();
            Text = Path.GetFileName(graphics);
            // Setting these indexes fires the change handlers, so 4 bpp and 32 tiles a row reach
            // the control before SetData.
            toolStripComboBox1.SelectedIndex = 0;
            toolStripComboBox2.SelectedIndex = 2;
            // A null screen path passes null, so no screen map is given.
            graphicsControl1.SetData(File.ReadAllBytes(graphics), Tinke.Convertir.BGR555(File.ReadAllBytes(palette)),
                screen == null ? null : File.ReadAllBytes(screen));
        }

        private void toolStripComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            graphicsControl1.Bpp8 = toolStripComboBox1.SelectedIndex == 1;
        }

        private void toolStripComboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The drop-down items are numeric strings, so parsing always succeeds.
            graphicsControl1.TileWidth = int.Parse((string)toolStripComboBox2.SelectedItem);
        }
    }
}
