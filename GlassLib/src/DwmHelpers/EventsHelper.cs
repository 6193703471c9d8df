/*
 * Turns DWM notification messages into per-window events and lets drags on the extended glass
 * margins move the window. EventsHelper creates one EventsAttributes per handle on first lookup.
 * AddHandlers takes the HookClass that subclasses that handle from a static table and gives it
 * this instance plus the window's NonClientAreaAttributes and GlassAttributes, which its WndProc
 * reads. After the default window procedure has run, WndProc raises the event matching each DWM
 * message, and changes a client hit-test result to a caption one when IsOnGlass places the cursor
 * on the margins. RemoveHandlers releases the subclass, and OnHandleChange then drops it from the
 * table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GlassLib.Internal;

namespace GlassLib.DwmHelpers
{
    public class EventsAttributes
    {
        /// <summary>
        /// Null when the instance was built from a bare handle; AddHandlers then looks up glass
        /// settings by handle.
        /// </summary>
        Form m_frm;
        HookClass m_hook;
        IntPtr m_hwnd;

        internal EventsAttributes() {  }
        internal EventsAttributes(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero)
                throw new ArgumentNullException("hwnd");

            this.m_hwnd = hwnd;
        }

        internal EventsAttributes(Form form)
        {
            if (form == null)
                throw new ArgumentNullException("form");

            this.m_frm = form;
            this.m_hwnd = m_frm.Handle;
        }

        public event DwmEventHandler CompositionChanged;
        public event DwmEventHandler ColorizationChanged;
        public event DwmEventHandler NonClientRenderingChanged;
        public event DwmEventHandler WindowMaximizedChange;
        public event DwmEventHandler MarginsChanged;

        /// <summary>
        /// Does nothing while a hook is already held, so calling it twice installs one hook.
        /// </summary>
        public void AddHandlers()
        {
            // An instance made from a bare handle has no m_frm, and hooks its handle all the same.
            if (m_hook == null)
            {
                m_hook = HookClass.Hooks[m_hwnd];
                m_hook.m_ea = this;
                m_hook.m_ncar = Dwm.NonClientArea[m_hwnd];

                if (m_frm != null)
                    m_hook.m_ga = Dwm.Glass[m_frm];
                else
                    m_hook.m_ga = Dwm.Glass[m_hwnd];
            }
        }

        public void RemoveHandlers()
        {
            if (this.m_hook != null)
            {
                this.m_hook.ReleaseHandle();
                this.m_hook = null;
            }
        }

        /// <summary>
        /// Called from GlassAttributes.Extend rather than from a window message, so MarginsChanged
        /// fires whether or not AddHandlers was called.
        /// </summary>
        internal void AlertMarginsChanged()
        {
            if (MarginsChanged != null)
                this.MarginsChanged(this, new DwmEventArgs(DwmEvent.MarginsChanged));
        }

        /// <summary>
        /// Returns true when dragging is on and the point lies outside the client rectangle shrunk
        /// by the margins, in screen coordinates. Example: client origin at screen (100,200), size
        /// 400x300, margins left 10, top 30, right 10, bottom 0 give the inner rectangle at
        /// (110,230) sized 380x270; a click at (150,210) is above it, so the result is true.
        /// </summary>
        static bool IsOnGlass(IntPtr hwnd, NonClientAreaAttributes ncar, GlassAttributes ga,
            IntPtr pos)
        {
            if (!ga.DragExtendedArea)
                return false;

            DwmMargins m = ga.Margins;
            if (m.IsEntireWindow)
                return true;

            DwmRect rcClient;
            // The hit-test lParam packs screen x in the low word and y in the high word. The short
            // cast keeps a negative x and the arithmetic shift keeps a negative y. Example:
            // 0x00D2FFF6 gives x = -10, y = 210.
            int iPos = (int)pos.ToInt64();

            Point pClick = new Point((short)(iPos & 0xFFFF), iPos >> 16);

            //translate to screen space:
            NativeMethods.POINT pt = new NativeMethods.POINT();
            
            NativeMethods.GetClientRect(hwnd, out rcClient);
            // pt starts at (0,0), the client origin; mapping it to the desktop yields that origin
            // in screen coordinates, which replaces the zero origin GetClientRect returned.
            NativeMethods.MapWindowPoints(
                hwnd, IntPtr.Zero, ref pt, 1);
            rcClient.X = pt.x; rcClient.Y = pt.y;

            // With mirrored layout the right margin sits at the left screen edge, so it supplies
            // the inner rectangle's left offset.
            if (ncar.RightToLeftLayout)
                rcClient.X += m.RightWidth;
            else
                rcClient.X += m.LeftWidth;
            rcClient.Y += m.TopHeight;
            rcClient.Width -= m.LeftWidth + m.RightWidth;
            rcClient.Height -= m.TopHeight + m.BottomHeight;
         
            return !rcClient.Contains(pClick.X, pClick.Y);
        }

        /// <summary>
        /// Gets the handle associated with this instance
        /// </summary>
        public IntPtr Handle
        {
            get { return m_hwnd; }
        }

        /// <summary>
        /// Returns true if a message hook has been added
        /// </summary>
        public bool Handled
        {
            get { return (this.m_hook != null); }
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{{Handled = {0}}}", this.Handled);
        }

        /// <summary>
        /// Subclasses one window through NativeWindow. The static s_hook has no handle and serves
        /// only as the entry point to the instance indexer over the shared table.
        /// </summary>
        internal class HookClass : NativeWindow
        {
            /// <summary>
            /// One hook per window handle, shared by all EventsAttributes instances.
            /// </summary>
            static Dictionary<IntPtr, HookClass> m_lstHooks = new Dictionary<IntPtr, HookClass>();
            static HookClass s_hook = new HookClass();

            bool m_fDummy; //prevents compiler inling.
            internal EventsAttributes m_ea;
            internal GlassAttributes m_ga;
            internal NonClientAreaAttributes m_ncar;
            IntPtr m_hwnd = IntPtr.Zero;

            private HookClass() { }
            public HookClass(IntPtr handle)
            {
                if (handle == IntPtr.Zero)
                    throw new ArgumentNullException("handle");

                m_hwnd = handle;
                this.AssignHandle(handle);
            }

            public HookClass this[IntPtr hwnd]
            {
                get
                {
                    if (m_fDummy)
                    { }

                    if (!m_lstHooks.ContainsKey(hwnd))
                        m_lstHooks[hwnd] = new HookClass(hwnd);
                    
                    return m_lstHooks[hwnd];
                }
            }

            public static HookClass Hooks
            {
                get { return s_hook; }
            }

            /// <summary>
            /// Runs when a handle is assigned or released; a zero Handle means released, so the
            /// entry is removed by the stored m_hwnd.
            /// </summary>
            protected override void OnHandleChange()
            {
                base.OnHandleChange();

                if (this.Handle == IntPtr.Zero)
                    m_lstHooks.Remove(m_hwnd);
            }


            protected override void WndProc(ref Message m)
            {
                // Base runs first so m.Result already holds the default hit-test answer checked
                // below.
                base.WndProc(ref m);

                switch (m.Msg)
                {
                    case NativeMethods.WM_DWMCOMPOSITIONCHANGED:
                        if (this.m_ea.CompositionChanged != null)
                            this.m_ea.CompositionChanged(m_ea,
                                new DwmEventArgs(DwmEvent.CompositionChanged));
                        break;
                    case NativeMethods.WM_DWMCOLORIZATIONCOLORCHANGED:
                        if (this.m_ea.ColorizationChanged != null)
                            this.m_ea.ColorizationChanged(m_ea,
                                new DwmEventArgs(DwmEvent.ColorizationChanged));
                        break;
                    case NativeMethods.WM_DWMNCRENDERINGCHANGED:
                        if (this.m_ea.NonClientRenderingChanged != null)
                            this.m_ea.NonClientRenderingChanged(m_ea,
                                new DwmEventArgs(DwmEvent.NonClientRenderingChanged));
                        break;
                    case NativeMethods.WM_DWMWINDOWMAXIMIZEDCHANGE:
                        if (this.m_ea.WindowMaximizedChange != null)
                            this.m_ea.WindowMaximizedChange(m_ea,
                                new DwmEventArgs(DwmEvent.WindowMaximizedChange,
                                m.WParam != NativeMethods.FALSE));
                        break;
                    // Only client-area results are changed; borders, caption and other areas keep
                    // the default answer.
                    case NativeMethods.WM_NCHITTEST:

                        if (m.Result != NativeMethods.HTCLIENT)
                            break;

                        if (m.Result == NativeMethods.HTCLIENT
                            && EventsAttributes.IsOnGlass(m_hwnd, m_ncar, m_ga, m.LParam))
                            m.Result = NativeMethods.HTCAPTION;
                        break;
                }
            }
        }
    }

    public sealed class EventsHelper
    {
        internal EventsHelper()
        {
            
        }

        Dictionary<IntPtr, EventsAttributes> m_lstEvents = new Dictionary<IntPtr, EventsAttributes>();

        public EventsAttributes this[Form form]
        {
            get
            {
                if (form == null)
                    throw new ArgumentNullException("form");

                if (!this.m_lstEvents.ContainsKey(form.Handle))
                {
                    m_lstEvents[form.Handle] = new EventsAttributes(form);
                }

                return m_lstEvents[form.Handle];
            }
        }

        public EventsAttributes this[IntPtr hwnd]
        {
            get
            {
                if (hwnd == IntPtr.Zero)
                    throw new ArgumentNullException("hwnd");

                if (!this.m_lstEvents.ContainsKey(hwnd))
                {
                    m_lstEvents[hwnd] = new EventsAttributes(hwnd);
                }

                return m_lstEvents[hwnd];
            }
        }
    }
}
