/*
 * Samples the active and inactive window-frame border colours from the current visual theme and
 * keeps them in static colour and brush fields. The static constructor takes the first sample and
 * then attaches a hidden helper window to a new form's handle. Whenever that window receives
 * WM_THEMECHANGED, it samples the colours again, so the shared fields follow theme changes.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace GlassLib.Internal
{
    internal class UxTheme
    {
        /// <summary>
        /// The message goes through the base window procedure first, and only then are the borders
        /// sampled again.
        /// </summary>
        private class HelperWindow : NativeWindow
        {
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == NativeMethods.WM_THEMECHANGED)
                {
                    base.WndProc(ref m);
                    UxTheme.UpdateThemeBorders();
                    return;
                }

                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// This instance is created when the type is initialised, but it only gets a window handle
        /// inside the static constructor.
        /// </summary>
        private static HelperWindow s_hw = new HelperWindow();
        // Windows Border Colorization
        public static IntPtr g_hTheme = IntPtr.Zero;
        public static SolidBrush m_sbBorderActive;
        public static SolidBrush m_sbBorderInactive;
        public static Color m_crBorderActive;
        public static Color m_crBorderInactive;

        /// <summary>
        /// Sampling runs before the helper window is attached, so the fields are filled before any
        /// theme message can trigger a new sample.
        /// </summary>
        static UxTheme()
        {
            // Initialize Theme Expressions
            UxTheme.UpdateThemeBorders();

            // Attach the helper window to a form handle so it receives theme change messages
            Form hw = new Form();
            hw.Text = "GlassLib Helper Window";
            s_hw.AssignHandle(hw.Handle);
        }

        public static void UpdateThemeBorders()
        {
            // A non-zero handle is closed, and the brushes a previous call created (with or
            // without theme data) are disposed before being replaced.
            if (UxTheme.g_hTheme != IntPtr.Zero)
                NativeMethods.CloseThemeData(UxTheme.g_hTheme);
            // Both brushes are created together, so checking only the active one covers the
            // inactive one as well.
            if (m_sbBorderActive != null)
            {
                m_sbBorderActive.Dispose();
                m_sbBorderActive = null;
                m_sbBorderInactive.Dispose();
                m_sbBorderInactive = null;
            }

            UxTheme.g_hTheme = NativeMethods.OpenThemeData(IntPtr.Zero, "Window; Static");
            // The rectangle spans 0,0 to 50,50, so each bitmap is 50 by 50 and the pixel sampled
            // at (25, 25) is its centre.
            DwmRect rcBorderArea = new Rectangle(0, 0, 50, 50);

            using (Bitmap bmTheme = new Bitmap(rcBorderArea.Right, rcBorderArea.Bottom))
            {
                using (Graphics g = Graphics.FromImage(bmTheme))
                {
                    // GetHdc holds the Graphics until ReleaseHdc runs, and that has to happen
                    // before the using block disposes it.
                    NativeMethods.DrawThemeBackground(UxTheme.g_hTheme, g.GetHdc(), NativeMethods.WP_FRAMEBOTTOM, NativeMethods.FS_ACTIVE, ref rcBorderArea, IntPtr.Zero);
                    g.ReleaseHdc();
                }

                UxTheme.m_crBorderActive = bmTheme.GetPixel(25, 25);
                UxTheme.m_sbBorderActive = new SolidBrush(UxTheme.m_crBorderActive);
            }

            // The same steps are repeated for the inactive frame state.
            using (Bitmap bmTheme = new Bitmap(rcBorderArea.Right, rcBorderArea.Bottom))
            {
                using (Graphics g = Graphics.FromImage(bmTheme))
                {
                    NativeMethods.DrawThemeBackground(UxTheme.g_hTheme, g.GetHdc(), NativeMethods.WP_FRAMEBOTTOM, NativeMethods.FS_INACTIVE, ref rcBorderArea, IntPtr.Zero);
                    g.ReleaseHdc();
                }

                UxTheme.m_crBorderInactive = bmTheme.GetPixel(25, 25);
                UxTheme.m_sbBorderInactive = new SolidBrush(UxTheme.m_crBorderInactive);
            }
        }
    }
}
