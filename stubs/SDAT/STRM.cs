// Replacement of the SDAT library's STRM part: streams read, written and converted to and from WAV.
using System;
using System.IO;
using System.Text;

namespace SDAT
{
    public static class STRM
    {
        const int BlockLength = 0x200;

        /// <summary>The stream's HEAD values and its data, blocks of each channel in turn.</summary>
        public class sSTRM
        {
            public byte waveType;
            public byte loop;
            public byte channels;
            public ushort sampleRate;
            public ushort time;
            public uint loopOffset;
            public uint nSamples;
            public uint nBlocks;
            public uint blockLength;
            public uint blockSamples;
            public uint lastBlockLength;
            public uint lastBlockSamples;
            public byte[] data;
        }

        public static sSTRM LeerArchivo(string path)
        {
            using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
            {
                sSTRM strm = new sSTRM();
                br.BaseStream.Position = 0x18;
                strm.waveType = br.ReadByte();
                strm.loop = br.ReadByte();
                strm.channels = br.ReadByte();
                br.ReadByte();
                strm.sampleRate = br.ReadUInt16();
                strm.time = br.ReadUInt16();
                strm.loopOffset = br.ReadUInt32();
                strm.nSamples = br.ReadUInt32();
                uint dataOffset = br.ReadUInt32();
                strm.nBlocks = br.ReadUInt32();
                strm.blockLength = br.ReadUInt32();
                strm.blockSamples = br.ReadUInt32();
                strm.lastBlockLength = br.ReadUInt32();
                strm.lastBlockSamples = br.ReadUInt32();
                br.BaseStream.Position = dataOffset - 4;
                strm.data = br.ReadBytes((int)br.ReadUInt32() - 8);
                return strm;
            }
        }

        public static void Write(sSTRM strm, string path)
        {
            using (BinaryWriter bw = new BinaryWriter(File.Create(path)))
            {
                bw.Write(Encoding.ASCII.GetBytes("STRM"));
                bw.Write((ushort)0xFEFF);
                bw.Write((ushort)0x0100);
                bw.Write((uint)(0x68 + strm.data.Length));
                bw.Write((ushort)0x10);
                bw.Write((ushort)2);
                bw.Write(Encoding.ASCII.GetBytes("HEAD"));
                bw.Write((uint)0x50);
                bw.Write(strm.waveType);
                bw.Write(strm.loop);
                bw.Write(strm.channels);
                bw.Write((byte)0);
                bw.Write(strm.sampleRate);
                bw.Write(strm.time);
                bw.Write(strm.loopOffset);
                bw.Write(strm.nSamples);
                bw.Write((uint)0x68);
                bw.Write(strm.nBlocks);
                bw.Write(strm.blockLength);
                bw.Write(strm.blockSamples);
                bw.Write(strm.lastBlockLength);
                bw.Write(strm.lastBlockSamples);
                bw.Write(new byte[32]);
                bw.Write(Encoding.ASCII.GetBytes("DATA"));
                bw.Write((uint)(8 + strm.data.Length));
                bw.Write(strm.data);
            }
        }

        /// <summary>A WAV of the stream's channels: 8 bit for PCM8, 16 bit for PCM16 and ADPCM.</summary>
        public static WAV.ArchivoWAV ConvertirAWAV(sSTRM strm)
        {
            short[][] ch = new short[strm.channels][];
            for (int c = 0; c < strm.channels; c++) ch[c] = new short[strm.nSamples];
            int pos = 0, done = 0;
            for (int b = 0; b < strm.nBlocks; b++)
            {
                bool last = b == strm.nBlocks - 1;
                int length = (int)(last ? strm.lastBlockLength : strm.blockLength);
                int samples = (int)(last ? strm.lastBlockSamples : strm.blockSamples);
                for (int c = 0; c < strm.channels; c++)
                {
                    short[] s = Codec.Decode(strm.data, pos, length, strm.waveType);
                    Array.Copy(s, 0, ch[c], done, Math.Min(samples, (int)strm.nSamples - done));
                    pos += length;
                }
                done += samples;
            }
            return WAV.FromChannels(ch, strm.sampleRate, strm.waveType == Codec.PCM8 ? 8 : 16);
        }

        /// <summary>Codes the WAV as PCM8 or PCM16, after its own sample size.</summary>
        public static sSTRM ConvertToSTRM(WAV.ArchivoWAV wav)
        {
            int waveType = wav.bitsPerSample == 8 ? Codec.PCM8 : Codec.PCM16;
            short[][] ch = WAV.Channels(wav);
            sSTRM strm = new sSTRM();
            strm.waveType = (byte)waveType;
            strm.channels = (byte)ch.Length;
            strm.sampleRate = (ushort)wav.sampleRate;
            strm.time = Codec.Time(wav.sampleRate);
            strm.nSamples = (uint)ch[0].Length;
            strm.blockLength = BlockLength;
            strm.blockSamples = (uint)(waveType == Codec.PCM8 ? BlockLength : BlockLength / 2);
            strm.nBlocks = (uint)Math.Max(1, (strm.nSamples + strm.blockSamples - 1) / strm.blockSamples);
            strm.lastBlockSamples = strm.nSamples - (strm.nBlocks - 1) * strm.blockSamples;
            MemoryStream data = new MemoryStream();
            for (int b = 0; b < strm.nBlocks; b++)
            {
                int count = (int)(b == strm.nBlocks - 1 ? strm.lastBlockSamples : strm.blockSamples);
                foreach (short[] s in ch)
                {
                    byte[] block = Codec.Encode(s, b * (int)strm.blockSamples, count, waveType);
                    strm.lastBlockLength = (uint)block.Length;
                    data.Write(block, 0, block.Length);
                }
            }
            strm.data = data.ToArray();
            return strm;
        }
    }
}
