/*
 * Drawable item that fills its bounds with a solid color, black by default, creating and disposing
 * a brush on each draw.
 */
using System.Drawing;

namespace SmartControlDesigner
{
    public class RectItem : Item
    {
        private Color color = Color.Black;
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        public override void Draw(Graphics g)
        {
            using (SolidBrush brush = new SolidBrush(color))
                g.FillRectangle(brush, rect);
        }
    }
}
