using System;
using System.Collections.Generic;

namespace SharpNitroLib.NARC
{
    /// <summary>
    /// An object-model representation of a raw NARC file.
    /// </summary>
    public class NARC
    {
        /// <summary>
        /// Entries keep insertion order; GetFileData indexes this list directly, so an entry's
        /// position is its file ID.
        /// </summary>
        readonly List<NARCFileEntry> _fileEntries = new List<NARCFileEntry>();

        /// <summary>
        /// Adds a given file entry to this NARC.
        /// </summary>
        /// <param name="narcFileEntry">The file entry to add.</param>
        public void AddFileEntry(NARCFileEntry narcFileEntry)
        {
            if (narcFileEntry == null)
            {
                return;
            }
            // Contains compares references here, so the same instance is never stored twice, but
            // two entries with equal data both are.
            if (_fileEntries.Contains(narcFileEntry))
            {
                return;
            }
            _fileEntries.Add(narcFileEntry);
        }

        /// <summary>
        /// Removes the file entry at the specified index.
        /// </summary>
        /// <param name="index">The index to remove.</param>
        /// <exception cref="Exception">Occurs when index is out of bounds.</exception>
        public void RemoveFileEntry(int index)
        {
            if (0 > index || _fileEntries.Count <= index)
            {
                throw new Exception("Invalid index.");
            }
            _fileEntries.RemoveAt(index);
        }

        /// <summary>
        /// Returns the number of files in this NARC.
        /// </summary>
        public int FileCount { get { return _fileEntries.Count; } }

        /// <summary>
        /// Returns the NARC file entries.
        /// </summary>
        public NARCFileEntry[] FileEntries { get { return _fileEntries.ToArray(); } }

        /// <summary>
        /// Returns the file data for the given file identifier.
        /// </summary>
        /// <param name="fileId">The file identifier.</param>
        public byte[] GetFileData(uint fileId)
        { 
            // No range check: an ID at or past FileCount throws ArgumentOutOfRangeException from
            // the list indexer.
            return _fileEntries[(int)fileId].Data;
        }

    }
}
