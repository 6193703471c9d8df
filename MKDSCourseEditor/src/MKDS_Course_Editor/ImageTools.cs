using System.Drawing;

namespace MKDS_Course_Editor
{
    public static class ImageTools
    {
        /// <summary>
        /// The source rotated by angle degrees on a transparent background large enough to hold it.
        /// </summary>
        public static Bitmap RotateImage(Bitmap bmp, float angle)
        {
            return TEXS_.RotateImg(bmp, angle, Color.Transparent);
        }
    }
}
