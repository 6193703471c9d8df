/*
 * Reads a font file into memory, lets the editor work on its glyphs, and writes it back out. Load
 * reads the fixed header, then FINF, CGLP and CWDH chunks in sequence, then walks a chain of CMAP
 * chunks through their stored offsets. Each CMAP mapping is turned into a shared Character object,
 * indexed both by character code and by glyph index. Save and ResizeTiles call RecalculateFileSize
 * first, so the header size and the stored chunk offsets match the current chunk lengths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace NFTRedit {
    public class Font {
        private static readonly uint MAGIC = 0x4E465452; // "NFTR"
        /// <summary>
        /// Header fields are kept as read and written back unchanged by WriteHeader, except
        /// mFileSize, which RecalculateFileSize replaces.
        /// </summary>
        private ushort mByteOrderMark;
        private CMAPChunk[] mCharacterMaps;
        private Character[] mCharacters;
        /// <summary>
        /// Maps a character code to its glyph's Character; AddAllTiles keeps codes unique across
        /// all CMAP chunks.
        /// </summary>
        private Dictionary<ushort, Character> mCodeToTile;
        private FINFChunk mFileInfo;
        private uint mFileSize;
        private CWDHChunk mGlyphDimensions;
        /// <summary>
        /// Maps a glyph index to its Character, holding only indexes that some CMAP code refers to.
        /// </summary>
        private Dictionary<ushort, Character> mIndexToTile;
        /// <summary>
        /// Chunk count from the header, including the FINF, CGLP and CWDH chunks; the rest are
        /// counted as CMAP chunks.
        /// </summary>
        private ushort mNumChunks;
        private ushort mSize;
        private CGLPChunk mTileGraphics;
        private ushort mUnknown;

        public Font(BinaryReader reader) {
            Load(reader);
        }

        /// <summary>
        /// These properties pass through to the glyph chunks, so they reflect any resize or
        /// tile-count correction.
        /// </summary>
        public ushort BPP {
            get {
                return mTileGraphics.BPP;
            }
        }

        public Bitmap[] Dots {
            get {
                return this.mTileGraphics.Dots;
            }
        }

        /// <summary>
        /// This is the header size, so it is only current after RecalculateFileSize has run.
        /// </summary>
        public int Length {
            get {
                return (int)this.mFileSize;
            }
        }

        public byte MaxHeight {
            get {
                return this.mTileGraphics.MaxHeight;
            }
        }

        public byte MaxWidth {
            get {
                return this.mTileGraphics.MaxWidth;
            }
        }

        public byte Orientation {
            get {
                return this.mTileGraphics.Orientation;
            }
        }

        public byte[][] Properties {
            get {
                return mGlyphDimensions.Properties;
            }
        }

        public Bitmap[] Tiles {
            get {
                return this.mTileGraphics.Tiles;
            }
        }

        private void AddAllTiles(ArrayList characterList, CMAPChunk map) {
            Encoding sjis = Encoding.GetEncoding("Shift_JIS");

            foreach (KeyValuePair<ushort, ushort> mapping in map.Mappings) {
                // Mappings to a glyph index past the tile array are skipped. Because Load trims
                // tiles to the CWDH entry count, an index that passes here is also valid for
                // Properties.
                if (mapping.Value >= this.Tiles.Length) {
                    continue;
                }

                // Codes that share a glyph share its character, so an edit of the glyph reaches
                // every code drawn with it.
                Character character;
                // The first code seen for a glyph becomes that Character's code; later codes only
                // add entries in mCodeToTile.
                if (!this.mIndexToTile.TryGetValue(mapping.Value, out character)) {
                    character = new Character(this.Tiles[mapping.Value], mapping.Key, ' ',
                        this.Properties[mapping.Value][0], this.Properties[mapping.Value][1],
                        this.Properties[mapping.Value][2], this.MaxHeight);
                    characterList.Add(character);
                    this.mIndexToTile.Add(mapping.Value, character);
                }

                // A code that appears twice in one map, or in two maps, makes the whole load fail.
                if (this.mCodeToTile.ContainsKey(mapping.Key)) {
                    throw new FormatException("Duplicate tile code.");
                }

                this.mCodeToTile.Add(mapping.Key, character);
            }
        }

        /// <summary>
        /// Returns null before Load has built the tables or when no CMAP maps the code.
        /// </summary>
        public Character GetTileByCode(ushort code) {
            Character character = null;

            if (this.mCodeToTile != null && this.mCodeToTile.TryGetValue(code, out character)) {
                return character;
            }

            return null;
        }

        public Character GetTileByIndex(ushort index) {
            Character character = null;

            if (this.mIndexToTile != null && this.mIndexToTile.TryGetValue(index, out character)) {
                return character;
            }

            return null;
        }

        private void Load(BinaryReader reader) {
            ReadHeader(reader);
            mFileInfo = new FINFChunk(reader);
            mTileGraphics = new CGLPChunk(reader);

            // Both offsets come from FINF and are checked against the header's file size before
            // any seeking.
            int cwdhOffset = this.mFileInfo.FirstCwdhOffset;
            int cmapOffset = this.mFileInfo.FirstCmapOffset;

            if (cwdhOffset >= this.mFileSize) {
                throw new FormatException("CWDH offset " + String.Format("0x{0:x4}", cwdhOffset) + " points past end of file.");
            }

            if (cmapOffset >= this.mFileSize) {
                throw new FormatException("CMAP offset " + String.Format("0x{0:x4}", cmapOffset) + " points past end of file.");
            }

            // CWDH must start right where CGLP reading stopped, so a CGLP length mismatch is
            // detected here.
            if (cwdhOffset != reader.BaseStream.Position) {
                throw new FormatException("CWDH offset " + String.Format("0x{0:x4}", cwdhOffset) + " is not at end of CGLP chunk.");
            }

            mGlyphDimensions = new CWDHChunk(reader);

            // If CMAP does not start where the CWDH reader stopped, the gap is accepted only when
            // the offset equals CWDH start plus its stated length. The reader then seeks past the
            // unread bytes.
            if (cmapOffset != reader.BaseStream.Position) {
                if (cwdhOffset + this.mGlyphDimensions.Length != cmapOffset) {
                    throw new FormatException("CMAP offset " + String.Format("0x{0:x4}", cmapOffset) + " is not at end of CWDH chunk.");
                }

                reader.BaseStream.Seek(cmapOffset, SeekOrigin.Begin);
            }

            // Extra tiles beyond the CWDH entries are dropped, so each remaining tile has width
            // properties.
            if (this.Tiles.Length > this.Properties.Length) {
                mTileGraphics.CorrectTileCount(this.Properties.Length);
            }

            ArrayList chars = new ArrayList();
            // Three chunks are not CMAPs; for example, a header count of 5 gives two CMAP chunks.
            int cmapCount = this.mNumChunks - 3;
            this.mCharacterMaps = new CMAPChunk[cmapCount];
            this.mIndexToTile = new Dictionary<ushort, Character>();
            this.mCodeToTile = new Dictionary<ushort, Character>();

            for (int i = 0; i < cmapCount; i++) {
                // A next-offset of 0 ends the chain, so reaching it before cmapCount maps are read
                // is an error.
                if (cmapOffset == 0) {
                    throw new FormatException("Ran out of chunks.");
                }

                if (cmapOffset >= this.mFileSize) {
                    throw new FormatException("CMAP offset " + String.Format("0x{0:x4}", cmapOffset) + " points past end of file.");
                }

                // Each CMAP must follow the previous one directly in the stream; no seeking
                // happens inside the loop.
                if (cmapOffset != reader.BaseStream.Position) {
                    throw new FormatException("CMAP offset " + String.Format("0x{0:x4}", cmapOffset) + " is not at end of previous chunk.");
                }

                this.mCharacterMaps[i] = new CMAPChunk(reader);
                AddAllTiles(chars, this.mCharacterMaps[i]);
                cmapOffset = this.mCharacterMaps[i].NextCmapOffset;
            }

            mCharacters = (Character[])chars.ToArray(typeof(Character));
        }

        private void ReadHeader(BinaryReader reader) {
            // BinaryReader reads little-endian, so only files whose byte-order field reads as
            // 0xFEFF are accepted.
            if (reader.ReadUInt32() != MAGIC) {
                throw new FormatException("File is not NFTR format.");
            }

            this.mByteOrderMark = reader.ReadUInt16();

            if (this.mByteOrderMark != 0xFEFF) {
                throw new FormatException("Unsupported byte order mark.\nPlease send me your font file so\nI can add support for it.");
            }

            this.mUnknown = reader.ReadUInt16();
            this.mFileSize = reader.ReadUInt32();
            this.mSize = reader.ReadUInt16();
            this.mNumChunks = reader.ReadUInt16();
        }

        public void RecalculateFileSize() {
            this.mTileGraphics.RecalculateSize();
            this.mGlyphDimensions.RecalculateSize();
            // The first CWDH offset is header size plus FINF and CGLP lengths. For example, 16 +
            // 28 + 1000 gives 1044. CWDH length is then added to get the first CMAP offset.
            int offset = this.mSize + this.mFileInfo.Length + this.mTileGraphics.Length;
            this.mFileInfo.FirstCwdhOffset = offset;
            offset += this.mGlyphDimensions.Length;
            this.mFileInfo.FirstCmapOffset = offset;

            // Only total size is updated here; each CMAP's own next-offset is not set in this
            // loop.
            for (int i = 0; i < this.mCharacterMaps.Length; i++) {
                this.mCharacterMaps[i].RecalculateSize();
                offset += this.mCharacterMaps[i].Length;
            }

            this.mFileSize = (uint)offset;
        }


        public void ResizeTiles(byte w, byte h) {
            this.mTileGraphics.ResizeTiles(w, h);

            // Characters keep their own bitmap reference, so after resizing each one is pointed at
            // the new tile with the same index. Tiles that no code maps to have no character.
            for (int i = 0; i < Tiles.Length; i++) {
                Character character = GetTileByIndex((ushort)i);
                if (character != null) {
                    character.Tile = Tiles[i];
                }
            }

            // Tile size changes the CGLP length, which moves every later chunk offset.
            RecalculateFileSize();
        }

        public void Save(BinaryWriter writer) {
            // Recalculating first makes the written header and FINF offsets agree with what
            // follows.
            RecalculateFileSize();
            WriteHeader(writer);
            this.mFileInfo.Save(writer);
            this.mTileGraphics.Save(writer);

            int firstCwdhOffset = this.mFileInfo.FirstCwdhOffset;
            int firstCmapOffset = this.mFileInfo.FirstCmapOffset;

            // Zero bytes pad the stream up to each recorded chunk start, if a chunk wrote fewer
            // bytes than its offset implies.
            while (writer.BaseStream.Position < firstCwdhOffset) {
                writer.Write((byte)0);
            }

            this.mGlyphDimensions.Save(writer);

            int cmapCount = this.mNumChunks - 3;

            while (writer.BaseStream.Position < firstCmapOffset) {
                writer.Write((byte)0);
            }

            writer.Flush();

            for (int i = 0; i < cmapCount; i++) {
                // The second argument is true only for the last CMAP chunk.
                this.mCharacterMaps[i].Save(writer, (i + 1) == cmapCount);
            }
        }

        /// <summary>
        /// Field order mirrors ReadHeader, so a saved file reads back with the same header layout.
        /// </summary>
        private void WriteHeader(BinaryWriter writer) {
            writer.Write(MAGIC);
            writer.Write(this.mByteOrderMark);
            writer.Write(this.mUnknown);
            writer.Write(this.mFileSize);
            writer.Write(this.mSize);
            writer.Write(this.mNumChunks);
        }
    }
}
