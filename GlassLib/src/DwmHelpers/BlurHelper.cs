/*
 * Holds blur-behind settings for windows and sends each change to DWM through
 * DwmEnableBlurBehindWindow. BlurHelper creates one BlurBehindAttributes per window handle on
 * first lookup and returns that same instance afterwards. Each setter builds a BlurBehind struct
 * whose dwFlags name just the setting it changes, calls DWM, then caches the value. When
 * Dwm.IsFeatureAvailable is false a setter returns before caching, so its getter keeps the old
 * value. RectRegion turns a rectangle into a GDI region and passes it on through HRegion.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GlassLib.Internal;

namespace GlassLib.DwmHelpers
{
    public class BlurBehindAttributes
    {
        /// <summary>
        /// Rectangle last given to RectRegion; while no region handle is held, the getter replaces
        /// it with the window's client rectangle.
        /// </summary>
        DwmRect m_rcBlur;

        IntPtr m_hwnd;
        IntPtr m_hRgn;
        /// <summary>
        /// Region this instance created in RectRegion, kept apart from m_hRgn so the next
        /// RectRegion set can delete it; a region handed straight to HRegion is not deleted here.
        /// </summary>
        IntPtr m_hRectRgn;

        bool m_fEnabled;
        bool m_fTrans;

        internal BlurBehindAttributes(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero)
                throw new ArgumentNullException("hwnd");

            this.m_hwnd = hwnd;
        }

        internal BlurBehindAttributes(Form form)
        {
            if (form == null)
                throw new ArgumentNullException("form");

            // Reading Form.Handle makes WinForms create the window if it has none yet.
            this.m_hwnd = form.Handle;
        }

        public IntPtr Handle
        {
            get { return m_hwnd; }
        }

        public bool Enabled
        {
            get { return this.m_fEnabled; }
            set
            {
                if (!Dwm.IsFeatureAvailable())
                    return;

                BlurBehind bb = new BlurBehind();
                // Only the Enable flag is set, so DWM leaves the blur region and the maximize
                // transition as they are.
                bb.dwFlags = BlurBehindFlags.Enable;
                bb.fEnable = value;

                NativeMethods.SUCCEEDED(NativeMethods.DwmEnableBlurBehindWindow(
                    m_hwnd, ref bb));

                this.m_fEnabled = value;
            }
        }

        public DwmRect RectRegion
        {
            get
            {
                // Until a region handle exists, the client rectangle is fetched on every get and
                // cached.
                if (this.m_hRgn == IntPtr.Zero)
                    NativeMethods.GetClientRect(m_hwnd, out this.m_rcBlur);

                return this.m_rcBlur;
            }
            set
            {
                // With DWM a new GDI region is created on every set and handed to HRegion, and
                // the one the previous set made is deleted once the new one is in place. Without
                // DWM HRegion would not keep it, so none is made.
                if (Dwm.IsFeatureAvailable())
                {
                    IntPtr hRgnOld = this.m_hRectRgn;
                    this.m_hRectRgn = NativeMethods.CreateRectRgn(
                        value.Left, value.Top, value.Right, value.Bottom);
                    this.HRegion = this.m_hRectRgn;
                    if (hRgnOld != IntPtr.Zero)
                        NativeMethods.DeleteObject(hRgnOld);
                }

                // Updated even without DWM. The getter then overwrites it with the client
                // rectangle, because m_hRgn is still zero.
                this.m_rcBlur = value;
            }
        }

        /// <summary>
        /// Gets or sets the region in which Blur Behind the window
        /// </summary>
        public IntPtr HRegion
        {
            get { return this.m_hRgn; }
            set
            {
                if (!Dwm.IsFeatureAvailable())
                    return;

                BlurBehind bb = new BlurBehind();
                // Setting a region also switches blur on, because Enable is flagged with fEnable
                // true.
                bb.dwFlags = BlurBehindFlags.Enable | BlurBehindFlags.BlurRegion;
                bb.fEnable = true;
                bb.hRgnBlur = value;

                NativeMethods.SUCCEEDED(NativeMethods.DwmEnableBlurBehindWindow(
                    this.m_hwnd, ref bb));

                this.m_hRgn = value;
            }
        }

        public bool TransitionOnMaximized
        {
            get { return this.m_fTrans; }
            set
            {
                if (!Dwm.IsFeatureAvailable())
                    return;

                BlurBehind bb = new BlurBehind();
                // Only this flag is sent, so turning it on or off does not change whether blur is
                // enabled.
                bb.dwFlags = BlurBehindFlags.TransitionOnMaximized;
                bb.fTransitionOnMaximized = value;

                NativeMethods.SUCCEEDED(NativeMethods.DwmEnableBlurBehindWindow(
                    this.m_hwnd, ref bb));

                this.m_fTrans = value;
            }
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{{Enabled = {0}, Region = 0x{1:X}}}",
                Enabled, HRegion);
        }
    }

    public sealed class BlurHelper
    {
        internal BlurHelper()
        {

        }

        Dictionary<IntPtr, BlurBehindAttributes> m_lstAttr = new Dictionary<IntPtr, BlurBehindAttributes>();

        public BlurBehindAttributes this[Form form]
        {
            get
            {
                if (form == null)
                {
                    throw new ArgumentNullException("form");
                }

                // The form's handle is the key, so the form and handle indexers return the same
                // instance for one window.
                if (!this.m_lstAttr.ContainsKey(form.Handle))
                {
                    this.m_lstAttr[form.Handle] = new BlurBehindAttributes(form);
                }

                return this.m_lstAttr[form.Handle];
            }
        }

        public BlurBehindAttributes this[IntPtr hwnd]
        {
            get
            {
                if (hwnd == IntPtr.Zero)
                    throw new ArgumentNullException("hwnd");

                if (!this.m_lstAttr.ContainsKey(hwnd))
                {
                    this.m_lstAttr[hwnd] = new BlurBehindAttributes(hwnd);
                }

                return m_lstAttr[hwnd];
            }
        }
    }
}
