using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NAudio.Wave;
using SoundOutput;

namespace MKDS_Course_Editor.GCN.THP
{
    /// <summary>
    /// Plays a THP video: each frame holds a JPEG picture and, when the file has an audio component,
    /// a block of DSP-ADPCM sound. The frames are shown at the file's frame rate, over and over; the
    /// sound goes to the wave output.
    /// </summary>
    public partial class THPPlayer : Form
    {
        byte[] d;
        /// <summary>Each frame's picture: its offset and size.</summary>
        List<int> pictures = new List<int>(), pictureSizes = new List<int>();
        int frame;
        WaveOutput output = new WaveOutput();

        public THPPlayer(string path)
        {
            InitializeComponent();
            d = File.ReadAllBytes(path);
            Text = Path.GetFileName(path);
            float fps = BigEndian.F32(d, 0x10);
            int count = (int)BigEndian.U32(d, 0x14), size = (int)BigEndian.U32(d, 0x18), components = (int)BigEndian.U32(d, 0x20);
            bool v11 = BigEndian.U32(d, 4) == 0x11000;
            int n = (int)BigEndian.U32(d, components), info = components + 20, video = -1, audio = -1, channels = 0, rate = 0;
            for (int c = 0; c < n; c++)
                if (d[components + 4 + c] == 0)
                {
                    video = c;
                    info += v11 ? 12 : 8;
                }
                else if (d[components + 4 + c] == 1)
                {
                    audio = c;
                    channels = (int)BigEndian.U32(d, info);
                    rate = (int)BigEndian.U32(d, info + 4);
                    info += v11 ? 16 : 12;
                }
            MemoryStream sound = new MemoryStream();
            for (int f = 0, o = (int)BigEndian.U32(d, 0x28); f < count; f++)
            {
                int data = o + 8 + n * 4;
                for (int c = 0; c < n; c++)
                {
                    int length = (int)BigEndian.U32(d, o + 8 + c * 4);
                    if (c == video)
                    {
                        pictures.Add(data);
                        pictureSizes.Add(length);
                    }
                    else if (c == audio) Audio(d, data, channels, sound);
                    data += length;
                }
                o += size;
                size = (int)BigEndian.U32(d, o - size);
            }
            if (audio >= 0)
                output.Init(new RawSourceWaveStream(new MemoryStream(sound.ToArray()), new WaveFormat(rate, 16, channels)));
            timer1.Interval = Math.Max(1, (int)(1000 / fps));
            ShowFrame();
        }

        /// <summary>
        /// THP keeps the JPEG's scan without the 0x00 that must follow each 0xFF in it; the picture
        /// decodes once those are put back (between the start of scan and the end marker).
        /// </summary>
        static Bitmap Picture(byte[] d, int offset, int size)
        {
            int end = offset + size - 2;
            while (end > offset && !(d[end] == 0xFF && d[end + 1] == 0xD9)) end--;
            int o = offset + 2;
            while (d[o + 1] != 0xDA) o += 2 + BigEndian.U16(d, o + 2);
            o += 2 + BigEndian.U16(d, o + 2);
            MemoryStream jpeg = new MemoryStream();
            jpeg.Write(d, offset, o - offset);
            for (; o < end; o++)
            {
                jpeg.WriteByte(d[o]);
                if (d[o] == 0xFF) jpeg.WriteByte(0);
            }
            jpeg.Write(new byte[] { 0xFF, 0xD9 }, 0, 2);
            return new Bitmap(jpeg);
        }

        /// <summary>
        /// Decodes one frame's sound: the bytes per channel, the sample count, 16 coefficients per
        /// channel, each channel's two previous samples, then each channel's 8-byte ADPCM frames of 14
        /// samples. Written interleaved as 16-bit samples.
        /// </summary>
        static void Audio(byte[] d, int o, int channels, MemoryStream pcm)
        {
            int perChannel = (int)BigEndian.U32(d, o), samples = (int)BigEndian.U32(d, o + 4);
            short[,] s = new short[samples, channels];
            for (int c = 0; c < channels; c++)
            {
                int hist1 = BigEndian.S16(d, o + 72 + c * 4), hist2 = BigEndian.S16(d, o + 74 + c * 4), data = o + 80 + c * perChannel;
                for (int i = 0; i < samples; i++)
                {
                    int header = d[data + i / 14 * 8], b = d[data + i / 14 * 8 + 1 + i % 14 / 2];
                    int nibble = i % 2 == 0 ? b >> 4 : b & 15;
                    if (nibble >= 8) nibble -= 16;
                    int coef = o + 8 + c * 32 + (header >> 4) * 4;
                    int v = (nibble << (header & 15) << 11) + 1024 + BigEndian.S16(d, coef) * hist1 + BigEndian.S16(d, coef + 2) * hist2 >> 11;
                    s[i, c] = (short)Math.Max(-32768, Math.Min(32767, v));
                    hist2 = hist1;
                    hist1 = s[i, c];
                }
            }
            foreach (short v in s)
            {
                pcm.WriteByte((byte)v);
                pcm.WriteByte((byte)(v >> 8));
            }
        }

        void ShowFrame()
        {
            Image old = pictureBox1.Image;
            pictureBox1.Image = Picture(d, pictures[frame], pictureSizes[frame]);
            if (old != null) old.Dispose();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            frame = (frame + 1) % pictures.Count;
            ShowFrame();
        }

        private void THPPlayer_Shown(object sender, EventArgs e)
        {
            output.Play();
            timer1.Start();
        }

        private void THPPlayer_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Stop();
            output.Dispose();
        }
    }
}
