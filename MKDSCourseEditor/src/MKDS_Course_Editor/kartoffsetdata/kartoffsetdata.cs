using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MKDS_Course_Editor.kartoffsetdata
{
    /// <summary>
    /// Editor for kartoffsetdata.bin: its offsets as X, Y, Z rows of little-endian 32-bit fixed-point
    /// values with 12 fraction bits (4096 is 1.0). Bytes after the last whole row are kept as they are.
    /// </summary>
    public partial class kartoffsetdata : Form
    {
        private string path;
        private byte[] file;

        public kartoffsetdata(string path)
        {
            InitializeComponent();
            this.path = path;
            file = File.ReadAllBytes(path);
            for (int i = 0; i + 12 <= file.Length; i += 12)
                dataGridView1.Rows.Add(BitConverter.ToInt32(file, i) / 4096f, BitConverter.ToInt32(file, i + 4) / 4096f, BitConverter.ToInt32(file, i + 8) / 4096f);
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            List<byte> data = new List<byte>();
            foreach (DataGridViewRow row in dataGridView1.Rows)
                for (int i = 0; i < 3; i++)
                    data.AddRange(BitConverter.GetBytes((int)Math.Round(Convert.ToSingle(row.Cells[i].Value) * 4096)));
            for (int i = data.Count; i < file.Length; i++)
                data.Add(file[i]);
            File.WriteAllBytes(path, data.ToArray());
        }
    }
}
