/*
 * Shows a single SWAV file's fields and plays it, and its static ShowInfo and Play also serve the
 * STRM and SWAR viewers. Play stops whatever the output is sounding, then feeds the converted
 * WAV's bytes to it from memory. Each form owns one WaveOutput and disposes it on closing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using NAudio.Wave;
using SoundOutput;

namespace MKDS_Course_Editor
{
    public partial class swav : Form
    {
        /// <summary>
        /// Indexed by a stored wave type number; callers show the raw number for values past the
        /// end.
        /// </summary>
        internal static readonly string[] WaveTypes = { "PCM8", "PCM16", "IMA-ADPCM" };
        SDAT.SWAV.ArchivoSWAV file;
        WaveOutput output = new WaveOutput();

        public swav(string path)
        {
            InitializeComponent();
            file = SDAT.SWAV.LeerArchivo(path);
            ShowInfo(listView1, file);
        }

        /// <summary>Lists a wave's properties (also for the waves of a SWAR).</summary>
        internal static void ShowInfo(ListView list, SDAT.SWAV.ArchivoSWAV wave)
        {
            // Clearing first lets the SWAR viewer call this on every selection without piling up
            // rows.
            list.Items.Clear();
            list.Items.Add("Wave type").SubItems.Add(wave.nWaveType < WaveTypes.Length ? WaveTypes[wave.nWaveType] : wave.nWaveType.ToString());
            list.Items.Add("Loop").SubItems.Add((wave.bLoop != 0).ToString());
            list.Items.Add("Sample rate").SubItems.Add(wave.nSampleRate + " Hz");
            list.Items.Add("Time").SubItems.Add(wave.nTime.ToString());
            list.Items.Add("Loop offset").SubItems.Add(wave.nLoopOffset.ToString());
            list.Items.Add("Non-loop length").SubItems.Add(wave.nNonLoopLen.ToString());
            list.Items.Add("Data size").SubItems.Add(wave.data.Length + " bytes");
        }

        /// <summary>Plays a WAV on the wave output.</summary>
        internal static void Play(WaveOutput output, SDAT.WAV.ArchivoWAV wav)
        {
            output.Stop();
            // RawSourceWaveStream reads the data array as bare samples, so the format must come
            // from the WAV's rate, bit depth and channel count.
            output.Init(new RawSourceWaveStream(new MemoryStream(wav.data), new WaveFormat((int)wav.sampleRate, wav.bitsPerSample, wav.channels)));
            output.Play();
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            Play(output, SDAT.SWAV.ConvertirAWAV(file));
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            output.Stop();
        }

        private void swav_FormClosing(object sender, FormClosingEventArgs e)
        {
            output.Dispose();
        }
    }
}
