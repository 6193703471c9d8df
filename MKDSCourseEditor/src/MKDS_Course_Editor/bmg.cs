using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Message (.bmg) editor: the messages of a little-endian MESGbmg1 file in UTF-16, a row each.
    /// An escape sequence (0x1A, its length in bytes, its data) shows as its bytes after the 0x1A in
    /// hex between braces. file_ holds the file's bytes, rebuilt on Save.
    /// </summary>
    public partial class bmg : Form
    {
        public byte[] file_;
        private string path;

        public bmg(string path)
        {
            InitializeComponent();
            this.path = path;
            file_ = File.ReadAllBytes(path);
            int inf = Section("INF1"), dat = Section("DAT1");
            int count = BitConverter.ToUInt16(file_, inf + 8), size = BitConverter.ToUInt16(file_, inf + 10);
            for (int i = 0; i < count; i++)
                dataGridView1.Rows.Add(i, Read(dat + 8 + BitConverter.ToInt32(file_, inf + 16 + i * size)));
        }

        /// <summary>
        /// The offset of the section with the given ID; sections follow the 0x20-byte header.
        /// </summary>
        private int Section(string id)
        {
            int o = 0x20;
            while (Encoding.ASCII.GetString(file_, o, 4) != id)
                o += BitConverter.ToInt32(file_, o + 4);
            return o;
        }

        private string Read(int o)
        {
            StringBuilder s = new StringBuilder();
            for (char c; (c = (char)BitConverter.ToUInt16(file_, o)) != 0; o += 2)
            {
                if (c == 0x1A)
                {
                    int n = file_[o + 2];
                    s.Append("{" + BitConverter.ToString(file_, o + 2, n - 2).Replace("-", "") + "}");
                    o += n - 2;
                }
                else
                    s.Append(c);
            }
            return s.ToString();
        }

        private static void Write(BinaryWriter w, string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                int end = text.IndexOf('}', i);
                if (text[i] == '{' && end > i)
                {
                    w.Write((ushort)0x1A);
                    for (int j = i + 1; j + 1 < end; j += 2)
                        w.Write(Convert.ToByte(text.Substring(j, 2), 16));
                    i = end;
                }
                else
                    w.Write((ushort)text[i]);
            }
            w.Write((ushort)0);
        }

        /// <summary>
        /// Rebuilds DAT1 from the rows and points the INF1 entries at it; other sections are kept.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            int inf = Section("INF1"), dat = Section("DAT1");
            int size = BitConverter.ToUInt16(file_, inf + 10);
            byte[] info = new byte[BitConverter.ToInt32(file_, inf + 4)];
            Array.Copy(file_, inf, info, 0, info.Length);
            MemoryStream text = new MemoryStream();
            BinaryWriter tw = new BinaryWriter(text);
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                Array.Copy(BitConverter.GetBytes((int)text.Position), 0, info, 16 + row.Index * size, 4);
                Write(tw, Convert.ToString(row.Cells[1].Value));
            }
            while ((text.Length + 8) % 32 != 0)
                tw.Write((byte)0);

            MemoryStream o = new MemoryStream();
            BinaryWriter w = new BinaryWriter(o);
            w.Write(file_, 0, 0x20);
            for (int k = 0, s = 0x20, n; k < BitConverter.ToInt32(file_, 0xC); k++, s += n)
            {
                n = BitConverter.ToInt32(file_, s + 4);
                if (s == inf)
                    w.Write(info);
                else if (s == dat)
                {
                    w.Write(Encoding.ASCII.GetBytes("DAT1"));
                    w.Write((int)text.Length + 8);
                    w.Write(text.ToArray());
                }
                else
                    w.Write(file_, s, n);
            }
            file_ = o.ToArray();
            Array.Copy(BitConverter.GetBytes(file_.Length), 0, file_, 8, 4);
            File.WriteAllBytes(path, file_);
        }
    }
}
