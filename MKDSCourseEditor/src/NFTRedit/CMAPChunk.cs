/*
 * Parses and rewrites one character-map chunk, which maps 16-bit character codes to glyph indices.
 * The constructor reads the fixed header and then a body whose layout is chosen by the type field:
 * a single base index, one index per code in a range, or explicit code/index pairs. Loading fills
 * a lookup dictionary and also keeps the raw layout arrays, and saving writes back from those
 * arrays. Callers use RecalculateSize before Save, because Save uses the stored size both in the
 * header and to compute the next-chunk offset.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace NFTRedit {
    public class CMAPChunk {
        #region Constants

        /// <summary>
        /// Byte count of the fixed header read by ReadHeader; RecalculateSize adds the body length
        /// to it.
        /// </summary>
        private static readonly uint headerLength = 20;

        private static readonly uint MAGIC = 0x434D4150;
        #endregion

        #region CMAP Header

        private ushort mEndCode;

        /// <summary>
        /// Built only by ReadBody, and for every layout; the saving code never reads it.
        /// </summary>
        private Dictionary<ushort, ushort> mMappings;

        private uint mNextOffset;

        private uint mSize;
        private ushort mStartCode;

        /// <summary>
        /// Selects the body layout: 0, 1 or 2. Any other value reads and writes no body, leaving
        /// Mappings empty.
        /// </summary>
        private ushort mType;

        //Type0
        private ushort mType0BaseIndex;

        //Type1
        private ushort[] mType1Indices;

        //Type2: a = characterCode, b = cwdh index
        private ushort[][] mType2Mappings;

        private ushort mUnknown;

        #endregion

        #region Constructors
        public CMAPChunk(BinaryReader reader) {
            Load(reader);
        }


        #endregion

        #region Methods
        private void Load(BinaryReader reader) {
            ReadHeader(reader);
            ReadBody(reader);
        }

        private void ReadBody(BinaryReader reader) {
            mMappings = new Dictionary<ushort, ushort>();
            ushort charCount, currentCharCode, glyphIndex;

            switch (mType) {
                case 0:
                    // Range is inclusive, so codes 0x20..0x22 give 3 entries.
                    charCount = (ushort)(mEndCode - mStartCode + 1);
                    currentCharCode = mStartCode;

                    // Layout 0 stores one starting index, and consecutive codes take consecutive
                    // glyphs: base 5 maps 0x20→5, 0x21→6, 0x22→7.
                    glyphIndex = reader.ReadUInt16();
                    mType0BaseIndex = glyphIndex;
                    for (var i = 0; i < charCount; i++) {
                        mMappings.Add(currentCharCode, glyphIndex);
                        currentCharCode++;
                        glyphIndex++;
                    }
                    break;

                case 1:
                    charCount = (ushort)(mEndCode - mStartCode + 1);
                    currentCharCode = mStartCode;

                    mType1Indices = new ushort[charCount];
                    for (var i = 0; i < charCount; i++) {
                        glyphIndex = reader.ReadUInt16();
                        mType1Indices[i] = glyphIndex;
                        mMappings.Add(currentCharCode, glyphIndex);
                        currentCharCode++;
                    }
                    break;

                case 2:
                    var mappingCount = reader.ReadUInt16();
                    mType2Mappings = new ushort[mappingCount][];
                    for (var i = 0; i < mappingCount; i++) {
                        currentCharCode = reader.ReadUInt16();
                        glyphIndex = reader.ReadUInt16();
                        mType2Mappings[i] = new ushort[] {
							currentCharCode,
							glyphIndex
						};
                        // A code repeated within the pair list makes Dictionary.Add throw
                        // ArgumentException.
                        mMappings.Add(currentCharCode, glyphIndex);
                    }
                    break;
            }

            // Reads one 2-byte pad value so the chunk ends on a 4-byte boundary; WriteBody writes
            // the matching pad.
            if (reader.BaseStream.Position % 4 != 0) {
                reader.ReadUInt16();
            }
        }

        private void ReadHeader(BinaryReader reader) {
            // The chunk must begin with MAGIC; otherwise loading stops with a FormatException
            // before anything else is read.
            if (reader.ReadUInt32() != MAGIC) {
                throw new FormatException("Chunk is not CMAP format.");
            }
            mSize = reader.ReadUInt32();
            mStartCode = reader.ReadUInt16();
            mEndCode = reader.ReadUInt16();
            mType = reader.ReadUInt16();
            mUnknown = reader.ReadUInt16();
            mNextOffset = reader.ReadUInt32();
        }

        /// <summary>
        /// Header plus body, rounded up to a multiple of 4. Layout 1 with 3 indices gives 20+6=26,
        /// padded to 28. Layout 2 with 2 pairs gives 20+2+8=30, padded to 32.
        /// </summary>
        public void RecalculateSize() {
            var calculatedLength = (int)headerLength;
            switch (mType) {
                case 0:
                    calculatedLength += 2; //1 entry (of 2 bytes)
                    break;

                case 1:
                    calculatedLength += 2 * mType1Indices.Length;
                    break;

                case 2:
                    // Layout 2 also writes a 2-byte pair count.
                    calculatedLength += 2 + 4 * mType2Mappings.Length; //count + numEntries * 2 shorts
                    break;
            }

            //round to 4 byte
            while (calculatedLength % 4 != 0) {
                // Every length here is even, so adding 2 reaches a multiple of 4 in at most one
                // step.
                calculatedLength += 2;
            }
            mSize = (uint)calculatedLength;
        }

        public void Save(BinaryWriter writer, bool isLast) {
            // Flushes so the base stream position includes everything already written, because
            // that position becomes the next-chunk offset.
            writer.Flush();
            var offset = (int)writer.BaseStream.Position;
            if (isLast) {
                mNextOffset = 0;
            } else {
                // The next chunk is assumed to start right after this one, so mSize must already
                // be current.
                NextCmapOffset = offset + (int) mSize;
            }
            WriteHeader(writer);
            WriteBody(writer);
        }

        private void WriteBody(BinaryWriter writer) {
            switch (mType) {
                case 0:
                    writer.Write(mType0BaseIndex);
                    break;

                case 1:
                    for (var i = 0; i < mType1Indices.Length; i++) {
                        writer.Write(mType1Indices[i]);
                    }
                    break;

                case 2:
                    writer.Write((ushort)mType2Mappings.Length);
                    for (var i = 0; i < mType2Mappings.Length; i++) {
                        writer.Write(mType2Mappings[i][0]);
                        writer.Write(mType2Mappings[i][1]);
                    }
                    break;
            }

            //4 byte align
            writer.Flush();
            if (writer.BaseStream.Position % 4 != 0) {
                writer.Write((ushort) 0);
            }
        }

        private void WriteHeader(BinaryWriter writer) {
            writer.Write(MAGIC);
            writer.Write(mSize);
            writer.Write(mStartCode);
            writer.Write(mEndCode);
            writer.Write(mType);
            writer.Write(mUnknown);
            writer.Write(mNextOffset);
        }
        #endregion

        #region Properties
        public int Length {
            get {
                return (int)mSize;
            }
        }

        public Dictionary<ushort, ushort> Mappings {
            get {
                return mMappings;
            }
        }

        /// <summary>
        /// The stored value is 8 more than the one exposed: a stored 0x108 reads as 0x100. A stored
        /// 0 is returned as 0, meaning no further chunk.
        /// </summary>
        public int NextCmapOffset {
            get {
                if (mNextOffset != 0) {
                    return (int)mNextOffset - 8;
                }
                return 0;
            }
            set {
                mNextOffset = (uint)(value + 8);
            }
        }
        #endregion
    }
}
