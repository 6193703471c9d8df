/*
 * Extends the DWM frame into one window's client area and keeps a WinForms form painted to match.
 * Extend stores the margins, asks DWM to extend the frame, redraws the window and raises
 * MarginsChanged on the window's EventsAttributes. For an instance built from a Form while
 * non-client rendering is on, it also hooks Paint, which fills the margin strips black, and
 * Resize, which redraws. Restore unhooks both and sets the margins back to None. DragExtendedArea
 * is only stored here; EventsAttributes reads it while hit-testing.
 */
using System;
using System.Windows.Forms;
using GlassLib.Internal;
using System.Drawing;

namespace GlassLib.DwmHelpers
{
    public class GlassAttributes
    {
        Form m_frm;
        IntPtr m_hwnd;
        bool m_fDrag;
        bool m_fTransitionsEnabled = true;
        /// <summary>
        /// Updated by Extend even without DWM, so Margins reports the last request.
        /// </summary>
        DwmMargins m_Margins = DwmMargins.None;

        internal GlassAttributes(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero)
                throw new ArgumentNullException("hwnd");

            this.m_hwnd = hwnd;
        }

        internal GlassAttributes(Form form)
        {
            if (form == null)
                throw new ArgumentNullException("form");

            this.m_frm = form;
            this.m_hwnd = form.Handle;
        }

        public IntPtr Handle
        {
            get { return this.m_hwnd; }
        }

        public bool TransitionsEnabled
        {
            get { return this.m_fTransitionsEnabled; }
            set 
            {
                // The attribute forces transitions off, so the flag is inverted: true writes
                // FALSE.
                WindowAttributes.SetValue(
                    this.m_hwnd,
                    WindowAttribute.TransitionsForceDisabled,
                    value ? NativeMethods.FALSE : NativeMethods.TRUE);

                this.m_fTransitionsEnabled = value;
            }
        }

        public bool Enabled
        {
            // True only when composition is on and the window's non-client rendering is on.
            get { return Dwm.Composition.Enabled && Dwm.NonClientArea[m_hwnd].RenderingEnabled; }
            set { Dwm.NonClientArea[m_hwnd].RenderingEnabled = value; } //note: not an error, we only handle NCRendering; not composition
        }

        public DwmMargins Margins
        {
            get { return m_Margins; }
            set { this.Extend(value); }
        }

        public bool DragExtendedArea
        {
            get { return this.m_fDrag; }
            set { this.m_fDrag = value; }
        }

        /// <summary>
        /// Extends Aero to an additional portion of the window.
        /// </summary>
        /// <param name="margins">A DwmRect with the amount of margins to extend (in pixels)</param>
        public void Extend(DwmMargins margins)
        {
            this.m_Margins = margins;

            if (!Dwm.IsFeatureAvailable())
                return;

            // An instance made from a bare handle has no Form, so it never hooks painting.
            if (m_frm != null && this.Enabled)
            {
                // Remove first so repeated Extend calls never subscribe the same handler twice.
                // With no margins (as Restore sets) both stay detached.
                m_frm.Paint -= this.DwmOnPaint;
                if (this.m_Margins != DwmMargins.None)
                    m_frm.Paint += this.DwmOnPaint;

                m_frm.Resize -= this.DwmOnResize;
                // The right and bottom strips are placed from ClientSize, so after a resize the
                // whole window is redrawn; EntireWindow paints the whole client area anyway.
                if (this.m_Margins != DwmMargins.EntireWindow && this.m_Margins != DwmMargins.None)
                    m_frm.Resize += this.DwmOnResize;
            }

            NativeMethods.SUCCEEDED(
                NativeMethods.DwmExtendFrameIntoClientArea(
                    m_hwnd,
                    ref this.m_Margins));

            this.SendWMPAINT();

            // Raised directly, so MarginsChanged fires whether or not AddHandlers hooked the
            // window.
            Dwm.Events[m_hwnd].AlertMarginsChanged();
        }

        void SendWMPAINT()
        {
            // Invalidates and erases the whole window and its children; the repaint itself comes
            // through the normal message loop.
            NativeMethods.RedrawWindow(m_hwnd, IntPtr.Zero, IntPtr.Zero,
                RedrawWindowFlags.AllChildren | RedrawWindowFlags.Erase | RedrawWindowFlags.Invalidate);
        }

        /// <summary>
        /// Restores the glass to its original state.
        /// </summary>
        public void Restore()
        {
            if (!Dwm.IsFeatureAvailable())
                return;

            if (m_frm != null)
            {
                m_frm.Paint -= this.DwmOnPaint;
                m_frm.Resize -= this.DwmOnResize;
            }

            // When not Enabled, DWM is not called and only the stored margins are reset.
            if (this.Enabled)
                this.Extend(DwmMargins.None);
            else
                this.m_Margins = DwmMargins.None;
        }

        void DwmOnResize(object sender, EventArgs e)
        {
            this.SendWMPAINT();
        }

        void DwmOnPaint(object sender, PaintEventArgs e)
        {
            if (Margins.IsEntireWindow)
            {
                e.Graphics.FillRectangle(Brushes.Black, m_frm.ClientRectangle);
                return;
            }

            // Draws up to four strips and skips any that miss the clip rectangle. Example: client
            // 400x300 with margins left 10, top 30, right 10, bottom 0 gives top (0,0,400,30),
            // left (0,0,10,300), bottom (0,300,400,0) and right (390,0,10,300).
            Rectangle rcClient;
            rcClient = new Rectangle(0, 0, m_frm.ClientSize.Width, m_Margins.TopHeight);
            if (rcClient.IntersectsWith(e.ClipRectangle))
                e.Graphics.FillRectangle(Brushes.Black, rcClient);

            rcClient = new Rectangle(0, 0, m_Margins.LeftWidth, m_frm.ClientSize.Height);
            if (rcClient.IntersectsWith(e.ClipRectangle))
                e.Graphics.FillRectangle(Brushes.Black, rcClient);

            rcClient = new Rectangle(0, m_frm.ClientSize.Height - m_Margins.BottomHeight, m_frm.ClientSize.Width, m_Margins.BottomHeight);
            if (rcClient.IntersectsWith(e.ClipRectangle))
                e.Graphics.FillRectangle(Brushes.Black, rcClient);

            rcClient = new Rectangle(m_frm.ClientSize.Width - m_Margins.RightWidth, 0, m_Margins.RightWidth, m_frm.ClientSize.Height);
            if (rcClient.IntersectsWith(e.ClipRectangle))
                e.Graphics.FillRectangle(Brushes.Black, rcClient);
            
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{{Enabled = {0}, Margins = {1}, DragExtendedArea = {2}}}",
                Enabled, Margins, DragExtendedArea);
        }
    }
}
