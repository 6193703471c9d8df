using System;

using System.IO;

namespace SharpNitroLib.NARC
{
    /// <summary>
    /// Represents a 1.0 spec NitroFile header.
    /// </summary>
    public class NitroFileHeader
    {
        /// <summary>
        /// The default value for BOM.
        /// </summary>
        public const ushort DEFAULT_BOM = 0xFFFE;
        
        /// <summary>
        /// The default value for the HeaderSize, representing the usual length of the
        /// NitroFile header until the END of the NumFrames property.
        /// </summary>
        public const ushort DEFAULT_HEADERSIZE = 0x10;

        /// <summary>
        /// The default value of Unknown1.
        /// </summary>
        public const ushort DEFAULT_UNKNOWN1 = 0x0100;

        /// <summary>
        /// The type of the NitroFile.
        /// </summary>
        public uint FileType {
            get;
            set;
        }

        /// <summary>
        /// Returns the BOM or "Byte Order Mark" of the file.
        /// </summary>
        public ushort BOM { get; set; }

        /// <summary>
        /// Some unknown.
        /// </summary>
        public ushort Unknown1 { get; set; }

        /// <summary>
        /// The size of this file structure, in bytes.
        /// </summary>
        public uint FileSize { get; set; }

        /// <summary>
        /// The size of this header.
        /// </summary>
        public ushort HeaderSize { get; set; }

        /// <summary>
        /// Returns the number of frames to be read in the file.
        /// </summary>
        public ushort NumFrames { get; set; }

        private void ReadInternal(BinaryReader reader)
        {
            FileType = reader.ReadUInt32();
            BOM = reader.ReadUInt16();
            Unknown1 = reader.ReadUInt16();
            FileSize = reader.ReadUInt32();
            // Read values are stored but not checked; HeaderSize does not cause any bytes to be
            // skipped.
            HeaderSize = reader.ReadUInt16();
            NumFrames = reader.ReadUInt16();
        }

        /// <summary>
        /// Reads a given NitroFileHeader using the provided BinaryReader.
        /// </summary>
        public static NitroFileHeader Read(BinaryReader reader)
        {
            NitroFileHeader fileHeader = new NitroFileHeader();
            fileHeader.ReadInternal(reader);
            return fileHeader;
        }

        public NitroFileHeader ()
        {
            // Defaults apply only to new headers; Read overwrites every property from the stream.
            this.FileType = NitroFileType.UNKN;
            this.BOM = DEFAULT_BOM;
            this.HeaderSize = DEFAULT_HEADERSIZE;
            this.Unknown1 = DEFAULT_UNKNOWN1;
        }
    }
}
