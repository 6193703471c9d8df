/*
 * Reads the whole file into memory once and shows it in a virtual-mode grid: column 0 holds the
 * row offset, columns 1-16 the bytes and column 17 the text. The grid fetches every cell through
 * CellValueNeeded and returns edits through CellValuePushed, which change the same array that Save
 * writes out, so nothing reaches disk before Save.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Shows a file's bytes 16 a row, in hex and as text; a hex cell can be changed and Save
    /// writes the file back.
    /// </summary>
    public partial class HexEditor : Form
    {
        string path;
        byte[] data;

        public HexEditor(string path)
        {
            InitializeComponent();
            this.path = path;
            data = File.ReadAllBytes(path);
            Text = Path.GetFileName(path) + " - Hex Editor";
            // Each insert at i + 1 pushes the designer's text column one place right, so after 16
            // inserts it sits at index 17, which both handlers rely on.
            for (int i = 0; i < 16; i++)
                dataGridView1.Columns.Insert(i + 1, new DataGridViewTextBoxColumn { HeaderText = i.ToString("X2"), Width = 26, MaxInputLength = 2 });
            // Rounds up: a 20-byte file gives (20 + 15) / 16 = 2 rows, the last holding 4 bytes;
            // an empty file gives no rows.
            dataGridView1.RowCount = (data.Length + 15) / 16;
        }

        private void dataGridView1_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            int start = e.RowIndex * 16;
            if (e.ColumnIndex == 0)
                e.Value = start.ToString("X8");
            else if (e.ColumnIndex == 17)
            {
                StringBuilder text = new StringBuilder();
                // Stops at the end of the data, so the last row's text can be shorter; bytes
                // outside 0x20-0x7E show as '.'.
                for (int i = start; i < Math.Min(start + 16, data.Length); i++)
                    text.Append(data[i] >= 0x20 && data[i] < 0x7F ? (char)data[i] : '.');
                e.Value = text.ToString();
            }
            else if (start + e.ColumnIndex - 1 < data.Length)
                e.Value = data[start + e.ColumnIndex - 1].ToString("X2");
        }

        /// <summary>A cell takes a hex byte; anything else leaves the byte as it was.</summary>
        private void dataGridView1_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            // Column c of row r is byte r * 16 + c - 1; row 2, column 5 is offset 36.
            int offset = e.RowIndex * 16 + e.ColumnIndex - 1;
            byte value;
            if (offset < data.Length && byte.TryParse(Convert.ToString(e.Value), NumberStyles.HexNumber, null, out value))
                data[offset] = value;
            // Redraws the row so the text column follows the change and a rejected entry shows the
            // old byte again.
            dataGridView1.InvalidateRow(e.RowIndex);
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // Commits a cell still being edited, so its value is pushed into data before the
            // write.
            dataGridView1.EndEdit();
            File.WriteAllBytes(path, data);
        }
    }
}
