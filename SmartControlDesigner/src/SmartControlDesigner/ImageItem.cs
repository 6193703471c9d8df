/*
 * Drawable item that paints its assigned image stretched into its bounds, and paints nothing while
 * no image is set.
 */
using System.Drawing;

namespace SmartControlDesigner
{
    public class ImageItem : Item
    {
        private Image image = null;
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }
        public override void Draw(Graphics g)
        {
            if(image != null)
                g.DrawImage(image, rect);
        }
    }
}
