/*
 * Holds a width and a height, laid out in sequence so that it can be passed to native calls such
 * as the thumbnail source-size query in DwmThumbnail. It converts implicitly to and from
 * System.Drawing.Size, so callers can use either form.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace GlassLib
{
    /// <summary>
    /// The field order is part of the layout that native code sees, so the width must stay ahead of
    /// the height.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DwmSize
    {
        int m_iWidth;
        int m_iHeight;

        /// <summary>
        /// Gets or sets the width of the current structure.
        /// </summary>

        public int Width
        {
            get { return m_iWidth; }
            set { m_iWidth = value; }
        }

        /// <summary>
        /// Gets or sets the height of the current structure.
        /// </summary>

        public int Height
        {
            get { return m_iHeight; }
            set { m_iHeight = value; }
        }

        public override bool Equals(object obj)
        {
            // The exact type check means a boxed System.Drawing.Size with the same values compares
            // unequal, even though the two types convert into each other implicitly.
            if (obj == null
                || obj.GetType() != typeof(DwmSize))
                return false;

            DwmSize size = (DwmSize)obj;
            return (size.m_iWidth == m_iWidth && size.m_iHeight == m_iHeight);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Both operators defer to Equals, so two default sizes of 0 by 0 compare equal.
        /// </summary>
        public static bool operator ==(DwmSize objOne, DwmSize objTwo)
        {
            return objOne.Equals(objTwo);
        }

        public static bool operator !=(DwmSize objOne, DwmSize objTwo)
        {
            return !objOne.Equals(objTwo);
        }

        public static implicit operator System.Drawing.Size(DwmSize value)
        {
            return new System.Drawing.Size() { 
                Width = value.m_iWidth, Height = value.m_iHeight
            };
        }

        public static implicit operator DwmSize(System.Drawing.Size value)
        {
            return new DwmSize() { m_iWidth = value.Width, m_iHeight = value.Height };
        }

        /// <summary>
        /// FromSize and ToSize are named forms of the implicit conversions, and each one just
        /// casts.
        /// </summary>
        public static DwmSize FromSize(System.Drawing.Size value)
        {
            return (DwmSize)value;
        }

        public static System.Drawing.Size ToSize(DwmSize value)
        {
            return (System.Drawing.Size)value;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{{Width = {0}, Height = {1}}}", m_iWidth, m_iHeight);
        }
    }
}
