/*
 * Combinable flags marking which BlurBehind fields native DWM should read.
 */
using System;

namespace GlassLib.Internal
{
	[Flags]
	internal enum BlurBehindFlags
	{
		Enable = 1,
		BlurRegion = 2,
		TransitionOnMaximized = 4
	}
}
