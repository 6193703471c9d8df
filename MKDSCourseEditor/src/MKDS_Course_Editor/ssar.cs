/*
 * Parses an SSAR byte array, read little-endian, into an SSAR_File struct. It reads a 16-byte
 * header, then a DATA block holding a count of fixed 12-byte records. It then seeks to DataOffset
 * and keeps every remaining byte as NoteData. If either block tag does not match, it shows an
 * "Error" message box and returns the struct with only the fields read so far set.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    class ssar
    {
        /// <summary>
        /// Field order in each nested struct follows the order in which Read consumes the bytes.
        /// </summary>
        public struct SSAR_File
        {
            public header Header;
            public data Data;

            #region Subclasses

            public struct data
            {
                /// <summary>
                /// Occupies 12 bytes on disk: 4 + 2 + 1 + 1 + 1 + 1 + 2.
                /// </summary>
                public struct SSAR_Record
                {
                    public int Offset;
                    public short bnk;
                    public byte vol;
                    public byte cpr;
                    public byte ppr;
                    public byte ply;
                    public ushort reserved;
                }
                public string Type;
                public int BlockSize;
                public int DataOffset;
                public int NrRecords;
                public SSAR_Record[] Records;
                public byte[] NoteData;
            }

            public struct header
            {
                public string Type;
                public uint Magic;
                public int FileSize;
                public short BlockSize;
                public short NrBlocks;
            }

            #endregion
        }

        public static SSAR_File Read(byte[] file)
        {
            SSAR_File returnFile = new SSAR_File();
            EndianBinaryReader reader = new EndianBinaryReader(new MemoryStream(file), Endianness.LittleEndian);

            // The tag is stored before it is compared, so a caller can see what was found even on
            // failure.
            if ((returnFile.Header.Type = reader.ReadString(Encoding.ASCII, 4)) == "SSAR")
            {
                returnFile.Header.Magic = reader.ReadUInt32();
                returnFile.Header.FileSize = reader.ReadInt32();
                returnFile.Header.BlockSize = reader.ReadInt16();
                returnFile.Header.NrBlocks = reader.ReadInt16();

                if ((returnFile.Data.Type = reader.ReadString(Encoding.ASCII, 4)) == "DATA")
                {
                    returnFile.Data.BlockSize = reader.ReadInt32();
                    returnFile.Data.DataOffset = reader.ReadInt32();
                    returnFile.Data.NrRecords = reader.ReadInt32();
                    returnFile.Data.Records = new SSAR_File.data.SSAR_Record[returnFile.Data.NrRecords];
                    // Records begin at byte 32, after the 16-byte header and 16 bytes of DATA
                    // fields, so record i sits at 32 + 12*i; three records end at byte 68.
                    for (int i = 0; i < returnFile.Data.NrRecords; i++)
                    {
                        returnFile.Data.Records[i] = new SSAR_File.data.SSAR_Record();
                        returnFile.Data.Records[i].Offset = reader.ReadInt32();
                        returnFile.Data.Records[i].bnk = reader.ReadInt16();
                        returnFile.Data.Records[i].vol = reader.ReadByte();
                        returnFile.Data.Records[i].cpr = reader.ReadByte();
                        returnFile.Data.Records[i].ppr = reader.ReadByte();
                        returnFile.Data.Records[i].ply = reader.ReadByte();
                        returnFile.Data.Records[i].reserved = reader.ReadUInt16();
                    }

                    // DataOffset is treated as an absolute position, because the stream spans the
                    // whole input array.
                    reader.BaseStream.Position = returnFile.Data.DataOffset;

                    // Everything from DataOffset to the end of the input goes into NoteData, so
                    // NoteData[0] is the byte at file position DataOffset.
                    returnFile.Data.NoteData = reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));
                }
                else
                    MessageBox.Show("Error");
            }
            else
                MessageBox.Show("Error");

            // Reached on both the success and error paths, so the reader is closed before any
            // partial result is returned.
            reader.Close();

            return returnFile;
        }
    }
}
