using System;
using System.Windows.Forms;
using System.ComponentModel;
using GlassLib.Internal;

namespace GlassLib
{
    /// <summary>
    /// Provides properties that allow you to configure and customize how a thumbnail is displayed.
    /// </summary>
    public class DwmThumbnail : IDisposable
    {
        /// <summary>
        /// Cached property values; each setter stores its value only while HasValidHandle holds,
        /// and only after the native update call returns.
        /// </summary>
        private bool m_fClientAreaOnly = false;
        private bool m_fDisposed = false;

        private IntPtr m_hwndSrc = IntPtr.Zero;
        private IntPtr m_hwndDest = IntPtr.Zero;
        /// <summary>
        /// Zero means no thumbnail is registered. Register acts only while this is zero, and
        /// HasValidHandle requires it to be non-zero.
        /// </summary>
        private IntPtr m_hThumb = IntPtr.Zero;

        private DwmRect m_rcSrc = new DwmRect();
        private DwmRect m_rcDest = new DwmRect();

        /// <summary>
        /// These defaults are what the getters report until a setter runs with a valid handle.
        /// </summary>
        private bool m_fVisible = true;
        private double m_flOpacity = 1;

        #region Constructors/Destructors

        /// <summary>
        /// Creates a new instance of this class for the given source window.
        /// </summary>
        /// <param name="sourceWindow">A valid <b>IntPtr</b> or <b>Handle</b>,
        /// retrieved either directly from Windows API or through a Component.</param>

        public DwmThumbnail(IntPtr sourceWindow)
        {
            this.m_hwndSrc = sourceWindow;
        }

        /// <summary>
        /// Creates a new instance of this class, with the object registered accordingly in Deskwindow Manager.
        /// </summary>
        /// <param name="sourceWindow">A valid <b>IntPtr</b> or <b>Handle</b>,
        /// retrieved either directly from Windows API or through a Component.</param>
        /// <param name="targetWindow">A valid <b>IntPtr</b> or <b>Handle</b>,
        /// retrieved either directly from Windows API or through a Component.</param>

        public DwmThumbnail(IntPtr sourceWindow, IntPtr targetWindow)
            : this(sourceWindow)
        {
            // The destination stays recorded even when Register returns early because the feature
            // is unavailable.
            this.m_hwndDest = targetWindow;
            Register(targetWindow);
        }

        /// <summary>
        /// Destroys the current instance of this class.
        /// </summary>

