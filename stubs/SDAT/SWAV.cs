// Replacement of the SDAT library's SWAV part: single waves read, written and converted to and from WAV.
using System;
using System.IO;
using System.Text;

namespace SDAT
{
    public static class SWAV
    {
        /// <summary>The SWAV's wave info and its sample data (4 byte words).</summary>
        public class ArchivoSWAV
        {
            public byte nWaveType;
            public byte bLoop;
            public ushort nSampleRate;
            public ushort nTime;
            public ushort nLoopOffset;
            public uint nNonLoopLen;
            public byte[] data;
        }

        public static ArchivoSWAV LeerArchivo(string path)
        {
            using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
            {
                br.BaseStream.Position = 0x14;
                uint size = br.ReadUInt32();
                return Leer(br, (int)size - 8);
            }
        }

        /// <summary>Reads a wave info and its data, length bytes in all (also the waves of a SWAR).</summary>
        internal static ArchivoSWAV Leer(BinaryReader br, int length)
        {
            ArchivoSWAV swav = new ArchivoSWAV();
            swav.nWaveType = br.ReadByte();
            swav.bLoop = br.ReadByte();
            swav.nSampleRate = br.ReadUInt16();
            swav.nTime = br.ReadUInt16();
            swav.nLoopOffset = br.ReadUInt16();
            swav.nNonLoopLen = br.ReadUInt32();
            swav.data = br.ReadBytes(Math.Min(length - 12, (swav.nLoopOffset + (int)swav.nNonLoopLen) * 4));
            return swav;
        }

        public static void EscribirArchivo(ArchivoSWAV swav, string path)
        {
            using (BinaryWriter bw = new BinaryWriter(File.Create(path)))
            {
                Tinke.Cabecera.Escribir(bw, "SWAV", (uint)(8 + 12 + swav.data.Length));
                bw.Write(Encoding.ASCII.GetBytes("DATA"));
                bw.Write((uint)(8 + 12 + swav.data.Length));
                bw.Write(swav.nWaveType);
                bw.Write(swav.bLoop);
                bw.Write(swav.nSampleRate);
                bw.Write(swav.nTime);
                bw.Write(swav.nLoopOffset);
                bw.Write(swav.nNonLoopLen);
                bw.Write(swav.data);
            }
        }

        public static void Write(ArchivoSWAV swav, string path)
        {
            EscribirArchivo(swav, path);
        }

        /// <summary>A mono WAV: 8 bit for PCM8 waves, 16 bit for PCM16 and ADPCM.</summary>
        public static WAV.ArchivoWAV ConvertirAWAV(ArchivoSWAV swav)
        {
            short[] s = Codec.Decode(swav.data, 0, swav.data.Length, swav.nWaveType);
            return WAV.FromChannels(new short[][] { s }, swav.nSampleRate, swav.nWaveType == Codec.PCM8 ? 8 : 16);
        }

        /// <summary>Mixes the WAV down to one channel and codes it as waveType (0 PCM8, 1 PCM16, 2 IMA-ADPCM).</summary>
        public static ArchivoSWAV ConvertToSWAV(WAV.ArchivoWAV wav, int waveType)
        {
            short[][] ch = WAV.Channels(wav);
            short[] mono = new short[ch[0].Length];
            for (int i = 0; i < mono.Length; i++)
            {
                int sum = 0;
                foreach (short[] c in ch) sum += c[i];
                mono[i] = (short)(sum / ch.Length);
            }
            ArchivoSWAV swav = new ArchivoSWAV();
            swav.nWaveType = (byte)waveType;
            swav.nSampleRate = (ushort)wav.sampleRate;
            swav.nTime = Codec.Time(wav.sampleRate);
            swav.data = Codec.Encode(mono, 0, mono.Length, waveType);
            swav.nLoopOffset = (ushort)(waveType == Codec.ADPCM ? 1 : 0);
            swav.nNonLoopLen = (uint)(swav.data.Length / 4 - swav.nLoopOffset);
            return swav;
        }
    }
}
