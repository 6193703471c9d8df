using System.IO;
using System.Windows.Forms;

namespace MKDS_Course_Editor.GCN.BTI
{
    /// <summary>
    /// Shows a GameCube texture (.bti): a 32-byte header, then the image and its palette.
    /// </summary>
    public partial class BTI : Form
    {
        public BTI(string path)
        {
            InitializeComponent();
            byte[] d = File.ReadAllBytes(path);
            Text = Path.GetFileName(path);
            pictureBox1.Image = GXTexture.ReadBti(d, 0);
            label1.Text = pictureBox1.Image.Width + "x" + pictureBox1.Image.Height + ", " + GXTexture.Names[d[0]];
        }
    }
}
