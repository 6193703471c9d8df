/*
 * A sequential numerator and denominator pair matching a native rational value.
 */
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace GlassLib.Internal
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct Ratio
	{
		public int uiNumerator, uiDenominator;
	}
}
