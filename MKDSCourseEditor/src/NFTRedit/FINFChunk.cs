/*
 * Reads and writes the fixed-size font-info chunk, a magic value followed by six 32-bit words, two
 * of which are offsets to the first CWDH and CMAP chunks. Load and Save handle the fields in the
 * same order, so one round-trips the other. The offset properties expose the stored values shifted
 * by 8.
 */
using System;
using System.IO;

namespace NFTRedit {
    public class FINFChunk {
        #region Constants

        private static readonly uint MAGIC = 0x46494E46;
        #endregion

        #region Order: CMAP < font < CWDH
        private uint mFirstCmapOffset;

        private uint mFirstCwdhOffset;

        #endregion

        #region Standard chunk variables
        private uint mSize;

        private uint mUnknown1;

        private uint mUnknown2;

        private uint mUnknown3;

        #endregion

        #region Constructors
        public FINFChunk(BinaryReader reader) {
            Load(reader);
        }


        #endregion

        #region Methods
        private void Load(BinaryReader reader) {
            if (reader.ReadUInt32() != MAGIC) {
                // Reports the position where the magic value started, which is 4 bytes back after
                // reading it.
                throw new FormatException("Chunk at offset " +
                    string.Format("0x{0:x4}", (reader.BaseStream.Position - 4)) +
                    " is not FINF format.");
            }
            mSize = reader.ReadUInt32();
            mUnknown1 = reader.ReadUInt32();
            mUnknown2 = reader.ReadUInt32();
            mUnknown3 = reader.ReadUInt32();
            // The file stores the CWDH offset before the CMAP offset, so the read order here and
            // the write order in Save must stay matched.
            mFirstCwdhOffset = reader.ReadUInt32();
            mFirstCmapOffset = reader.ReadUInt32();
        }

        public void Save(BinaryWriter writer) {
            writer.Write(MAGIC);
            writer.Write(mSize);
            writer.Write(mUnknown1);
            writer.Write(mUnknown2);
            writer.Write(mUnknown3);
            writer.Write(mFirstCwdhOffset);
            writer.Write(mFirstCmapOffset);
        }
        #endregion

        #region Properties
        public int FirstCmapOffset {
            get {
                // Unlike CMAPChunk.NextCmapOffset, there is no zero check: a stored 0 reads as -8.
                return (int)mFirstCmapOffset - 8;
            }
            set {
                // Adds back the 8 the getter subtracts. Setting 0x100 stores 0x108.
                mFirstCmapOffset = (uint)(value + 8);
            }
        }

        public int FirstCwdhOffset {
            get {
                return (int)mFirstCwdhOffset - 8;
            }
            set {
                mFirstCwdhOffset = (uint)(value + 8);
            }
        }

        /// <summary>
        /// Size read from the header. Nothing in this class recalculates it.
        /// </summary>
        public int Length {
            get {
                return (int)mSize;
            }
        }
        #endregion
    }
}
