/*
 * Reads the header, then NumFrames frames back to back, adding them in stream order so callers can
 * pick frames by index; NitroFile recomputes its size as frames are added instead of taking it
 * from the header.
 */
using System.IO;

namespace SharpNitroLib.NARC
{
    /// <summary>
    /// Represents a reader for reading NitroFiles and mapping them to data objects.
    /// </summary>
    public class NitroFileReader
    {

        BinaryReader _reader;

        public NitroFileReader(Stream stream)
            : this(new BinaryReader(stream))
        {
        }

        public NitroFileReader(BinaryReader reader)
        {
            _reader = reader;
        }

        public NitroFile Read()
        {

            NitroFile nitroFile = new NitroFile();

            NitroFileHeader header = NitroFileHeader.Read(_reader);
            nitroFile.FileType = header.FileType;

            for (int i = 0; i < header.NumFrames; i++)
            {
                // Each frame reader wraps the same BinaryReader, so frames are consumed
                // consecutively.
                NitroFileFrame frame = new NitroFileFrameReader(_reader).Read();
                nitroFile.AddFrame(frame);
            }

            return nitroFile;
        }

    }
}
