// Replacement of the SDAT library's WAV part: PCM WAV files, read and written through NAudio.
using System;
using System.IO;
using NAudio.Wave;

namespace SDAT
{
    public static class WAV
    {
        /// <summary>A PCM wave: interleaved samples as a WAV file holds them (8 bit unsigned, 16 bit signed).</summary>
        public class ArchivoWAV
        {
            public ushort channels;
            public uint sampleRate;
            public ushort bitsPerSample;
            public byte[] data;
        }

        public static ArchivoWAV Read(string path)
        {
            using (WaveFileReader reader = new WaveFileReader(path))
            {
                if (reader.WaveFormat.Encoding != WaveFormatEncoding.Pcm)
                    throw new NotSupportedException("Only PCM WAV files are supported.");
                ArchivoWAV wav = new ArchivoWAV();
                wav.channels = (ushort)reader.WaveFormat.Channels;
                wav.sampleRate = (uint)reader.WaveFormat.SampleRate;
                wav.bitsPerSample = (ushort)reader.WaveFormat.BitsPerSample;
                wav.data = new byte[reader.Length];
                reader.Read(wav.data, 0, wav.data.Length);
                return wav;
            }
        }

        public static void EscribirArchivo(ArchivoWAV wav, string path)
        {
            using (WaveFileWriter writer = new WaveFileWriter(path, new WaveFormat((int)wav.sampleRate, wav.bitsPerSample, wav.channels)))
                writer.Write(wav.data, 0, wav.data.Length);
        }

        /// <summary>The samples of each channel as 16 bit values.</summary>
        internal static short[][] Channels(ArchivoWAV wav)
        {
            int bytes = wav.bitsPerSample / 8;
            int count = wav.data.Length / bytes / wav.channels;
            short[][] ch = new short[wav.channels][];
            for (int c = 0; c < wav.channels; c++)
            {
                ch[c] = new short[count];
                for (int i = 0; i < count; i++)
                {
                    int p = (i * wav.channels + c) * bytes;
                    ch[c][i] = bytes == 1 ? (short)((wav.data[p] - 128) << 8) : BitConverter.ToInt16(wav.data, p);
                }
            }
            return ch;
        }

        /// <summary>Interleaves channels of 16 bit values into a WAV of the given sample size.</summary>
        internal static ArchivoWAV FromChannels(short[][] ch, uint sampleRate, int bitsPerSample)
        {
            int bytes = bitsPerSample / 8;
            ArchivoWAV wav = new ArchivoWAV();
            wav.channels = (ushort)ch.Length;
            wav.sampleRate = sampleRate;
            wav.bitsPerSample = (ushort)bitsPerSample;
            wav.data = new byte[ch[0].Length * ch.Length * bytes];
            for (int c = 0; c < ch.Length; c++)
                for (int i = 0; i < ch[c].Length; i++)
                {
                    int p = (i * ch.Length + c) * bytes;
                    if (bytes == 1)
                        wav.data[p] = (byte)((ch[c][i] >> 8) + 128);
                    else
                        BitConverter.GetBytes(ch[c][i]).CopyTo(wav.data, p);
                }
            return wav;
        }
    }
}
