/*
 * Pulls every embedded file out of a big-endian sound archive and returns them in the order their
 * table entries are met. ReadBAA scans the stream one 4-byte tag at a time. Each recognised tag is
 * followed by an offset and sometimes other words. The loop jumps to the target, copies the bytes
 * and returns to the table. The shared pos value links the tables to their data: it is set by each
 * "AA_<" marker and added to every offset read after it, so a marker must come before the entries
 * it covers.
 */
using System.Collections.Generic;
using System.IO;

namespace MKDS_Course_Editor.GCN.Sound
{
    /// <summary>
    /// Splits a big-endian sound archive into its contained files, each kept as raw bytes with its
    /// type tag.
    /// </summary>
    class BAAD
    {
        /// <summary>
        /// One extracted entry: the tag that named it and the bytes copied for it. ReadBAA makes
        /// one per recognised table entry.
        /// </summary>
        public class BaaContentFile
        {
            public FileType Filetype;
            public byte[] Content;
            public BaaContentFile(FileType t, byte[] b)
            {
                this.Filetype = t;
                this.Content = b;
            }
        }

        /// <summary>
        /// Each member matches one case in ReadBAA: the 4-character tag with its trailing spaces
        /// dropped, so "ws  " becomes ws.
        /// </summary>
        public enum FileType
        {
            bst,
            bstn,
            ws,
            bnk,
            bsft,
            bsc,
            bms,
            baac,
            bfca
        }


