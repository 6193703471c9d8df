using System;
using System.Globalization;

namespace GlassLib
{
    /// <summary>
    /// Provides parameters for Desktop Window Manager events.
    /// </summary>

    public class DwmEventArgs : EventArgs
    {
        private DwmEvent m_dweEvent;
        private bool m_fCompositionEnabled;
        private DwmColorization m_ciColorization;
        private bool m_fMaximized;

        /// <summary>
        /// Gets a value indicating the event.
        /// </summary>
        /// <value>A <see cref="DwmEvent"/> value.</value>

        public DwmEvent Event
        {
            get { return m_dweEvent; }
        }

        /// <summary>
        /// Gets a value indicating whether Desktop Window Manager composition
        /// is enabled or not.
        /// </summary>

        public bool CompositionEnabled
        {
            get { return m_fCompositionEnabled; }
        }

        /// <summary>
        /// Gets a <see cref="DwmColorization"/> value indicating the colorization blending
        /// of the current system.
        /// </summary>

        public DwmColorization Colorization
        {
            get { return m_ciColorization; }
        }

        /// <summary>
        /// Gets a value indicating whether or not the Window is maximized after
        /// the last resizing motion.
        /// </summary>

        public bool Maximized
        {
            get { return m_fMaximized; }
        }

        public DwmEventArgs(DwmEvent @event)
        {
            m_dweEvent = @event;
            // Only the field for this event kind is filled. The others keep their defaults: false,
            // or null for the colorization.
            switch (m_dweEvent)
            {
                // Event 'Frame Resized'		::= m_fMaximized
                // Event 'Composition Changed'	::= m_fCompositionEnabled
                // Event 'Color Model Changed'	::= m_ciColorization
                default:
                    break;
                case DwmEvent.CompositionChanged:
                    // Composition state is read when the arguments are built, not when the event
                    // occurred.
                    m_fCompositionEnabled = Dwm.Composition.Enabled;
                    break;
                case DwmEvent.ColorizationChanged:
                    // Queries the system colour. The overload that takes a colour still runs this
                    // query first, then overwrites the result.
                    m_ciColorization = Dwm.Colorization;
                    break;
            }
        }

        public DwmEventArgs(DwmEvent @event, DwmColorization color)
            : this(@event) { m_ciColorization = color; }

        /// <summary>
        /// Maximized is set only through this overload; the base constructor leaves it false.
        /// </summary>
        public DwmEventArgs(DwmEvent @event, bool isMaximized)
            : this(@event) { m_fMaximized = isMaximized; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "{{Event = {0}}}", m_dweEvent );

        }
    }
}
