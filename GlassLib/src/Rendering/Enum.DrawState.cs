namespace GlassLib.Rendering
{
	/// <summary>
	/// Represents the current visual appearance state.
	/// </summary>
	public enum DrawState
	{
		/// <summary>
		/// There is no reason for the visual to be considered out of the normal state.
		/// </summary>
		/// <remarks>
		/// This state is valid for all supported visual styles.
		/// </remarks>
		Normal,

		/// <summary>
		/// The mouse is pressed down on the visual.
		/// </summary>
		/// <remarks>
		/// The <see cref="Normal"/>, <see cref="Hot"/>, and <see cref="Disabled"/> states are valid for
		/// this visual appearance state in all supported visual styles.
		/// </remarks>
		Pushed,

		/// <summary>
		/// The mouse cursor is positioned over the visual.
		/// </summary>
		/// <remarks>
		/// The <see cref="Normal"/> and <see cref="Disabled"/> states are valid for this visual
		/// appearance state in all supported visual styles.
		/// </remarks>
		Hot,

		/// <summary>
		/// The operating system has disabled usage of the visual.
		/// </summary>
		/// <remarks>
		/// The <see cref="Normal"/> and <see cref="Disabled"/> states are valid for this visual
		/// appearance state in all supported visual styles.
		/// </remarks>
		Disabled,

		/// <summary>
		/// The visual is in a checked state.
		/// </summary>
		/// <remarks>
		/// The <see cref="Normal"/> state is the only valid state to use for this visual appearance state
		/// in all supported visual styles.
		/// </remarks>
		Checked
	}
}
