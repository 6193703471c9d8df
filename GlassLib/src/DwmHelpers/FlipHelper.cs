/*
 * Sets per-window Flip3D attributes and starts or stops Flip3D for the desktop. FlipHelper creates
 * one FlipAttributes per handle on first lookup; the form indexer forwards to the handle indexer,
 * so both share entries. Each FlipAttributes setter writes a DWM window attribute through
 * WindowAttributes.SetValue and caches the value, and its getter returns only that cache. Enter
 * and Exit call DwmpStartOrStopFlip3D and return early when Dwm.IsFeatureAvailable is false;
 * EnterAltTab sends keystrokes instead and checks nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GlassLib.Internal;

namespace GlassLib.DwmHelpers
{
    public class FlipAttributes
    {
        /// <summary>
        /// Cached policy; reads default(DwmFlip3DPolicy) until set through Policy, whatever the
        /// window actually has.
        /// </summary>
        DwmFlip3DPolicy m_f3dp;
        IntPtr m_hwnd;
        bool m_fIconicOnly;

        internal FlipAttributes() { }
        internal FlipAttributes(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero)
                throw new ArgumentNullException("hwnd");

            this.m_hwnd = hwnd;
        }

        public IntPtr Handle
        {
            get { return m_hwnd; }
        }

        public bool ForceIconicRepresentation
        {
            get { return this.m_fIconicOnly; }
            // No Dwm.IsFeatureAvailable check here; the value is written and then cached.
            set
            {
                WindowAttributes.SetValue(
                    this.m_hwnd,
                    WindowAttribute.ForceIconicRepresentation,
                    value ? NativeMethods.TRUE : NativeMethods.FALSE);

                this.m_fIconicOnly = value;
            }
        }

        public DwmFlip3DPolicy Policy
        {
            get { return this.m_f3dp; }
            set { 
                WindowAttributes.SetValue(
                    this.m_hwnd,
                    WindowAttribute.Flip3DPolicy,
                    (IntPtr)(int)value);

                this.m_f3dp = value;
                }
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{{Policy = {0}}}",
                Policy);
        }
    }

    public sealed class FlipHelper
    {
        bool m_fDummy; //prevents compiler inling.

        internal FlipHelper() { }

        Dictionary<IntPtr, FlipAttributes> m_lstFlips = new Dictionary<IntPtr, FlipAttributes>();

        public FlipAttributes this[Form form]
        {
            get
            {
                if (form == null)
                    throw new ArgumentNullException("form");

                return this[form.Handle];
            }
        }

        public FlipAttributes this[IntPtr hwnd]
        {
            get
            {
                if (hwnd == IntPtr.Zero)
                    throw new ArgumentNullException("hwnd");

                if (!this.m_lstFlips.ContainsKey(hwnd))
                {
                    this.m_lstFlips[hwnd] = new FlipAttributes(hwnd);
                }

                return m_lstFlips[hwnd];
            }
        }

        /// <summary>
        /// Starts Flip3D; without DWM it returns silently.
        /// </summary>
        public void Enter()
        {
            if (m_fDummy) { }
            if (!Dwm.IsFeatureAvailable())
                return;

            NativeMethods.SUCCEEDED(
                NativeMethods.DwmpStartOrStopFlip3D(true));
        }

        public void Exit()
        {
            if (m_fDummy) { }
            if (!Dwm.IsFeatureAvailable())
                return;

            NativeMethods.SUCCEEDED(
                NativeMethods.DwmpStartOrStopFlip3D(false));
        }

        /// <summary>
        /// Simulates ALT+TAB + CTRL
        /// <remarks>May not work on all computers.</remarks>
        /// </summary>
        public void EnterAltTab()
        {
            //alt state
            NativeMethods.keybd_event((byte)Keys.Menu, 69, NativeMethods.KEYEVENTF_EXTENDEDKEY,
                IntPtr.Zero);
            //control state
            NativeMethods.keybd_event((byte)Keys.ControlKey, 69, NativeMethods.KEYEVENTF_EXTENDEDKEY,
                IntPtr.Zero);

            //emulate tab 
            NativeMethods.keybd_event((byte)Keys.Tab, 69, NativeMethods.KEYEVENTF_EXTENDEDKEY,
                IntPtr.Zero);
            // KEYEVENTF_KEYUP added to the extended-key flag releases Tab right after it is
            // pressed.
            NativeMethods.keybd_event((byte)Keys.Tab, 69, NativeMethods.KEYEVENTF_EXTENDEDKEY | NativeMethods.KEYEVENTF_KEYUP,
                IntPtr.Zero);

            // Modifiers are released after Tab, in reverse order of pressing, so Ctrl and Alt stay
            // held while Tab goes down and up; every event passes the same scan code 69.
            NativeMethods.keybd_event((byte)Keys.ControlKey, 69, NativeMethods.KEYEVENTF_EXTENDEDKEY | NativeMethods.KEYEVENTF_KEYUP,
                IntPtr.Zero);
            NativeMethods.keybd_event((byte)Keys.Menu, 69, NativeMethods.KEYEVENTF_EXTENDEDKEY | NativeMethods.KEYEVENTF_KEYUP,
                IntPtr.Zero);
        }
    }
}
