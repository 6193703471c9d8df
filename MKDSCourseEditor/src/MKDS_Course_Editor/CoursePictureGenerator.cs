/*
 * Opens a picture, shows it, and on Generate passes it to NSCR_Creator.Generate to write an .nclr,
 * .ncgr and .nscr under one chosen base name. Generate starts disabled and is enabled only once a
 * picture has loaded, so picture is set before it is used.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Makes a course picture: a picture becomes a palette, graphic and screen (NCLR, NCGR, NSCR)
    /// with one name.
    /// </summary>
    public partial class CoursePictureGenerator : Form
    {
        /// <summary>
        /// The last opened picture; each open replaces it, and Generate reads it.
        /// </summary>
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
                // Removing the extension gives the shared base name, so "course.nscr" becomes
                // "course" and the three files are "course.nclr", "course.ncgr" and "course.nscr".
                string name = Path.ChangeExtension(saveFileDialog1.FileName, null);
                NSCR_Creator.Generate(picture, name + ".nclr", name + ".ncgr", name + ".nscr", false, null);
                toolStripLabel1.Text = "Written " + Path.GetFileName(name) + ".nclr, .ncgr, .nscr";
            }
        }
    }
}
