namespace GlassLib
{
	/// <summary>
	/// Represents a Desktop Window Manager event
	/// </summary>
	/// <see cref="GlassLib.DwmEventHandler"/>
	public enum DwmEvent
	{
		/// <summary>
		/// The value of the DWM composition state has changed.
		/// </summary>
		/// <see cref="Dwm.IsCompositionEnabled"/>
		CompositionChanged,

		/// <summary>
		/// The colorization color has been changed or any time DWM is restarted (such as from starting
		/// or stopping certain DWM-related services).
		/// </summary>
		ColorizationChanged,

		/// <summary>
		/// The non-client rendering policy for the application window has been changed.
		/// </summary>
		NonClientRenderingChanged,

		/// <summary>
		/// The values of the glass frame have been changed.
		/// </summary>
		MarginsChanged,

		/// <summary>
		/// The maximized state of the application window has changed.
		/// </summary>
		WindowMaximizedChange
	}
}
