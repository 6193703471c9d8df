// Replacement of the SDAT library's SWAR part: a wave archive read and split into its SWAVs.
using System.IO;

namespace SDAT
{
    public static class SWAR
    {
        /// <summary>The archive's waves, each its wave info followed by its data.</summary>
        public class ArchivoSWAR
        {
            public uint nSample;
            public byte[][] waves;
        }

        public static ArchivoSWAR LeerArchivo(string path)
        {
            byte[] file = File.ReadAllBytes(path);
            BinaryReader br = new BinaryReader(new MemoryStream(file));
            ArchivoSWAR swar = new ArchivoSWAR();
            br.BaseStream.Position = 0x38;
            swar.nSample = br.ReadUInt32();
            uint[] offsets = new uint[swar.nSample];
            for (int i = 0; i < swar.nSample; i++) offsets[i] = br.ReadUInt32();
            swar.waves = new byte[swar.nSample][];
            for (int i = 0; i < swar.nSample; i++)
            {
                uint end = i + 1 < swar.nSample ? offsets[i + 1] : (uint)file.Length;
                br.BaseStream.Position = offsets[i];
                swar.waves[i] = br.ReadBytes((int)(end - offsets[i]));
            }
            return swar;
        }

        public static SWAV.ArchivoSWAV[] ConvertirASWAV(ArchivoSWAR swar)
        {
            SWAV.ArchivoSWAV[] swavs = new SWAV.ArchivoSWAV[swar.nSample];
            for (int i = 0; i < swavs.Length; i++)
                swavs[i] = SWAV.Leer(new BinaryReader(new MemoryStream(swar.waves[i])), swar.waves[i].Length);
            return swavs;
        }
    }
}
