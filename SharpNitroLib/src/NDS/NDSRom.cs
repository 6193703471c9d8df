using System;
using System.IO;
using System.Collections.Generic;
using SharpNitroLib.NARC;

namespace SharpNitroLib.NDS
{
	/// <summary>
	/// Represents an NDS ROM file from which raw
	/// file data can be read.
	/// </summary>
	public class NDSRom
	{
        private readonly BinaryReader reader;
		private RomHeader _romHeader;

        /// <summary>
        /// Opens a NDS ROM file located at the given filename.
        /// </summary>
        /// <param name="filename">The path to the NDS ROM file to open.</param>
        public static NDSRom FromFile(string filename)
        {
            return FromFile(new FileInfo(filename));
        }

        /// <summary>
        /// Opens a NDS ROM file represented by the given FileInfo object.
        /// </summary>
        /// <param name="file">The <see cref="FileInfo"/> identifying the NDS ROM file to open.</param>
        public static NDSRom FromFile(FileInfo file)
        {
            return new NDSRom(file.OpenRead());
        }

		/// <summary>
		/// Maps full paths such as "/dir/file" to file IDs; filled only by ScanDir during
		/// construction.
		/// </summary>
		readonly Dictionary<string,uint> _inodeCache = new Dictionary<string,uint>();
		/// <summary>
		/// Holds the low 12 bits of each visited directory ID, so a directory reached twice is
		/// reported as a cycle.
		/// </summary>
		readonly HashSet<uint> _scannedDirs = new HashSet<uint>();

        /// <summary>
        /// Initializes a new NDSRom instance from a given <see cref="Stream"/>.
        /// </summary>
		public NDSRom (Stream stream)
		{
			reader = new BinaryReader(stream);
			// The header is read from the stream's current position, so the stream must start at
			// the ROM header.
			this._romHeader = RomHeader.Read(reader);
			
			// Cache all the filenames.
			ScanDir("/", 0xF000);
		}

        /// <summary>
        /// Returns an <see cref="IEnumerable{T}"/> which iterates the contents of
        /// this NDSRom file represented as FileSystem paths.
        /// </summary>
		public IEnumerable<string> Filenames {
			get {
				return this._inodeCache.Keys;
			}
		}

        /// <summary>
        /// Returns the RomHeader of this NDSRom.
        /// </summary>
		public RomHeader Header {
			get {
				return this._romHeader;
			}
		}

        /// <summary>
        /// Retrieves the raw data for the specific file, located by the given path.
        /// </summary>
        /// <param name="filename">The path in the ROM of the file that should be returned as raw bytes.</param>
        public byte[] GetFileData(string filename)
        {
            // Throws KeyNotFoundException for a path that is not a file in the ROM; directories
            // are never cached.
            return GetFileData(_inodeCache[filename]);
        }

        /// <summary>
        /// Returns the raw data for the specific file, located at the given file ID, or <c>inode</c>.
        /// </summary>
        /// <param name="fileId">The ID of the file representing it's location in the ROM Allocation Table.</param>
        public byte[] GetFileData(uint fileId)
        {
            // The stream position is saved and restored so this call leaves the shared reader
            // where it was.
            long pos = reader.BaseStream.Position;
            // Each FAT entry is a start and an end offset of 4 bytes each, so file 3 is read from
            // fat_offset + 24.
            reader.BaseStream.Seek(_romHeader.fat_offset + (sizeof(uint) * 2) * fileId, SeekOrigin.Begin);
            uint start = reader.ReadUInt32();
            uint end = reader.ReadUInt32();
            if (end < start || end > reader.BaseStream.Length)
            {
                throw new InvalidDataException("The file allocation entry lies outside of the ROM.");
            }
            reader.BaseStream.Seek(start, SeekOrigin.Begin);
            uint length = end - start;
            // An end below the stream length keeps the length within int, so the cast cannot go
            // negative.
            byte[] buffer = reader.ReadBytes((int)length);
            reader.BaseStream.Seek(pos, SeekOrigin.Begin);
            return buffer;
        }

        /// <summary>
        /// Scans the given directory, and all subdirectories, for files and directories,
        /// caching all files and their identifiers for future lookup.
        /// </summary>
        /// <param name="prefix">The prefix for the current directory.</param>
        /// <param name="dir_id">The directory identifier.</param>
		private void ScanDir(string prefix, uint dir_id)
		{
			if (!_scannedDirs.Add(dir_id & 0xFFF)) {
				throw new InvalidDataException("The file name table contains a directory cycle.");
			}

			// Saved so the recursive calls in the loop can move the stream and the caller still
			// resumes at its own position.
			long pos = reader.BaseStream.Position;

			// Directory table entries are 8 bytes, indexed by the low 12 bits of the directory ID.
			reader.BaseStream.Seek(_romHeader.fnt_offset + 0x8 * (dir_id & 0xFFF), SeekOrigin.Begin);
			uint entryStart = reader.ReadUInt32();
			ushort firstFileId = reader.ReadUInt16();
			// parentId is read only to advance past the field; it is not used.
			ushort parentId = reader.ReadUInt16();
			
			reader.BaseStream.Seek(_romHeader.fnt_offset + entryStart, SeekOrigin.Begin);

			ushort fileId = firstFileId;
			// The loop ends only on a zero name length; a table without that terminator runs until
			// ReadByte throws at end of stream.
			for (;;) {
				byte nameLengthStruct = reader.ReadByte();
				int nameLength = nameLengthStruct & 0x7F;
				// The high bit marks a subdirectory, whose 2-byte ID follows its name.
				bool subEntry = (nameLengthStruct & 0x80) == 0x80;
				if (nameLength == 0) {
					// EOF
					break;
				} else {
					// ReadChars decodes with the reader's encoding, which is UTF-8 by default.
					string name = new string(reader.ReadChars(nameLength));
					if (subEntry) {
						ushort subEntryId = reader.ReadUInt16();
						this.ScanDir(prefix + name + '/', subEntryId);
					} else {
                        string path = prefix + name;
                        // Every cached file path is also written to the console.
                        Console.WriteLine(path);
						this._inodeCache[path] = fileId;
						// File IDs run in order from firstFileId; subdirectory entries take none.
						fileId++;
					}
				}
			}
			reader.BaseStream.Seek(pos, SeekOrigin.Begin);
		}
	}
}
