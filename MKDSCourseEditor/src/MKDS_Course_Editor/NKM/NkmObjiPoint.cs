/*
 * Holds a point's position and heading and draws it as a marker on a top-down 2D view, with X
 * mapped to horizontal, Z mapped to vertical and the centre of the view as the origin. When a
 * marker bitmap is set, it is rotated by Angle and cropped to its visible pixels before drawing.
 * With no marker, or no visible pixel left, a small red dot is drawn instead. The bound getters
 * repeat the same rotate-and-crop steps, so a caller can learn the drawn extent without painting.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;

namespace MKDS_Course_Editor.NKM {
    /// <summary>
    /// Point Info in NKM
    /// </summary>
    public class NkmObjiPoint {

        /// <summary>
        /// A null value here makes Render and the bound getters fall back to the red dot.
        /// </summary>
        private Bitmap marker;
        /// <summary>
        /// Angle stays 0 when a constructor without it is used. Y is stored but never affects the
        /// drawing or the bounds.
        /// </summary>
        private float x = 0, y = 0, z = 0, angle = 0;
        public NkmObjiPoint(float X, float Y, float Z, Bitmap MarkerImage) {
            this.X = X;
            this.Y = Y;
            this.Z = Z;

            this.MarkerImage = MarkerImage;
        }

        public NkmObjiPoint(float X, float Y, float Z, float Angle, Bitmap MarkerImage) {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
            this.Angle = Angle;

            this.MarkerImage = MarkerImage;
        }

        public void Render(PaintEventArgs e, float ScaleX, float ScaleY) {
            // Rendering
            // The marker is rotated first and then trimmed of fully transparent borders, so its
            // size and centring follow only the visible pixels at this angle.
            // Both bitmaps are made anew for each paint, so they are released once drawn.
            Bitmap rotated = MarkerImage != null ? RotateImg(MarkerImage, Angle) : null;
            Bitmap img = rotated != null ? TrimBitmap(rotated) : null;
            if (rotated != null)
                rotated.Dispose();
            if (img != null) {
                // Half sizes use integer division here. For X=10, ScaleX=2, img.Width=9 and a clip
                // width of 400, the result is 20 - 4 + 200 = 216.
                e.Graphics.DrawImage(img, this.X * ScaleX - img.Width / 2 + e.ClipRectangle.Width / 2,
                                             (this.Z * ScaleY - img.Height / 2 + e.ClipRectangle.Height / 2));
                img.Dispose();
            } else {
                // Without a visible marker, a 5x5 red dot is drawn, shifted by half its size (2.5) so that
                // it sits centred on the point.
                e.Graphics.FillEllipse(new SolidBrush(Color.Red), this.X * ScaleX - 5f * 0.5f + e.ClipRectangle.Width / 2,
                                       (this.Z * ScaleY - 5f * 0.5f) + e.ClipRectangle.Height / 2, 5f, 5f);
            }
        }

        /// <summary>
        /// The bound getters rebuild the same rotated, trimmed image that Render draws, and fall back
        /// to the red dot's size as Render does when no pixel of it is visible. They agree with the
        /// drawing only when given the same scale and the same width or height.
        /// </summary>
        public float GetMinX(float ScaleX, int Width) {
            // Each call rotates and crops the marker again. For X=10, ScaleX=2, a cropped width of
            // 9 and Width=400, the result is 20 - 4.5 + 200 = 215.5.
            Bitmap img = MarkerImage != null ? TrimBitmap(RotateImg(MarkerImage, Angle)) : null;
            if (img != null) {
                return (this.X * ScaleX) - (img.Width / 2f) + (Width / 2f);
            } else {
                return (this.X * ScaleX) - (5f * 0.5f) + (Width / 2f);
            }
        }

        /// <summary>
        /// Mirrors GetMinX with the half width added, so max minus min equals the cropped width, or
        /// 5 for the dot.
        /// </summary>
        public float GetMaxX(float ScaleX, int Width) {
            Bitmap img = MarkerImage != null ? TrimBitmap(RotateImg(MarkerImage, Angle)) : null;
            if (img != null) {
                return (this.X * ScaleX) + (img.Width / 2f) + (Width / 2f);
            } else {
                return (this.X * ScaleX) + (5f * 0.5f) + (Width / 2f);
            }
        }

        /// <summary>
        /// Vertical bounds come from Z, not Y, matching the axis Render draws on.
        /// </summary>
        public float GetMinY(float ScaleY, int Height) {
            Bitmap img = MarkerImage != null ? TrimBitmap(RotateImg(MarkerImage, Angle)) : null;
            if (img != null) {
                return (this.Z * ScaleY) - (img.Height / 2f) + (Height / 2f);
            } else {
                return (this.Z * ScaleY) - (5f * 0.5f) + (Height / 2f);
            }
        }

        public float GetMaxY(float ScaleY, int Height) {
            Bitmap img = MarkerImage != null ? TrimBitmap(RotateImg(MarkerImage, Angle)) : null;
            if (img != null) {
                return (this.Z * ScaleY) + (img.Height / 2f) + (Height / 2f);
            } else {
                return (this.Z * ScaleY) + (5f * 0.5f) + (Height / 2f);
            }
        }

        [Category("Marker")]
        public Bitmap MarkerImage {
            get { return marker; }
            set { marker = value; }
        }

        /// <summary>
        /// Hands rotation to ImageTools. TrimBitmap then crops the bitmap it returns.
        /// </summary>
        private Bitmap RotateImg(Bitmap b, float angle) {
            return (ImageTools.RotateImage(b, angle));
        }

        /// <summary>
        /// Returns a new bitmap cropped to the smallest rectangle holding every pixel with nonzero
        /// alpha, or null when no pixel has any. The source is only read.
        /// </summary>
        private Bitmap TrimBitmap(Bitmap source) {
            Rectangle srcRect;

            BitmapData data = null;
            try {
                // Format32bppArgb gives four bytes per pixel with alpha last, so the alpha of
                // pixel (x, y) is at y * Stride + 4x + 3. Stride, not 4 * Width, steps between
                // rows because rows may be padded.
                data = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                byte[] buffer = new byte[data.Height * data.Stride];
                System.Runtime.InteropServices.Marshal.Copy(data.Scan0, buffer, 0, buffer.Length);

                // These sentinels are replaced by the scans below once a visible pixel exists.
                int xMin = int.MaxValue,
                    xMax = int.MinValue,
                    yMin = int.MaxValue,
                    yMax = int.MinValue;

                bool foundPixel = false;

                // Find xMin
                for (int x = 0; x < data.Width; x++) {
                    bool stop = false;
                    for (int y = 0; y < data.Height; y++) {
                        byte alpha = buffer[y * data.Stride + 4 * x + 3];
                        if (alpha != 0) {
                            xMin = x;
                            stop = true;
                            foundPixel = true;
                            break;
                        }
                    }
                    if (stop)
                        break;
                }

                // Returning here still runs the finally block, so the bits are unlocked.
                if (!foundPixel)
                    return null;

                // Image is empty...

                // Find yMin
                for (int y = 0; y < data.Height; y++) {
                    bool stop = false;
                    // Every column left of xMin is known to be transparent, so starting at xMin
                    // skips no visible pixel.
                    for (int x = xMin; x < data.Width; x++) {
                        byte alpha = buffer[y * data.Stride + 4 * x + 3];
                        if (alpha != 0) {
                            yMin = y;
                            stop = true;
                            break;
                        }
                    }
                    if (stop)
                        break;
                }

                // Find xMax
                for (int x = data.Width - 1; x >= xMin; x--) {
                    bool stop = false;
                    // Rows above yMin hold no visible pixel, so the scan starts there. The outer
                    // loop always stops by xMin, where a visible pixel is known to exist.
                    for (int y = yMin; y < data.Height; y++) {
                        byte alpha = buffer[y * data.Stride + 4 * x + 3];
                        if (alpha != 0) {
                            xMax = x;
                            stop = true;
                            break;
                        }
                    }
                    if (stop)
                        break;
                }

                // Find yMax
                for (int y = data.Height - 1; y >= yMin; y--) {
                    bool stop = false;
                    // Only columns xMin through xMax can hold visible pixels, which bounds this
                    // row scan.
                    for (int x = xMin; x <= xMax; x++) {
                        byte alpha = buffer[y * data.Stride + 4 * x + 3];
                        if (alpha != 0) {
                            yMax = y;
                            stop = true;
                            break;
                        }
                    }
                    if (stop)
                        break;
                }


                // FromLTRB treats right and bottom as exclusive, hence the +1. Visible columns 3
                // to 6 and rows 2 to 4 give a 4x3 rectangle at (3, 2).
                srcRect = Rectangle.FromLTRB(xMin, yMin, xMax + 1, yMax + 1);
            } finally {
                if (data != null)
                    source.UnlockBits(data);
            }

            // Copies the cropped region pixel for pixel into a fresh bitmap. The Graphics is
            // released before the bitmap is returned.
            Bitmap dest = new Bitmap(srcRect.Width, srcRect.Height);
            Rectangle destRect = new Rectangle(0, 0, srcRect.Width, srcRect.Height);
            using (Graphics graphics = Graphics.FromImage(dest)) {
                graphics.DrawImage(source, destRect, srcRect, GraphicsUnit.Pixel);
            }
            return dest;
            
        }

        /// <summary>
        /// A point built without a marker renders as the red dot until MarkerImage is set.
        /// </summary>
        public NkmObjiPoint(float X, float Y, float Z) {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
        }

        public NkmObjiPoint(float X, float Y, float Z, float Angle) {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
            this.Angle = Angle;
        }

        /// <summary>
        /// The position properties store values as given, with no range checks and no change
        /// notification.
        /// </summary>
        [Category("Position")]
        public float X {
            get { return x; }
            set { x = value; }
        }

        [Category("Position")]
        public float Y {
            get { return y; }
            set { y = value; }
        }

        [Category("Position")]
        public float Z {
            get { return z; }
            set { z = value; }
        }

        [Category("Position")]
        public float Angle {
            get { return angle; }
            set { angle = value; }
        }
    }
}
