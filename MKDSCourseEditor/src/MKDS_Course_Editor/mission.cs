using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Editor for a mission (.mr) file: its little-endian 32-bit values, a row each with its offset.
    /// Bytes after the last whole value are kept as they are.
    /// </summary>
    public partial class mission : Form
    {
        private string path;
        private byte[] file;

        public mission(string path)
        {
            InitializeComponent();
            this.path = path;
            file = File.ReadAllBytes(path);
            for (int i = 0; i + 4 <= file.Length; i += 4)
                dataGridView1.Rows.Add(i.ToString("X4"), BitConverter.ToInt32(file, i));
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            List<byte> data = new List<byte>();
            foreach (DataGridViewRow row in dataGridView1.Rows)
                data.AddRange(BitConverter.GetBytes(Convert.ToInt32(row.Cells[1].Value)));
            for (int i = data.Count; i < file.Length; i++)
                data.Add(file[i]);
            File.WriteAllBytes(path, data.ToArray());
        }
    }
}
