/*
 * Lists each wave in a SWAR archive, shows the selected wave's fields through swav.ShowInfo and
 * plays it on a form-owned WaveOutput. All waves are converted once, and the list index picks the
 * array entry.
 */
using System;
using System.Windows.Forms;
using SoundOutput;

namespace MKDS_Course_Editor
{
    public partial class swar : Form
    {
        SDAT.SWAV.ArchivoSWAV[] waves;
        WaveOutput output = new WaveOutput();

        public swar(string path)
        {
            InitializeComponent();
            waves = SDAT.SWAR.ConvertirASWAV(SDAT.SWAR.LeerArchivo(path));
            for (int i = 0; i < waves.Length; i++)
                listBox1.Items.Add("SWAV" + i.ToString("00"));
            // Setting index 0 fires SelectedIndexChanged, so the first wave's fields show at once;
            // an empty archive leaves nothing selected.
            if (waves.Length > 0) listBox1.SelectedIndex = 0;
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBox1.SelectedIndex >= 0) swav.ShowInfo(listView1, waves[listBox1.SelectedIndex]);
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // With no selection the index is -1, which would fall outside the array.
            if (listBox1.SelectedIndex >= 0) swav.Play(output, SDAT.SWAV.ConvertirAWAV(waves[listBox1.SelectedIndex]));
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            output.Stop();
        }

        private void swar_FormClosing(object sender, FormClosingEventArgs e)
        {
            output.Dispose();
        }
    }
}
