using System.Diagnostics.CodeAnalysis;

namespace GlassLib
{
	/// <summary>
	/// Transition state policy attributes for the non-client area of a window supported by the
	/// Desktop Window Manager (DWM).
	/// </summary>
	public enum DwmNonClientRenderingPolicy
	{
		/// <summary>
		/// Enables the non-client area rendering on the window if the WS_CAPTION style is set.
		/// </summary>
		UseWindowStyle,

		/// <summary>
		/// Disables the non-client area rendering on the window.
		/// </summary>
		Disabled,

		/// <summary>
		/// Enables the non-client area rendering on the window.
		/// </summary>
		Enabled
	}

	/// <summary>
	/// Cached window State policy for Windows Flip 3D supported by the Desktop Window Manager (DWM).
	/// </summary>
	public enum DwmFlip3DPolicy
	{
		/// <summary>
		/// Uses the window style to determine the window's eligibility as a Windows Flip 3D window.
		/// </summary>
		Default,

		/// <summary>
		/// Window is excluded and shown below if there are other Windows Flip 3D windows.
		/// </summary>
		ExcludeBelow,

		/// <summary>
		/// Window is excluded and shown above if there are other Windows Flip 3D windows.
		/// </summary>
		ExcludeAbove,

		/// <summary>
		/// Boundary value. No value for this entry exists.
		/// </summary>
		Last
	}
}
