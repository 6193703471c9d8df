/*
 * Loads a file as consecutive 32-bit unsigned values, one grid row each with its index, and on
 * Save writes every row's Time cell back over the same file in row order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Editor for staff_ghost_time.bin: one little-endian 32-bit time per course, a row each.
    /// </summary>
    public partial class StaffGhostTime : Form
    {
        private string path;

        public StaffGhostTime(string path)
        {
            InitializeComponent();
            this.path = path;
            byte[] file = File.ReadAllBytes(path);
            // Trailing 1 to 3 bytes are dropped: a 10-byte file gives two rows, and saving then
            // writes 8 bytes.
            for (int i = 0; i + 4 <= file.Length; i += 4)
                dataGridView1.Rows.Add(i / 4, BitConverter.ToUInt32(file, i));
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            List<byte> file = new List<byte>();
            foreach (DataGridViewRow row in dataGridView1.Rows)
                file.AddRange(BitConverter.GetBytes(Convert.ToUInt32(row.Cells[1].Value)));
            File.WriteAllBytes(path, file.ToArray());
        }
    }
}
