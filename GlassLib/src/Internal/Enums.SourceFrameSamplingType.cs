using System.Security.Permissions;

namespace GlassLib.Internal
{
	/// <summary>
	/// Specifies the presentation method of a frame.
	/// </summary>
	internal enum SourceFrameSamplingType
	{
		/// <summary>
		/// Point is 0 and Coverage is 1. Last only bounds the range.
		/// </summary>
		Point,
		Coverage,
		Last
	}
}
