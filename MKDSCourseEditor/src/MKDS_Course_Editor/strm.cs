/*
 * Shows one stream file's header fields in a two-column list and plays the stream on a WaveOutput
 * that the form owns. Each Play click converts the file to WAV again, and the Stop button and form
 * closing act on that same output.
 */
using System;
using System.Windows.Forms;
using SoundOutput;

namespace MKDS_Course_Editor
{
    public partial class strm : Form
    {
        SDAT.STRM.sSTRM file;
        WaveOutput output = new WaveOutput();

        public strm(string path)
        {
            InitializeComponent();
            file = SDAT.STRM.LeerArchivo(path);
            // A type inside swav.WaveTypes shows by name and any other value shows as its number,
            // so 1 gives PCM16 and 5 gives 5.
            listView1.Items.Add("Wave type").SubItems.Add(file.waveType < swav.WaveTypes.Length ? swav.WaveTypes[file.waveType] : file.waveType.ToString());
            listView1.Items.Add("Loop").SubItems.Add((file.loop != 0).ToString());
            listView1.Items.Add("Channels").SubItems.Add(file.channels.ToString());
            listView1.Items.Add("Sample rate").SubItems.Add(file.sampleRate + " Hz");
            listView1.Items.Add("Time").SubItems.Add(file.time.ToString());
            listView1.Items.Add("Loop offset").SubItems.Add(file.loopOffset.ToString());
            listView1.Items.Add("Samples").SubItems.Add(file.nSamples.ToString());
            listView1.Items.Add("Blocks").SubItems.Add(file.nBlocks.ToString());
            listView1.Items.Add("Block length").SubItems.Add(file.blockLength.ToString());
            // Duration is samples over rate: 441000 samples at 44100 Hz is 10 s, shown as
            // 0:10.000. A zero rate divides by 1 instead, since infinity would make
            // TimeSpan.FromSeconds throw.
            listView1.Items.Add("Length").SubItems.Add(TimeSpan.FromSeconds((double)file.nSamples / Math.Max(1, (int)file.sampleRate)).ToString(@"m\:ss\.fff"));
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            swav.Play(output, SDAT.STRM.ConvertirAWAV(file));
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            output.Stop();
        }

        private void strm_FormClosing(object sender, FormClosingEventArgs e)
        {
            output.Dispose();
        }
    }
}
