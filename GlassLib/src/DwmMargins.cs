using System;
using System.Runtime.InteropServices;

namespace GlassLib
{
    /// <summary>
    /// Defines the margins of window's client area that are to be extended
    /// into the window frame.
    /// </summary>
    /// <remarks>Used in conjuction with nonstandard window frames.</remarks>

    [StructLayout(LayoutKind.Sequential)]
    public struct DwmMargins
    {
        /// <summary>
        /// The field order forms the native layout: left, right, top, bottom. Reordering changes
        /// what native code reads.
        /// </summary>
        int m_iLeftWidth;
        int m_iRightWidth;
        int m_iTopHeight;
        int m_iBottomHeight;

        /// <summary>
        /// Gets an instance of the DwmMargins object
        /// and applies the entire window to the inset.
        /// </summary>
        /// <value>Auto-generated <see cref="DwmMargins"/> object.</value>

        public static DwmMargins EntireWindow
        {
            // All four margins are -1. A negative margin extends the frame over the whole client
            // area.
            get { return new DwmMargins(-1); }
        }

        /// <summary>
        /// Gets an instance of the DwmMargins object
        /// and applies no inset to the window.
        /// </summary>
        /// <value>Auto-generated <see cref="DwmMargins"/> object.</value>

        public static DwmMargins None
        {
            // All four margins are zero.
            get { return new DwmMargins(); }
        }

        /// <summary>
        /// The width of the left border that retains its size.
        /// </summary>

        public int LeftWidth
        {
            get { return m_iLeftWidth; }
            set { m_iLeftWidth = value; }
        }

        /// <summary>
        /// The width of the right border that retains its size.
        /// </summary>

        public int RightWidth
        {
            get { return m_iRightWidth; }
            set { m_iRightWidth = value; }
        }

        /// <summary>
        /// The height of the top border that retains its size.
        /// </summary>

        public int TopHeight
        {
            get { return m_iTopHeight; }
            set { m_iTopHeight = value; }
        }

        /// <summary>
        /// The height of the bottom border that retains its size.
        /// </summary>

        public int BottomHeight
        {
            get { return m_iBottomHeight; }
            set { m_iBottomHeight = value; }
        }

        /// <summary>
        /// Shortcut for retrieving true if <see cref="DwmMargins.EntireWindow"/>
        /// is equal to the current values.
        /// </summary>

        public bool IsEntireWindow
        {
            // True only when all four margins are exactly -1; other negative values compare
            // unequal.
            get { return Equals(DwmMargins.EntireWindow); }
            // True sets all four margins to -1, false clears them to zero.
            set
            {
                DwmMargins m = value ? DwmMargins.EntireWindow : DwmMargins.None;
                LeftWidth = m.LeftWidth;
                TopHeight = m.TopHeight;
                RightWidth = m.RightWidth;
                BottomHeight = m.BottomHeight;
            }
        }

        public DwmMargins(int global)
        {
            m_iLeftWidth = m_iRightWidth = m_iTopHeight = m_iBottomHeight = global;
        }

        public DwmMargins(int leftWidth, int rightWidth, int topHeight, int bottomHeight)
        {
            m_iLeftWidth = leftWidth;
            m_iRightWidth = rightWidth;
            m_iTopHeight = topHeight;
            m_iBottomHeight = bottomHeight;
        }

        /// <summary>
        /// Requires the exact type; a boxed DwmMargins compares all four fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null
                || obj.GetType() != typeof(DwmMargins))
                return false;

            DwmMargins margins = (DwmMargins)obj;
            return (margins.m_iTopHeight == m_iTopHeight
                && margins.m_iLeftWidth == m_iLeftWidth
                && margins.m_iBottomHeight == m_iBottomHeight
                && margins.m_iRightWidth == m_iRightWidth);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(DwmMargins objOne, DwmMargins objTwo)
        {
            return objOne.Equals(objTwo);
        }

        public static bool operator !=(DwmMargins objOne, DwmMargins objTwo)
        {
            return !objOne.Equals(objTwo);
        }

        public override string ToString()
        {
            // Prints left, top, right, bottom, which is not the field order.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{{Left = {0}, Top = {1}, Right = {2}, Bottom = {3}}}",
                m_iLeftWidth, m_iTopHeight, m_iRightWidth, m_iBottomHeight);
        }
    }
}
