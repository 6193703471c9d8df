using System.Windows.Forms;

namespace GlassLib
{
	/// <summary>
	/// Represents a method that will handle a <see cref="GlassLib.DwmEvent"/>.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <see cref="GlassLib.DwmEventArgs"/> instance that contains the event data.</param>
	public delegate void DwmEventHandler(object sender, DwmEventArgs e);
}
