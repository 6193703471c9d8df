using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MKDS_Course_Editor.BN_L
{
    /// <summary>
    /// Test form for the BN?L layout files that the layout editor reads: lists the objects of a
    /// BNCL (stamp JNCL: position and cell) or of a BNBL (stamp JNBL: position and box size).
    /// </summary>
    public partial class BN_L : Form
    {
        public BN_L()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both layouts hold a 4-byte stamp, 2 skipped bytes and a 16-bit object count; each object
        /// starts with X, a skipped byte, Y and a skipped byte, then a 32-bit cell (BNCL) or a
        /// width and a height byte (BNBL).
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            listView1.Items.Clear();
            EndianBinaryReader reader = new EndianBinaryReader(File.OpenRead(openFileDialog1.FileName), Endianness.LittleEndian);
            string stamp = reader.ReadString(Encoding.ASCII, 4);
            if (stamp == "JNCL" || stamp == "JNBL")
            {
                reader.ReadBytes(2);
                int count = reader.ReadInt16();
                for (int i = 0; i < count; i++)
                {
                    ListViewItem item = listView1.Items.Add(i.ToString());
                    item.SubItems.Add(reader.ReadByte().ToString());
                    reader.ReadByte();
                    item.SubItems.Add(reader.ReadByte().ToString());
                    reader.ReadByte();
                    item.SubItems.Add(stamp == "JNCL" ? "Cell " + reader.ReadInt32() : reader.ReadByte() + " x " + reader.ReadByte());
                }
                Text = "Test Form - " + Path.GetFileName(openFileDialog1.FileName);
            }
            else
                MessageBox.Show("This isn't a BNCL or BNBL file.");
            reader.Close();
        }
    }
}
