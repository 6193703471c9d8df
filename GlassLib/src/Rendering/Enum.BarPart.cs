using System.Diagnostics.CodeAnalysis;

namespace GlassLib.Rendering
{
	/// <summary>
	/// Indicates a specific part of a progress bar, slider, scroll bar, or track bar.
	/// </summary>
	public enum BarPart
	{
		/// <summary>
		/// The left side or top of the bar.
		/// </summary>
		Left,

		/// <summary>
		/// The right side or bottom of the bar.
		/// </summary>
		Right,

		/// <summary>
		/// The center of the bar.
		/// </summary>
		Center,

		/// <summary>
		/// The draggable bar of a slider or track bar.
		/// </summary>
		Thumb
	}
}