        /// <summary>
        /// Reads tagged entries one after another. Offsets are relative to the latest "AA_&lt;"
        /// marker, and any failed read is swallowed and the loop moves on. The loop ends when 4
        /// bytes or fewer are left.
        /// </summary>
        public static List<BAAD.BaaContentFile> ReadBAA(string file)
        {
            // Stays empty if no recognised tag is found, and is returned empty rather than null.
            var files = new List<BAAD.BaaContentFile>();
            // The reader is not in a using block; it is closed only at the end of the method.
            var reader = new EndianBinaryReader(File.OpenRead(file), Endianness.BigEndian);
            long wsStart = 0;
            // Starts at 0, so entries met before any "AA_<" marker are treated as absolute file
            // offsets.
            long pos = 0;
            // wsStart records the furthest end of any extracted file, but it is not used for
            // anything here.
            while (reader.BaseStream.Position < reader.BaseStream.Length - 4)
            {
                // The catch leaves Position wherever the failed read stopped, which may be inside
                // the data rather than back at curP. Scanning then resumes from there.
                try
                {
                    //First get all file types!
                    var type = reader.ReadString(System.Text.Encoding.ASCII, 4);
                    // A tag with no case is skipped, and the loop tries the next 4 bytes. This is
                    // how the scan steps over words that are not entries.
                    switch (type)
                    {
                        case "AA_<":
                            // The marker's own start, since the 4-byte tag has already been
                            // consumed.
                            pos = reader.BaseStream.Position - 4;
                            break;
                        case "bst ":
                            var offset = reader.ReadInt32();
                            // For these tags the entry holds a start and an end offset, and the
                            // size is the end minus the start. Start 0x40 with end 0x140 gives
                            // 0x100 bytes.
                            var size = reader.ReadInt32() - offset;
                            // Turns the relative start into a file position. With the marker at
                            // 0x1000 and offset 0x40, the data starts at 0x1040.
                            offset += (int)pos;
                            // Keeps the table position, because each entry jumps away to copy its
                            // data and must come back.
                            var curP = reader.BaseStream.Position;
                            reader.BaseStream.Position = offset;
                            files.Add(new BAAD.BaaContentFile(BAAD.FileType.bst, reader.ReadBytes(size)));
                            if (offset + size > wsStart)
                                wsStart = offset + size;
                            reader.BaseStream.Position = curP;
                            break;
                        case "bstn":
                            // Same start/end layout as "bst ": an 8-byte entry after the tag.
                            offset = reader.ReadInt32();
                            size = reader.ReadInt32() - offset;
                            offset += (int)pos;
                            curP = reader.BaseStream.Position;
                            reader.BaseStream.Position = offset;
                            files.Add(new BAAD.BaaContentFile(BAAD.FileType.bstn, reader.ReadBytes(size)));
                            if (offset + size > wsStart)
                                wsStart = offset + size;
                            reader.BaseStream.Position = curP;
                            break;
                        case "ws  ":
                            // The mode and id words are read only to step past them, so the "ws  "
                            // entry spans 16 bytes including its tag.
                            var mode = reader.ReadInt32();
                            offset = reader.ReadInt32();
                            offset += (int)pos;
                            var id = reader.ReadInt32();
                            curP = reader.BaseStream.Position;
                            // For these tags the entry holds only a start offset. The size is read
                            // from the second word of the contained file itself.
                            reader.BaseStream.Position = offset + 4;
                            size = reader.ReadInt32();
                            reader.BaseStream.Position = offset;
                            files.Add(new BAAD.BaaContentFile(BAAD.FileType.ws, reader.ReadBytes(size)));
                            if (offset + size > wsStart)
                                wsStart = offset + size;
                            reader.BaseStream.Position = curP;
                            break;
                        case "bnk ":
                            // The mode word is skipped, which gives a 12-byte entry: tag, mode and
                            // offset.
                            mode = reader.ReadInt32();
                            offset = reader.ReadInt32();
                            offset += (int)pos;
                            curP = reader.BaseStream.Position;
                            reader.BaseStream.Position = offset + 4;
                            size = reader.ReadInt32();
                            reader.BaseStream.Position = offset;
                            files.Add(new BAAD.BaaContentFile(BAAD.FileType.bnk, reader.ReadBytes(size)));
                            if (offset + size > wsStart)
                                wsStart = offset + size;
                            reader.BaseStream.Position = curP;
                            break;
                        case "bfca":
                            // A tag followed by only an offset word. The size comes from the file
                            // itself, as for "ws  ".
                            offset = reader.ReadInt32();
                            offset += (int)pos;
                            curP = reader.BaseStream.Position;
                            reader.BaseStream.Position = offset + 4;
                            size = reader.ReadInt32();
                            reader.BaseStream.Position = offset;
                            files.Add(new BAAD.BaaContentFile(BAAD.FileType.bfca, reader.ReadBytes(size)));
                            if (offset + size > wsStart)
                                wsStart = offset + size;
                            reader.BaseStream.Position = curP;
                            break;
                        case "bsft":
                            // Same layout and size rule as "bfca".
                            offset = reader.ReadInt32();
                            offset += (int)pos;
                            curP = reader.BaseStream.Position;
                            reader.BaseStream.Position = offset + 4;
                            size = reader.ReadInt32();
                            reader.BaseStream.Position = offset;
                            files.Add(new BAAD.BaaContentFile(BAAD.FileType.bsft, reader.ReadBytes(size)));
                            if (offset + size > wsStart)
                                wsStart = offset + size;
                            reader.BaseStream.Position = curP;
                            break;
                        case "bsc ":
                            // Same start/end layout as "bst ".
                            offset = reader.ReadInt32();
                            size = reader.ReadInt32() - offset;
                            offset += (int)pos;
                            curP = reader.BaseStream.Position;
                            reader.BaseStream.Position = offset;
                            files.Add(new BAAD.BaaContentFile(BAAD.FileType.bsc, reader.ReadBytes(size)));
                            if (offset + size > wsStart)
                                wsStart = offset + size;
                            reader.BaseStream.Position = curP;
                            break;
                        case "bms ":
                            // The mode word comes before the start and end offsets, giving a
                            // 16-byte entry.
                            mode = reader.ReadInt32();
                            offset = reader.ReadInt32();
                            size = reader.ReadInt32() - offset;
                            offset += (int)pos;
                            curP = reader.BaseStream.Position;
                            reader.BaseStream.Position = offset;
                            files.Add(new BAAD.BaaContentFile(BAAD.FileType.bms, reader.ReadBytes(size)));
                            if (offset + size > wsStart)
                                wsStart = offset + size;
                            reader.BaseStream.Position = curP;
                            break;
                        case "baac":
                            // Same offset-only layout as "bfca".
                            offset = reader.ReadInt32();
                            offset += (int)pos;
                            curP = reader.BaseStream.Position;
                            reader.BaseStream.Position = offset + 4;
                            size = reader.ReadInt32();
                            reader.BaseStream.Position = offset;
                            files.Add(new BAAD.BaaContentFile(BAAD.FileType.baac, reader.ReadBytes(size)));
                            if (offset + size > wsStart)
                                wsStart = offset + size;
                            reader.BaseStream.Position = curP;
                            break;
                        // The end marker skips ahead to the next "AA_<" and rewinds onto it, so
                        // that marker resets pos for the next table.
                        case ">_AA":
                            // If no further marker exists, this scan runs to the end of the stream
                            // and the outer loop then stops too.
                            while (reader.BaseStream.Position < reader.BaseStream.Length - 4)
                                if (reader.ReadString(System.Text.Encoding.ASCII, 4) == "AA_<")
                                {
                                    // Rewinds onto the marker so the next outer pass reads it
                                    // through the "AA_<" case and updates pos.
                                    reader.BaseStream.Position -= 4;
                                    break;
                                }
                            break;
                    }
                }
                catch
                {
                }
            }
            // This line is always reached, because every exception inside the loop is caught. An
            // error in File.OpenRead is thrown before any reader exists.
            reader.Close();
            return files;
        }
    }
}
