using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Makes a course picture: a picture becomes a palette, graphic and screen (NCLR, NCGR, NSCR)
    /// with one name, and the files written are read back and shown.
    /// </summary>
    public partial class CoursePictureGenerator : Form
    {
        private Bitmap picture;

        public CoursePictureGenerator()
        {
            InitializeComponent();
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
            {
                picture = new Bitmap(Image.FromFile(openFileDialog1.FileName));
                pictureBox1.Image = picture;
                toolStripButton2.Enabled = true;
            }
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK && saveFileDialog1.FileName.Length > 0)
            {
                string name = Path.Combine(Path.GetDirectoryName(saveFileDialog1.FileName), Path.GetFileNameWithoutExtension(saveFileDialog1.FileName));
                NSCR_Creator.Generate(picture, name + ".nclr", name + ".ncgr", name + ".nscr", false, null);

                PluginInterface.NCGR ncgr = Tinke.Imagen_NCGR.Leer(name + ".ncgr");
                PluginInterface.NSCR nscr = Tinke.Imagen_NSCR.Leer(name + ".nscr");
                ncgr.rahc.tileData = Tinke.Imagen_NSCR.Modificar_Tile(nscr, ncgr.rahc.tileData);
                ncgr.rahc.nTilesX = (ushort)(nscr.section.width / 8);
                ncgr.rahc.nTilesY = (ushort)(nscr.section.height / 8);
                pictureBox1.Image = Tinke.Imagen_NCGR.Crear_Imagen(ncgr, Tinke.Imagen_NCLR.Leer(name + ".nclr"));
                toolStripLabel1.Text = "Written " + Path.GetFileName(name) + ".nclr, .ncgr, .nscr";
            }
        }
    }
}
