/*
 * Reads and writes a window's DWM non-client attributes through WindowAttributes. RenderingEnabled
 * and RenderingPolicy query the window on every get, while AllowPainting and RightToLeftLayout
 * return a cache that reflects only values set through this instance. NonClientAreaHelper creates
 * one instance per handle on first lookup, its form indexer forwarding to the handle indexer.
 * GlassAttributes.Enabled reads RenderingEnabled through Dwm.NonClientArea, and
 * EventsAttributes.IsOnGlass reads RightToLeftLayout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GlassLib.Internal;

namespace GlassLib.DwmHelpers
{
    public class NonClientAreaAttributes
    {
        bool m_fRtlLayout;
        bool m_fAllowNCPaint;

        IntPtr m_hwnd;

        internal NonClientAreaAttributes(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero)
                throw new ArgumentNullException("hwnd");

            this.m_hwnd = hwnd;
        }

        internal NonClientAreaAttributes(Form form)
        {
            if (form == null)
                throw new ArgumentNullException("form");

            // Stores only the handle, just as the handle constructor does.
            this.m_hwnd = form.Handle;
        }

        public IntPtr Handle
        {
            get { return m_hwnd; }
        }

        public bool RenderingEnabled
        {
            get { return WindowAttributes.GetValue(m_hwnd, WindowAttribute.NonClientRenderingEnabled) != NativeMethods.FALSE; }

            set
            {
                // True maps to UseWindowStyle and false to Disabled, since the policy setter
                // refuses Enabled.
                if (value)
                    this.RenderingPolicy = DwmNonClientRenderingPolicy.UseWindowStyle;
                else
                    this.RenderingPolicy = DwmNonClientRenderingPolicy.Disabled;
            }
        }

        /// <summary>
        /// Gets or sets the Non Client Rendering Policy.
        /// </summary>
        public DwmNonClientRenderingPolicy RenderingPolicy
        {
            // The pointer-sized attribute value is narrowed to int before becoming the enum.
            get { return (DwmNonClientRenderingPolicy)(int)WindowAttributes.GetValue(
                m_hwnd, WindowAttribute.NonClientRenderingPolicy); }
            set
            {
                // Enabled is refused with ArgumentException before anything is written.
                if (value == DwmNonClientRenderingPolicy.Enabled)
                    throw new ArgumentException("\"Enabled\" is not valid " +
                        "for this operation. Use \"UseWindowStyle\" instead.");

                WindowAttributes.SetValue(this.m_hwnd,
                    WindowAttribute.NonClientRenderingPolicy, (IntPtr)(int)value);
            }
        }

        public bool AllowPainting
        {
            // Returns the cache, false until set here, not the window's current attribute.
            get { return this.m_fAllowNCPaint; }
            set
            {
                WindowAttributes.SetValue(
                    this.m_hwnd,
                    WindowAttribute.AllowNonClientPainting,
                    value ? NativeMethods.TRUE : NativeMethods.FALSE);

                this.m_fAllowNCPaint = value;
            }
        }

        public bool RightToLeftLayout
        {
            // Cached like AllowPainting; IsOnGlass uses it to pick which margin lies at the left
            // screen edge.
            get { return this.m_fRtlLayout; }
            set
            {
                WindowAttributes.SetValue(
                    this.m_hwnd,
                    WindowAttribute.NonClientRtlLayout,
                    value ? NativeMethods.TRUE : NativeMethods.FALSE);

                this.m_fRtlLayout = value;
            }
        }
    }

    public sealed class NonClientAreaHelper
    {
        internal NonClientAreaHelper()
        {

        }

        Dictionary<IntPtr, NonClientAreaAttributes> m_lstAttr = new Dictionary<IntPtr, NonClientAreaAttributes>();

        public NonClientAreaAttributes this[Form form]
        {
            get
            {
                if (form == null)
                    throw new ArgumentNullException("form");

                return this[form.Handle];
            }
        }

        public NonClientAreaAttributes this[IntPtr hwnd]
        {
            get
            {
                if (hwnd == IntPtr.Zero)
                    throw new ArgumentNullException("hwnd");

                if (!this.m_lstAttr.ContainsKey(hwnd))
                {
                    this.m_lstAttr[hwnd] = new NonClientAreaAttributes(hwnd);
                }

                return m_lstAttr[hwnd];
            }
        }
    }
}
