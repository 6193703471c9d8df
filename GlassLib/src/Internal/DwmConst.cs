/*
 * Holds the fixed error message texts shared across the library; a private constructor keeps
 * anyone from creating an instance.
 */
using System;

	namespace GlassLib.Internal
	{
		internal class DwmConst
		{
			// Error messages.
			public const String ColorizationIsReadOnly = "The value of this GlassLib.DwmColorization instance is read-only.";
			public const String InvalidOpacity = "The selected value does not fall within the expected range (0.0 to 1.0).";
			public const String FeatureUnavailable = "The selected operation is not available on the current operating system."; 

			// Cannot create instance, static class.
			private DwmConst()
			{ 
			}
		}
	}
