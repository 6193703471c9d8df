using System;

namespace GlassLib {

	#region Glass Bar Item Kind

	/// <summary>
	/// Specifies what type of item this is.
	/// </summary>
	public enum GlassBarItemKind {
		// NOTE: The enum order here actually matters internally.

		/// <summary>
		/// This is a normal or overflow button
		/// </summary>
		Normal,
		/// <summary>
		/// This is the main button (in the center).
		/// </summary>
		PrimaryCommand,
		/// <summary>
		/// This is the left sub-button. (Usually Down arrow)
		/// </summary>
		LeftSecondaryCommand,
		/// <summary>
		/// This is the right sub-button.
		/// </summary>
		RightSecondaryCommand
	}

	#endregion

	#region EventHandlers
	/* Not using Eventhandler/EventArgs method for speed purpouses */

	/// <summary>
	/// Occurs when activity, such as a click, occurs on a GlassBar item.
	/// </summary>
	public delegate void GlassBarItemEventHandler(GlassBarItem item);

	#endregion
}
