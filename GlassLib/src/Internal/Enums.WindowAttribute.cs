/*
 * Numbers the window attributes for native DWM attribute calls; values start at 1, and Last marks
 * the boundary.
 */
using System.Security.Permissions;

namespace GlassLib.Internal
{
	internal enum WindowAttribute
	{
		NonClientRenderingEnabled = 1,
		NonClientRenderingPolicy = 2,
		TransitionsForceDisabled = 3,
		AllowNonClientPainting = 4,
		CaptionButtonBounds = 5,
		NonClientRtlLayout = 6,
		ForceIconicRepresentation = 7,
		Flip3DPolicy = 8,
		Last = 9
	}
}
