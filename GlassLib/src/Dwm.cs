using System;
using System.Windows.Forms;
using GlassLib.Internal;
using GlassLib.DwmHelpers;

namespace GlassLib
{
    /// <summary>
    /// Provide various systematic ways to use the Desktop Window Manager API.
    /// </summary>

    public sealed class Dwm
    {
        private Dwm() { } // Disable ability to create instances of this class

        /// <summary>
        /// Determines whether or not the Desktop Window Manager is available on the
        /// Windows operating system.
        /// </summary>
        /// <returns><b>True</b> if the Desktop Window Manager is available, otherwise <b>false</b>. </returns>
        
        public static bool IsFeatureAvailable()
        {
            Version systemVersion = Environment.OSVersion.Version;
            // Each component is tested on its own, not as an ordered version comparison. 6.0.6000
            // passes, and any build below 5384 fails whatever its major number.
            bool fIsAvailable = systemVersion.Major >= 6 && systemVersion.Minor >= 0 && systemVersion.Build >= 5384;

            // If ThrowExceptionTypes includes UnsupportedFeatures, an unavailable system throws
            // here instead of returning false. Every caller that returns early on false then
            // throws instead.
            if ((ThrowExceptionTypes & DwmExceptionTypes.UnsupportedFeatures) != 0 && !fIsAvailable)
                throw new InvalidOperationException(DwmConst.FeatureUnavailable);

            return fIsAvailable;
        }

        /// <summary>
        /// Gets or sets the colorization color.
        /// </summary>
        /// <value>The colorization color.</value>

        public static DwmColorization Colorization
        {
            get
            {
                // An unavailable system gives a default instance without a native query.
                if (!IsFeatureAvailable()) return new DwmColorization();

                bool fOpaqueBlend;
                UInt32 uiColor;

                NativeMethods.SUCCEEDED(NativeMethods.DwmGetColorizationColor(
                    out uiColor, out fOpaqueBlend));

                DwmColorization dwmCI = new DwmColorization(uiColor, fOpaqueBlend);
                // Every value read from the system carries DefaultId.
                dwmCI.Id = DwmColorization.DefaultId;
                return dwmCI;
            }
            set
            {
                // Null is rejected before the availability check, so it throws even where the
                // feature is missing.
                if (value == null)
                    throw new ArgumentNullException("value");

                if (!IsFeatureAvailable()) return;
                NativeMethods.SUCCEEDED(NativeMethods.DwmpSetColorizationColor(
                    value.Color, value.OpaqueBlend, false));
            }
        }

        /// <summary>
        /// Provides properties to control the state of Desktop Window Manager composition.
        /// </summary>
        /// <value>The composition handler.</value>

        public static CompositionHelper Composition
        {
            get { return s_ch; }
        }

        /// <summary>
        /// Provides properties to control the state of Desktop Window Manager glass frames.
        /// </summary>

        public static GlassHelper Glass
        {
            get { return s_gh; }
        }

        /// <summary>
        /// Provides properties to control the Desktop Window Manager blur behind effects.
        /// </summary>
        /// <value>The blur handler.</value>

        public static BlurHelper Blur
        {
            get { return s_bh; }
        }

        /// <summary>
        /// Provides properties to control the rendering of the non-client area.
        /// </summary>
        /// <value>The correct Non Client Area handler for Desktop Window Manager functions.</value>

        public static NonClientAreaHelper NonClientArea
        {
            get { return s_nch; }
        }

        /// <summary>
        /// Provides properties to control the listening and triggering of
        /// Desktop Window Manager events.
        /// </summary>

        public static EventsHelper Events
        {
            get { return s_eh; }
        }

        /// <summary>
        /// Provides static properties to control the property of the Flip3D behavior.
        /// </summary>
        /// <value>Static instances of helpers to Flip3D.</value>
        public static FlipHelper Flip3D
        {
            get { return s_f3dh; }
        }

        public static DwmExceptionTypes ThrowExceptionTypes
        {
            get { return s_fThrowExceptions; }
            set { s_fThrowExceptions = value; }
        }

        // Exception-handling event; raised when the wrapper reports a DwmException.

        static UnhandledExceptionEventHandler UnhandledExceptionEventInstance;

        /// <summary>
        /// Synchronized on a static accessor locks on the type, so adding and removing handlers is
        /// serialised.
        /// </summary>
        public static event UnhandledExceptionEventHandler UnhandledException
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { UnhandledExceptionEventInstance += value; }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { UnhandledExceptionEventInstance -= value; }
        }

        /// <summary>
        /// Returns true when handlers were invoked, so the caller can skip its own reporting. The
        /// sender is the exception itself, and IsTerminating is false.
        /// </summary>
        internal static bool AlertUnhandledException(DwmException exc)
        {
            if (UnhandledExceptionEventInstance != null)
            {
                UnhandledExceptionEventInstance(exc, new UnhandledExceptionEventArgs(exc, false));
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// These initialise once, in textual order, before Dwm is first used.
        /// </summary>
        private static EventsHelper s_eh = new EventsHelper();
        private static NonClientAreaHelper s_nch = new NonClientAreaHelper();
        private static BlurHelper s_bh = new BlurHelper();
        private static GlassHelper s_gh = new GlassHelper();
        private static CompositionHelper s_ch = new CompositionHelper();
        private static FlipHelper s_f3dh = new FlipHelper();
        /// <summary>
        /// IsFeatureAvailable throws only if this value includes UnsupportedFeatures.
        /// </summary>
        private static DwmExceptionTypes s_fThrowExceptions = DwmExceptionTypes.DesktopWindowManager;
    }
}
