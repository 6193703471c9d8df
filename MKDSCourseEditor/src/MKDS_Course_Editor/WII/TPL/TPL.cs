/*
 * Reads a big-endian texture file, decodes every listed image, with its palette if it has one,
 * into a bitmap up front and lists them; choosing an entry shows that bitmap.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MKDS_Course_Editor.GCN;

namespace MKDS_Course_Editor.WII.TPL
{
    /// <summary>
    /// Shows the images of a Wii texture palette file (.tpl): a table of image and palette headers,
    /// each image in one of the GameCube texture formats.
    /// </summary>
    public partial class TPL : Form
    {
        List<Bitmap> images = new List<Bitmap>();

        public TPL(string path)
        {
            InitializeComponent();
            byte[] d = File.ReadAllBytes(path);
            Text = Path.GetFileName(path);
            int count = (int)BigEndian.U32(d, 4), table = (int)BigEndian.U32(d, 8);
            for (int i = 0; i < count; i++)
            {
                // Table entries are 8 bytes each: the offset of the image header, then the offset
                // of its palette header.
                int image = (int)BigEndian.U32(d, table + i * 8), pal = (int)BigEndian.U32(d, table + i * 8 + 4);
                int format = (int)BigEndian.U32(d, image + 4);
                // A palette offset of zero means no palette, so the decoder gets an empty array.
                int[] palette = pal == 0 ? new int[0] : GXTexture.Palette(d, (int)BigEndian.U32(d, pal + 8), (int)BigEndian.U32(d, pal + 4), BigEndian.U16(d, pal));
                images.Add(GXTexture.Decode(d, (int)BigEndian.U32(d, image + 8), format, BigEndian.U16(d, image + 2), BigEndian.U16(d, image), palette));
                listBox1.Items.Add(i + ": " + images[i].Width + "x" + images[i].Height + ", " + GXTexture.Names[format]);
            }
            // Selecting the first entry fires the handler so an image shows at once; an empty file
            // selects nothing.
            if (count > 0) listBox1.SelectedIndex = 0;
        }

        private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            pictureBox1.Image = images[listBox1.SelectedIndex];
        }
    }
}
