// Replacement of 3DS Explorer's CWAV module: reads a CWAV (PCM8, PCM16, DSP-ADPCM, IMA-ADPCM) and writes it as a WAV.
using System;
using System.IO;

namespace _3DSExplorer.Modules
{
    /// <summary>
    /// Decodes each CWAV channel into 16-bit samples: encoding 0 is widened 8-bit PCM, 2 is
    /// DSP-ADPCM using the channel's coefficients and history, 3 goes through SDAT.Codec's ADPCM
    /// decoder with its 4-byte state, and others are read as 16-bit PCM. Open closes the stream,
    /// and Activate writes the samples as a WAV beside the given path.
    /// </summary>
    public class CWAVContext
    {
        short[][] channels;
        uint sampleRate;

        /// <summary>Reads the INFO block and decodes every channel of the DATA block.</summary>
        public bool Open(Stream fs)
        {
            BinaryReader br = new BinaryReader(fs);
            if (new string(br.ReadChars(4)) != "CWAV") return false;
            fs.Position = 0x18;
            int info = br.ReadInt32();
            fs.Position = 0x24;
            int data = br.ReadInt32() + 8;
            fs.Position = info + 8;
            byte encoding = br.ReadByte();
            fs.Position = info + 0xC;
            sampleRate = br.ReadUInt32();
            br.ReadUInt32();
            int samples = br.ReadInt32();
            int table = info + 0x1C;
            fs.Position = table;
            channels = new short[br.ReadInt32()][];
            for (int c = 0; c < channels.Length; c++)
            {
                fs.Position = table + 4 + c * 8 + 4;
                int channel = table + br.ReadInt32();
                fs.Position = channel + 4;
                int start = data + br.ReadInt32();
                fs.Position = channel + 12;
                int adpcm = channel + br.ReadInt32();
                short[] s = channels[c] = new short[samples];
                if (encoding == 2)
                {
                    fs.Position = adpcm;
                    short[] coefs = new short[16];
                    for (int i = 0; i < 16; i++) coefs[i] = br.ReadInt16();
                    br.ReadInt16();
                    int hist1 = br.ReadInt16(), hist2 = br.ReadInt16();
                    fs.Position = start;
                    byte[] d = br.ReadBytes((samples + 13) / 14 * 8);
                    for (int i = 0; i < samples; i++)
                    {
                        // Frames of 8 bytes: scale and coefficient pair, then 14 samples, high nibble first.
                        int header = d[i / 14 * 8], b = d[i / 14 * 8 + 1 + i % 14 / 2];
                        int nibble = (i % 2 == 0 ? b >> 4 : b & 0xF);
                        if (nibble >= 8) nibble -= 16;
                        int v = ((nibble << (header & 0xF)) << 11) + 1024 + coefs[(header >> 4) * 2] * hist1 + coefs[(header >> 4) * 2 + 1] * hist2 >> 11;
                        v = Math.Max(-32768, Math.Min(32767, v));
                        s[i] = (short)v;
                        hist2 = hist1;
                        hist1 = v;
                    }
                }
                else if (encoding == 3)
                {
                    fs.Position = adpcm;
                    byte[] block = new byte[4 + (samples + 1) / 2];
                    br.Read(block, 0, 4);
                    fs.Position = start;
                    br.Read(block, 4, block.Length - 4);
                    Array.Copy(SDAT.Codec.Decode(block, 0, block.Length, SDAT.Codec.ADPCM), s, samples);
                }
                else
                {
                    fs.Position = start;
                    for (int i = 0; i < samples; i++) s[i] = encoding == 0 ? (short)(br.ReadSByte() << 8) : br.ReadInt16();
                }
            }
            fs.Close();
            return true;
        }

        /// <summary>Writes the opened sound beside the CWAV, as a 16 bit WAV of the same name.</summary>
        public void Activate(string filePath, int type, object tag)
        {
            SDAT.WAV.EscribirArchivo(SDAT.WAV.FromChannels(channels, sampleRate, 16), Path.ChangeExtension(filePath, ".wav"));
        }
    }
}
