using System;
using System.IO;

namespace NFTRedit {
    /// <summary>
    /// Width chunk: for each glyph from the first index to the last, three bytes: its offset, its
    /// letter width and the advance to the next glyph.
    /// </summary>
    public class CWDHChunk {
        #region Constants

        private static readonly uint headerLength = 16;

        private static readonly uint MAGIC = 0x43574448;
        #endregion

        #region CWDH Header
        private ushort mFirstIndex;

        private ushort mLastIndex;

        private uint mNextOffset;

        private byte[][] mProperties;

        private uint mSize;

        #endregion

        #region Constructors
        public CWDHChunk(BinaryReader reader) {
            Load(reader);
        }


        #endregion

        #region Methods
        /// <summary>
        /// Reading stops after the last entry; the padding up to the declared length is left to
        /// the caller.
        /// </summary>
        private void Load(BinaryReader reader) {
            if (reader.ReadUInt32() != MAGIC) {
                throw new FormatException("Chunk at offset " +
                    string.Format("0x{0:x4}", (reader.BaseStream.Position - 4)) +
                    " is not CWDH format.");
            }
            mSize = reader.ReadUInt32();
            mFirstIndex = reader.ReadUInt16();
            mLastIndex = reader.ReadUInt16();
            mNextOffset = reader.ReadUInt32();
            mProperties = new byte[mLastIndex - mFirstIndex + 1][];
            for (int i = 0; i < mProperties.Length; i++) {
                mProperties[i] = reader.ReadBytes(3);
            }
        }

        /// <summary>
        /// Header plus three bytes per glyph, rounded up to a multiple of 4.
        /// </summary>
        public void RecalculateSize() {
            mSize = (uint)(headerLength + 3 * mProperties.Length + 3) & ~3u;
        }

        public void Save(BinaryWriter writer) {
            writer.Write(MAGIC);
            writer.Write(mSize);
            writer.Write(mFirstIndex);
            writer.Write(mLastIndex);
            writer.Write(mNextOffset);
            foreach (byte[] properties in mProperties) {
                writer.Write(properties);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The declared size with the 8-byte header, padding included.
        /// </summary>
        public int Length {
            get {
                return (int)mSize;
            }
        }

        public byte[][] Properties {
            get {
                return mProperties;
            }
        }
        #endregion
    }
}
