using System;
using System.Drawing;
using System.IO;

namespace NFTRedit {
    /// <summary>
    /// Glyph chunk: the tile size and depth, then one tile per glyph. A tile's pixels run row by
    /// row, each BPP bits wide and packed from the high bit of a byte down; value 0 is empty and
    /// the highest value is full black.
    /// </summary>
    public class CGLPChunk {
        #region Constants

        private static readonly uint headerLength = 16;

        private static readonly uint MAGIC = 0x43474C50;
        #endregion

        #region CGLP Header
        private byte mDepth;

        private Bitmap[] mDots;

        private byte mHeight;

        private byte mMaxProportionalWidth;

        private byte mOrientation;

        private uint mSize;

        private ushort mTileLength;

        private Bitmap[] mTiles;

        private byte mUnderline;

        private byte mWidth;

        #endregion

        #region Constructors
        public CGLPChunk(BinaryReader reader) {
            Load(reader);
        }


        #endregion

        #region Methods
        /// <summary>
        /// Shrinks the tile list to count; glyphs past the last width entry are dropped.
        /// </summary>
        public void CorrectTileCount(int count) {
            Array.Resize(ref mTiles, count);
        }

        private int Intensity(Color pixel) {
            return (pixel.A * (mDots.Length - 1) + 127) / 255;
        }

        private void Load(BinaryReader reader) {
            long start = reader.BaseStream.Position;
            if (reader.ReadUInt32() != MAGIC) {
                throw new FormatException("Chunk at offset " +
                    string.Format("0x{0:x4}", start) +
                    " is not CGLP format.");
            }
            mSize = reader.ReadUInt32();
            mWidth = reader.ReadByte();
            mHeight = reader.ReadByte();
            mTileLength = reader.ReadUInt16();
            mUnderline = reader.ReadByte();
            mMaxProportionalWidth = reader.ReadByte();
            mDepth = reader.ReadByte();
            mOrientation = reader.ReadByte();

            // One 1x1 dot per intensity, black with rising alpha: dot 0 is fully transparent.
            mDots = new Bitmap[1 << mDepth];
            for (int i = 0; i < mDots.Length; i++) {
                mDots[i] = new Bitmap(1, 1);
                mDots[i].SetPixel(0, 0, Color.FromArgb(i * 255 / (mDots.Length - 1), 0, 0, 0));
            }

            // The padding at the chunk's end holds no whole tile; any extra tiles are trimmed by
            // the width count afterwards.
            mTiles = new Bitmap[(mSize - headerLength) / mTileLength];
            for (int i = 0; i < mTiles.Length; i++) {
                mTiles[i] = ReadTile(reader.ReadBytes(mTileLength));
            }
            reader.BaseStream.Seek(start + mSize, SeekOrigin.Begin);
        }

        private Bitmap ReadTile(byte[] data) {
            Bitmap tile = new Bitmap(mWidth, mHeight);
            for (int pixel = 0; pixel < mWidth * mHeight; pixel++) {
                int bit = pixel * mDepth;
                int value = (data[bit / 8] >> (8 - mDepth - bit % 8)) & (mDots.Length - 1);
                tile.SetPixel(pixel % mWidth, pixel / mWidth, mDots[value].GetPixel(0, 0));
            }
            return tile;
        }

        /// <summary>
        /// Header plus every tile, rounded up to a multiple of 4.
        /// </summary>
        public void RecalculateSize() {
            mSize = (uint)(headerLength + mTiles.Length * mTileLength + 3) & ~3u;
        }

        /// <summary>
        /// Gives every tile the new size, keeping its pixels from the top left corner.
        /// </summary>
        public void ResizeTiles(byte w, byte h) {
            mWidth = w;
            mHeight = h;
            mTileLength = (ushort)((w * h * mDepth + 7) / 8);
            for (int i = 0; i < mTiles.Length; i++) {
                Bitmap tile = new Bitmap(w, h);
                using (Graphics g = Graphics.FromImage(tile)) {
                    g.DrawImageUnscaled(mTiles[i], 0, 0);
                }
                mTiles[i] = tile;
            }
            RecalculateSize();
        }

        public void Save(BinaryWriter writer) {
            writer.Write(MAGIC);
            writer.Write(mSize);
            writer.Write(mWidth);
            writer.Write(mHeight);
            writer.Write(mTileLength);
            writer.Write(mUnderline);
            writer.Write(mMaxProportionalWidth);
            writer.Write(mDepth);
            writer.Write(mOrientation);
            foreach (Bitmap tile in mTiles) {
                writer.Write(WriteTile(tile));
            }
        }

        private byte[] WriteTile(Bitmap tile) {
            byte[] data = new byte[mTileLength];
            for (int pixel = 0; pixel < mWidth * mHeight; pixel++) {
                int bit = pixel * mDepth;
                data[bit / 8] |= (byte)(Intensity(tile.GetPixel(pixel % mWidth, pixel / mWidth)) << (8 - mDepth - bit % 8));
            }
            return data;
        }
        #endregion

        #region Properties
        public ushort BPP {
            get {
                return mDepth;
            }
        }

        public Bitmap[] Dots {
            get {
                return mDots;
            }
        }

        /// <summary>
        /// The chunk's size with its 8-byte header.
        /// </summary>
        public int Length {
            get {
                return (int)mSize;
            }
        }

        public byte MaxHeight {
            get {
                return mHeight;
            }
        }

        public byte MaxWidth {
            get {
                return mWidth;
            }
        }

        public byte Orientation {
            get {
                return mOrientation;
            }
        }

        public Bitmap[] Tiles {
            get {
                return mTiles;
            }
        }
        #endregion
    }
}
