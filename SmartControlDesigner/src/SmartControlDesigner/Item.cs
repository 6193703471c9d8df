/*
 * Abstract base for drawable items: a component holding the bounds and stacking order that the
 * region interface exposes.
 */
using System.Drawing;
using System.ComponentModel;
using SyraNia.Controls;

namespace SmartControlDesigner
{
    public abstract class Item : Component, IRegion
    {               
        protected Rectangle rect = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// New items start at z-order 10, and higher values sort earlier in the container's list.
        /// </summary>
        protected int zOrder = 10;
        public abstract void Draw(Graphics g);
        public Rectangle Bounds
        {
            get { return rect; }
            set { rect = value; }
        }
        public int ZOrder
        {
            get { return zOrder; }
            set { zOrder = value; }
        }
    }
}
