using System;
using System.Runtime.InteropServices;

namespace GlassLib
{
    /// <summary>
    /// Defines a rectangle with right, left, top, and bottom coordinates.
    /// </summary>

    [StructLayout(LayoutKind.Sequential)]
    public struct DwmRect 
    {
        /// <summary>
        /// Stored as edges in native order: left, top, right, bottom. Width and height are derived
        /// from these edges.
        /// </summary>
        int m_iLeft;
        int m_iTop;
        int m_iRight;
        int m_iBottom;

        /// <summary>
        /// Gets or sets the left coordinate of the current rectangle.
        /// </summary>

        public int Left
        {
            get { return m_iLeft; }
            set { m_iLeft = value; }
        }

        /// <summary>
        /// Gets or sets the top coordinate of the current rectangle.
        /// </summary>

        public int Top
        {
            get { return m_iTop; }
            set { m_iTop = value; }
        }

        /// <summary>
        /// Gets or sets the right coordinate of the current rectangle
        /// </summary>

        public int Right
        {
            get { return m_iRight; }
            set { m_iRight = value; }
        }

        /// <summary>
        /// Gets ot sets the bottom coordinate of the current rectangle.
        /// </summary>

        public int Bottom
        {
            get { return m_iBottom; }
            set { m_iBottom = value; }
        }

        /// <summary>
        /// Represents the corresponding opposite value to GDI and GDI+ Rectangle/RectangleF
        /// structures, in that they return the location of a rectangle's top-left corner, and not the
        /// left-most location of a rectangle.
        /// </summary>
        public int X
        {
            get { return m_iLeft; }
            // Moves the rectangle without resizing it. With left 10 and right 60, setting X to 30
            // makes right 80.
            set { int iDelta = value - m_iLeft; m_iLeft = value; m_iRight += iDelta; }
        }

        /// <summary>
        /// Represents the corresponding opposite value to GDI and GDI+ Rectangle/RectangleF
        /// structures, in that they return the location of a rectangle's top-left corner, and not the
        /// top-most location of a rectangle.
        /// </summary>
        public int Y
        {
            get { return m_iTop; }
            // Moves vertically; the bottom shifts by the same delta, so the height is kept.
            set { int iDelta = value - m_iTop; m_iTop = value; m_iBottom += iDelta; }
        }

        /// <summary>
        /// Gets or sets the width of the current rectangle.
        /// </summary>

        public int Width
        {
            get { return m_iRight - m_iLeft; }
            // Moves only the right edge, so set Left or X before Width.
            set { m_iRight = m_iLeft + value; }
        }

        /// <summary>
        /// Gets or sets the height of the current rectangle.
        /// </summary>

        public int Height
        {
            get { return m_iBottom - m_iTop; }
            // Moves only the bottom edge; a negative value puts it above the top.
            set { m_iBottom = m_iTop + value; }
        }

        /// <summary>
        /// Determines whether a set of coordinates (as in a one-point structure)
        /// are contained within a rectangle.
        /// </summary>
        /// <param name="x">Specifies the horizontal component of the point.</param>
        /// <param name="y">Specifies the vertical component of the point.</param>
        /// <returns><b>True</b> if the coordinates are found inside the boundaries of
        /// the rectangle, otherwise <b>false</b>.</returns>

        public bool Contains(int x, int y)
        {
            // The right and bottom edges are excluded. For a 10x10 rectangle at 0,0, the point 9,9
            // is inside and 10,5 is not.
            return this.Left <= x &&
              x < this.Left + this.Width &&
              this.Top <= y &&
              y < this.Top + this.Height;
        }

        public override bool Equals(object obj)
        {
            if (obj == null
                || obj.GetType() != typeof(DwmRect))
                return false;

            DwmRect rect = (DwmRect)obj;
            return (rect.m_iTop == m_iTop && rect.m_iLeft == m_iLeft
                && rect.m_iBottom == m_iBottom && rect.m_iRight == m_iRight);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(DwmRect objOne, DwmRect objTwo)
        {
            return objOne.Equals(objTwo);
        }

        public static bool operator !=(DwmRect objOne, DwmRect objTwo)
        {
            return !objOne.Equals(objTwo);
        }

        public static implicit operator System.Drawing.Rectangle(DwmRect value)
        {
            // Both types carry the same four edges, so converting back and forth keeps the values.
            return System.Drawing.Rectangle.FromLTRB(
                value.m_iLeft, value.m_iTop, value.m_iRight, value.m_iBottom);
        }

        public static implicit operator DwmRect(System.Drawing.Rectangle value)
        {
            return new DwmRect() {
                m_iLeft = value.Left, m_iTop = value.Top, 
                m_iRight = value.Right, m_iBottom = value.Bottom };
        }

        public static DwmRect FromRectangle(System.Drawing.Rectangle value)
        {
            return (DwmRect)value;
        }

        public static System.Drawing.Rectangle ToRectangle(DwmRect value)
        {
            return (System.Drawing.Rectangle)value;
        }

        public override string ToString()
        {
            // Prints the left and top edges as X and Y, plus the derived size.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{{X = {0}, Y = {1}, Width = {2}, Height = {3}}}",
                m_iLeft, m_iTop, Width, Height);
        }
    }
}