        ~DwmThumbnail()
        {
            // The finalizer also calls Unregister. Only the Dispose(true) path suppresses this
            // finalizer.
            Dispose(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Register a Thumbnail Display between two Windows.
        /// </summary>
        /// <param name="targetWindow">A valid <b>IntPtr</b> or <b>Handle</b>,
        /// retrieved either directly from Windows API or through a Component.</param>

        public void Register(IntPtr targetWindow)
        {
            // If the feature is not available, return without trying to call
            // the native method, which would surely fail.
            
            if (!Dwm.IsFeatureAvailable()) return;

            // Registering while a handle exists does nothing, so a new target needs Unregister
            // first.
            if (m_hThumb == IntPtr.Zero)
            {
                m_hwndDest = targetWindow;
                // Removing before adding keeps exactly one subscription when Register runs again,
                // as it does from OnCompositionChanged.
                Dwm.Events[m_hwndDest].CompositionChanged -= OnCompositionChanged;
                Dwm.Events[m_hwndDest].CompositionChanged += OnCompositionChanged;
                // The handle must exist before the properties below are set, because every setter
                // skips its update unless HasValidHandle.
                NativeMethods.SUCCEEDED(
                    NativeMethods.DwmRegisterThumbnail(m_hwndDest, m_hwndSrc, out m_hThumb));
                // The source rectangle covers the whole source, using the size queried from the
                // new thumbnail.
                DwmRect rcSource = new System.Drawing.Rectangle(0, 0, SourceSize.Width, SourceSize.Height);
                this.SourceRectangle = rcSource;

                double flRatio;
                DwmRect rcDest;

                // Fits the source into a 100-pixel box and keeps its aspect ratio. An 800x600
                // source gives ratio 0.75 and a 100x75 thumbnail; 600x800 gives height 100 and
                // width 75. The division is in double, so a zero width does not throw.
                flRatio = (double)rcSource.Height / (double)rcSource.Width;
                rcDest = new DwmRect();

                // Wider than tall fixes the width at 100; square or taller fixes the height at
                // 100.
                if (flRatio < 1)
                {
                    rcDest.Width = 100;
                    // The cast truncates, so a 300x200 source gives 100x66.
                    rcDest.Height = (int)(rcDest.Width * flRatio);
                }
                else
                {
                    rcDest.Height = 100;
                    rcDest.Width = (int)(rcDest.Height / flRatio);
                }

                // The thumbnail is placed at the top-left corner of the destination window.
                this.TargetRectangle = rcDest;
            }
        }

        /// <summary>
        /// Unregisters the Thumbnail Display Window, if such exists in the system.
        /// </summary>

        public void Unregister()
        {
            // If the feature is not available, return without trying to call
            // the native method, which would surely fail.

            if (!Dwm.IsFeatureAvailable()) return;

            // The native unregister runs only with composition on and a non-zero handle; the
            // fields below are cleared either way.
            if (this.HasValidHandle)
                NativeMethods.DwmUnregisterThumbnail(m_hThumb);

            // This must run before the destination is zeroed, because it looks up the events for
            // the old destination.
            Dwm.Events[m_hwndDest].CompositionChanged -= OnCompositionChanged;
            m_hThumb = IntPtr.Zero;
            m_hwndDest = IntPtr.Zero;
        }

        #endregion

        #region Event Handling

        private void OnCompositionChanged(object sender, DwmEventArgs e)
        {
            // When composition returns, the thumbnail is registered again on the last destination.
            // The handle was zeroed when composition went off, so Register passes its zero check.
            if (e.CompositionEnabled)
            {
                if (m_hwndDest != IntPtr.Zero)
                    Register(m_hwndDest);
            }
            else
            {
                // The handle is dropped without an unregister call. The destination is kept so the
                // branch above can register again.
                m_hThumb = IntPtr.Zero;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the registered thumbnail is still valid.
        /// </summary>
        /// <returns><b>true</b> if the thumbnail is still valid, otherwise <b>false</b>.</returns>

        public bool HasValidHandle
        {
            get
            {
                // Composition state is read on every call, so a non-zero handle reports invalid
                // while composition is off.
                return Dwm.Composition.Enabled && m_hThumb != IntPtr.Zero;
            }
        }

        /// <summary>
        /// Gets the source (parent) <see cref="IntPtr"/> for the current instance.
        /// </summary>

        public IntPtr SourceHWnd
        {
            get { return m_hwndSrc; }
        }

        /// <summary>
        /// Gets the target (child) <see cref="IntPtr"/> for the current instance.
        /// </summary>

        public IntPtr TargetHWnd
        {
            get { return m_hwndDest; }
        }

        /// <summary>
        /// Gets the unique identifier of the current instance.
        /// </summary>

        public IntPtr ID
        {
            get { return m_hThumb; }
        }

        /// <summary>
        /// Specifies the rectangle used to enclose the area of the source window that is to be displayed by the 
        /// destination thumbnail window.
        /// </summary>

        public DwmRect SourceRectangle
        {
            get { return m_rcSrc; }
            set
            {
                // If the feature is not available, return without trying to call
                // the native method, which would surely fail.

                if (!Dwm.IsFeatureAvailable()) return;

                // Without a valid handle the value is discarded, and the getter keeps returning
                // the previous one.
                if (this.HasValidHandle)
                {
                    ThumbnailProperties tp = new ThumbnailProperties();
                    // The flag selects which member of the structure is applied; the other members
                    // stay at their defaults.
                    tp.dwFlags = ThumbnailPropertiesFlags.SourceRectangle;
                    tp.rcSource = value;

                    NativeMethods.SUCCEEDED(
                        NativeMethods.DwmUpdateThumbnailProperties(m_hThumb, ref tp));
                    m_rcSrc = value;
                }
            }
        }

        /// <summary>
        /// Specifies the rectangle within the destination window where the thumbnail will be drawn.
        /// </summary>

        public DwmRect TargetRectangle
        {
            get { return m_rcDest; }
            set
            {
                // If the feature is not available, return without trying to call
                // the native method, which would surely fail.

                if (!Dwm.IsFeatureAvailable()) return;

                // Same rule as SourceRectangle: the value is kept only if the update is attempted.
                if (this.HasValidHandle)
                {
                    ThumbnailProperties tp = new ThumbnailProperties();
                    tp.dwFlags = ThumbnailPropertiesFlags.DestinationRectangle;
                    tp.rcDestination = value;

                    NativeMethods.SUCCEEDED(
                        NativeMethods.DwmUpdateThumbnailProperties(m_hThumb, ref tp));
                    m_rcDest = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether only the client area of the source window is displayed.
        /// </summary>
        /// <value><b>True</b> to use only the source client area, otherwise <b>false</b>.</value>

        public bool ClientAreaOnly
        {
            get { return m_fClientAreaOnly; }
            set
            {
                // If the feature is not available, return without trying to call
                // the native method, which would surely fail.

                if (!Dwm.IsFeatureAvailable()) return;

                if (this.HasValidHandle)
                {
                    ThumbnailProperties tp = new ThumbnailProperties();
                    tp.dwFlags = ThumbnailPropertiesFlags.SourceClientAreaOnly;
                    tp.fSourceClientAreaOnly = value;

                    NativeMethods.SUCCEEDED(
                        NativeMethods.DwmUpdateThumbnailProperties(m_hThumb, ref tp));
                    m_fClientAreaOnly = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the thumbnail is visible.
        /// </summary>
        /// <value><b>True</b> to make the current instance visible, otherwise <b>false</b>.</value>

        public bool Visible
        {
            get { return m_fVisible; }
            set
            {
                // If the feature is not available, return without trying to call
                // the native method, which would surely fail.

                if (!Dwm.IsFeatureAvailable()) return;

                if (this.HasValidHandle)
                {
                    ThumbnailProperties tp = new ThumbnailProperties();
                    tp.dwFlags = ThumbnailPropertiesFlags.Visible;
                    tp.fVisible = value;

                    NativeMethods.SUCCEEDED(
                        NativeMethods.DwmUpdateThumbnailProperties(m_hThumb, ref tp));
                    m_fVisible = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining opacity of the thumbnail window.
        /// </summary>
        /// <value>A floating-point value within the range of 0.00 (invisible)
        /// to 1.00 (completely opaque) that controls the transparency level of
        /// the thumbnail window.</value>

        public double Opacity
        {
            get { return m_flOpacity; }
            set
            {
                // If the feature is not available, return without trying to call
                // the native method, which would surely fail.

                if (!Dwm.IsFeatureAvailable()) return;

                // The range check runs only with a valid handle; otherwise any value is ignored
                // without an exception.
                if (this.HasValidHandle)
                {
                    // Cannot set anything that is not in the inclusive pre-defined range of 0f to 1f.
                    // (0% to 100%)
                    if (value < 0
                        || value > 1)
                        throw new DwmException(new ArgumentException(DwmConst.InvalidOpacity));

                    ThumbnailProperties tp = new ThumbnailProperties();
                    tp.dwFlags = ThumbnailPropertiesFlags.Opacity;
                    // Scales to 0 to 255 and truncates: 0.5 gives 127, and 1.0 gives 255.
                    tp.opacity = (byte)(value * 255);

                    NativeMethods.SUCCEEDED(
                        NativeMethods.DwmUpdateThumbnailProperties(m_hThumb, ref tp));
                    m_flOpacity = value;
                }
            }
        }

        /// <summary>
        /// Queries the source size of the registered thumbnail.
        /// </summary>

        public DwmSize SourceSize
        {
            get
            {
                // Returns 0x0 when the feature is unavailable or no valid handle exists.
                DwmSize szRegion = new DwmSize();

                if (Dwm.IsFeatureAvailable()
                    && this.HasValidHandle)
                {
                    NativeMethods.SUCCEEDED(NativeMethods.DwmQueryThumbnailSourceSize(m_hThumb, out szRegion));
                }

                return szRegion;
            }
        }

        #endregion

        #region Public Overloaded Methods

        /// <summary>
        /// Reading Handle creates the control's window if it does not have one yet.
        /// </summary>
        public void Register(Control controlTarget)
        {
            if (controlTarget == null)
                throw new ArgumentNullException("controlTarget");

            Register(controlTarget.Handle);
        }

        #endregion

        #region Destruction

        /// <summary>
        /// Unregisters the thumbnail once, optionally suppressing finalization.
        /// </summary>

        protected virtual void Dispose(bool disposing)
        {
            if (!m_fDisposed)
            {
                // Unregister runs only once; the flag turns any later Dispose call into a no-op.
                this.Unregister();
                m_fDisposed = true;

                // Called from the finalizer, disposing is false, so suppression happens only on
                // the explicit Dispose path.
                if (disposing) GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Unregisters the thumbnail and prevents the finalizer from running.
        /// </summary>

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
