#region

using System;
using System.Drawing;

#endregion

namespace NFTRedit
{
    /// <summary>
    /// A character's properties and bitmap tile.
    /// </summary>
    [Serializable]
    public class Character
    {
        #region Fields

        private static Bitmap backDot;
        /// <summary>
        /// Alpha 0 makes the background fully transparent. The RGB part has no visible effect.
        /// </summary>
        private static Color backgroundColor = Color.FromArgb(0, 239, 222, 198);
        private static Bitmap foreDot;
        private static Color foregroundColor = Color.FromArgb(255, 0, 0, 0);

        private ushort mCode;
        private char mGlyph;
        private byte mHeight;
        private byte mLetterWidth;
        private byte mOffsetX;
        private Bitmap mTile;
        private byte mWidth;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Builds the one-pixel foreground and background bitmaps once per application domain,
        /// before any Character is used.
        /// </summary>
        static Character()
        {
            foreDot = new Bitmap(1, 1);
            foregroundColor = Color.FromArgb(255, 0, 0, 0);
            foreDot.SetPixel(0, 0, foregroundColor);
            backDot = new Bitmap(1, 1);
            backDot.SetPixel(0, 0, backgroundColor);
        }

        /// <summary>
        /// Constructs a character with the given bitmap, code, glyph and
        /// metrics.
        /// </summary>
        /// <param name="pTile">The character's glyph tile.</param>
        /// <param name="pCode">The character's code.</param>
        /// <param name="pGlyph">The character itself.</param>
        /// <param name="pOffsetX">The glyph's horizontal offset.</param>
        /// <param name="pLetterWidth">The letter's width.</param>
        /// <param name="pWidth">The glyph's actual width.</param>
        /// <param name="pHeight">The glyph's height.</param>
        public Character(Bitmap pTile, ushort pCode, char pGlyph,
                         byte pOffsetX, byte pLetterWidth, byte pWidth, byte pHeight)
        {
            mTile = pTile;
            mCode = pCode;
            mGlyph = pGlyph;
            mOffsetX = pOffsetX;
            mLetterWidth = pLetterWidth;
            mWidth = pWidth;
            mHeight = pHeight;
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the character's code.
        /// </summary>
        /// <value>The character's code.</value>
        public ushort Code
        {
            get
            {
                return mCode;
            }
            set
            {
                mCode = value;
            }
        }

        /// <summary>
        /// Gets the character's glyph.
        /// </summary>
        /// <value>The character's glyph.</value>
        public char Glyph
        {
            get
            {
                return mGlyph;
            }
            set
            {
                mGlyph = value;
            }
        }

        /// <summary>
        /// Gets the glyph's height.
        /// </summary>
        /// <value>The height of the glyph in pixels.</value>
        public byte Height
        {
            get
            {
                return mHeight;
            }
            set
            {
                mHeight = value;
            }
        }

        /// <summary>
        /// Stored as a byte but read as signed: 200 reads as -56. The setter keeps only the low 8
        /// bits, so -56 stores 200 and 300 stores 44.
        /// </summary>
        public short LetterWidth
        {
            get
            {
                return (mLetterWidth > sbyte.MaxValue) ? (short)(mLetterWidth - 256) : mLetterWidth;
            }
            set
            {
                mLetterWidth = (byte)value;
            }
        }

        /// <summary>
        /// Same signed reading as LetterWidth: a stored 255 reads as -1.
        /// </summary>
        public short OffsetX
        {
            get { return (mOffsetX > sbyte.MaxValue) ? (short)(mOffsetX - 256) : mOffsetX; }
            set { mOffsetX = (byte)value; }
        }

        /// <summary>
        /// Gets the character's bitmap tile.
        /// </summary>
        /// <value>The character's glyph's tile.</value>
        public Bitmap Tile
        {
            get
            {
                return mTile;
            }
            set
            {
                mTile = value;
            }
        }

        /// <summary>
        /// Gets the actual width of the character's glyph.
        /// </summary>
        /// <value>The character's actual width.</value>
        public short Width
        {
            // Same signed reading as LetterWidth: a stored 128 reads as -128.
            get
            {
                return (mWidth > sbyte.MaxValue) ? (short)(mWidth - 256) : mWidth;
            }
            set
            {
                mWidth = (byte)value;
            }
        }

        #endregion Properties
    }
}
