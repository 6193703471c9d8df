/*
 * Reads one frame: a 4-byte magic, then a 4-byte size that includes those 8 header bytes, then the
 * payload, leaving the shared reader just past the frame.
 */
using System.IO;

namespace SharpNitroLib.NARC
{
    /// <summary>
    /// Represents a reader for reading NitroFileFrames and their data.
    /// </summary>
    public class NitroFileFrameReader
    {

        BinaryReader _reader;

        public NitroFileFrameReader(Stream stream)
            : this(new BinaryReader(stream))
        {
        }

        public NitroFileFrameReader(BinaryReader reader)
        {
            _reader = reader;
        }


        public NitroFileFrame Read()
        {
            NitroFileFrame frame = new NitroFileFrame();
            frame.Magic = _reader.ReadUInt32();
            uint frameSize = _reader.ReadUInt32();
            // Below 8 the uint subtraction would wrap, and above int.MaxValue the count cannot go
            // to ReadBytes; a size of 0x10 gives 8 payload bytes.
            if (frameSize < 8 || frameSize - 8 > int.MaxValue)
            {
                throw new InvalidDataException("Invalid frame size.");
            }
            Stream stream = _reader.BaseStream;
            // This check only runs on seekable streams; on other streams a short input makes
            // ReadBytes return fewer bytes than asked.
            if (stream.CanSeek && frameSize - 8 > stream.Length - stream.Position)
            {
                throw new InvalidDataException("The frame size exceeds the remaining data.");
            }
            int count = (int)frameSize - 8;
            frame.FrameData = _reader.ReadBytes(count);

            return frame;
        }

    }
}
